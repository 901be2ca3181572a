/*
 * Turns a company's cached connection-settings record into the connection string a caller needs.
 * Both company lookups go through ConnectionStringDictionary.getDbConnString, which stores an
 * all-empty placeholder for an unknown company, so an unconfigured company gives null instead of
 * an error. A record counts as configured only when its four document/other metadata/content
 * strings are all non-empty; the directory and master strings are not checked. Stored fields must
 * not be null, because Equals is called on each one.
 */
using CyviNia.SQLStorage.Entities;
using System;

namespace CyviNia.SQLStorage
{
    public class ProviderConnectionString
    {
        public static String getConnectionString(String guidCompany, StorageType storageType, DataType dataType)
        {
            String connectionString = string.Empty;
            DbConnectionString dbConnection = ConnectionStringDictionary.getDbConnString(guidCompany);

            if (dbConnection.documentMetadata.Equals("") || dbConnection.documentContent.Equals("") ||
                dbConnection.otherMetadata.Equals("") || dbConnection.otherContent.Equals(""))
            {
                    return null;
            }

            // Picks the field for the storage/data pair; for example, OTHER with CONTENT gives
            // otherContent. Any other pair leaves string.Empty.
            if (storageType == StorageType.DOCUMENT && dataType == DataType.METADATA)
            {
                connectionString = dbConnection.documentMetadata;
            }
            else if(storageType == StorageType.DOCUMENT && dataType == DataType.CONTENT)
            {
                connectionString = dbConnection.documentContent;
            }
            else if (storageType == StorageType.OTHER && dataType == DataType.METADATA)
            {
                connectionString = dbConnection.otherMetadata;
            }
            else if (storageType == StorageType.OTHER && dataType == DataType.CONTENT)
            {
                connectionString = dbConnection.otherContent;
            }

            return connectionString;
        }

        public static DbConnectionString getConnectionStringCompany(String guidCompany)
        {
            DbConnectionString dbConnection = ConnectionStringDictionary.getDbConnString(guidCompany);

            if (dbConnection.documentContent.Equals("") || dbConnection.documentMetadata.Equals("") ||
                dbConnection.otherMetadata.Equals("") || dbConnection.otherContent.Equals(""))
            {
                return null;
            }

            return dbConnection;
        }

        public static String getConnectionStringSpecial(String connType)
        {
            String connectionString = string.Empty;
            // The lower-cased type is also the dictionary key, so "DB_Directory" reads the record
            // stored under "db_directory". A record registered under different casing is not
            // found.
            DbConnectionString dbConnection = ConnectionStringDictionary.getDbConnString(connType.ToLower());
            switch (connType.ToLower())
            {
                case "db_directory":
                    connectionString = dbConnection.dbDirectory.Equals("") ? string.Empty : dbConnection.dbDirectory;                    
                    break;
                case "master":
                    connectionString = dbConnection.master.Equals("") ? string.Empty : dbConnection.master;
                    break;
            }            
            // An unrecognised type returns string.Empty, and its lower-cased name stays in the
            // dictionary with an empty placeholder.
            return connectionString;
        }

        public static void setConnectionString(String guidCompany, DbConnectionString connections)
        {
            ConnectionStringDictionary.setDBConnection(guidCompany, connections);
        }

    }
}
