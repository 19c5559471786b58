using System;
using System.Linq;
using System.Threading;
using time.track.logic;
using Xunit;

namespace time.track.tests
{
    public class StatisticsTests
    {
        [Fact]
        public void PresenceOfTheDayPutsEachEmployeeInItsListAndKeepsOneRow()
        {
            Logic logic = TestDatabase.NewLogic();
            logic.LoadEmployeeDetails("tests", logic.Datatabase.GetUserDto(null, "admin", "admin"));
            while (DateTime.Now.TimeOfDay.TotalSeconds < 2)
                Thread.Sleep(500);
            DateTime today = DateTime.Today;
            Guid onTime = TestDatabase.AddEmployee(logic, "A"), late = TestDatabase.AddEmployee(logic, "B"), missing = TestDatabase.AddEmployee(logic, "C"), onVacation = TestDatabase.AddEmployee(logic, "D"), noSchedule = TestDatabase.AddEmployee(logic, "E");
            Guid profile = Guid.NewGuid(), month = Guid.NewGuid(), schedule = Guid.NewGuid();
            TestDatabase.Execute(logic, $@"INSERT INTO Schedules (idSchedules, name, hourToChangeDay, entryHour, startEntryHour, stopEntryHour, exitHour, startExitHour, stopExitHour, minWorkHours)
                    VALUES (@S, 'Dia', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 23:59:59', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 08:00:00');
                INSERT INTO Profile (idProfile, name) VALUES (@P, 'Dia');
                INSERT INTO MonthSchedules (idMonthSchedules, day{today.Day}) VALUES (@M, @S);
                INSERT INTO ProfileMonthSchedules (idProfileMonthSchedules, idProfile, idMonthSchedules, year, month) VALUES (@PM, @P, @M, @Year, @Month);
                INSERT INTO Vacations (idVacations, idEmployees, startDate, endDate, dateOfProccess) VALUES (@V, @D, @Today, @TodayEnd, @Today)",
                new { S = schedule, P = profile, M = month, PM = Guid.NewGuid(), Year = today.Year, Month = today.Month, V = Guid.NewGuid(), D = onVacation, Today = today, TodayEnd = today.GetEndDay() });
            foreach (Guid employee in new[] { onTime, late, missing, onVacation })
                TestDatabase.Execute(logic, "INSERT INTO EmployeeProfile (idEmployeeProfile, idEmployee, idProfile, dataInit, dataEnd) VALUES (@Id, @E, @P, @Start, @End)",
                    new { Id = Guid.NewGuid(), E = employee, P = profile, Start = today.AddDays(-1), End = today.AddDays(1) });
            logic.Core.AddMovementDto(today, onTime, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(DateTime.Now.AddSeconds(-1), late, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(today, noSchedule, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(today.AddSeconds(1), noSchedule, Oids.idMovimentsTypeExitWork);

            logic.Core.calcStatistics();
            logic.Core.calcStatistics();

            Assert.Equal(new[] { onTime.ToString(), late.ToString() }, logic.Core.EmployeesIN.Cast<string>().OrderBy(x => x == late.ToString()));
            Assert.Equal(new[] { late.ToString() }, logic.Core.EmployeesLATE.Cast<string>());
            Assert.Equal(new[] { missing.ToString() }, logic.Core.EmployeesLATEOUT.Cast<string>());
            Assert.Equal(new[] { onVacation.ToString() }, logic.Core.EmployeesVACANCIES.Cast<string>());
            var row = logic.DbMethods.GetStatisticsFromDate(DateTime.Now).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(missing.ToString(), row["employeesLATEOUT"]);
        }

        [Fact]
        public void ExpectedWorkHoursAreTheScheduleLessItsBreak()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.AddSchedule(logic, employee, new DateTime(2024, 1, 8), 1);

            Assert.Equal(TimeSpan.FromHours(8), logic.Core.GetExpectedWorkHours(employee.ToString(), new DateTime(2024, 1, 8)));
        }
    }
}
