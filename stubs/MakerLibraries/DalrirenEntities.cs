// Stand-in for the maker's DalrirenEntities library: only the types that CyviNia uses.
namespace DalrirenEntities.Base
{
    /// <summary>
    /// Error entity; DalrirenMessage is the text shown for the error.
    /// </summary>
    public class ObError
    {
        public string DalrirenMessage { get; set; }
    }
}

namespace DalrirenEntities.Sessions.Etc
{
    public class ObSession
    {
    }
}
