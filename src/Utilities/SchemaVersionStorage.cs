/*
 * Caches, for the whole process, the four schema version numbers of each company, keyed by its
 * GUID text and loaded from the DatabaseDirectory table on SQL Server. The static constructor
 * loads every row before first use, getDataByGuidCompany reloads one company, and
 * setDataRestoreCompany replaces a cached entry in memory. All writes to the cache pass through
 * AddOrUpdateStorage, which accepts only keys that parse as a GUID. Readers fetch one entry, its
 * content version, or compare two companies' versions with ValidateVersion; most changes are
 * followed by a verbose dump of the whole cache.
 */
using CyviNia.Entities;
using CyviNia.ErrorHandling;
using CyviNia.SQLStorage;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;

namespace CyviNia.Utilities
{
    public static class SchemaVersionStorage
    {
        /// <summary>
        /// Keys compare without regard to case, so "AB12…" and "ab12…" name the same company.
        /// </summary>
        private static volatile ConcurrentDictionary<string, SchemasCompanyData> _companiesStorages = new ConcurrentDictionary<string, SchemasCompanyData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Runs once, before any member is first used. getDataBD rethrows database errors, so a
        /// failure here surfaces as TypeInitializationException, and the type stays unusable for
        /// the rest of the process.
        /// </summary>
        static SchemaVersionStorage() {
            fillCompaniesData();
        }

        /// <summary>
        /// Realiza una consulta a la base de datos para recuperar todos los datos relacionados con las versiones de los esquemas
        /// </summary>
        public static void fillCompaniesData()
        {
            // Loads only while the cache is empty, so a later call does not refresh entries that
            // are already cached; getDataByGuidCompany reloads a single company.
            if (_companiesStorages.Count == 0)
            {
                getDataBD();
            }
        }

        /// <summary>
        /// Obtiene los datos por guidCompany
        /// </summary>
        /// <param name="indexGuid">guidCompany</param>
        /// <returns>SchemasCompanyData</returns>
        public static SchemasCompanyData getStorage(string indexGuid)
        {
            // TryGetValue leaves data null when the key is missing, so callers get null.
            SchemasCompanyData data;
            _companiesStorages.TryGetValue(indexGuid, out data);
            // A missing key is logged as "null".
            LoggerMsg.loggerVerbose(MethodBase.GetCurrentMethod().Name, "Schema recuperado: " + JsonConvert.SerializeObject(data), "SchemaVersionStorage");
            return data;
        }

        public static float getStorageVersion(string indexGuid)
        {
            SchemasCompanyData data;
            _companiesStorages.TryGetValue(indexGuid, out data);
            // Returns only the documents content version. The key must be cached: otherwise data
            // is null and reading the property throws NullReferenceException.
            return data.Ver_DocumentsContent;
        }

        public static bool AddOrUpdateStorage(SchemasCompanyData data)
        {
            bool result = false ;
            Guid guidResult;
            // Only text that parses as a GUID is stored, so "abc" returns false. The key is kept
            // as given, so the braced and plain forms of one GUID become separate entries.
            if (Guid.TryParse(data.GuidCompany, out guidResult))
            {
                if (_companiesStorages.ContainsKey(data.GuidCompany))
                {
                    //Si el key exite sobre escribimos el storage
                    _companiesStorages[data.GuidCompany] = data;
                }
                else
                {
                    // If another thread adds the key between the check and this call, the lambda
                    // keeps the value already stored.
                    _companiesStorages.AddOrUpdate(data.GuidCompany, data, (k,v) => { return v;});
                }
                result = true;
            }

            return result;
        }

        public static bool removeStorage(string indexGuid)
        {
            if (!_companiesStorages.ContainsKey(indexGuid))
            {
                return false;
            }
            SchemasCompanyData typeData;
            // Removes the entry and then logs the remaining cache; the result only reflects
            // whether the key was present at the ContainsKey check.
            _companiesStorages.TryRemove(indexGuid, out typeData);
            printJsonSchemas();
            return true;
        }

