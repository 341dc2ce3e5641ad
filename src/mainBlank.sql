-- The blank main database, copied to main.mdb on first run. Under the Jet stand-in a database is
-- an SQLite file; the build makes mainBlank.mdb from this text.
CREATE TABLE DocumentTypes (DocumentTypeId Int, Name Text, TableName Text, Description Text, Show bit);
CREATE TABLE classificators (ClassificatorId Int, tablename Text, name Text, SqlQuery Text);
CREATE TABLE ClassificatorsRel (ClassificatorId Int, FieldName Text, DocumentTypeId Int);
CREATE TABLE UserTables (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name Text);
CREATE TABLE UserDocuments (userTableId Int, documentTypeId Int, DocumentId Int);
CREATE TABLE SR (DocumentTypeId Int, DocumentId Int);
