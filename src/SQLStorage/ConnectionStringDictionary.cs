/*
 * Keeps one connection-settings record per company key, shared by the whole process and safe for
 * concurrent callers. A set for an existing key replaces its record. A get for an unknown key
 * stores and returns a placeholder whose six fields are all empty strings, so readers can compare
 * fields with "" without null checks.
 */
using CyviNia.SQLStorage.Entities;
using System;
using System.Collections.Concurrent;

namespace CyviNia.SQLStorage
{
    public class ConnectionStringDictionary
    {
        private static volatile ConcurrentDictionary<String, DbConnectionString> listDBConn = new ConcurrentDictionary<String, DbConnectionString>();

        public static void setDBConnection(String guidCompany, DbConnectionString item)
        {
            listDBConn.AddOrUpdate(guidCompany, item, (k, v) => item);
        }

        public static DbConnectionString getDbConnString(String guidCompany)
        {
            DbConnectionString connectionString = new DbConnectionString();
            connectionString.documentMetadata = string.Empty;
            connectionString.documentContent = string.Empty;
            connectionString.otherMetadata = string.Empty;
            connectionString.otherContent = string.Empty;
            connectionString.dbDirectory = string.Empty;
            connectionString.master = string.Empty;
            // GetOrAdd inserts the placeholder only when the key is absent; otherwise it returns
            // the stored record and drops the placeholder.
            return listDBConn.GetOrAdd(guidCompany, connectionString);
        }
    }
}
