namespace CyviNia.ErrorHandling
{
    /// <summary>
    /// Writes the messages of an instance of T through DalrirenLog.
    /// </summary>
    public static class LoggerMessage<T>
    {
        public static void loggerError(string method, string text, T instance)
        {
            DalrirenLog.Logger.Write("Error", typeof(T).Name + "." + method + ": " + text);
        }

        public static void loggerCritical(string method, string text, T instance)
        {
            DalrirenLog.Logger.Write("Critical", typeof(T).Name + "." + method + ": " + text);
        }
    }
}
