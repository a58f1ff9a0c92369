CREATE TABLE tblUser (nID int PRIMARY KEY, tUserName text, tEmailName text, E_mail_2 text, E_mail_3 text, E_mail_4 text,
                      E_mail_5 text, Accessible_To text, Supervisor int, Homeroom_Teacher int, Parent_Email text,
                      Parent_Name text, Job_Title int, Password_Reset_Token text, tShowInSummary text);
INSERT INTO tblUser VALUES (1, 'admin', 'admin@example.org', NULL, NULL, NULL, NULL, 'Head Office', NULL, NULL, NULL, NULL, 1, NULL, '-1');
INSERT INTO tblUser VALUES (2, 'jsmith', 'jsmith@example.org', NULL, NULL, NULL, NULL, 'North', 1, 3, 'parent.smith@example.org', 'Pat Smith', 3, NULL, '-1');
INSERT INTO tblUser VALUES (3, 'mjones', 'mjones@example.org', NULL, NULL, NULL, NULL, 'North', 1, NULL, NULL, NULL, 2, NULL, '-1');

CREATE TABLE tblGroup (nID int PRIMARY KEY, tName text);
INSERT INTO tblGroup VALUES (1, 'Support');
INSERT INTO tblGroup VALUES (2, 'Teachers');

CREATE TABLE tblGroupMembership (nUserID int, nGroupID int);
INSERT INTO tblGroupMembership VALUES (1, 1);
INSERT INTO tblGroupMembership VALUES (2, 1);
INSERT INTO tblGroupMembership VALUES (3, 2);

CREATE TABLE tblOptions (nID int PRIMARY KEY, nUserID int, nSetting int, tValue text);

-- issue 9: names and e-mail addresses that MqFormula finds taken
INSERT INTO tblUser (nID, tUserName, tEmailName) VALUES (900, 'JoSmith', 'josmith@example.org');
INSERT INTO tblUser (nID, tUserName, tEmailName) VALUES (901, 'josmith1', NULL);
