/*
 * Reads component settings from configuration files beside the executing assembly, through one
 * lazily created shared instance. getAppSettingValue reads a key from the AppSettings section via
 * DalrirenConfig and turns a missing value into string.Empty. getAppSettingValueFromProject reads
 * the .NET configuration of a named DLL, and on any failure logs and rethrows.
 */
using System;
using System.IO;
using System.Reflection;
using System.Configuration;
using DalrirenConfig;



namespace CyviNia.Utilities
{
    public class ConfigUtil
    {
        private static volatile ConfigUtil instance = null;
        private static object syncInst = new Object();

        private ConfigUtil() { }

        public static ConfigUtil Instance
        {
            get
            {
                // The volatile field lets this unlocked check see only a fully built instance. The
                // second check inside the lock stops two threads from each creating one.
                if (instance == null)
                {
                    lock (syncInst)
                    {
                        if (instance == null)
                        {
                            instance = new ConfigUtil();
                        }
                    }

                }
                return instance;
            }
        }

        public string getAppSettingValue(string componentName, string keyName)
        {
            DalrirenConfig.Implement.ConfigurationManager cm = new DalrirenConfig.Implement.ConfigurationManager(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), componentName));
            string requiredValue = (string)cm.GetValue("AppSettings", keyName);
            return (requiredValue == null) ? string.Empty : requiredValue;
        }
        public string getAppSettingValueFromProject(string componentName, string keyName)
        {
            string dllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string requiredValue = string.Empty;

            try
            {

                // OpenExeConfiguration reads the file named by the path plus ".config", so
                // component "X" reads X.dll.config. A missing key makes Settings[keyName] null,
                // the Value access throws, and the catch logs it.
                requiredValue = System.Configuration.ConfigurationManager.OpenExeConfiguration(Path.Combine(dllFolder, componentName) + ".dll")
                .AppSettings.Settings[keyName].Value;
            }
            catch (Exception ex)
            {
                DalrirenLog.Logger.WriteError("No se pudo leer el valor: " + keyName, ex);
                // throw; rethrows the original exception with its stack trace.
                throw;
            }
            return requiredValue;
        }
    }
}
