CREATE TABLE tblProjects (nID int PRIMARY KEY, tName text, nTemplateID int, nBaseProjectID int);
INSERT INTO tblProjects VALUES (2, 'Helpdesk', 1, -1);
INSERT INTO tblProjects VALUES (8, 'Users', 8, -1);

CREATE TABLE tblSettings (nID int PRIMARY KEY, tName text, tValue text, tDescription text, tValidationRule text, nType int);
INSERT INTO tblSettings VALUES (469, 'API_DirectoryCustomerId', 'C0123abcd', 'Directory customer ID', '', 1);
INSERT INTO tblSettings VALUES (470, 'API_DirectoryKEY', 'key-470', 'Directory key', '', 1);

-- Unique user names (MqFormula): patterns by condition, default e-mail formula in settings
CREATE TABLE tblFormulas (nID int PRIMARY KEY, tCondition text, tFormula text, tFormulaReplace text);
INSERT INTO tblFormulas (nID, tCondition, tFormula, tFormulaReplace) VALUES (900, 'UserName', '^(\w{1})\w*\s+(\w+)$', '$1$2');
INSERT INTO tblFormulas (nID, tCondition, tFormula, tFormulaReplace) VALUES (901, 'Broken', '^(\w+)$;^(\w+)\s', '$1');
INSERT INTO tblSettings (nID, tName, tValue, tDescription, tValidationRule, nType) VALUES (900, 'DefaultFormula', '^(\w{1})\w*\s+(\w+)$', 'Default e-mail formula', '', 1);
INSERT INTO tblSettings (nID, tName, tValue, tDescription, tValidationRule, nType) VALUES (901, 'DefaultFormulaReplace', '$1$2@example.org', 'Default e-mail formula replacement', '', 1);
