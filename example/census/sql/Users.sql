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

-- Names and e-mail addresses that MqFormula finds taken
INSERT INTO tblUser (nID, tUserName, tEmailName) VALUES (900, 'JoSmith', 'josmith@example.org');
INSERT INTO tblUser (nID, tUserName, tEmailName) VALUES (901, 'josmith1', NULL);

-- Widgets and the security stand-in's access table (nTableTypeID 22 = widget; a user or a group)
CREATE TABLE tblWidget (nID int PRIMARY KEY, tName text);
INSERT INTO tblWidget VALUES (1000, 'My open issues');
INSERT INTO tblWidget VALUES (1001, 'Support load');
INSERT INTO tblWidget VALUES (1002, 'Class list');
INSERT INTO tblWidget VALUES (1003, 'Budget');
CREATE TABLE tblObjectAccess (nTableTypeID int, nObjectID int, nUserID int, nGroupID int);
INSERT INTO tblObjectAccess VALUES (22, 1000, 2, NULL);
INSERT INTO tblObjectAccess VALUES (22, 1001, NULL, 1);
INSERT INTO tblObjectAccess VALUES (22, 1002, NULL, 2);
INSERT INTO tblObjectAccess VALUES (22, 1003, 1, NULL);
