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

-- Stored queries, one row per condition (nID the query), and the accessible-context fields
CREATE TABLE tblSystemQueries (nID int, nRow int, tCaption text, nDefaultSort int, nDefaultLayout int, tName text, tTest text,
                               tValue text, tAndOr text, nLevel int, nParent int, nChild int, nBrother int, nDtsFieldID int,
                               nValueType int);
INSERT INTO tblSystemQueries VALUES (1, 1, 'Open issues', 5, 1, 'tStatus', '=', '''Open''', '', 0, 0, 0, 0, 5, 0);
INSERT INTO tblSystemQueries VALUES (2, 1, 'Open issues of mjones or jsmith', 2, 1, 'tStatus', '=', '''Open''', 'AND', 0, 0, 2, 0, 5, 0);
INSERT INTO tblSystemQueries VALUES (2, 2, 'Open issues of mjones or jsmith', 2, 1, 'nAssignedTo', '=', '3', 'OR', 1, 1, 0, 3, 4, 0);
INSERT INTO tblSystemQueries VALUES (2, 3, 'Open issues of mjones or jsmith', 2, 1, 'nAssignedTo', '=', '2', '', 1, 1, 0, 2, 4, 0);
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (20, 'Location', 'tblDts', 'Location', 1, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (21, 'Department', 'tblDts', 'Department', 1, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (22, 'Organization', 'tblDts', 'Organization', 1, 32, '', '');

-- The fields of the notes sub-record table (relationship 2)
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (30, 'tNote', 'tblNotes', 'Notes', 2, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (31, 'tAuthor', 'tblNotes', 'Note Author', 2, 32, '', '');

-- The fields of the attachments table; the main attachments field's Where is the category
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (40, 'tName', 'tblAttachments', 'Attachments', 2, 32, '2', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (41, 'nID', 'tblAttachments', 'Attachment - ID', 2, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (42, 'tURL', 'tblAttachments', 'Attachment - URL', 2, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (43, 'tSource', 'tblAttachments', 'Attachment - Source', 2, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (44, 'tAdded', 'tblAttachments', 'Attachment - Added Date', 2, 32, '', '');
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (45, 'nCategory', 'tblAttachments', 'Attachment - Category', 2, 32, '', '');

-- The choice field nPriority of tblDts
INSERT INTO tblFieldDefs (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS, tWhere, tChoices) VALUES (1000, 'nPriority', 'tblDts', 'Priority', 1, 32, '', '1=High;2=Medium;3=Low');
