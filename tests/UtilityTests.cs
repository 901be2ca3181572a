/*
 * Checks the helper utilities one by one: the string and byte encoder, settings read from a config
 * file beside the library, GUID parsing with its catalog exception, the session type check, the
 * JSON file editor, and serialization of data-contract types with both Json.NET and
 * DataContractSerializer. Item and Row are small shapes used as the JSON editor's item types, with
 * Row covering number and boolean conditions. The JSON test works on a uniquely named temp file,
 * while the config test writes into the test output folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using CyviNia.Utilities;
using DalrirenEntities.Sessions.Etc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CyviNia.Tests
{
    public class UtilityTests
    {
        public class Item
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        public class Row
        {
            public int Number { get; set; }
            public bool Active { get; set; }
        }

        [Fact]
        public void CipUtilityEncodesAndDecodesStringsAndBytes()
        {
            CipUtility cip = new CipUtility();
            // The sample includes a non-ASCII letter so the round trip covers multi-byte text.
            string encoded = cip.encode("Factura 123 ñ");
            byte[] bytes = Encoding.UTF8.GetBytes("contenido");

            Assert.NotEqual("Factura 123 ñ", encoded);
            Assert.Equal("Factura 123 ñ", cip.decode(encoded));
            // A fresh instance produces the same encoding, so the result depends only on the
            // input.
            Assert.Equal(encoded, new CipUtility().encode("Factura 123 ñ"));
            Assert.Equal(bytes, cip.decode(cip.encode(bytes)));
            // The encoded byte length must be a multiple of 8, so output is padded to whole 8-byte
            // blocks.
            Assert.Equal(0, cip.encode(bytes).Length % 8);
        }

        [Fact]
        public void ComponentSettingsAreReadFromTheFileBesideTheLibrary()
        {
            // Writes the config file that the helper reads from the test assembly's folder.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "CyviNia.dll.config"),
                "<configuration><appSettings><add key=\"TempFolder\" value=\"/tmp/cyvinia\" /></appSettings></configuration>");

            Assert.Equal("/tmp/cyvinia", ConfigUtil.Instance.getAppSettingValue("CyviNia.dll.config", "TempFolder"));
            // Looked up by file name, a missing key returns an empty string.
            Assert.Equal("", ConfigUtil.Instance.getAppSettingValue("CyviNia.dll.config", "Missing"));
            // The project-name form finds the same file from just "CyviNia", but for a missing key
            // it throws NullReferenceException instead of returning empty, so callers of this form
            // need the key to exist.
            Assert.Equal("/tmp/cyvinia", ConfigUtil.Instance.getAppSettingValueFromProject("CyviNia", "TempFolder"));
            Assert.Throws<NullReferenceException>(() => ConfigUtil.Instance.getAppSettingValueFromProject("CyviNia", "Missing"));
        }

        [Fact]
        public void GuidHandlerParsesOrRaisesTheCatalogError()
        {
            Guid guid = Guid.NewGuid();
            Assert.Equal(guid, GuidHandler.GetGuid(guid.ToString()));
            // Empty and null input each produce a freshly generated GUID, so the two results
            // differ; valid text is parsed as GetGuid does.
            Assert.NotEqual(GuidHandler.GetGuidOrNewGuid(""), GuidHandler.GetGuidOrNewGuid(null));
            Assert.Equal(guid, GuidHandler.GetGuidOrNewGuid(guid.ToString()));

            // An empty string raises the catalog exception with code "12034" and its message,
            // while malformed non-empty text surfaces as FormatException from the GUID parser.
            ExceptionSOLRALIX error = Assert.Throws<ExceptionSOLRALIX>(() => GuidHandler.GetGuid(""));
            Assert.Equal("12034", error.CodeError);
            Assert.Equal("El identificador Guid viene vacío.", error.Message);
            Assert.Throws<FormatException>(() => GuidHandler.GetGuid("not-a-guid"));
        }

        [Fact]
        public void SessionHandlerAcceptsOnlyASession()
        {
            ObSession session = new ObSession();
            Assert.Same(session, new SessionHandler().GetSession(session));

            // A string and null both fail with code "12401", so only an actual session object
            // passes, and it is returned as the same reference.
            foreach (object other in new object[] { "session", null })
            {
                ExceptionSOLRALIX error = Assert.Throws<ExceptionSOLRALIX>(() => new SessionHandler().GetSession(other));
                Assert.Equal("12401", error.CodeError);
                Assert.Equal("La sesión no es válida.", error.Message);
            }
        }

        [Fact]
        public void JsonManagerEditsAndWritesTheFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The constructor writes the initial JSON to the path straight away; edits made inside
            // the block are on disk by the time the reload below reads the file.
            using (JsonManager manager = new JsonManager("{\"items\":[{\"Id\":\"1\",\"Name\":\"uno\"}]}", path))
            {
                Assert.True(File.Exists(path));
                Assert.True(manager.existItem<Item>("$.items", "Id", "1"));
                Assert.True(manager.addItemValue("$.items", new Item { Id = "2", Name = "dos" }));
                // An empty path adds the value as a new top-level property named by the third
                // argument, here "title".
                Assert.True(manager.addItemValue("", "plain text", "title"));
                // The new value is JSON text, hence the quotes; "Id=2" selects the item and "Name"
                // is the property to set.
                Assert.True(manager.updateItemValue<Item>("$.items", "\"DOS\"", "Id=2", "Name"));
                Assert.True(manager.removeItem<Item>("$.items", "Id=1"));
                Assert.Equal("plain text", manager.getItemToString("$.title"));
                Assert.Equal("DOS", manager.getItemToObcject<Item>("$.items", "Id", "2").Name);
                // The non-generic overload removes a top-level property by name.
                Assert.True(manager.removeItem("title"));
            }

            // The file already exists, so the document comes from disk and the "{}" passed in does
            // not replace it; only item 2 survived the edits.
            JsonManager reloaded = new JsonManager("{}", path);
            Assert.Single(reloaded.getItemToObcject<Item[]>("$.items"));
            // A path that matches nothing reads as an empty string rather than null.
            Assert.Equal("", reloaded.getItemToString("$.title"));
            Assert.False(reloaded.existItem<Item>("$.missing", "Id", "2"));
            Assert.False(reloaded.removeItem<Item>("$.items", "Id=9"));
            // Value text that is not valid JSON makes the update return false instead of throwing.
            Assert.False(reloaded.updateItemValue<Item>("$.items", "not json", "Id=2", "Name"));
            Assert.False(reloaded.addItemValue("$.missing", new Item()));
            // With an empty condition and a null property name, the node at the path is replaced
            // by the whole object, so "items" becomes a single object rather than an array, which
            // is why the file check reads items.Id directly.
            Assert.True(reloaded.updateItemValue<Item>("$.items", new Item { Id = "3" }, "", null));
            Assert.True(reloaded.updateJsonFile());
            Assert.Equal("3", (string)JObject.Parse(File.ReadAllText(path))["items"]["Id"]);

            // A condition on a number or a boolean matches the typed property.
            JsonManager typed = new JsonManager(JObject.Parse("{\"rows\":[{\"Number\":5,\"Active\":true}],\"row\":{\"Number\":7}}"), path);
            // The condition "Number=5" matches the integer property, not only text, and the update
            // writes 6.
            Assert.True(typed.updateItemValue<Row>("$.rows", "6", "Number=5", "Number"));
            Assert.Equal(6, typed.getItemToObcject<Row>("$.rows", "Number", "6").Number);
            // A path to a single object rather than an array is matched by the same condition
            // form.
            Assert.Equal(7, typed.getItemToObcject<Row>("$.row", "Number", "7").Number);
            Assert.True(typed.removeItem<Row>("$.rows", "Active=true"));
            Assert.Empty(typed.getItemToObcject<Row[]>("$.rows"));
            File.Delete(path);
        }

        [Fact]
        public void DataContractsSerializeAndReadBack()
        {
            // Values cover string, decimal, date and boolean fields so both serializers are
            // checked on each kind.
            PVPayments payment = new PVPayments { GuidDocument = "g1", RFC = "AAA010101AAA", Total = 116.5m, Fecha = new DateTime(2024, 5, 1), Asociacion1 = true };
            string json = JsonUtil.serializeObject(payment);
            Assert.Contains("\"RFC\":\"AAA010101AAA\"", json);
            Assert.Equal(116.5m, JsonConvert.DeserializeObject<PVPayments>(json).Total);

            Assert.Equal("g2", RoundTrip(new PVAssociated { GuidDocument = "g2" }).GuidDocument);
            Assert.Equal(new byte[] { 1, 2 }, RoundTrip(new UploadDocument { fileName = "a.zip", fileCompressed = new byte[] { 1, 2 }, type = new MetadataType(), status = new MetadataEstatus() }).fileCompressed);
            Assert.Equal(116.5m, RoundTrip(payment).Total);
            // These three response types are checked through JSON only, including byte-array
            // properties.
            Assert.Equal("CER", JsonConvert.DeserializeObject<SealDataResult>(JsonUtil.serializeObject(new SealDataResult { Certificate = "CER" })).Certificate);
            Assert.Equal(new byte[] { 7 }, JsonConvert.DeserializeObject<ValidateCerResponse>(JsonUtil.serializeObject(new ValidateCerResponse { PFX = new byte[] { 7 } })).PFX);
            Assert.Equal("<a/>", JsonConvert.DeserializeObject<ValidateXMLResponse>(JsonUtil.serializeObject(new ValidateXMLResponse { xmlValid = "<a/>" })).xmlValid);
        }

        /// <summary>
        /// Serializes to memory and reads back from the start; without resetting the position, the
        /// read would begin at the end of the written data.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
