using System;
using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Class that describes the a document payment DTO
    /// </summary>
    [DataContract]
    public class PVPayments : PVResult
    {
        /// <summary>
        /// Guid of the documento payment
        /// </summary>
        [DataMember]
        public string GuidDocument { get; set; }

        /// <summary>
        /// RFC
        /// </summary>
        [DataMember]
        public string RFC { get; set; }

        /// <summary>
        /// RazonSocial
        /// </summary>
        [DataMember]
        public string RazonSocial { get; set; }

        /// <summary>
        /// Serie
        /// </summary>
        [DataMember]
        public string Serie { get; set; }

        /// <summary>
        /// Folio
        /// </summary>
        [DataMember]
        public string Folio { get; set; }

        /// <summary>
        /// Fecha
        /// </summary>
        [DataMember]
        public DateTime Fecha { get; set; }

        /// <summary>
        /// Moneda
        /// </summary>
        [DataMember]
        public string Moneda { get; set; }

        /// <summary>
        /// FormaPago
        /// </summary>
        [DataMember]
        public string FormaPago { get; set; }

        /// <summary>
        /// TipoCambio
        /// </summary>
        [DataMember]
        public string TipoCambio { get; set; }

        /// <summary>
        /// Total
        /// </summary>
        [DataMember]
        public decimal Total { get; set; }

        /// <summary>
        /// Monto
        /// </summary>
        [DataMember]
        public decimal Monto { get; set; }
        /// <summary>
        /// RfcEmisorCtaOrd
        /// </summary>
        [DataMember]
        public string RfcEmisorCtaOrd { get; set; }


        /// <summary>
        /// CtaOrdenante
        /// </summary>
        [DataMember]
        public string CtaOrdenante { get; set; }
        /// <summary>
        /// RfcEmisorCtaBen
        /// </summary>
        [DataMember]
        public string RfcEmisorCtaBen { get; set; }

        /// <summary>
        /// CtaBeneficiario
        /// </summary>
        [DataMember]
        public string CtaBeneficiario { get; set; }

        /// <summary>
        /// UUID
        /// </summary>
        [DataMember]
        public string UUID { get; set; }

        /// <summary>
        /// Asociacion
        /// </summary>
        [DataMember]
        public bool Asociacion1 { get; set; }

        /// <summary>
        /// EstatusDoc
        /// </summary>
        [DataMember]
        public string EstatusDoc { get; set; }

        /// <summary>
        /// ValidationStatus
        /// </summary>
        [DataMember]
        public string ValidationStatus { get; set; }

        /// <summary>
        /// NumOperacion
        /// </summary>
        [DataMember]
        public string NumOperacion { get; set; }

        /// <summary>
        /// Referencia
        /// </summary>
        [DataMember]
        public string Referencia { get; set; }

        /// <summary>
        /// Observaciones
        /// </summary>
        [DataMember]
        public string Observaciones { get; set; }

        /// <summary>
        /// Responsable
        /// </summary>
        [DataMember]
        public string Responsable { get; set; }

        /// <summary>
        /// Proceso
        /// </summary>
        [DataMember]
        public string Proceso { get; set; }
    }
}
