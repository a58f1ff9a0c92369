CREATE TABLE tblProjects (nID int PRIMARY KEY, tName text, nTemplateID int, nBaseProjectID int);
INSERT INTO tblProjects VALUES (2, 'Helpdesk', 1, -1);
INSERT INTO tblProjects VALUES (8, 'Users', 8, -1);

CREATE TABLE tblSettings (nID int PRIMARY KEY, tName text, tValue text, tDescription text, tValidationRule text, nType int);
INSERT INTO tblSettings VALUES (469, 'API_DirectoryCustomerId', 'C0123abcd', 'Directory customer ID', '', 1);
INSERT INTO tblSettings VALUES (470, 'API_DirectoryKEY', 'key-470', 'Directory key', '', 1);
