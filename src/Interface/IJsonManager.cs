using System;

namespace CyviNia.Interface
{
    /// <summary>
    /// Edits one JSON file; Dispose writes it, so it is made for "using".
    /// </summary>
    public interface IJsonManager : IDisposable
    {
    }
}
