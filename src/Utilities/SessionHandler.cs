/*
 * Unwraps an untyped session object as an ObSession. The check compares only simple type names, so
 * a subclass of ObSession is rejected, and a different type also named ObSession passes the check
 * but fails the cast. Every failure, including a null session, ends in the outer catch, which
 * throws a fresh exception with error code 12401 and discards the original.
 */
using DalrirenEntities.Sessions.Etc;
using System;

namespace CyviNia.Utilities
{
    public class SessionHandler
    {
        public ObSession GetSession(object session)
        {
            ObSession CurrentSession = new ObSession();
            try
            {
                if (session.GetType().Name == typeof(ObSession).Name)
                {
                    CurrentSession = (ObSession)session;                    
                }
                else
                {
                    throw new ExceptionSOLRALIX(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12401").DalrirenMessage, "12401",
                        new Exception(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12401").DalrirenMessage));
                }                    
            }
            catch (Exception ex)
            {
                throw new ExceptionSOLRALIX(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12401").DalrirenMessage, "12401",
                    new Exception(SOLRALIXErrorHandler.SOLRALIXErrorConvert("12401").DalrirenMessage));
            }
            return CurrentSession;
        }
    }
}
