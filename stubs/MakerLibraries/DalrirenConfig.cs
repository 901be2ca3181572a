// Stand-in for the maker's DalrirenConfig library: only the members that CyviNia calls.
// Reads an XML settings file in app.config form: a section element holding <add key="" value=""/>.
using System;
using System.Xml;

namespace DalrirenConfig.Implement
{
    public class ConfigurationManager
    {
        private XmlDocument document = new XmlDocument();

        public ConfigurationManager(string path)
        {
            document.Load(path);
        }

        /// <summary>
        /// The section name is matched ignoring case; a missing section or key gives null.
        /// </summary>
        public object GetValue(string section, string key)
        {
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                if (!string.Equals(element.Name, section, StringComparison.OrdinalIgnoreCase))
                    continue;
                foreach (XmlElement add in element.GetElementsByTagName("add"))
                {
                    if (add.GetAttribute("key") == key)
                        return add.GetAttribute("value");
                }
            }
            return null;
        }
    }
}
