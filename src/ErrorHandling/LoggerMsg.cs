namespace CyviNia.ErrorHandling
{
    /// <summary>
    /// Writes the messages of a static source through DalrirenLog.
    /// </summary>
    public static class LoggerMsg
    {
        public static void loggerVerbose(string method, string text, string source)
        {
            DalrirenLog.Logger.Write("Verbose", source + "." + method + ": " + text);
        }

        public static void loggerCritical(string method, string text, string source)
        {
            DalrirenLog.Logger.Write("Critical", source + "." + method + ": " + text);
        }
    }
}
