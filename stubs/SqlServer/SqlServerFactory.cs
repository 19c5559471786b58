// Stand-in for SQL Server: an ADO.NET provider that runs the product's T-SQL on a SQLite file (Mono.Data.Sqlite).
// It rewrites only the T-SQL constructs that the product sends; the SQLite file's declared column types
// (UNIQUEIDENTIFIER, BIT, DATETIME, INT, DECIMAL, FLOAT, VARBINARY, NVARCHAR) give each value its .NET type.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlServerCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlServerDataAdapter();
        }
    }

    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
    }

    public sealed class SqlServerConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        private string connectionString;

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                Inner.ConnectionString = value + ";BinaryGUID=False";
            }
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => SqlServerFactory.Instance;

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlServerCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlServerConnection connection;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlServerConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            Translate();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Translate();
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Translate();
            return inner.ExecuteReader(behavior);
        }

        private void Translate()
        {
            inner.CommandText = TSql.ToSqlite(CommandText);
            foreach (SqliteParameter parameter in inner.Parameters)
            {
                if (parameter.Value is DateTime date)
                {
                    parameter.DbType = DbType.String;
                    parameter.Value = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else if (parameter.Value is Guid id)
                {
                    parameter.DbType = DbType.String;
                    parameter.Value = id.ToString();
                }
            }
        }
    }

    /// <summary>
    ///     One small rewrite for each T-SQL construct that the product's queries use.
    /// </summary>
    public static class TSql
    {
        private static readonly Regex DateFormat = new Regex(@"SET\s+DATEFORMAT\s+\w+\s*;?", RegexOptions.IgnoreCase);
        private static readonly Regex Max = new Regex(@"\(\s*MAX\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex BitLiteral = new Regex(@"=\s*'(True|False)'", RegexOptions.IgnoreCase);
        private static readonly Regex UpdateFrom = new Regex(@"UPDATE\s+(\w+)\s+SET\s+(.*?)\s+FROM\s+(\w+)\s+(?:AS\s+)?\1\b(.*?)(;|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tables = new Regex(@"INFORMATION_SCHEMA\.TABLES\s+WHERE\s+TABLE_NAME", RegexOptions.IgnoreCase);
        private static readonly Regex Databases = new Regex(@"sys\.databases\s+WHERE\s+name\s*=\s*DB_NAME\(\)", RegexOptions.IgnoreCase);
        private static readonly Regex Uniqueidentifier = new Regex(@"\bUNIQUEIDENTIFIER\b", RegexOptions.IgnoreCase);

        public static string ToSqlite(string sql)
        {
            sql = DateFormat.Replace(sql, "");
            sql = Max.Replace(sql, "");
            sql = BitLiteral.Replace(sql, m => m.Groups[1].Value.Equals("True", StringComparison.OrdinalIgnoreCase) ? "= 1" : "= 0");
            sql = UpdateFrom.Replace(sql, m =>
            {
                string alias = m.Groups[1].Value;
                string set = Regex.Replace(m.Groups[2].Value, @"\b" + alias + @"\.", "");
                return $"UPDATE {m.Groups[3].Value} SET {set} WHERE rowid IN (SELECT {alias}.rowid FROM {m.Groups[3].Value} AS {alias} {m.Groups[4].Value}){m.Groups[5].Value}";
            });
            sql = Tables.Replace(sql, "sqlite_master WHERE type = 'table' AND name");
            sql = Databases.Replace(sql, "(SELECT 0 AS is_encrypted)");
            sql = Uniqueidentifier.Replace(sql, "UNIQUEIDENTIFIER COLLATE NOCASE");
            return sql;
        }
    }
}
