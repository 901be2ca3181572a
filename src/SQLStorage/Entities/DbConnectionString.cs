/*
 * Holds one company's connection strings: a metadata and a content string for each of the document
 * and other storage kinds, plus the directory and master strings.
 */
namespace CyviNia.SQLStorage.Entities
{
    public class DbConnectionString
    {
        public string documentMetadata { get; set; }

        public string documentContent { get; set; }

        public string otherMetadata { get; set; }

        public string otherContent { get; set; }

        public string dbDirectory { get; set; }

        public string master { get; set; }
    }
}
