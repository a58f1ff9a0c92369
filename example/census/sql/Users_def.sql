-- The stand-in's field table: nRelationship is VNDBUtils.TableRelationshipType (1 the main table),
-- nTableDS the VNProject.DataStoreType of the table's store, tChoices "id=name;..." of a choice field.
CREATE TABLE tblFieldDefs (nID int PRIMARY KEY, tColumn text, tTable text, tGlobalID text, nRelationship int, nTableDS int,
                           tWhere text, tChoices text);
INSERT INTO tblFieldDefs VALUES (1, 'nID', 'tblUser', 'ID', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (2, 'tUserName', 'tblUser', 'User Name', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (3, 'tEmailName', 'tblUser', 'E-mail', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (4, 'Supervisor', 'tblUser', 'Supervisor', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (5, 'Homeroom_Teacher', 'tblUser', 'Homeroom_Teacher', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (6, 'Parent_Email', 'tblUser', 'Parent_Email', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (7, 'Parent_Name', 'tblUser', 'Parent_Name', 1, 16, '', '');
INSERT INTO tblFieldDefs VALUES (8, 'Job_Title', 'tblUser', 'Job Title', 1, 16, '', '1=Director;2=Teacher;3=Technician');
INSERT INTO tblFieldDefs VALUES (9, 'tShowInSummary', 'tblUser', 'tShowInSummary', 1, 16, '', '');
