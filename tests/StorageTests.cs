/*
 * Exercises the static storage registries through their public calls: per-company connection
 * strings looked up by storage and data type, special named entries, a server connection string
 * built for a given database, case-insensitive upload tracking, and process locks claimed per
 * company. The registries are reached through static methods, so their state is shared between
 * tests, and each test uses its own keys to keep its results independent of test order.
 */
using System.Data.SqlClient;
using CyviNia.semaphore;
using CyviNia.semaphore.Entities;
using CyviNia.SQLStorage;
using CyviNia.SQLStorage.Entities;
using Xunit;

namespace CyviNia.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Builds a set where each field holds a distinct short marker, so an assertion can tell
        /// which field a lookup returned; only the other-content value varies, letting a test pass
        /// an empty string.
        /// </summary>
        private static DbConnectionString Connections(string otherContent)
        {
            return new DbConnectionString { documentMetadata = "dm", documentContent = "dc", otherMetadata = "om", otherContent = otherContent, dbDirectory = "dir", master = "mst" };
        }

        [Fact]
        public void CompanyConnectionStringsAreReadByStorageAndDataType()
        {
            ProviderConnectionString.setConnectionString("company-a", Connections("oc"));

            // Each storage and data-type pair maps to one field: DOCUMENT with METADATA gives
            // "dm", DOCUMENT with CONTENT "dc", OTHER with METADATA "om", OTHER with CONTENT "oc".
            Assert.Equal("dm", ProviderConnectionString.getConnectionString("company-a", StorageType.DOCUMENT, DataType.METADATA));
            Assert.Equal("dc", ProviderConnectionString.getConnectionString("company-a", StorageType.DOCUMENT, DataType.CONTENT));
            Assert.Equal("om", ProviderConnectionString.getConnectionString("company-a", StorageType.OTHER, DataType.METADATA));
            Assert.Equal("oc", ProviderConnectionString.getConnectionString("company-a", StorageType.OTHER, DataType.CONTENT));
            Assert.Equal("dc", ProviderConnectionString.getConnectionStringCompany("company-a").documentContent);
        }

        [Fact]
        public void CompanyWithAnEmptyOrNoStringGivesNull()
        {
            // An empty other-content value makes the whole company count as missing: a lookup of
            // an unrelated field and the whole-set lookup both return null, as for a company never
            // registered.
            ProviderConnectionString.setConnectionString("company-b", Connections(""));

            Assert.Null(ProviderConnectionString.getConnectionString("company-b", StorageType.DOCUMENT, DataType.METADATA));
            Assert.Null(ProviderConnectionString.getConnectionStringCompany("company-b"));
            Assert.Null(ProviderConnectionString.getConnectionStringCompany("company-unknown"));
            // The key is case-sensitive.
            ProviderConnectionString.setConnectionString("company-c", Connections("oc"));
            Assert.Null(ProviderConnectionString.getConnectionString("COMPANY-C", StorageType.OTHER, DataType.CONTENT));
        }

        [Fact]
        public void SpecialEntriesAreStoredUnderTheirLowerCasedName()
        {
            ProviderConnectionString.setConnectionString("db_directory", Connections("oc"));
            ProviderConnectionString.setConnectionString("master", Connections("oc"));

            // Mixed-case names still resolve: "DB_Directory" finds the entry set as "db_directory"
            // and returns its dbDirectory field, "dir", while "Master" returns the master field,
            // "mst".
            Assert.Equal("dir", ProviderConnectionString.getConnectionStringSpecial("DB_Directory"));
            Assert.Equal("mst", ProviderConnectionString.getConnectionStringSpecial("Master"));
            // An unrecognised special name gives an empty string rather than null, unlike the
            // company lookups.
            Assert.Equal("", ProviderConnectionString.getConnectionStringSpecial("other"));
        }

        [Fact]
        public void ConnectionStringOfADatabaseUsesTheServerSettings()
        {
            // The generated text is parsed back so the test checks individual keys rather than
            // exact wording.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(SqlConnector.getConnectionString("Company_DB"));

            Assert.Equal("Company_DB", builder.InitialCatalog);
            // StartsWith leaves room for a suffix such as a port after the server address.
            Assert.StartsWith("127.0.0.1", builder.DataSource);
            Assert.Equal("sa", builder.UserID);
        }

        [Fact]
        public void UploadsAreTrackedIgnoringCase()
        {
            // Registered in upper case, then read, removed and read again in other casings;
            // removal reports true when an entry was removed, and afterwards the lookup returns
            // null, as it does for an id never registered.
            FileUploadDictionary.setFileUpload("DOC-1", new FileUploadEntity { guidDocument = "DOC-1", isValid = true });

            Assert.True(FileUploadDictionary.getFileUpload("doc-1").isValid);
            Assert.True(FileUploadDictionary.removeFileUpload("Doc-1"));
            Assert.Null(FileUploadDictionary.getFileUpload("doc-1"));
            Assert.Null(FileUploadDictionary.getFileUpload("doc-2"));
        }

        [Fact]
        public void ProcessLockIsClaimedOnceUntilRemoved()
        {
            // Asking twice for the same company and process returns the same entity, so the lock
            // is only created once.
            ProcessEntity first = LockDictionary.getLockProcess("lock-company", ProviderProcess.RESTORE_COMPANY);
            ProcessEntity second = LockDictionary.getLockProcess("lock-company", ProviderProcess.RESTORE_COMPANY);
            LockDictionary.setLockProcess("lock-company|restore", new ProcessEntity { process = ProviderProcess.RESTORE_COMPANY });

            Assert.Same(first, second);
            // The company's list then holds two entries: the claimed lock and the one set under
            // "lock-company|restore".
            Assert.Equal(2, LockDictionary.getListLock("lock-company").Count);
            // Removal succeeds once and returns false on the second call; after it, a fresh claim
            // yields a new entity.
            Assert.True(LockDictionary.removeProcess("lock-company"));
            Assert.False(LockDictionary.removeProcess("lock-company"));
            Assert.NotSame(first, LockDictionary.getLockProcess("lock-company", ProviderProcess.RESTORE_COMPANY));
        }
    }
}
