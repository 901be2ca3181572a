using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Estatus del documento asociado a un documento a cargar
    /// </summary>
    [DataContract]
    public class MetadataEstatus
    {
    }
}
