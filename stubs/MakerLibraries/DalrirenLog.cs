// Stand-in for the maker's DalrirenLog library: only the members that CyviNia calls.
// Entries go to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace DalrirenLog
{
    public static class Logger
    {
        public static void Write(string level, string message)
        {
            Trace.WriteLine(message, level);
        }

        public static void WriteError(string message, Exception exception)
        {
            Write("Error", exception == null ? message : message + ": " + exception);
        }
    }
}
