/*
 * Converts text to a Guid. GetGuid rejects null or empty text with error code 12034, while
 * GetGuidOrNewGuid substitutes a fresh random Guid. In both, non-empty text that is not a valid
 * Guid, including whitespace, makes the Guid constructor throw FormatException.
 */
using DalrirenEntities.Base;
using System;

namespace CyviNia.Utilities
{
    public static class GuidHandler
    {
        public static Guid GetGuid(string guidstring)
        {
            Guid guid;
            if (!string.IsNullOrEmpty(guidstring))
                guid = new Guid(guidstring);
            else
                throw new ExceptionSOLRALIX(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12034").DalrirenMessage, "12034",
                    new Exception(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12034").DalrirenMessage));
            return guid;
        }

        
        public static Guid GetGuidOrNewGuid(string guidstring)
        {
            Guid guid;
            if (!string.IsNullOrEmpty(guidstring))
                guid = new Guid(guidstring);
            else
                guid = Guid.NewGuid();
            return guid;
        }
    }
}
