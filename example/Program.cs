/*
 * Exercises the library once, end to end, for one fixed company key. It registers four connection
 * strings for that company and reads one back, then asks where two document types and the company
 * itself are stored. It prints the company's four schema versions and compares them with a second
 * company's. Last, it round-trips a string through CipUtility and prints a payment as JSON, all to
 * the console.
 */
using System;
using System.Configuration;
using CyviNia;
using CyviNia.Entities;
using CyviNia.SQLStorage;
using CyviNia.SQLStorage.Entities;
using CyviNia.Utilities;

namespace CyviNia.Example
{
    /// <summary>
    /// Calls the library as a caller would, against the DB_Directory database named in App.config.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            string company = "8f2a0c1e-5b7d-4e61-9a3f-0d4c2b6e7a11";
            string otherCompany = "c3e9b4d2-1f6a-4b8c-8d2e-7a5f9c0b3e22";

            DbConnectionString connections = new DbConnectionString();
            connections.documentMetadata = SqlConnector.getConnectionString("DB_DocumentsMetadata");
            connections.documentContent = SqlConnector.getConnectionString("DB_DocumentsContent");
            connections.otherMetadata = SqlConnector.getConnectionString("DB_OthersMetadata");
            connections.otherContent = SqlConnector.getConnectionString("DB_OthersContent");
            ProviderConnectionString.setConnectionString(company, connections);
            Console.WriteLine("Document content connection: " + ProviderConnectionString.getConnectionString(company, StorageType.DOCUMENT, DataType.CONTENT));

            // Lookups ignore case, and a type missing from DocumentTypeStorage when the table was
            // first loaded gives an empty string, as the tests show.
            Console.WriteLine("Storage of Factura: " + SqlConnector.getBDDocumentType("Factura"));
            Console.WriteLine("Storage of Nomina: " + SqlConnector.getBDDocumentType("Nomina"));
            Console.WriteLine("Current storage: " + SqlConnector.getStorageName(company, ConfigurationManager.AppSettings["DBServerName"],
                ConfigurationManager.AppSettings["DBUserName"], ConfigurationManager.AppSettings["DBPassword"]));

            // The company needs a DatabaseDirectory row, because getStorage gives null for an
            // unknown GUID, as the tests show, and the next line reads its fields.
            SchemasCompanyData versions = SchemaVersionStorage.getStorage(company);
            Console.WriteLine("Schema versions: documents " + versions.Ver_DocumentsMetadata + " / " + versions.Ver_DocumentsContent
                + ", others " + versions.Ver_OthersMetadata + " / " + versions.Ver_OthersContent);
            // The answer is also false when the second company is unknown.
            Console.WriteLine("Same versions as the other company: " + SchemaVersionStorage.ValidateVersion(company, otherCompany));

            CipUtility cipUtility = new CipUtility();
            string encoded = cipUtility.encode("Factura A-1024");
            Console.WriteLine("Encoded: " + encoded + ", decoded: " + cipUtility.decode(encoded));

            PVPayments payment = new PVPayments();
            payment.GuidDocument = company;
            payment.RFC = "AAA010101AAA";
            payment.Fecha = new DateTime(2024, 5, 1);
            payment.Total = 1160.00m;
            Console.WriteLine("Payment: " + JsonUtil.serializeObject(payment));
        }
    }
}
