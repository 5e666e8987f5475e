-- The shared contacts database: its tables and the Data rows that the program reads.
CREATE TABLE Data (DataName TEXT PRIMARY KEY, DataValue TEXT);
CREATE TABLE Users (UserID INTEGER PRIMARY KEY, UserName TEXT, LastUpdatedEvent INTEGER);
CREATE TABLE Contacts (ContactID INTEGER PRIMARY KEY, ContactName TEXT, Created INTEGER, Deleted INTEGER);
INSERT INTO Data VALUES ('AnyDelete', 'False');
INSERT INTO Data VALUES ('RemoveDeleted', 'False');
INSERT INTO Data VALUES ('LockUser', '-1');
