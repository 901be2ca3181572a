namespace CyviNia.SQLStorage
{
    /// <summary>
    /// Part of a document a company connection keeps.
    /// </summary>
    public enum DataType
    {
        METADATA,
        CONTENT
    }
}
