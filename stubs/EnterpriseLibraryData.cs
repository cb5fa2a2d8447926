// Stand-in for Enterprise Library Data (no registry serves it): stored procedures on MariaDB via MySqlConnector.
using System.Data;
using System.Linq;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, bool isConnectionString)
        {
            return new Database { ConnectionString = connectionString };
        }
    }

    public class Database
    {
        public string ConnectionString;

        public DataSet ExecuteDataSet(string procedure, params object[] values)
        {
            var command = new MySqlCommand("CALL " + procedure + "(" + string.Join(",", values.Select(v => "?")) + ")", new MySqlConnection(ConnectionString));
            foreach (object value in values)
                command.Parameters.Add(new MySqlParameter { Value = value });
            var dataSet = new DataSet();
            new MySqlDataAdapter(command).Fill(dataSet);
            return dataSet;
        }

        public object ExecuteScalar(string procedure, params object[] values)
        {
            return ExecuteDataSet(procedure, values).Tables[0].Rows.Cast<DataRow>().FirstOrDefault()?[0];
        }
    }
}
