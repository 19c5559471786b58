// Stand-in for Microsoft's Data Access Application Block: SqlHelper, only the member time.track calls.
using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
