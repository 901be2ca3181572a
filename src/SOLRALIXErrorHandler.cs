using CyviNia.Utilities;
using DalrirenEntities.Base;

namespace CyviNia
{
    /// <summary>
    /// Turns an error code into the error entity whose message comes from the error catalog
    /// SOLRALIXErrors.xml, shipped beside the library. An unknown code gives a null message.
    /// </summary>
    public static class SOLRALIXErrorHandler
    {
        private static ConfigManager catalog = new ConfigManager("SOLRALIXErrors.xml");

        public static ObError SOLRALIXErrorConvert(string code)
        {
            ObError error = new ObError();
            error.DalrirenMessage = catalog.getXmlAttributeValue("error[@code='" + code + "']", "message");
            return error;
        }
    }
}
