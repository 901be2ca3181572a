using System;
using CyviNia;
using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Clase que describe un documento a cargar
    /// </summary>
    [Serializable]
    [DataContract]
    public class UploadDocument
    {
        /// <summary>
        /// Descripción del contenido del archivo a cargar
        /// </summary>
        /// <remarks>
        /// Este campo es obsoleto ya que solo se permite cargar archivos comprimidos en formato ZIP
        /// </remarks>
        [DataMember]
        public string fileDecompressed { get; set; }

        /// <summary>
        /// Nombre del archivo a cargar
        /// </summary>
        /// <remarks>
        /// La extensión del archivo debe ser .ZIP, con cualquier otra extensión, el proceso de carga se cancelará inmediatamente
        /// </remarks>
        [DataMember]
        public string fileName { get; set; }

        /// <summary>
        /// Tipo de plantilla para importar metadatos
        /// </summary>
        [DataMember]
        public MetadataType type { get; set; }

        /// <summary>
        /// Contenido del archivo ZIP a cargar comprimido con Zlib.net, el tamaño límite son 15MB de archivo ZIP
        /// </summary>
        [DataMember]
        public byte[] fileCompressed { get; set; }

        /// <summary>
        /// Identificador Unico del documento
        /// </summary>
        [DataMember]
        public string guidDocument { get; set; }

        /// <summary>
        /// Campos relacionados con el estatus del documento  asociado
        /// </summary>
        [DataMember]
        public MetadataEstatus status { get; set; }
    }
}
