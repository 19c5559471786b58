using System;
using System.Data.Common;
using System.IO;
using Dapper;
using time.track.logic;

namespace time.track.tests
{
    /// <summary>
    ///     A fresh database file, built by the product's own CheckDatabaseVersion through the Logic constructor.
    /// </summary>
    public static class TestDatabase
    {
        public static Logic NewLogic()
        {
            string file = Path.Combine(Path.GetTempPath(), "timetrack-" + Guid.NewGuid() + ".db");
            var logic = new Logic("", "", "Data Source=" + file, false, "", "pt_PT", "1.0");
            logic.LoadParameters("");
            return logic;
        }

        /// <summary>
        ///     Writes rows that the product has no call for.
        /// </summary>
        public static void Execute(Logic logic, string sql, object param = null)
        {
            using (DbConnection connection = DataLayer.DataLayer.OpenConnection(logic.DbMethods.ConnectionString))
            {
                connection.Execute(sql, param);
            }
        }

        public static Guid AddEmployee(Logic logic, string name)
        {
            Guid id = Guid.NewGuid();
            Execute(logic, "INSERT INTO Employees (idEmployees, number, name, idDepartment) VALUES (@Id, 1, @Name, '623e6c22-5f51-469d-851e-818b95d5bf33')", new { Id = id, Name = name });
            return id;
        }
    }
}
