CREATE TABLE tblDts (nID int PRIMARY KEY, tName text, nOriginator int, nAssignedTo int, tStatus text, tShowInSummary text);
INSERT INTO tblDts VALUES (1, 'Printer jams', 2, 3, 'Open', '-1');
INSERT INTO tblDts VALUES (2, 'No network', 3, 2, 'Closed', '-1');
INSERT INTO tblDts VALUES (3, 'Draft request', 2, 3, 'Open', '0');

-- The accessible-context columns
ALTER TABLE tblDts ADD COLUMN Location text;
ALTER TABLE tblDts ADD COLUMN Department text;
ALTER TABLE tblDts ADD COLUMN Organization text;
UPDATE tblDts SET Location = 'North', Department = 'North', Organization = 'North' WHERE nID IN (1, 2);
UPDATE tblDts SET Location = 'South', Department = 'North', Organization = 'North' WHERE nID = 3;

-- A sub-record table (notes of an issue)
CREATE TABLE tblNotes (nID int PRIMARY KEY, nParentID int, tNote text, tAuthor text);
INSERT INTO tblNotes VALUES (1, 1, 'Tray 2 cleaned', 'mjones');
INSERT INTO tblNotes VALUES (2, 1, 'Still jams; part ordered', 'mjones');
INSERT INTO tblNotes VALUES (3, 2, 'Switch restarted', 'jsmith');

-- The attachments sub-record table
CREATE TABLE tblAttachments (nID int PRIMARY KEY, nParentID int, tName text, tURL text, tSource text, tAdded text, nCategory int);

-- A choice field that stores choice IDs (see tblFieldDefs 1000 in Helpdesk_def.sql)
ALTER TABLE tblDts ADD COLUMN nPriority int;
UPDATE tblDts SET nPriority = 1 WHERE nID = 1;
UPDATE tblDts SET nPriority = 3 WHERE nID = 2;
UPDATE tblDts SET nPriority = 2 WHERE nID = 3;
