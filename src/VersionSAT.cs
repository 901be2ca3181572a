namespace CyviNia
{
    /// <summary>
    /// Class that describes the version SAT retention invoicing
    /// </summary>
    public class VersionRetencion
    {
        /// <summary>
        /// With this version, the version is set to 1.0
        /// </summary>
        public const string V_2017 = "1.0";
        /// <summary>
        /// The name carries a year and the value a version string; compare against the value, "2.0"
        /// here, never the year in the name.
        /// </summary>
        public const string V_2021 = "2.0";
    }

    /// <summary>
    /// Class that describes the version SAT invoicing
    /// </summary>
    public class VersionCFDI
    {
        /// <summary>
        /// With this version, the version is set to 3.0
        /// </summary>
        public const string V_2011 = "3.0";

        /// <summary>
        /// With this version, the version is set to 3.2
        /// </summary>
        public const string V_2012 = "3.2";

        /// <summary>
        /// With this version, the version is set to 3.3
        /// </summary>
        public const string V_2017 = "3.3";

        /// <summary>
        /// With this version, the version is set to 4.0
        /// </summary>
        public const string V_2021 = "4.0";

        /// <summary>
        /// CFDI start date 2012
        /// </summary>
        public const string V_2012_DATE_START = "2012-01-01T00:00:00.0000000Z";

        /// <summary>
        /// CFDI end date 2011
        /// </summary>
        public const string V_2011_DATE_END = "2012-07-01T00:00:00.0000000Z";

        /// <summary>
        /// In both this class and VersionCFD, the 2011 end date falls six months after the 2012
        /// start date, so a date in that span lies inside both ranges. The dates are fixed-width
        /// UTC text, so ordinal string order matches time order. This value shares the text "1.0"
        /// with other constants but stands for a separate version.
        /// </summary>
        public const string V_2012_TIMBREFISCAL = "1.0";
    }

    /// <summary>
    /// Class that describes the version SAT invoicing
    /// </summary>
    public class VersionCFD
    {
        /// <summary>
        /// With this version, the version is set to 2.0
        /// </summary>
        public const string V_2011 = "2.0";

        /// <summary>
        /// With this version, the version is set to 2.2
        /// </summary>
        public const string V_2012 = "2.2";

        /// <summary>
        /// CFDI start date 2012
        /// </summary>
        public const string V_2012_DATE_START = "2012-01-01T00:00:00.0000000Z";

        /// <summary>
        /// CFDI end date 2011
        /// </summary>
        public const string V_2011_DATE_END = "2012-07-01T00:00:00.0000000Z";


    }

    /// <summary>
    /// Class that describes the XSLT version SAT invoicing
    /// </summary>
    public class VersionDocumentoFiscal
    {
        /// <summary>
        /// With this version, the version is set to 1.0
        /// </summary>
        public const string V_1_0 = "1.0";

        /// <summary>
        /// With this version, the version is set to 1.1
        /// </summary>
        public const string V_1_1 = "1.1";

        /// <summary>
        /// With this version, the version is set to 1.2
        /// </summary>
        public const string V_1_2 = "1.2";

        /// <summary>
        /// With this version, the version is set to 1.3
        /// </summary>
        public const string V_1_3 = "1.3";

    }


    /// <summary>
    /// Class that describes the Codes Errors return for platforma Cancel.
    /// </summary>
    public class CancelErrorCFDI
    {
        /// <summary>
        /// Error Code cancel
        /// </summary>
        public const string CANCELED_CODE = "201";

        /// <summary>
        /// Error Code cancel previusly
        /// </summary>
        public const string CANCELED_PREVIAMENTE = "202";

        /// <summary>
        /// Error Code cancel for retencion
        /// </summary>
        public const string CANCELED_CODE_RET = "1201";

        /// <summary>
        /// Error Code cancel previusly for retencion
        /// </summary>
        public const string CANCELED_PREVIAMENTE_RET = "1202";

    }

    /// <summary>
    /// class  that describes the process cancel.
    /// </summary>
    public class CancelProcess
    {
        /// <summary>
        /// Cancel Process
        /// </summary>
        public const string Cancelado = "Cancelado";

        /// <summary>
        /// Validation Process
        /// </summary>
        public const string Vigente = "Vigente";
    }

    /// <summary>
    /// Class with a version diccionary value.
    /// </summary>
    public class VersionDiccionaryFix
    {
        /// <summary>
        /// Version of CFD dictionary
        /// </summary>
        public const string V_CFD_2012_2011 = "DictionaryFixes22";

        /// <summary>
        /// Version of CFDi dictionary
        /// </summary>
        public const string V_CFDI_2012_2011 = "DictionaryFixes32";
    }
}