        /// <summary>
        /// Valida la version de los esquemas 
        /// </summary>
        /// <param name="guidOrigin">guifOrigin</param>
        /// <param name="guidDestiny">guidDestiny</param>
        /// <returns></returns>
        public static bool ValidateVersion(string guidOrigin, string guidDestiny)
        {
            bool result = false;
            Guid guid1, guid2;
            // Both arguments must parse as GUIDs and both companies must be cached; otherwise the
            // result stays false.
            if (Guid.TryParse(guidOrigin,out guid1) && Guid.TryParse(guidDestiny, out guid2))
            {
                SchemasCompanyData origin;
                SchemasCompanyData destiny;
                _companiesStorages.TryGetValue(guidOrigin, out origin);
                _companiesStorages.TryGetValue(guidDestiny, out destiny);
                if (origin != null && destiny != null)
                {
                    // Exact float equality: 7.4 against 7.4 gives true, while 7.4 against 7.41
                    // gives false on the first differing field.
                    if (origin.Ver_DocumentsMetadata != destiny.Ver_DocumentsMetadata || 
                        origin.Ver_DocumentsContent != destiny.Ver_DocumentsContent || 
                        origin.Ver_OthersMetadata != destiny.Ver_OthersMetadata || 
                        origin.Ver_OthersContent != destiny.Ver_OthersContent)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Realiza una consulta a la base de datos donde se obtiene los datos por GuidCompany
        /// </summary>
        /// <param name="guidCompany">guidCompany</param>
        /// <returns>bool</returns>
        public static bool getDataByGuidCompany(string guidCompany)
        {
            bool result = true;
            try
            {
                // The connection string comes from SqlConnector under the name "DB_Directory".
                string databaseURI = SqlConnector.getConnectionString("DB_Directory");

                string queryString = "SELECT GuidCompany, Ver_DocumentsMetadata ,Ver_DocumentsContent ,Ver_OthersMetadata ,Ver_OthersContent FROM DatabaseDirectory WHERE GuidCompany = @GuidCompany";

                using (SqlConnection connection = new SqlConnection(databaseURI))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(queryString, connection))
                    {
                        // A null guid is sent as DBNull; with SQL Server's default null handling,
                        // "= NULL" matches no row, so the cache stays unchanged and the method
                        // still returns true.
                        command.Parameters.AddWithValue("@GuidCompany", (object)guidCompany ?? DBNull.Value);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows whose GuidCompany does not parse as a GUID are skipped
                                // silently by AddOrUpdateStorage.
                                AddOrUpdateStorage(MapTo(reader));
                            }
                            reader.Close();
                        }
                    }
                    connection.Close();
                }

                printJsonSchemas();
            }
            catch (Exception ex)
            {
                //Grabamos el Log
                LoggerMsg.loggerCritical(MethodBase.GetCurrentMethod().Name, ex.Message, "SchemaVersionStorage");
                // Any connection or query error is logged, and the method returns false rather
                // than throwing.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Actualiza los datos en la base de datos y el storage de los datos por la compañia
        /// </summary>
        /// <param name="guidCompany">guidCompany</param>
        /// <param name="Content">Content</param>
        /// <param name="DocumentMetadata">DocumentMetadata</param>
        /// <returns></returns>
        public static bool setDataRestoreCompany(string guidCompany, double Content, double DocumentMetadata)
        {
            // Only the in-memory cache changes here; no SQL runs in this method. The company must
            // already be cached: if getStorage returns null, the dereference throws and the method
            // returns false.
            bool result = true;
            try
            {
                //Actualizamos el storage
                // A new object replaces the cached one, so readers never see it half changed.
                SchemasCompanyData schema = new SchemasCompanyData() { GuidCompany = getStorage(guidCompany).GuidCompany };
                schema.Ver_DocumentsMetadata = (float)DocumentMetadata;
                schema.Ver_DocumentsContent = (float)Content;
                // The "others" versions take the same values as the document versions, so a
                // restore leaves the two groups equal.
                schema.Ver_OthersMetadata = (float)DocumentMetadata;
                schema.Ver_OthersContent = (float)Content;

                AddOrUpdateStorage(schema);

                printJsonSchemas();
            }
            catch(Exception ex)
            {
                //Grabamos el Log
                LoggerMsg.loggerCritical(MethodBase.GetCurrentMethod().Name, ex.Message, "SchemaVersionStorage");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Obtiene todos los datos del storage
        /// </summary>
        /// <returns>SchemasCompanyData</returns>
        public static List<SchemasCompanyData> getAllValues()
        {
            // Returns a copy, so later cache changes do not show up in the list.
            return new List<SchemasCompanyData>(_companiesStorages.Values);
        }

        public static void printJsonSchemas()
        {
            LoggerMsg.loggerVerbose(MethodBase.GetCurrentMethod().Name, "Valores diccionario schemas \n" + JsonConvert.SerializeObject(new List<SchemasCompanyData>(_companiesStorages.Values)), "SchemaVersionStorage");
        }

        /// <summary>
        /// Loads every row of the table into the cache. Errors are logged and rethrown, so a
        /// failure started by the static constructor fails type initialization.
        /// </summary>
        private static object getDataBD()
        {
            int numReg = 0;
            try
            {
                string databaseURI = SqlConnector.getConnectionString("DB_Directory");

                string queryString = "SELECT GuidCompany, Ver_DocumentsMetadata ,Ver_DocumentsContent ,Ver_OthersMetadata ,Ver_OthersContent FROM DatabaseDirectory";

                using (SqlConnection connection = new SqlConnection(databaseURI))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(queryString, connection))
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                AddOrUpdateStorage(MapTo(reader));
                            }
                            reader.Close();
                        }
                    }
                    connection.Close();
                }

                printJsonSchemas();
            }
            catch (Exception ex)
            {
                //Grabamos el Log
                LoggerMsg.loggerCritical(MethodBase.GetCurrentMethod().Name, ex.Message, "SchemaVersionStorage");
                throw ex;
            }
            return numReg;
        }

        /// <summary>
        /// A NULL version column falls back to 7.4 for metadata and 2.4 for content. ToString and
        /// float.Parse both use the current culture, so the text round-trips. GuidCompany is taken
        /// as text, and a NULL there gives an empty string, which AddOrUpdateStorage rejects.
        /// </summary>
        private static SchemasCompanyData MapTo(SqlDataReader reader)
        {
            return new SchemasCompanyData()
            {
                GuidCompany = reader["GuidCompany"].ToString(),
                Ver_DocumentsMetadata = reader["Ver_DocumentsMetadata"] != DBNull.Value ? float.Parse(reader["Ver_DocumentsMetadata"].ToString()) : 7.4F,
                Ver_DocumentsContent = reader["Ver_DocumentsContent"] != DBNull.Value ? float.Parse(reader["Ver_DocumentsContent"].ToString()) : 2.4F,
                Ver_OthersMetadata = reader["Ver_OthersMetadata"] != DBNull.Value ? float.Parse(reader["Ver_OthersMetadata"].ToString()) : 7.4F,
                Ver_OthersContent = reader["Ver_OthersContent"] != DBNull.Value ? float.Parse(reader["Ver_OthersContent"].ToString()) : 2.4F
            };
           
        }
    }
}
