using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Dapper;
using time.track.utils.Shared;

namespace DataLayer.Repositories
{
    /// <summary>
    ///     Dapper over the product's database. Writes are audited with the session's details.
    /// </summary>
    public class GenericRepository
    {
        private readonly string _connectionString;

        #region Audit details

        public Guid IdEmployees { get; set; }
        public string IpAddress { get; set; }
        public string App { get; set; }
        public string BrowserInfo { get; set; }
        public string DeviceInfo { get; set; }

        #endregion

        static GenericRepository()
        {
            // A property's [Column] names its column where the two names differ
            SqlMapper.TypeMapProvider = type => new CustomPropertyTypeMap(type, (t, column) => t.GetProperties().FirstOrDefault(p =>
                string.Equals(p.GetCustomAttribute<ColumnAttribute>()?.Name ?? p.Name, column, StringComparison.OrdinalIgnoreCase)));
        }

        public GenericRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        #region Queries

        public IEnumerable<T> QueryCustom<T>(string sql, object param = null)
        {
            using (DbConnection connection = DataLayer.OpenConnection(_connectionString))
            {
                return connection.Query<T>(sql, param).ToList();
            }
        }

        public IEnumerable<T> QueryMultipleObjects<T>(string sql, Type[] types, Func<object[], T> map, object param = null, string splitOn = "Id")
        {
            using (DbConnection connection = DataLayer.OpenConnection(_connectionString))
            {
                return connection.Query(sql, types, map, param, splitOn: splitOn).ToList();
            }
        }

        public T Get<T>(Guid id)
        {
            return QueryCustom<T>($"SELECT * FROM {TableName(typeof(T))} WHERE {ColumnName(Key(typeof(T)))} = @Id", new { Id = id }).FirstOrDefault();
        }

        #endregion

        #region Writes

        /// <summary>
        ///     Inserts the entity, giving it a new id when it has none.
        /// </summary>
        public bool Add<T>(T entity)
        {
            PropertyInfo key = Key(typeof(T));
            if ((Guid)key.GetValue(entity) == Guid.Empty)
                key.SetValue(entity, Guid.NewGuid());

            return Write(entity, "Add", columns =>
                $"INSERT INTO {TableName(typeof(T))} ({string.Join(", ", columns.Select(c => c.Column))}) VALUES ({string.Join(", ", columns.Select(c => "@" + c.Property.Name))})");
        }

        public bool Update<T>(T entity)
        {
            PropertyInfo key = Key(typeof(T));
            return Write(entity, "Update", columns =>
                $"UPDATE {TableName(typeof(T))} SET {string.Join(", ", columns.Where(c => c.Property != key).Select(c => c.Column + " = @" + c.Property.Name))} WHERE {ColumnName(key)} = @{key.Name}");
        }

        /// <summary>
        ///     Marks the row as deleted.
        /// </summary>
        public bool Delete<T>(Guid id)
        {
            string table = TableName(typeof(T));
            string key = ColumnName(Key(typeof(T)));
            return UpdateDeleteCustom($"UPDATE {table} SET deletedAt = @DeletedAt WHERE {key} = @Id", key, table,
                $"SELECT {key} FROM {table} WHERE {key} = @Id", new { Id = id, DeletedAt = DateTime.Now }, true);
        }

        /// <summary>
        ///     Runs queryUpdate and audits each row that queryGet finds, by its columnName.
        /// </summary>
        public bool UpdateDeleteCustom(string queryUpdate, string columnName, string tableName, string queryGet, object param = null, bool isDelete = false)
        {
            try
            {
                using (DbConnection connection = DataLayer.OpenConnection(_connectionString))
                {
                    List<object> ids = connection.Query(queryGet, param).Select(row => ((IDictionary<string, object>)row).FirstOrDefault(c => string.Equals(c.Key, columnName, StringComparison.OrdinalIgnoreCase)).Value).ToList();
                    connection.Execute(queryUpdate, param);
                    foreach (object id in ids)
                        Audit(connection, isDelete ? "Delete" : "Update", tableName, id);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Error on UpdateDeleteCustom (" + tableName + "): " + ex.Message, ex);
                return false;
            }
        }

        private bool Write<T>(T entity, string action, Func<List<(PropertyInfo Property, string Column)>, string> sql)
        {
            string table = TableName(typeof(T));
            try
            {
                using (DbConnection connection = DataLayer.OpenConnection(_connectionString))
                {
                    List<string> tableColumns = Columns(connection, table);
                    var columns = typeof(T).GetProperties()
                        .Select(p => (Property: p, Column: ColumnName(p)))
                        .Where(c => tableColumns.Contains(c.Column, StringComparer.OrdinalIgnoreCase))
                        .ToList();
                    connection.Execute(sql(columns), entity);
                    Audit(connection, action, table, Key(typeof(T)).GetValue(entity));
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Error on " + action + " (" + table + "): " + ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        ///     Audits an action of the session's user, such as viewing a page.
        /// </summary>
        public void Audit(string action, string tableName, object recordId)
        {
            using (DbConnection connection = DataLayer.OpenConnection(_connectionString))
            {
                Audit(connection, action, tableName, recordId);
            }
        }

        private void Audit(DbConnection connection, string action, string tableName, object recordId)
        {
            connection.Execute(@"INSERT INTO AuditLog (idAuditLog, actionDate, action, tableName, recordId, idEmployees, ipAddress, app, browserInfo, deviceInfo)
                VALUES (@IdAuditLog, @ActionDate, @Action, @TableName, @RecordId, @IdEmployees, @IpAddress, @App, @BrowserInfo, @DeviceInfo)",
                new { IdAuditLog = Guid.NewGuid(), ActionDate = DateTime.Now, Action = action, TableName = tableName, RecordId = recordId?.ToString(), IdEmployees, IpAddress, App, BrowserInfo, DeviceInfo });
        }

        #endregion

        #region Mapping

        private static List<string> Columns(DbConnection connection, string table)
        {
            using (var reader = connection.ExecuteReader($"SELECT * FROM {table} WHERE 1 = 0"))
            {
                return Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
            }
        }

        private static string TableName(Type type)
        {
            return type.GetCustomAttribute<TableAttribute>().Name;
        }

        private static PropertyInfo Key(Type type)
        {
            return type.GetProperties().First(p => p.GetCustomAttribute<KeyAttribute>() != null);
        }

        private static string ColumnName(PropertyInfo property)
        {
            return property.GetCustomAttribute<ColumnAttribute>()?.Name ?? property.Name;
        }

        #endregion
    }
}
