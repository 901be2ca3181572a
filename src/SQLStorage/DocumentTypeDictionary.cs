/*
 * Caches, per document type, the name of the storage that holds it, and matches type names without
 * regard to case. SqlConnector fills it from the database and reads it back.
 */
using System;
using System.Collections.Concurrent;

namespace CyviNia.SQLStorage
{
    public class DocumentTypeDictionary
    {
        private static ConcurrentDictionary<String, String> storageTypeDictionary = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void setStorageType(String documentType, String storage)
        {
            // The update delegate returns the existing value, so once a type has an entry, even
            // the "" left by an earlier lookup, later calls do not change it.
            storageTypeDictionary.AddOrUpdate(documentType, storage, (k, v) => v);
        }

        /// <summary>
        /// An unknown type is stored with "" and returns "", so lookups grow Count.
        /// </summary>
        public static String getStorageType(String documentType)
        {
            return storageTypeDictionary.GetOrAdd(documentType, "");
        }

        public static int getCountStorageType()
        {
            return storageTypeDictionary.Count;
        }
    }
}
