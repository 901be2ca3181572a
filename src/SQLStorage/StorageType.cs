namespace CyviNia.SQLStorage
{
    /// <summary>
    /// Kind of storage a company connection belongs to.
    /// </summary>
    public enum StorageType
    {
        DOCUMENT,
        OTHER
    }
}
