CREATE TABLE tblDts (nID int PRIMARY KEY, tName text, nOriginator int, nAssignedTo int, tStatus text, tShowInSummary text);
INSERT INTO tblDts VALUES (1, 'Printer jams', 2, 3, 'Open', '-1');
INSERT INTO tblDts VALUES (2, 'No network', 3, 2, 'Closed', '-1');
INSERT INTO tblDts VALUES (3, 'Draft request', 2, 3, 'Open', '0');

-- issue 10: a choice field that stores choice IDs (see tblFieldDefs 1000 in Helpdesk_def.sql)
ALTER TABLE tblDts ADD COLUMN nPriority int;
UPDATE tblDts SET nPriority = 1 WHERE nID = 1;
UPDATE tblDts SET nPriority = 3 WHERE nID = 2;
UPDATE tblDts SET nPriority = 2 WHERE nID = 3;
