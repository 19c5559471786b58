using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dapper;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    public class CoreJobsTests
    {
        private static readonly DateTime Monday = new DateTime(2024, 1, 8);
        private readonly Logic logic = TestDatabase.NewLogic();
        private readonly Guid employee;

        public CoreJobsTests()
        {
            employee = TestDatabase.AddEmployee(logic, "Ana");
        }

        private List<MovementDto> Movements(DateTime start, DateTime end)
        {
            return logic.Datatabase.GetMovementListDto(new List<Guid> { employee }, start, end, false);
        }

        private T Scalar<T>(string sql, object param = null)
        {
            using (DbConnection connection = DataLayer.DataLayer.OpenConnection(logic.DbMethods.ConnectionString))
            {
                return connection.ExecuteScalar<T>(sql, param);
            }
        }

        private void PackageEmployee(string settings)
        {
            TestDatabase.Execute(logic, "UPDATE Employees SET hoursPackage = 1, hoursPackageAutomaticallyApproved = 1, " + settings + " WHERE idEmployees = @E", new { E = employee });
        }

        private IEnumerable<int> PackageMinutes()
        {
            return Scalar<string>("SELECT group_concat(minutes) FROM (SELECT minutes FROM HoursPackageResume WHERE deletedAt IS NULL ORDER BY date)").Split(',').Select(int.Parse);
        }

        [Fact]
        public void MovementsTooCloseOrDuplicatedAreRefused()
        {
            Assert.NotNull(logic.Core.CheckMovementToAdd(Monday.AddHours(9), employee));
            Assert.Null(logic.Core.CheckMovementToAdd(Monday.AddHours(9).AddSeconds(30), employee));
            Assert.Null(logic.Core.AddMovementDto(Monday.AddHours(9), employee));
            Assert.Single(Movements(Monday, Monday.GetEndDay()));
        }

        [Fact]
        public void TaskMovementStartsAttendanceWhenTheParameterAsks()
        {
            logic.Parameters.ParametersDto.AutomaticStartAssiduity = true;

            logic.Core.CheckMovementToAdd(Monday.AddHours(10), employee, Oids.idMovimentsTypeTaskStart, workCode: "1234");

            MovementDto start = Movements(Monday, Monday.GetEndDay()).First();
            Assert.Equal((Monday.AddHours(10).AddSeconds(-1), Oids.idMovimentsTypeEntryWork), (start.Date, start.MovimentType.Value));
        }

        [Fact]
        public void AbsenceKeepsItsJustificationFileAndIsUpdated()
        {
            string file = Path.Combine(Path.GetTempPath(), "atestado-" + Guid.NewGuid() + ".txt");
            File.WriteAllText(file, "atestado médico");

            AbsenceDto absence = logic.Core.AddAbsence(employee, Oids.idReasonsFault, Monday, Monday.AddHours(9), Monday.AddHours(11), TimeSpan.FromHours(2), absenceJustificationPath: file);
            logic.Core.UpdateAbsence(absence.IdAbsences, employee, Oids.idReasonsLate, Monday, Monday.AddHours(9), Monday.AddHours(10), TimeSpan.FromHours(1), "corrigida");

            Assert.Equal("atestado médico", Encoding.UTF8.GetString(Scalar<byte[]>("SELECT justificationBytes FROM AbsencesJustification WHERE idAbsences = @Id", new { Id = absence.IdAbsences })));
            AbsenceDto stored = logic.Datatabase.GetAbsenceDto(absence.IdAbsences);
            Assert.Equal((Oids.idReasonsLate, 1, "corrigida"), (stored.Reason, stored.Hours, stored.Comments));
        }

        [Fact]
        public void AutomaticInsOutsFollowTheScheduleOutsideHolidaysAndVacations()
        {
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-1), 7);
            TestDatabase.Execute(logic, @"INSERT INTO Holidays (idHolidays, name, day, month, year) VALUES (@H, 'Feriado', 10, 1, 2024);
                INSERT INTO Vacations (idVacations, idEmployees, startDate, endDate, dateOfProccess) VALUES (@V, @E, '2024-01-11 00:00:00', '2024-01-11 23:59:59', '2024-01-11 00:00:00');
                INSERT INTO EmployeesAutomaticInsOuts (idEmployeesAutomaticInsOuts, idEmployee, beginDate, endDate, lastRun, daysToRepeat, accordingToSchedule, addEntryExitMovements)
                VALUES (@A, @E, '2024-01-08 00:00:00', '2024-01-12 00:00:00', '2024-01-07 00:00:00', '23456', 1, 1)",
                new { H = Guid.NewGuid(), V = Guid.NewGuid(), A = Guid.NewGuid(), E = employee });
            logic.LoadParameters("");

            logic.Core.CheckAutomaticInsOuts(employee);

            Assert.Equal(new[] { "08 09:00", "08 18:00", "09 09:00", "09 18:00", "12 09:00", "12 18:00" }, Movements(Monday, Monday.AddDays(5)).Select(m => m.Date.ToString("dd HH:mm")));
            Assert.Equal(new DateTime(2024, 1, 12, 23, 59, 59), Scalar<DateTime>("SELECT lastRun FROM EmployeesAutomaticInsOuts"));
        }

        [Fact]
        public void HoursPackageTakesExtraHoursAndPaysAbsences()
        {
            TestDatabase.Execute(logic, @"UPDATE Employees SET hoursPackage = 1, hoursPackageAutomaticallyApproved = 1, hourPackageDayToUse = '234567', hourPackageDayToUseNegative = '234567',
                hourPackageUseAutomaticallyAbsences = 1 WHERE idEmployees = @E", new { E = employee });
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-1), 4);
            logic.Parameters.ParametersDto.UseHourPackage = true;
            logic.Core.AddMovementDto(Monday.AddHours(8), employee, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(Monday.AddHours(19).AddMinutes(30), employee, Oids.idMovimentsTypeExitWork);
            logic.Core.AddMovementDto(Monday.AddDays(1).AddHours(9), employee, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(Monday.AddDays(1).AddHours(17).AddMinutes(30), employee, Oids.idMovimentsTypeExitWork);

            logic.Core.RecalcData(null, employee.ToString(), Monday, Monday.AddDays(1), true, null);

            Assert.Equal(new[] { 150, -20 }, Scalar<string>("SELECT group_concat(minutes) FROM (SELECT minutes FROM HoursPackageResume WHERE deletedAt IS NULL ORDER BY date)").Split(',').Select(int.Parse));
            Assert.Equal(Oids.idReasonsHoursPackage, logic.Datatabase.GetAbsencesWithReasonListDto(new List<Guid> { employee }, Monday.AddDays(1), Monday.AddDays(1).GetEndDay()).Single().Absence.Reason);
            Assert.Equal(130, logic.Core.getTotalHourPackage(employee.ToString(), 0, false, false, 0));
        }

        [Fact]
        public void HoursPackageHoldsTheMonthNegativeLimit()
        {
            PackageEmployee("hoursPackageNegativeValues = 1, hourPackageDayToUseNegative = '234567', hourPackageUseAutomaticallyAbsences = 1, hourPackageMaxMonthMinutesNegative = 30");
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-1), 4);
            logic.Parameters.ParametersDto.UseHourPackage = true;
            for (int day = 0; day < 2; day++)
            {
                logic.Core.AddMovementDto(Monday.AddDays(day).AddHours(9), employee, Oids.idMovimentsTypeEntryWork);
                logic.Core.AddMovementDto(Monday.AddDays(day).AddHours(17).AddMinutes(30), employee, Oids.idMovimentsTypeExitWork);
            }

            logic.Core.RecalcData(null, employee.ToString(), Monday, Monday.AddDays(1), true, null);

            Assert.Equal(new[] { -20, -10 }, PackageMinutes());
        }

        [Fact]
        public void HoursPackageOfAWeekScheduleTakesTheWeekendWork()
        {
            PackageEmployee("hourPackageDayToUse = '23456'");
            Guid schedule = TestDatabase.AddSchedule(logic, employee, Monday, 5);
            TestDatabase.Execute(logic, "UPDATE Schedules SET weekSchedule = 1 WHERE idSchedules = @S", new { S = schedule });
            logic.LoadParameters("");
            logic.Parameters.ParametersDto.UseHourPackage = true;
            DateTime saturday = Monday.AddDays(5);
            logic.Core.AddMovementDto(saturday.AddHours(9), employee, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(saturday.AddHours(11), employee, Oids.idMovimentsTypeExitWork);

            logic.Core.RecalcData(null, employee.ToString(), saturday, saturday, true, null);

            Assert.Equal(new[] { 120 }, PackageMinutes());
        }

        [Fact]
        public void HoursPackageGivenTheDaysScheduleAndResumeCountsAsWhenItReadsThem()
        {
            PackageEmployee("hourPackageDayToUseNegative = '234567', hourPackagePermitDiscountEffectiveWorkLessThanExpectedWork = 1");
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-1), 4);
            logic.Parameters.ParametersDto.UseHourPackage = true;
            logic.Core.AddMovementDto(Monday.AddHours(9), employee, Oids.idMovimentsTypeEntryWork);
            logic.Core.AddMovementDto(Monday.AddHours(17).AddMinutes(30), employee, Oids.idMovimentsTypeExitWork);
            logic.Core.RecalcData(null, employee.ToString(), Monday, Monday, true, null);
            Assert.Equal(new[] { -30 }, PackageMinutes());

            logic.Core.ResumePackageHours(employee.ToString(), Monday, null, logic.Core.GetSchedulesDictionary(employee, Monday, Monday, false)[Monday],
                logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee }, Monday, Monday.GetEndDay()).Single());

            Assert.Equal(new[] { -30 }, PackageMinutes());
        }

        [Fact]
        public void HoursPackageTakesAnAbsenceOfADayNotYetResumed()
        {
            PackageEmployee("hoursPackageNegativeValues = 1, hourPackageDayToUseNegative = '234567', hourPackageUseAutomaticallyAbsences = 1");
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-1), 4);
            logic.Parameters.ParametersDto.UseHourPackage = true;
            logic.Core.AddAbsence(employee, Oids.idReasonsFault, Monday, Monday.AddHours(9), Monday.AddHours(10), TimeSpan.FromHours(1));

            logic.Core.ResumePackageHours(employee.ToString(), Monday, null);

            Assert.Equal(new[] { -60 }, PackageMinutes());
        }

        [Fact]
        public void VacationsAddTheConfiguredDaysAndCarryTheUnusedOnes()
        {
            string joinDate;
            using (var md5 = MD5.Create())
            using (var des = new TripleDESCryptoServiceProvider { Key = md5.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["SecurityKey"])), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
            {
                byte[] plain = Encoding.UTF8.GetBytes("2010-03-01");
                joinDate = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
            TestDatabase.Execute(logic, @"UPDATE Employees SET joinDate = @J, publicFunctionJoinDate = @J WHERE idEmployees = @E;
                INSERT INTO VacationsConfiguration (idVacationsConfiguration, firstYear, lastYear, numberDaysToAdd) VALUES (@C, 10, 99, 3);",
                new { J = joinDate, E = employee, C = Guid.NewGuid() });
            int year = DateTime.Now.Year;
            logic.DbMethods.AddVacationsResume(employee.ToString(), year - 1, 22, 20, 0, "", "", true);

            logic.Core.CalcVacationsResume(employee.ToString(), year);

            var resume = logic.DbMethods.GetEmployeeYearVacationsResume(employee.ToString(), year).Rows[0];
            Assert.Equal((25.0, 2.0), (resume["total"].GetDouble(), resume["older"].GetDouble()));
        }

        [Fact]
        public void MonthlyContingentGetsTheValueOfItsPeriod()
        {
            TestDatabase.Execute(logic, @"INSERT INTO EmployeesContingent (idEmployeesContingent, idEmployees, idContingent, startDate, endDate, calcValues, fixedValue, period)
                VALUES (@Id, @E, @C, '2024-01-01 00:00:00', '2024-12-31 00:00:00', 1, 10, 1)", new { Id = Guid.NewGuid(), E = employee, C = Guid.NewGuid() });

            logic.Core.CalcEmployeeContingent(new EmployeeDto { IdEmployees = employee }, null, new DateTime(2024, 3, 15));

            var value = logic.Datatabase.GetEmployeeContingentValueListDto(logic.Datatabase.GetEmployeeContingentListDto(new List<Guid> { employee }).Single().IdEmployeesContingent).Single();
            Assert.Equal((10f, new DateTime(2024, 3, 31, 23, 59, 59)), (value.BalanceHours, value.EndDate));
        }

        [Fact]
        public void ContingentValueCountsTheHoursOfItsReasonsAbsences()
        {
            Guid contingent = Guid.NewGuid(), value = Guid.NewGuid();
            TestDatabase.Execute(logic, @"INSERT INTO Contingent (idContingent, name, daysOrHours) VALUES (@C, 'Formação', 2);
                INSERT INTO ReasonsContingent (idReasonsContingent, idReasons, idContingent) VALUES (@RC, @R, @C);
                INSERT INTO EmployeesContingentValues (idEmployeesContingentValues, idEmployees, idContingent, startDate, endDate) VALUES (@V, @E, @C, '2024-01-01 00:00:00', '2024-01-31 23:59:59')",
                new { C = contingent, RC = Guid.NewGuid(), R = Oids.idReasonsLate, V = value, E = employee });
            logic.Core.AddAbsence(employee, Oids.idReasonsLate, Monday, Monday.AddHours(9), Monday.AddHours(10).AddMinutes(30), new TimeSpan(1, 30, 0));

            logic.Core.RecalcEmployeeContingentValues(employee, new DateTime(2024, 1, 15), Oids.idReasonsLate);

            Assert.Equal((1.5, 0.0), (Scalar<double>("SELECT usedHours FROM EmployeesContingentValues"), Scalar<double>("SELECT usedDays FROM EmployeesContingentValues")));
        }

        [Fact]
        public void NewNinetyDayContingentGetsItsValueOnceAndTheNextContingentsAreCalculated()
        {
            TestDatabase.Execute(logic, @"UPDATE Employees SET fixedCostCenter = 1, idCostCenter = @CC WHERE idEmployees = @E;
                INSERT INTO EmployeesContingent (idEmployeesContingent, idEmployees, idContingent, startDate, endDate, calcValues, fixedValue, period)
                VALUES (@A, @E, @C, '2024-01-08 00:00:00', '2024-12-31 00:00:00', 6, 5, 6), (@B, @E, @C, '2024-01-09 00:00:00', '2024-12-31 00:00:00', 1, 10, 1)",
                new { CC = Guid.NewGuid(), E = employee, A = Guid.NewGuid(), B = Guid.NewGuid(), C = Guid.NewGuid() });
            logic.Core.AddMovementDto(Monday.AddHours(9), employee, Oids.idMovimentsTypeEntryWork);

            logic.Core.RecalcData(null, employee.ToString(), Monday.AddDays(7), Monday.AddDays(8), true, null);

            Assert.Equal("2024-01-15 5.0, 2024-01-15 10.0", Scalar<string>("SELECT group_concat(d, ', ') FROM (SELECT substr(startDate, 1, 10) || ' ' || balanceHours AS d FROM EmployeesContingentValues ORDER BY balanceHours)"));
        }

        [Fact]
        public void WorkingDayContingentCountsOnlyTheExtraHoursOfWorkingDays()
        {
            TestDatabase.Execute(logic, @"INSERT INTO Holidays (idHolidays, name, day, month, year) VALUES (@H, 'Feriado', 10, 1, 2024);
                INSERT INTO EmployeesContingent (idEmployeesContingent, idEmployees, idContingent, startDate, endDate, calcValues, period)
                VALUES (@Id, @E, @C, '2024-01-01 00:00:00', '2024-12-31 00:00:00', 4, 1)", new { H = Guid.NewGuid(), Id = Guid.NewGuid(), E = employee, C = Guid.NewGuid() });
            TestDatabase.AddSchedule(logic, employee, Monday, 6);
            foreach (int day in new[] { 0, 2, 5 })
            {
                logic.Core.AddMovementDto(Monday.AddDays(day).AddHours(8), employee, Oids.idMovimentsTypeEntryWork);
                logic.Core.AddMovementDto(Monday.AddDays(day).AddHours(19).AddMinutes(30), employee, Oids.idMovimentsTypeExitWork);
            }

            logic.Core.RecalcData(null, employee.ToString(), Monday, Monday.AddDays(5), true, null);

            Assert.Equal(2.5, Scalar<double>("SELECT balanceHours FROM EmployeesContingentValues"));
        }

        [Fact]
        public void DeletingADaysContingentAbsenceGivesBackEachWorkingDay()
        {
            TestDatabase.AddSchedule(logic, employee, Monday, 3);
            Guid contingent = Guid.NewGuid();
            TestDatabase.Execute(logic, @"UPDATE Reasons SET needContingent = 1 WHERE idReasons = @R;
                INSERT INTO Contingent (idContingent, name, daysOrHours) VALUES (@C, 'Licença', 1);
                INSERT INTO ReasonsContingent (idReasonsContingent, idReasons, idContingent) VALUES (@RC, @R, @C);
                INSERT INTO EmployeesContingentValues (idEmployeesContingentValues, idEmployees, idContingent, startDate, endDate, usedDays) VALUES (@V, @E, @C, '2024-01-01 00:00:00', '2024-01-31 23:59:59', 5)",
                new { C = contingent, RC = Guid.NewGuid(), R = Oids.idReasonsFault, V = Guid.NewGuid(), E = employee });
            logic.LoadParameters("");

            logic.Core.DeleteEmployeeContingent(Oids.idReasonsFault.ToString(), employee.ToString(), Monday, Monday.AddDays(3).AddSeconds(-1), false);

            Assert.Equal(2.0, Scalar<double>("SELECT usedDays FROM EmployeesContingentValues"));
        }
    }
}
