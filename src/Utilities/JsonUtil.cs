using Newtonsoft.Json;

namespace CyviNia.Utilities
{
    /// <summary>
    /// Thin wrapper over Json.NET with default settings.
    /// </summary>
    public class JsonUtil
    {
        /// <summary>
        /// This method serializes an object in a string
        /// </summary>
        /// <param name="value">Object to serialize</param>
        /// <returns></returns>
        public static string serializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
