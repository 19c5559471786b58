using System;
using System.Collections.Generic;

namespace DataLayer.Repositories
{
    public class GenericRepository
    {
        public Guid IdEmployees { get; set; }
        public string IpAddress { get; set; }
        public string App { get; set; }
        public string BrowserInfo { get; set; }
        public string DeviceInfo { get; set; }

        public GenericRepository(string connectionString)
        {
            throw new NotImplementedException("issue 3");
        }

        public T Get<T>(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public IEnumerable<T> QueryCustom<T>(string sql, object param = null)
        {
            throw new NotImplementedException("issue 3");
        }

        public IEnumerable<T> QueryMultipleObjects<T>(string sql, Type[] types, Func<object[], T> map, object param = null, string splitOn = "Id")
        {
            throw new NotImplementedException("issue 3");
        }

        public bool UpdateDeleteCustom(string queryUpdate, string columnName, string tableName, string queryGet, object param = null, bool isDelete = false)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
