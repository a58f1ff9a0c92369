-- The stand-in's field table: nRelationship is VNDBUtils.TableRelationshipType (1 the main table),
-- nTableDS the VNProject.DataStoreType of the table's store, tChoices "id=name;..." of a choice field.
CREATE TABLE tblFieldDefs (nID int PRIMARY KEY, tColumn text, tTable text, tGlobalID text, nRelationship int, nTableDS int,
                           tWhere text, tChoices text);
INSERT INTO tblFieldDefs VALUES (1, 'nID', 'tblDts', 'ID', 1, 32, '', '');
INSERT INTO tblFieldDefs VALUES (2, 'tName', 'tblDts', 'Title', 1, 32, '', '');
INSERT INTO tblFieldDefs VALUES (3, 'nOriginator', 'tblDts', 'Originator', 1, 32, '', '');
INSERT INTO tblFieldDefs VALUES (4, 'nAssignedTo', 'tblDts', 'Assigned To', 1, 32, '', '');
INSERT INTO tblFieldDefs VALUES (5, 'tStatus', 'tblDts', 'Status', 1, 32, '', '');
INSERT INTO tblFieldDefs VALUES (6, 'tShowInSummary', 'tblDts', 'tShowInSummary', 1, 32, '', '');

-- issue 10: the choice field nPriority of tblDts
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (1000, 'nPriority', 'tblDts', 'Priority', 1, 32, '', '1=High;2=Medium;3=Low');
