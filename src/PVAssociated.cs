using System;
using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Class that describes the asociated operation payments
    /// </summary>
    [DataContract]
    public class PVAssociated
    {
        /// <summary>
        /// Guid of the asociated payment operqtion document
        /// </summary>
        [DataMember]
        public string GuidDocument { get; set; }

        /// <summary>
        /// Reference to the ERP system
        /// </summary>
        [DataMember]
        public string GuidReference { get; set; }

        /// <summary>
        /// Application type
        /// </summary>
        [DataMember]
        public string ApplicationType { get; set; }

        /// <summary>
        /// Comment
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Aggregation
        /// </summary>
        [DataMember]
        public string AggregationType { get; set; }

    }
}
