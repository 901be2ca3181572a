/*
 * Records whether an upload for a document is valid, with a description.
 */
using System;

namespace CyviNia.SQLStorage.Entities
{
    public class FileUploadEntity
    {
        public String guidDocument { get; set; }
        public bool isValid { get; set; }
        public String description { get; set; }
    }
}
