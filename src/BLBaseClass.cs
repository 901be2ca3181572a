namespace CyviNia
{
    /// <summary>
    /// Base of the entities answered by the api.
    /// </summary>
    public class BLBaseClass
    {
    }
}
