using System.Runtime.Serialization;

namespace CyviNia
{
    /// <summary>
    /// Base of the payment DTOs; a data contract, since a data contract's base must be one.
    /// </summary>
    [DataContract]
    public class PVResult
    {
    }
}
