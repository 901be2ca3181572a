// Stand-in for the maker's DigitalStorage.SQL.QM library: only the members that CyviNia calls.
// Stored procedures run through System.Data.SqlClient on the connection of the data source that
// was registered last with DictionaryMapContext.
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using DigitalStorage.SQL.QM.Config.DataSources;

namespace DigitalStorage.SQL.QM.Config.DataSources
{
    public class ConfigQueryDataSource
    {
        public string DbConnection { get; set; }
    }
}

namespace DigitalStorage.SQL.QM
{
    public class DictionaryMapContext
    {
        public static DictionaryMapContext Instance { get; } = new DictionaryMapContext();

        internal ConfigQueryDataSource DataSource { get; private set; }

        public void ConfigDictionary(ConfigQueryDataSource dataSource)
        {
            DataSource = dataSource;
        }
    }
}

namespace DigitalStorage.SQL.QM.Execution
{
    public class SqlExecuter
    {
        public static SqlExecuter Instance { get; } = new SqlExecuter();

        private string server = ConfigurationManager.AppSettings["DBServerName"];
        private string user = ConfigurationManager.AppSettings["DBUserName"];
        private string password = ConfigurationManager.AppSettings["DBPassword"];

        public void ConfigConnectionString(string server, string user, string password)
        {
            this.server = server;
            this.user = user;
            this.password = password;
        }

        public string CreateConnectionString(string database)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = server ?? string.Empty;
            builder.InitialCatalog = database;
            builder.UserID = user ?? string.Empty;
            builder.Password = password ?? string.Empty;
            return builder.ConnectionString;
        }

        public DataTable ExecuteStoredProcWithResults(string procedureName, List<IDataParameter> parameters)
        {
            DataTable table = new DataTable();
            using (SqlConnection connection = new SqlConnection(DictionaryMapContext.Instance.DataSource.DbConnection))
            using (SqlCommand command = new SqlCommand(procedureName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                foreach (IDataParameter parameter in parameters)
                    command.Parameters.Add(parameter);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                    table.Load(reader);
            }
            return table;
        }
    }
}
