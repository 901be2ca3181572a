namespace CyviNia
{
    /// <summary>
    /// entidad que recibe los CSD validados desde el api
    /// </summary>
    public class ValidateCerResponse : BLBaseClass
    {
        /// <summary>
        /// PFX bytes stay null until assigned; an empty array differs from null.
        /// </summary>
        public byte[] PFX { get; set; }
    }
}
