-- Schema of the DB_Directory database: the companies with their schema versions and current
-- storage, and the storage database of each document type. Batches are split by GO lines.
CREATE TABLE DatabaseDirectory (
    GuidCompany NVARCHAR(36) NOT NULL PRIMARY KEY,
    Ver_DocumentsMetadata FLOAT NULL,
    Ver_DocumentsContent FLOAT NULL,
    Ver_OthersMetadata FLOAT NULL,
    Ver_OthersContent FLOAT NULL,
    CurrentStorage INT NULL -- 1 = SQL, anything else Lucene
)
GO
CREATE TABLE DocumentTypeStorage (
    MetaType NVARCHAR(100) NOT NULL PRIMARY KEY,
    DBStorage NVARCHAR(128) NOT NULL
)
GO
CREATE PROCEDURE spGetStorageByType
AS
SELECT MetaType, DBStorage FROM DocumentTypeStorage
GO
CREATE PROCEDURE spGetCurrentStorage @GuidCompany NVARCHAR(36)
AS
SELECT CurrentStorage AS Result FROM DatabaseDirectory WHERE GuidCompany = @GuidCompany
GO
