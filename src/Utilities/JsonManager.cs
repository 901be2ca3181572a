/*
 * Keeps one JSON object in memory, tied to a file path, and lets callers read, add, replace and
 * remove parts of it by JSONPath. Each constructor either loads the file, or starts from a seed
 * object, a seed string or an empty object. Edits change only the in-memory tree until
 * updateJsonFile or Dispose writes it back through saveJson. The conditional operations take a
 * "property=value" condition, deserialize each candidate token to T and compare one property read
 * by reflection. Public methods catch exceptions, log them and return false, default(T) or an
 * empty string, so a failure never reaches the caller.
 */
using CyviNia.ErrorHandling;
using CyviNia.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace CyviNia.Utilities
{
    public class JsonManager : IJsonManager
    {
        /// <summary>
        /// Root of the document; every read and edit goes through it. Whole-root replacement in
        /// updateItemValueFromObject swaps this reference, and Dispose sets it to null.
        /// </summary>
        JObject jsonObj;
        /// <summary>
        /// Target file for saveJson; the constructors never create its directory.
        /// </summary>
        string filePath;

        /// <summary>
        /// Builds the root from an object without touching the file. The cast needs an
        /// object-shaped result: a List, for example, serializes to a JArray, and the cast throws
        /// InvalidCastException out of the constructor.
        /// </summary>
        public JsonManager(Object value, string jsonFilePath) {
            jsonObj = (JObject)JToken.FromObject(value);
            filePath = jsonFilePath;
        }

        /// <summary>
        /// An existing file always wins over the json argument; the seed is only used, and written
        /// at once, when the file is missing.
        /// </summary>
        public JsonManager(string json, string jsonFilePath)
        {
            //Leemos el archivo el orden de lectura va a ser:
            //1 leer el archivo json 
            //2 crear un json object y escribirlo en el archivo json

            filePath = jsonFilePath;
            if (File.Exists(filePath))
            {
                using (StreamReader file = File.OpenText(filePath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    // The file's root must be a JSON object, otherwise the cast throws and
                    // construction fails, since nothing here catches it.
                    jsonObj = (JObject)JToken.ReadFrom(reader);
                }
            }
            else
            {
                // JObject.Parse throws on invalid text or on a root that is not an object; the
                // exception leaves the constructor.
                jsonObj = JObject.Parse(json);
                // Writes the seed at once, so the next construction with the same path loads the
                // file and ignores its json argument.
                saveJson();
            }
        }

        /// <summary>
        /// A missing file gives an empty object; nothing is written until updateJsonFile or Dispose
        /// is called.
        /// </summary>
        public JsonManager(string jsonFilePath)
        {
            filePath = jsonFilePath;

            if (File.Exists(filePath))
            {
                using (StreamReader file = File.OpenText(filePath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    jsonObj = (JObject)JToken.ReadFrom(reader);
                }
            }
            else
            {
                jsonObj = new JObject();
            }
        }

        /// <summary>
        /// File.CreateText creates or truncates the file, and WriteTo writes compact JSON, because
        /// the writer's default formatting is none. Exceptions propagate: updateJsonFile turns them
        /// into false, but Dispose lets them through.
        /// </summary>
        private void saveJson()
        {
            using (StreamWriter file = File.CreateText(filePath))
            using (JsonTextWriter writer = new JsonTextWriter(file))
            {
                jsonObj.WriteTo(writer);
            }
        }

        /// <summary>
        /// Any text containing '$' counts as a path, so "$.items[0]" is selected while "items" is
        /// treated as a top-level property name. Only removeItem uses this test.
        /// </summary>
        private bool isJPath(string jpath) {
            return jpath.Contains("$");
        }

        /// <summary>
        /// True whenever JToken.Parse accepts the text: "42", "true", "[1]" and "\"x\"" pass, but
        /// "hello" fails, and the caught exception is discarded.
        /// </summary>
        private bool validStringJson(string jsonstring) {
            bool valid = false;
            try
            {
                JToken.Parse(jsonstring);
                valid = true;
            }
            catch (Exception e) { }
            return valid;
        }

        /// <summary>
        /// cond must have the form "property=value", split at the first "="; the value is compared
        /// with the property of each entry deserialized as T.
        /// </summary>
        private void updateItemValueFromString<T>(string jpath, string value, string cond, string name)
        {
            // A limit of 2 keeps any later '=' in the value, so "Name=a=b" gives the property
            // "Name" and the value "a=b".
            string[] conditions = cond.Split(new char[] { '=' }, 2);

            if (conditions.Length == 0)
            {
                LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name,"Las condiciones para obtener el objeto son invalidas",this);
                return;
            }   

            string propCond = conditions[0];
            // Kept as a string; getTokenByProperty compares it with the text of a typed property,
            // so "Id=5" matches an int Id of 5.
            object valCond = conditions[1];

            //si el jpath no es vacio y el nombre viene vacio reemplazo el elemento pero si el item es un Jarray entonces hay que buscar el ojeto correcto a reemplazar

            if (!string.IsNullOrWhiteSpace(jpath) && string.IsNullOrWhiteSpace(name))
            {
                // SelectToken returns null when nothing matches and throws when the path matches
                // more than one token; updateItemValue turns that exception into false.
                JToken item = jsonObj.SelectToken(jpath);

                if (item == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con los parametros", this);
                    return;
                }
                
                // For an array, only the first element meeting the condition is replaced, and no
                // match changes nothing, without a log. For any other token, the condition is
                // ignored and the token itself is replaced.
                if (item is JArray)
                {
                    JToken token = getTokenFromList<T>(item, propCond, valCond);

                    if (token != null)
                    {
                        // value must be JSON text: "abc" throws a parse error that makes
                        // updateItemValue return false. To store that string, pass "\"abc\"". With
                        // an empty jpath neither branch runs, so nothing changes.
                        token.Replace(JToken.Parse(value));
                    }
                }
                else
                {
                    item.Replace(JToken.Parse(value));
                }
            }
            else if (!string.IsNullOrWhiteSpace(jpath) && !string.IsNullOrWhiteSpace(name))
            {
                // With a name, only that property of the chosen object gets the new value.
                // Property(name) yields null for a missing name, and the dereference throws, which
                // updateItemValue reports as false.
                JToken item = jsonObj.SelectToken(jpath);

                if (item == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con los parametros", this);
                    return;
                }

                if (item is JArray)
                {
                    JToken token = getTokenFromList<T>(item, propCond, valCond);

                    if (token != null)
                    {
                        ((JObject)token).Property(name).Value.Replace(JToken.Parse(value));
                    }
                }
                else
                {
                    ((JObject)item).Property(name).Value.Replace(JToken.Parse(value));
                }
            }
        }

        /// <summary>
        /// Unconditional update used when cond is blank: value is serialized, then it either
        /// replaces the token at jpath or is stored under name, or it acts on the root when jpath
        /// is blank.
        /// </summary>
        private void updateItemValueFromObject<T>(string jpath, object value, string name)
        {

            JToken replacedItem = JToken.FromObject(value);

            if (replacedItem == null)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, "Error parsing object to json", this);
                throw new Exception("Error parsing object to json");
            }

            if (!string.IsNullOrWhiteSpace(jpath))
            {
                JToken item = jsonObj.SelectToken(jpath);

                // The throw is caught by updateItemValue, which logs it and returns false.
                if (item == null)
                {
                    LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, "Error al obtener el objeto con la ruta " + jpath, this);
                    throw new Exception("Error parsing object to json");
                }

                if (string.IsNullOrWhiteSpace(name))
                {
                    item.Replace(replacedItem);
                }
                else
                {
                    // The indexer creates the property when it is missing, unlike
                    // Property(name).Value.Replace, which throws on a missing name.
                    item[name] = replacedItem;
                }   
            }
            else
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    // Replacing the whole root requires value to serialize to an object; otherwise
                    // the cast throws and the old root stays.
                    jsonObj = (JObject)replacedItem;
                }
                else
                {
                    jsonObj[name] = replacedItem;
                }
            }
        }

        /// <summary>
        /// Conditional update used when cond is not blank. It selects the target exactly like
        /// updateItemValueFromString, but it stores a serialized object instead of parsed JSON
        /// text.
        /// </summary>
        private void updateItemValueFromObject<T>(string jpath, object value, string cond, string name)
        {
            JToken replacedItem = JToken.FromObject(value);
            if (replacedItem == null)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, "Error parsing object to json", this);
                throw new Exception("Error parsing object to json");
            }

            string[] conditions = cond.Split(new char[] { '=' }, 2);
            if (conditions.Length == 0)
            {
                LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "Las condiciones para obtener el objeto son invalidas", this);
                return;
            }
            string propCond = conditions[0];
            object valCond = conditions[1];

            //aqui va en caso de que el jpath si tenga valor y el name no pero hay que buscar el objeto con la condicion
            if (!string.IsNullOrWhiteSpace(jpath) && string.IsNullOrWhiteSpace(name))
            {
                JToken item = jsonObj.SelectToken(jpath);

                if (item == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la ruta proporcionada", this);
                    return;
                }

                if (item is JArray)
                {
                    JToken token = getTokenFromList<T>(item, propCond, valCond);

                    if (token != null)
                    {
                        token.Replace(replacedItem);
                    }
                }
                else
                {
                   item.Replace(replacedItem);
                    return;
                }
            }//En caso de que se tenga que cambiar solo la propiedad en especifico
            else if(!string.IsNullOrWhiteSpace(jpath) && !string.IsNullOrWhiteSpace(name))
            {
                //En este caso si se tiene que buscar a que objeto hay que cambiarle la propiedad
                JToken item = jsonObj.SelectToken(jpath);

                // This branch does not check item for null, so a path matching nothing throws
                // here, and updateItemValue returns false.
                if (item is JArray)
                {
                    JToken token = getTokenFromList<T>(item, propCond, valCond);

                    if (token != null)
                    {
                        ((JObject)token).Property(name).Value.Replace(replacedItem);
                    }
                }
                else
                {
                    ((JObject)item).Property(name).Value.Replace(replacedItem);
                    return;
                }
            }
            else
            {
                // With a blank jpath the condition is ignored: a name sets that top-level
                // property, and no name replaces the whole root.
                if (string.IsNullOrWhiteSpace(jpath) && !string.IsNullOrWhiteSpace(name))
                {
                    jsonObj[name] = replacedItem;
                }
                else
                {
                    jsonObj = (JObject)replacedItem;
                }
            }
        }

        /// <summary>
        /// At the top level, text that parses as JSON is stored as parsed, so "5" becomes the
        /// number 5, while other text such as "abc" is stored as a JSON string. Under a path, the
        /// text must parse. A path matching nothing leaves the document unchanged.
        /// </summary>
        private void addItemValueFromString(string itempath, string itemvalue, string itemname) {
            
            if (String.IsNullOrWhiteSpace(itempath))
            {
                if (validStringJson(itemvalue))
                {
                    // JObject.Add throws when itemname already exists, so adding never overwrites;
                    // use updateItemValue for that.
                    jsonObj.Add(itemname, JToken.Parse(itemvalue));
                }
                else
                {
                    jsonObj.Add(itemname, JToken.FromObject(itemvalue));
                }
            }
            else
            {
                JToken item = jsonObj.SelectToken(itempath);
                if(item != null)
                {
                    if (item is JArray)
                    {
                        ((JArray)item).Add(JToken.Parse(itemvalue));
                    }
                    else
                    {
                        // The cast throws when the path selects a primitive value rather than an
                        // array or object.
                        JObject itemObj = (JObject)item;

                        if (string.IsNullOrWhiteSpace(itemname))
                        {
                            itemObj.Add(JToken.Parse(itemvalue));
                        }
                        else
                        {
                            itemObj.Add(itemname, JToken.Parse(itemvalue));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same placement rules as addItemValueFromString, with value serialized by
        /// JToken.FromObject. Here a path matching nothing throws, and addItemValue returns false.
        /// </summary>
        private void addItemValueFromObject(string itempath, object itemvalue, string itemname)
        {
            if (String.IsNullOrWhiteSpace(itempath))
            {
                jsonObj.Add(itemname, JToken.FromObject(itemvalue));
            }
            else
            {
                JToken item = jsonObj.SelectToken(itempath);

                if (item != null)
                {
                    if (item is JArray)
                    {
                        ((JArray)item).Add(JToken.FromObject(itemvalue));
                    }
                    else
                    {
                        JObject itemObj = (JObject)item;

                        if (string.IsNullOrWhiteSpace(itemname))
                        {
                            itemObj.Add(JToken.FromObject(itemvalue));
                        }
                        else
                        {
                            itemObj.Add(itemname, JToken.FromObject(itemvalue));
                        }
                    }
                }
                else
                {
                    throw new Exception("No es posible guardar el elemento en un objeto null");
                }
            }
        }

        /// <summary>
        /// GetProperty looks up a public instance property by exact, case-sensitive name. A missing
        /// name makes it return null, and the chained call throws; the catch logs the name and
        /// returns default(T), null for object.
        /// </summary>
        private T getPropValue<T>(object src, string propName)
        {
            try
            {
                return (T)src.GetType().GetProperty(propName).GetValue(src, null);
            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, "El objeto no contiene una propiedad llamada " + propName, this);
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return default(T);
            }
        }

        /// <summary>
        /// Walks the array's children in order and returns the first one that matches; an empty
        /// array or no match gives null. Every child is deserialized to T, so a child that cannot
        /// be converted throws and ends the search.
        /// </summary>
        private JToken getTokenFromList<T>(JToken item, string property, object value)
        {
            JToken returnitem = null;

            foreach (JToken subitem in item)
            {
                returnitem = getTokenByProperty<T>(subitem, property, value);
                if (returnitem != null)
                {
                    return subitem;
                }
            }
            return returnitem;
        }

        private JToken getTokenByProperty<T>(JToken item, string property, object value)
        {
            // The whole token is deserialized to T just to read one property. For example, with T
            // having an int Id, the condition "Id=5" gives the string "5". The boxed 5 does not
            // equal that string, but its invariant text "5" does, so the token matches.
            T obj = item.ToObject<T>();

            object propValue = getPropValue<object>(obj, property);

            // A string condition on a property of another type, such as a number or a boolean, is
            // compared with the property's invariant text, ignoring case.
            if (propValue != null && (propValue.Equals(value) || (value is string && !(propValue is string) &&
                string.Equals(Convert.ToString(propValue, CultureInfo.InvariantCulture), (string)value, StringComparison.OrdinalIgnoreCase)))) {
                return item;
            }
            //Retornamos el null porque no encontramos ninguno
            return null;
        }

        /// <summary>
        /// A blank path converts the whole root. A path matching nothing, or a failed conversion,
        /// gives default(T), which looks the same as a stored null or 0.
        /// </summary>
        public T getItemToObcject<T>(string jpath)
        {
            try
            {

                if (!string.IsNullOrWhiteSpace(jpath))
                {
                    var item = jsonObj.SelectToken(jpath);
                    return item == null ? default(T) : item.ToObject<T>();
                }
                else
                {
                    return jsonObj.ToObject<T>();
                }

            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return default(T);
            }
        }
    
        public T getItemToObcject<T>(string jpath, string property, string value)
        {
            try
            {

                // Unlike the overload above, jpath is passed to SelectToken even when blank.
                JToken obj = jsonObj.SelectToken(jpath);

                if (obj == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la ruta proporcionada", this);
                    return default(T);
                }
                else  if(obj is JArray)
                {
                    // For an array, the first element meeting the condition is converted, and no
                    // match gives default(T).
                    JToken token = getTokenFromList<T>(obj, property, value);
                    return token == null ? default(T) : token.ToObject<T>();
                }
                else
                {
                   // A non-array token whose property is missing, null or different gives default(T).
                   return getTokenByProperty<T>(obj, property, value) != null ? obj.ToObject<T>() : default(T);
                }
            }
            catch(Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return default(T);
            }
        }
        
        /// <summary>
        /// Objects and arrays come back as indented JSON, while a string value comes back without
        /// quotes. A missing token gives string.Empty, just like an empty string value.
        /// </summary>
        public string getItemToString(string jpath)
        {
            try
            {
                JToken item = jsonObj.SelectToken(jpath);
                return item == null ? string.Empty : item.ToString();
            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return string.Empty;
            }
        }

        /// <summary>
        /// value is compared as an object: passing the int 5 matches an int property through
        /// Equals, and passing "5" matches it through the text comparison in getTokenByProperty.
        /// </summary>
        public bool existItem<T>(string jpath, string property, object value)
        {
            try
            {
                JToken item = jsonObj.SelectToken(jpath);

                if(item == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la ruta proporcionada", this);
                    return false;
                }
                else if (item is JArray)
                {
                    return getTokenFromList<T>(item, property, value) != null;//Obtener item comparando por propertyObject y value
                }
                else
                {
                    return getTokenByProperty<T>(item, property, value) != null;
                }
            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// Only a value whose runtime type is exactly string takes the JSON-text route, and there
        /// cond is always split, so a null cond ends in false. Other values use the overload chosen
        /// by whether cond is blank. A null value throws on GetType and gives false. The result is
        /// true even when no token matched.
        /// </summary>
        public bool updateItemValue<T>(string itempath, object value, string cond, string name = "")
        {
            try
            {
                if (value.GetType() == typeof(string))
                {
                    //Si es un string
                    updateItemValueFromString<T>(itempath, value.ToString(), cond, name);
                }
                else
                {
                    //Si es un objeto
                    if (string.IsNullOrWhiteSpace(cond))
                    {
                        updateItemValueFromObject<T>(itempath, value, name);
                    }
                    else
                    {
                        updateItemValueFromObject<T>(itempath, value, cond, name);
                    }
                }
                return true;
            }
            catch(Exception e) {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// A string is treated as JSON text or plain text, as addItemValueFromString decides; any
        /// other value is serialized. Returns false when an add throws, for example on a duplicate
        /// name.
        /// </summary>
        public bool addItemValue(string itempath, object itemvalue, string itemname = null)
        {
            try
            {
                if (itemvalue.GetType() == typeof(string))
                {
                    //Si es un string
                    addItemValueFromString(itempath, itemvalue.ToString(), itemname);
                }
                else
                {
                    //Si es un objeto
                    addItemValueFromObject(itempath, itemvalue, itemname);
                }
            
                return true;
            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// Without a name, a path containing '$' removes the selected token from its parent, and
        /// plain text removes a top-level property. JObject.Remove reports a missing key by
        /// returning false, which is ignored, so the call still returns true. With a name, that
        /// property is removed from the object at itempath.
        /// </summary>
        public bool removeItem(string itempath, string name = "") {
            try
            {
                if (String.IsNullOrWhiteSpace(name))
                {
                    //Esta situacion se da en caso de que necesitemos eliminar un objeto ya sea arreglo u opbjeto
                    //Si es un jtoken va en la primera posicion sino en la segunda
                    if (isJPath(itempath))
                    {
                        //Si es un jPath
                        var item = jsonObj.SelectToken(itempath);
                        if (item != null)
                        {
                            item.Remove();
                        }
                    }
                    else
                    {
                        //Cuando se trata de un objeto solo se eliminara el primer nivel del objeto
                        jsonObj.Remove(itempath);
                    }
                }
                else
                {
                    //Esta situacion se da cuando necesitamos eliminar una propiedad de un objeto pero no el objeto
                    var item = jsonObj.SelectToken(itempath);
                    if (item != null)
                    {
                        ((JObject)item).Property(name).Remove();
                    }
                }
                
                return true;
            }
            catch (Exception e) {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// For an array, the first element meeting the condition is removed, or only its property
        /// name when a name is given. For an object, the condition is checked on the object itself,
        /// and then only its property name is removed.
        /// </summary>
        public bool removeItem<T>(string jpath, string cond, string name = "") {
            try
            {
                // A cond without '=' yields one part, so reading conditions[1] throws, and the
                // catch returns false.
                string[] conditions= cond.Split(new char[] { '=' }, 2);

                if (conditions.Length == 0)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "La condición tiene que ser en formato key=value", this);
                    return false;
                }

                string propCond = conditions[0];
                object valCond = conditions[1];

                JToken item = jsonObj.SelectToken(jpath);

                if (item == null)
                {
                    LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la ruta proporcionada", this);
                    return false;
                }

                if (item is JArray)
                {
                    var token = getTokenFromList<T>(item, propCond, valCond);
                    if (token == null)
                    {
                        LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la propiedad o valor proporcionados", this);
                        return false;
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            token.Remove();
                        }
                        else
                        {
                            ((JObject)token).Property(name).Remove();
                        }
                    }
                }
                else
                {
                    var token = getTokenByProperty<T>(item, propCond, valCond);
                    if (token == null)
                    {
                        LoggerMessage<JsonManager>.loggerError(MethodBase.GetCurrentMethod().Name, "No se encontro ningun objeto con la propiedad o valor proporcionados", this);
                        return false;
                    }
                    else
                    {
                        ((JObject)item).Property(name).Remove();//Esta sintaxis es para remover solo las propieades de los objetos
                    }
                }
                return true;
            }
            catch (Exception e) {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// The only public way to write the file without disposing; on an IO error it logs and
        /// returns false, leaving the in-memory edits intact.
        /// </summary>
        public bool updateJsonFile() {

            try
            {
                saveJson();
                return true;
            }
            catch (Exception e)
            {
                LoggerMessage<JsonManager>.loggerCritical(MethodBase.GetCurrentMethod().Name, e.Message, this);
                return false;
            }
        }

        /// <summary>
        /// Saves before clearing the fields, so a disposed instance has written its last state. A
        /// save failure is not caught here, and after Dispose any other call fails because jsonObj
        /// is null.
        /// </summary>
        public void Dispose()
        {
            saveJson();
            this.jsonObj = null;
            this.filePath = null;
        }
    }
}
