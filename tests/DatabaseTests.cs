using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviNia.Entities;
using CyviNia.SQLStorage;
using CyviNia.Utilities;
using DigitalStorage.SQL.QM.Execution;
using SqlServerStandIn;
using Xunit;

namespace CyviNia.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in with the DB_Directory schema, points the library at it and
    /// inserts the rows, before anything loads SchemaVersionStorage or the storage table.
    /// </summary>
    public class DirectoryFixture : IDisposable
    {
        public const string SqlCompany = "11111111-1111-1111-1111-111111111111";
        public const string LuceneCompany = "22222222-2222-2222-2222-222222222222";
        public const string NullCompany = "33333333-3333-3333-3333-333333333333";
        public const string NewerCompany = "44444444-4444-4444-4444-444444444444";

        public TdsServer Server { get; } = new TdsServer(0, Path.Combine(AppContext.BaseDirectory, "Database", "DB_Directory.sql"));
        public string Address { get { return "127.0.0.1," + Server.Port; } }

        public DirectoryFixture()
        {
            // This must come before any connection string is built, since SqlExecuter keeps
            // server, user and password for every later call; port 0 gives a free port, so the
            // address is only known here.
            SqlExecuter.Instance.ConfigConnectionString(Address, "sa", "standin");
            AddCompany(SqlCompany, 7.5, 2.5, 1);
            AddCompany(LuceneCompany, 7.5, 2.5, 0);
            AddCompany(NullCompany, null, null, null);
            AddCompany(NewerCompany, 7.5, 2.6, 1);
            Execute("INSERT INTO DocumentTypeStorage (MetaType, DBStorage) VALUES (@type, @storage)", "@type", "Factura", "@storage", "DB_Invoices");
        }

        public void AddCompany(string guid, double? metadata, double? content, int? storage)
        {
            // The values fill the table's columns by position, with the same two numbers serving
            // as both the documents and the others versions; a null storage is stored as NULL.
            Execute("INSERT INTO DatabaseDirectory VALUES (@guid, @metadata, @content, @metadata, @content, @storage)",
                "@guid", guid, "@metadata", metadata, "@content", content, "@storage", storage);
        }

        /// <summary>
        /// namesAndValues alternates parameter name and value, so its length must be even; null
        /// becomes DBNull, and the statement must change exactly one row.
        /// </summary>
        public void Execute(string sql, params object[] namesAndValues)
        {
            using (SqlConnection connection = new SqlConnection(SqlConnector.getConnectionString("DB_Directory")))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1] ?? DBNull.Value);
                connection.Open();
                Assert.Equal(1, command.ExecuteNonQuery());
            }
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class DatabaseTests : IClassFixture<DirectoryFixture>
    {
        private readonly DirectoryFixture directory;

        public DatabaseTests(DirectoryFixture directory)
        {
            this.directory = directory;
        }

        [Fact]
        public void StorageOfADocumentTypeIsLoadedOnce()
        {
            // Many rows keep the load running while a second caller asks for the last type.
            directory.Server.RunScript("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 20000) INSERT INTO DocumentTypeStorage (MetaType, DBStorage) SELECT 'Type' || i, 'DB_' || i FROM n;");
            // Upper case still finds the Factura row, so names are matched ignoring case.
            Task<string> first = Task.Run(() => SqlConnector.getBDDocumentType("FACTURA"));
            // Spins until the load has put at least one type in the dictionary or the first call
            // has ended, so the next lookup arrives while 20000 rows may still be loading and must
            // still see the last one.
            while (DocumentTypeDictionary.getCountStorageType() == 0 && !first.IsCompleted) { }
            Assert.Equal("DB_20000", SqlConnector.getBDDocumentType("Type20000"));
            Assert.Equal("DB_Invoices", first.Result);

            directory.Execute("INSERT INTO DocumentTypeStorage (MetaType, DBStorage) VALUES (@type, @storage)", "@type", "Nomina", "@storage", "DB_Payroll");
            // Nomina was added after the table was loaded, and the library does not read the table
            // again.
            Assert.Equal("", SqlConnector.getBDDocumentType("Nomina"));
        }

        [Fact]
        public void CurrentStorageOfACompany()
        {
            // Callers on two servers at once each get their own server's answer.
            using (TdsServer other = new TdsServer(0, Path.Combine(AppContext.BaseDirectory, "Database", "DB_Directory.sql")))
            {
                other.RunScript("INSERT INTO DatabaseDirectory (GuidCompany, CurrentStorage) VALUES ('11111111-1111-1111-1111-111111111111', 0);");
                Task<bool> onOther = Task.Run(() => Enumerable.Range(0, 500).All(i => SqlConnector.getStorageName(DirectoryFixture.SqlCompany, "127.0.0.1," + other.Port, "sa", "standin") == "Lucene"));
                // Both loops run at once; each call names its server, so an answer taken from the
                // wrong server would flip SQL and Lucene.
                Assert.True(Enumerable.Range(0, 500).All(i => SqlConnector.getStorageName(DirectoryFixture.SqlCompany, directory.Address, "sa", "standin") == "SQL"));
                Assert.True(onOther.Result);
            }
            Assert.Equal("SQL", SqlConnector.getStorageName(DirectoryFixture.SqlCompany, directory.Address, "sa", "standin"));
            Assert.Equal("Lucene", SqlConnector.getStorageName(DirectoryFixture.LuceneCompany, directory.Address, "sa", "standin"));
            // A NULL CurrentStorage reads as Lucene, like 0, and an unknown company gives an empty
            // string.
            Assert.Equal("Lucene", SqlConnector.getStorageName(DirectoryFixture.NullCompany, directory.Address, "sa", "standin"));
            Assert.Equal("", SqlConnector.getStorageName(Guid.NewGuid().ToString(), directory.Address, "sa", "standin"));
        }

        [Fact]
        public void SchemaVersionsAreLoadedFromTheDirectory()
        {
            Assert.Equal(7.5F, SchemaVersionStorage.getStorage(DirectoryFixture.SqlCompany).Ver_OthersMetadata);
            Assert.Equal(2.6F, SchemaVersionStorage.getStorageVersion(DirectoryFixture.NewerCompany));
            // Upper case still finds the company, and its NULL versions come back as the defaults
            // 7.4 and 2.4.
            SchemasCompanyData defaults = SchemaVersionStorage.getStorage(DirectoryFixture.NullCompany.ToUpper());
            Assert.Equal(new[] { 7.4F, 2.4F, 7.4F, 2.4F }, new[] { defaults.Ver_DocumentsMetadata, defaults.Ver_DocumentsContent, defaults.Ver_OthersMetadata, defaults.Ver_OthersContent });
            Assert.True(SchemaVersionStorage.getAllValues().Count >= 4);
            Assert.Null(SchemaVersionStorage.getStorage(Guid.NewGuid().ToString()));
            // For an unknown company, getStorage gives null while getStorageVersion throws.
            Assert.Throws<NullReferenceException>(() => SchemaVersionStorage.getStorageVersion(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void ValidateVersionComparesAllFourVersions()
        {
            Assert.True(SchemaVersionStorage.ValidateVersion(DirectoryFixture.SqlCompany, DirectoryFixture.LuceneCompany));
            Assert.False(SchemaVersionStorage.ValidateVersion(DirectoryFixture.SqlCompany, DirectoryFixture.NewerCompany));
            Assert.False(SchemaVersionStorage.ValidateVersion(DirectoryFixture.SqlCompany, Guid.NewGuid().ToString()));
            Assert.False(SchemaVersionStorage.ValidateVersion(DirectoryFixture.SqlCompany, "not-a-guid"));
        }

        [Fact]
        public void CompanyVersionsAreAddedRestoredAndRemoved()
        {
            string added = Guid.NewGuid().ToString();
            directory.AddCompany(added, 8.1, 3.1, 1);
            // A row added after the versions were loaded stays missing until getDataByGuidCompany
            // reads that one company in.
            Assert.Null(SchemaVersionStorage.getStorage(added));
            Assert.True(SchemaVersionStorage.getDataByGuidCompany(added));
            Assert.Equal(3.1F, SchemaVersionStorage.getStorageVersion(added));

            // The arguments go as others content 2.4, then others metadata 7.4, which is how the
            // next two asserts read them.
            Assert.True(SchemaVersionStorage.setDataRestoreCompany(added, 2.4, 7.4));
            Assert.Equal(2.4F, SchemaVersionStorage.getStorage(added).Ver_OthersContent);
            Assert.Equal(7.4F, SchemaVersionStorage.getStorage(added).Ver_OthersMetadata);
            Assert.False(SchemaVersionStorage.setDataRestoreCompany(Guid.NewGuid().ToString(), 2.4, 7.4));

            Assert.False(SchemaVersionStorage.AddOrUpdateStorage(new SchemasCompanyData { GuidCompany = "company-x" }));
            Assert.True(SchemaVersionStorage.removeStorage(added));
            // Removing twice gives false the second time, since the entry is already gone.
            Assert.False(SchemaVersionStorage.removeStorage(added));
        }
    }
}
