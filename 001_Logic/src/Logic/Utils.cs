using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace time.track.logic
{
    public static class Utils
    {
        /// <summary>
        ///     The period that filters start on: the current month, up to today.
        /// </summary>
        public static DateTime appStartDate => DateTime.Today.AddDays(1 - DateTime.Today.Day);

        public static DateTime appEndDate => DateTime.Today.AddDays(1).AddSeconds(-1);

        public static string LocalIPAddress()
        {
            try
            {
                return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "";
            }
            catch (SocketException)
            {
                return "";
            }
        }

        /// <summary>
        ///     The departments' tree, and the same tree with each department's employees.
        /// </summary>
        public static (List<object>, List<object>) GetDepartmentsEmployeesTree(Logic logic)
        {
            List<object> departments = logic.Parameters.AllAuxTab.Departments.AsEnumerable()
                .Select(d => (object)new { Id = d["idDepartment"].ToString(), ParentId = d["idFather"].ToString(), Name = d["name"].ToString() }).ToList();
            List<object> departmentsEmployees = departments.Concat(logic.AuxiliarTables.Employees
                .Select(e => (object)new { Id = e.IdEmployees.ToString(), ParentId = e.IdDepartment.ToString(), e.Name })).ToList();
            return (departments, departmentsEmployees);
        }

        /// <summary>
        ///     The cost centers, and the same list with each cost center's tasks.
        /// </summary>
        public static (List<object>, List<object>) GetCostCenterTask(Logic logic)
        {
            List<object> costCenters = logic.AuxiliarTables.CostCenters
                .Select(c => (object)new { Id = c.IdCostCenter.ToString(), ParentId = "", c.Name }).ToList();
            List<object> costCentersTasks = costCenters.Concat(logic.DbMethods.getAllTaskManagement("", false, "", false, false, false).AsEnumerable()
                .Select(t => (object)new { Id = t["idTaskManagement"].ToString(), ParentId = t["idCostCenter"].ToString(), Name = t["name"].ToString() })).ToList();
            return (costCenters, costCentersTasks);
        }

        public static string DateTimeToString(DateTime date)
        {
            return SharedUtils.DateTimeToString(date, "yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        ///     The whole years from startDate to endDate.
        /// </summary>
        public static int CalculateYearsToDate(DateTime startDate, DateTime endDate)
        {
            int years = endDate.Year - startDate.Year;
            return startDate.AddYears(years) > endDate ? years - 1 : years;
        }

        private static readonly Random random = new Random();

        /// <summary>
        ///     A random whole number from min to max.
        /// </summary>
        public static double RandomInt(int min, int max)
        {
            lock (random)
            {
                return random.Next(min, max + 1);
            }
        }

        public static string putIdEmployessOnString(ArrayList idEmployees)
        {
            return string.Join(",", idEmployees.ToArray());
        }

        public static bool GetBoolFromString(string value)
        {
            return bool.TryParse(value, out bool result) ? result : value == "1";
        }
    }
}
