namespace CyviNia
{
    /// <summary>
    /// entidad que recibe los CSD validados desde el api
    /// </summary>
    public class ValidateXMLResponse : BLBaseClass
    {
        /// <summary>
        /// Null until assigned; holds the XML as text, not a parsed document.
        /// </summary>
        public string xmlValid { get; set; }
    }
}
