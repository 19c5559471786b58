using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Dapper;
using time.track.logic;
using time.track.logic.Dtos;

namespace time.track.examples
{
    /// <summary>
    ///     Drives the engine on a database file: an employee on a 09:00-18:00 schedule clocks a week, which is recalculated
    ///     and printed day by day.
    /// </summary>
    internal static class Program
    {
        private static readonly DateTime Monday = new DateTime(2026, 11, 23);

        private static void Main(string[] args)
        {
            var logic = new Logic("", "", "Data Source=" + args[0], false, "", "pt_PT", "");
            logic.LoadParameters("");

            EmployeeDto employee = logic.AuxiliarTables.Employees.FirstOrDefault(e => e.Name == "Ana Example");
            Guid idEmployee = employee?.IdEmployees ?? AddEmployeeWithSchedule(logic);
            logic.LoadParameters("");

            // Monday on time, Tuesday 25 minutes late, Wednesday from 08:00 to 19:30, Thursday out at 17:00, Friday on time.
            var week = new[] { (9, 0, 18, 0), (9, 25, 18, 0), (8, 0, 19, 30), (9, 0, 17, 0), (9, 0, 18, 0) };
            for (int day = 0; day < week.Length; day++)
            {
                DateTime date = Monday.AddDays(day);
                var (inHour, inMinute, outHour, outMinute) = week[day];
                logic.Core.CheckMovementToAdd(date.AddHours(inHour).AddMinutes(inMinute), idEmployee, Oids.idMovimentsTypeEntryWork);
                logic.Core.CheckMovementToAdd(date.AddHours(13), idEmployee, Oids.idMovimentsTypeExitForBreak);
                logic.Core.CheckMovementToAdd(date.AddHours(14), idEmployee, Oids.idMovimentsTypeEntryAfterBreak);
                logic.Core.CheckMovementToAdd(date.AddHours(outHour).AddMinutes(outMinute), idEmployee, Oids.idMovimentsTypeExitWork);
            }

            DateTime friday = Monday.AddDays(week.Length - 1);
            logic.Core.RecalcData(null, idEmployee.ToString(), Monday, friday, true, null);

            Console.WriteLine("day         worked  expected  extra  late");
            foreach (WorkResumeDto resume in logic.Datatabase.GetWorkResumeListDto(new List<Guid> { idEmployee }, Monday, friday.GetEndDay()))
                Console.WriteLine($"{resume.Date:ddd dd/MM}   {resume.EfectiveWorkHoursTimeSpan:hh\\:mm}   {resume.MinWorkHoursTimeSpan:hh\\:mm}     {resume.ExtraHoursTimeSpan:hh\\:mm}  {resume.LateTimeTimeSpan:hh\\:mm}");
        }

        /// <summary>
        ///     Writes the employee, the schedule (one-hour break at 13:00, 10 minutes of tolerance) and its days in the week
        ///     through the data layer's connection.
        /// </summary>
        private static Guid AddEmployeeWithSchedule(Logic logic)
        {
            Guid employee = Guid.NewGuid();
            Guid schedule = Guid.NewGuid();
            using (DbConnection connection = DataLayer.DataLayer.OpenConnection(logic.DbMethods.ConnectionString))
            {
                connection.Execute("INSERT INTO Employees (idEmployees, number, name, idDepartment) VALUES (@Id, 1, 'Ana Example', '623e6c22-5f51-469d-851e-818b95d5bf33')", new { Id = employee });
                connection.Execute(@"INSERT INTO Schedules (idSchedules, name, hourToChangeDay, entryHour, startEntryHour, stopEntryHour, exitHour, startExitHour, stopExitHour, minWorkHours, isentoBreakTime, notDiscountBreakIfWorkLessThan)
                    VALUES (@Id, '09:00-18:00', '1900-01-01 00:00:00', '1900-01-01 09:00:00', '1900-01-01 01:00:00', '1900-01-01 00:10:00', '1900-01-01 18:00:00', '1900-01-01 00:10:00', '1900-01-01 01:00:00',
                        '1900-01-01 08:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00');
                    INSERT INTO Breaks (idBreaks, idSchedules, exitHour, startExitHour, stopExitHour, entryHour, startEntryHour, stopEntryHour, duration)
                    VALUES (@Break, @Id, '1900-01-01 13:00:00', '1900-01-01 00:10:00', '1900-01-01 00:10:00', '1900-01-01 14:00:00', '1900-01-01 00:10:00', '1900-01-01 00:10:00', '1900-01-01 01:00:00')",
                    new { Id = schedule, Break = Guid.NewGuid() });
                for (int day = -1; day < 7; day++)
                    connection.Execute("INSERT INTO Scale (idScale, idEmployees, date, idSchedules) VALUES (@Id, @Employee, @Date, @Schedule)",
                        new { Id = Guid.NewGuid(), Employee = employee, Date = Monday.AddDays(day), Schedule = schedule });
            }
            return employee;
        }
    }
}
