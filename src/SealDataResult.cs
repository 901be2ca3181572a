/*
 * Holds four strings for a sealing result: certificate, digital seal, certificate number and
 * version. Each is stored in a private field and exposed through a plain get/set property with no
 * checks, so any value, null included, is kept as given.
 */
using System;

namespace CyviNia
{
    public class SealDataResult
    {
        #region "Campos privados"
        /// <summary>
        /// These fields stay null until their properties are set, because the class has no
        /// constructor or defaults.
        /// </summary>
        private string _certificate;
        private string _digitalSeal;
        private string _certificateNumber;
        private string _version; 
        #endregion

        #region "Campos públicos"
        public string Certificate
        {
            get { return _certificate; }
            set { _certificate = value; }
        }
        public string DigitalSeal
        {
            get { return _digitalSeal; }
            set { _digitalSeal = value; }
        }
        public string CertificateNumber
        {
            get { return _certificateNumber; }
            set { _certificateNumber = value; }
        }
        public string Version 
        {
            get { return _version; }
            set { _version = value; }
        }
        #endregion
    }
}
