/*
 * Tracks upload records per document id in a process-wide concurrent map. Every method lower-cases
 * the id before using it as a key, so ids that differ only in letter case share one entry. A null
 * id throws from ToLower.
 */
using CyviNia.SQLStorage.Entities;
using System;
using System.Collections.Concurrent;

namespace CyviNia.SQLStorage
{
    public class FileUploadDictionary
    {
        private static volatile ConcurrentDictionary<String, FileUploadEntity> listFileUpload = new ConcurrentDictionary<String, FileUploadEntity>();

        public static void setFileUpload(String guidDocument, FileUploadEntity fileUpload)
        {
            String keyGuid = guidDocument.ToLower();
            listFileUpload.AddOrUpdate(keyGuid, fileUpload, (k, v) => fileUpload);
        }

        public static FileUploadEntity getFileUpload(String guidDocument)
        {
            FileUploadEntity fileUploadEntity = null;
            String keyGuid = guidDocument.ToLower();
            // An unknown id is stored with a null record and null is returned, so after a miss the
            // key exists until it is removed or set.
            return listFileUpload.GetOrAdd(keyGuid, fileUploadEntity);
        }

        public static bool removeFileUpload(String guidDocument)
        {
            FileUploadEntity fileUploadEntity = null;
            String keyGuid = guidDocument.ToLower();
            // Returns false when the id has no entry.
            return listFileUpload.TryRemove(keyGuid, out fileUploadEntity);
        }

    }
}
