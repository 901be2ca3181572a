/*
 * Reads storage settings from SQL Server through the shared SqlExecuter instance. On first use,
 * getBDDocumentType loads the whole type-to-storage table into DocumentTypeDictionary and then
 * answers from that cache. getStorageName points the executer at a given server and asks, per
 * company, whether its current storage is SQL or Lucene. syncConnection guards connection-string
 * creation and syncLock guards the table load; getStorageName holds both, taking syncLock first.
 * Neither lookup lets an error escape; each returns "" instead.
 */
using Component.CipUtility;
using DigitalStorage.SQL.QM;
using DigitalStorage.SQL.QM.Config.DataSources;
using DigitalStorage.SQL.QM.Execution;
using DalrirenLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace CyviNia.SQLStorage
{
    public class SqlConnector
    {        
        static object syncLock = new object();
        static Dictionary<string, string> documentTypeDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static object syncConnection = new object();
        static volatile bool documentTypesLoaded = false;



        public static string getConnectionString(string database) {
            lock (syncConnection) {
                return SqlExecuter.Instance.CreateConnectionString(database);
            }
        } 
        /// <summary>
        /// The storage table is loaded only once, using double-checked locking on a flag that is set
        /// when the load ends, so a lookup waits for a load in progress. Any error returns "".
        /// </summary>
        public static string getBDDocumentType(String typeDocument)
        {
            try
            {
                if (!documentTypesLoaded)
                {
                    lock (syncLock)
                    {
                        if (!documentTypesLoaded)
                        {
                            // The procedure name comes from the spGetStorageByType app setting,
                            // and the procedure runs without parameters against the DB_Directory
                            // connection.
                            String spName = System.Configuration.ConfigurationManager.AppSettings["spGetStorageByType"];
                            List<IDataParameter> parameters = new List<IDataParameter>();
                            SqlExecuter exec = SqlExecuter.Instance;

                            ConfigQueryDataSource myDataSource = new ConfigQueryDataSource();
                            myDataSource.DbConnection = exec.CreateConnectionString("DB_Directory");
                            DictionaryMapContext.Instance.ConfigDictionary(myDataSource);



                            foreach (DataRow row in exec.ExecuteStoredProcWithResults(spName, parameters).Rows)
                            {
                                // Each row maps its MetaType to its DBStorage. Because
                                // setStorageType keeps existing entries, a type that appears twice
                                // keeps its first row's value.
                                DocumentTypeDictionary.setStorageType(row["MetaType"].ToString(), row["DBStorage"].ToString());
                            }
                            // The flag is set only after every row is stored, so if the query
                            // throws it stays false and the next call retries the load.
                            documentTypesLoaded = true;
                        }
                    }
                }
                return DocumentTypeDictionary.getStorageType(typeDocument);
            }
            catch (Exception ex)
            {
                return "";
            }
        }
                
        public static string getStorageName(string guidCompany, string dbServerName, string dbServerUSR, string dbServerPWD)
        {
            string storageName = string.Empty;
            try
            {
                string spName = "spGetCurrentStorage";
                List<IDataParameter> parameters = new List<IDataParameter>();
                SqlExecuter exec = SqlExecuter.Instance;
                parameters.Add(new SqlParameter("@GuidCompany",guidCompany));

                // The storage-table load and getConnectionString use the same executer, so the
                // server is changed and queried under both of their locks.
                lock (syncLock)
                lock (syncConnection)
                {
                    exec.ConfigConnectionString(dbServerName, dbServerUSR, dbServerPWD);

                    ConfigQueryDataSource myDataSource = new ConfigQueryDataSource();
                    myDataSource.DbConnection = exec.CreateConnectionString("DB_Directory");
                    DictionaryMapContext.Instance.ConfigDictionary(myDataSource);
                    // A Result of "1" means SQL. Anything else means Lucene, including a database
                    // null, which Convert.ToString turns into "". With no rows, Rows[0] throws and
                    // the method returns "".
                    if (Convert.ToString(exec.ExecuteStoredProcWithResults(spName, parameters).Rows[0]["Result"]) == "1")
                    {
                        storageName = "SQL";
                    }
                    else
                    {
                        storageName = "Lucene";
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return storageName;
        }
    }
}
