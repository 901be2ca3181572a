using System;

namespace CyviNia.Entities
{
    /// <summary>
    /// Schema versions of one company, as kept in SchemaVersionStorage.
    /// </summary>
    public class SchemasCompanyData
    {
        public String GuidCompany { get; set; }
        public float Ver_DocumentsMetadata { get; set; }
        public float Ver_DocumentsContent { get; set; }
        public float Ver_OthersMetadata { get; set; }
        public float Ver_OthersContent { get; set; }
    }
}
