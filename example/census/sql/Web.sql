CREATE TABLE tblWebViews (nViewID int PRIMARY KEY, tViewName text, nProjectID int);
INSERT INTO tblWebViews VALUES (1, 'All Issues', 2);
