// Stand-in for Microsoft's Data Access Application Block: SqlHelper, only the member time.track calls. It runs the
// command through the ADO.NET provider that the program's .config names beside its "TimeTrack" connection string.
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(ConfigurationManager.ConnectionStrings["TimeTrack"]?.ProviderName ?? "System.Data.SqlClient");
            using (DbConnection providerConnection = factory.CreateConnection())
            {
                providerConnection.ConnectionString = connection.ConnectionString;
                DbCommand command = providerConnection.CreateCommand();
                command.CommandType = commandType;
                command.CommandText = commandText;
                foreach (SqlParameter sqlParameter in commandParameters)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = sqlParameter.ParameterName;
                    parameter.Value = sqlParameter.Value;
                    command.Parameters.Add(parameter);
                }
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                var dataSet = new DataSet();
                adapter.Fill(dataSet);
                return dataSet;
            }
        }
    }
}
