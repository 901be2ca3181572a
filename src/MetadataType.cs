using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Plantilla para importar metadatos de un documento a cargar
    /// </summary>
    [DataContract]
    public class MetadataType
    {
    }
}
