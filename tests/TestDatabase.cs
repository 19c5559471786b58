using System;
using System.Data.Common;
using System.IO;
using System.Linq;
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

        /// <summary>
        ///     A 09:00-18:00 schedule (entry tolerance 10 minutes, exit tolerance 10 minutes, extra hours counted from 1 hour
        ///     before the entry and after the exit) with a one-hour break at 13:00, given to the employee for the days from start.
        /// </summary>
        public static Guid AddSchedule(Logic logic, Guid employee, DateTime start, int days)
        {
            Guid schedule = Guid.NewGuid();
            Execute(logic, @"INSERT INTO Schedules (idSchedules, name, hourToChangeDay, entryHour, startEntryHour, stopEntryHour, exitHour, startExitHour, stopExitHour, minWorkHours, isentoBreakTime, notDiscountBreakIfWorkLessThan)
                VALUES (@Id, '09-18', '1900-01-01 00:00:00', '1900-01-01 09:00:00', '1900-01-01 01:00:00', '1900-01-01 00:10:00', '1900-01-01 18:00:00', '1900-01-01 00:10:00', '1900-01-01 01:00:00',
                    '1900-01-01 08:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00');
                INSERT INTO Breaks (idBreaks, idSchedules, exitHour, startExitHour, stopExitHour, entryHour, startEntryHour, stopEntryHour, duration)
                VALUES (@Break, @Id, '1900-01-01 13:00:00', '1900-01-01 00:10:00', '1900-01-01 00:10:00', '1900-01-01 14:00:00', '1900-01-01 00:10:00', '1900-01-01 00:10:00', '1900-01-01 01:00:00')",
                new { Id = schedule, Break = Guid.NewGuid() });
            for (int day = 0; day < days; day++)
                Execute(logic, "INSERT INTO Scale (idScale, idEmployees, date, idSchedules) VALUES (@Id, @Employee, @Date, @Schedule)",
                    new { Id = Guid.NewGuid(), Employee = employee, Date = start.AddDays(day), Schedule = schedule });
            logic.LoadParameters("");
            return schedule;
        }

        /// <summary>
        ///     A path under the repository's root, the folder of TimeTrack.sln.
        /// </summary>
        public static string RepositoryPath(params string[] parts)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "TimeTrack.sln")))
                root = Path.GetDirectoryName(root);
            return Path.Combine(new[] { root }.Concat(parts).ToArray());
        }

        public static Guid AddEmployee(Logic logic, string name)
        {
            Guid id = Guid.NewGuid();
            Execute(logic, "INSERT INTO Employees (idEmployees, number, name, idDepartment) VALUES (@Id, 1, @Name, '623e6c22-5f51-469d-851e-818b95d5bf33')", new { Id = id, Name = name });
            return id;
        }
    }
}
