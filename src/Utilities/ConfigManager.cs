/*
 * Loads an XML configuration file and answers section and attribute queries on it. The constructor
 * resolves the given name against the application base directory and loads it. A load failure of
 * one of the caught kinds is not thrown: it is stored as a Spanish message in LoadError and
 * written out through m_Debug. That leaves an empty document, on which every query returns null.
 * Queries match names anywhere in the document and use only the first match.
 */
using System;
using System.Xml;
using System.IO;
using DalrirenConfig;

namespace CyviNia.Utilities
{
    internal class ConfigManager
    {
        private XmlDocument diccionario = new XmlDocument();
        private string loadError = "";

        public XmlDocument Diccionario
        {
            get { return diccionario; }
            set { diccionario = value; }
        }

        public string LoadError
        {
            get { return loadError; }
            set { loadError = value; }
        }

        public ConfigManager(string diccURL)
        {
            try
            {
                // Path.Combine returns diccURL unchanged when it is already rooted, so an absolute
                // path bypasses the base directory.
                diccURL = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, diccURL);
                diccionario.Load(diccURL);
            }
            catch (XmlException e)
            {
                LoadError = "Hay un error de carga o de análisis en el archivo XML. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (ArgumentNullException e)
            {
                // Path.Combine throws this for a null name. ArgumentNullException derives from
                // ArgumentException, so this catch must stay above the general one.
                LoadError = "El valor de filename es null. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (ArgumentException e)
            {
                LoadError = "filename es una cadena de longitud cero que solo contiene espacios en blanco o uno o varios caracteres no válidos definidos por InvalidPathChars. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (PathTooLongException e)
            {
                LoadError = "La ruta de acceso especificada, el nombre de archivo o ambos superan la longitud máxima definida por el sistema.  Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (DirectoryNotFoundException e)
            {
                LoadError = "La ruta de acceso especificada no es válida. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (FileNotFoundException e)
            {
                LoadError = "No se encontró el archivo especificado. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (IOException e)
            {
                // Reached only for I/O failures not caught above; the more specific IOException
                // subclasses must stay above this catch. Exception types not listed here escape
                // the constructor.
                LoadError = "Se produjo un error de E/S al abrir el archivo. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (UnauthorizedAccessException e)
            {
                LoadError = "filename especificó un archivo que es de solo lectura. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (NotSupportedException e)
            {
                LoadError = "filename está en un formato no válido. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
            catch (System.Security.SecurityException e)
            {
                LoadError = "El llamador no dispone del permiso requerido. Excepción: " + e.Message;
                m_Debug("PACService", LoadError);
            }
        }

        public XmlNode getSection(string sectionName)
        {
            // sectionName goes into the XPath expression as is, so it may hold a path such as
            // "a/b", and text that is not valid XPath throws. The first match in document order is
            // returned.
            return diccionario.SelectSingleNode("//" + sectionName);
        }

        public XmlNodeList getSections(string sectionName)
        {
            return diccionario.SelectNodes("//" + sectionName);
        }

        public XmlAttribute getXmlAttribute(string sectionName, string attributeName)
        {
            XmlNode sectionPointer = diccionario.SelectSingleNode("//" + sectionName);
            if (sectionPointer != null)
            {
                // Only the first matching section is examined: if it lacks the attribute, the
                // result is null even when a later section of the same name has it.
                XmlAttribute attributeValue = (XmlAttribute)sectionPointer.SelectSingleNode("./@" + attributeName);
                if (attributeValue != null)
                {
                    return attributeValue;
                }
            }
            return null;
        }

        public string getXmlAttributeValue(string sectionName, string attributeName)
        {
            // Same lookup as getXmlAttribute, but returns the attribute's text instead of the
            // node.
            XmlNode sectionPointer = diccionario.SelectSingleNode("//" + sectionName);
            if (sectionPointer != null)
            {
                XmlAttribute attributeValue = (XmlAttribute)sectionPointer.SelectSingleNode("./@" + attributeName);
                if (attributeValue != null)
                {
                    return attributeValue.Value;
                }
            }
            return null;
        }

        public void m_Debug(string PropertyName, string message)
        {
            try
            {
                // Writes only when a cac directory exists at the root of the current drive;
                // otherwise nothing is recorded.
                if (Directory.Exists("\\cac\\"))
                {
                    string[] delimiter = { "⌂" };
                    // Each piece of the message between delimiter characters becomes one line. The
                    // file for a property name is overwritten on every call, so only the latest
                    // message survives, and errors while writing are swallowed.
                    File.WriteAllLines("\\cac\\CAC_" + PropertyName + ".txt", message.Split(delimiter, StringSplitOptions.None));
                }
            }
            catch { }
        }
    }
}
