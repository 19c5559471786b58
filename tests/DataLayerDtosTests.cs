using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    public class DataLayerDtosTests
    {
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        [Fact]
        public void MovementsOfTheEmployeeInThePeriodAreSplitByApproval()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            Guid other = TestDatabase.AddEmployee(logic, "Rui");
            MovementDto Add(Guid id, DateTime date, bool approved = true)
            {
                var movement = new MovementDto { IdEmployee = id, Date = date, Approved = approved, ApprovedBySuperior = true, IsTimeMoviment = true };
                Assert.True(logic.Datatabase.AddMovementDto(movement));
                return movement;
            }
            MovementDto kept = Add(employee, Day.AddHours(9));
            MovementDto deleted = Add(employee, Day.AddHours(13));
            TestDatabase.Execute(logic, "UPDATE Moviments SET deletedAt = '2024-01-11 00:00:00' WHERE idMoviments = @Id", new { Id = deleted.IdMoviments });
            Add(other, Day.AddHours(9));
            Add(employee, Day.AddDays(5));
            MovementDto notApproved = Add(employee, Day.AddHours(18), false);

            var list = new List<Guid> { employee };
            Assert.Equal(new[] { kept.IdMoviments }, logic.Datatabase.GetMovementListDto(list, Day, Day.AddDays(1)).Select(m => m.IdMoviments));
            Assert.Equal(new[] { notApproved.IdMoviments }, logic.Datatabase.GetMovementListDtoNotApproved(list, Day, Day.AddDays(1)).Select(m => m.IdMoviments));
            Assert.Equal(kept.IdMoviments, logic.Datatabase.GetDuplicatedMovementDto(employee, Day.AddHours(9)).IdMoviments);
        }

        [Fact]
        public void AbsencesAndVacationsAreSplitByApproval()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            var approved = new AbsenceDto { IdEmployees = employee, DateOfProccess = Day, StartDate = Day.AddHours(9), EndDate = Day.AddHours(10), Reason = Oids.idReasonsLate, Approved = true, ApprovedBySuperior = true };
            var pending = new AbsenceDto { IdEmployees = employee, DateOfProccess = Day, StartDate = Day.AddHours(11), EndDate = Day.AddHours(12), Reason = Oids.idReasonsLate, Approved = true, ApprovedBySuperior = false };
            logic.Datatabase.AddAbsenceDto(approved);
            logic.Datatabase.AddAbsenceDto(pending);
            TestDatabase.Execute(logic, "INSERT INTO Vacations (idVacations, idEmployees, startDate, endDate, dateOfProccess, approved) VALUES (@A, @E, '2024-01-10 00:00:00', '2024-01-10 23:59:59', '2024-01-10 00:00:00', 1), (@B, @E, '2024-01-11 00:00:00', '2024-01-11 23:59:59', '2024-01-11 00:00:00', 0)",
                new { A = Guid.NewGuid(), B = Guid.NewGuid(), E = employee });

            var list = new List<Guid> { employee };
            var absences = logic.Datatabase.GetAbsencesWithReasonListDto(list, Day, Day.AddDays(2));
            Assert.Equal(approved.IdAbsences, absences.Single().Absence.IdAbsences);
            Assert.Equal(Oids.idReasonsLate, absences.Single().Reason.IdReasons);
            Assert.Equal(pending.IdAbsences, logic.Datatabase.GetAbsencesWithReasonListDtoNotApproved(list, Day, Day.AddDays(2)).Single().Absence.IdAbsences);
            Assert.Single(logic.Datatabase.GetVacationListDto(list, Day, Day.AddDays(2)));
            Assert.Single(logic.Datatabase.GetVacationListDtoNotApproved(list, Day, Day.AddDays(2)));
            // A period inside the absence or the vacation
            Assert.Single(logic.Datatabase.GetAbsencesWithReasonListDto(list, Day.AddHours(9.25), Day.AddHours(9.75)));
            Assert.Single(logic.Datatabase.GetAbsencesWithReasonListDtoNotApproved(list, Day.AddHours(11.25), Day.AddHours(11.75)));
            Assert.Single(logic.Datatabase.GetVacationListDto(list, Day.AddHours(1), Day.AddHours(2)));
            Assert.Single(logic.Datatabase.GetVacationListDtoNotApproved(list, Day.AddDays(1).AddHours(1), Day.AddDays(1).AddHours(2)));

            Assert.True(logic.Datatabase.DeleteAllEmployeesSystemFaultsDto(list, Day, Day.AddDays(1)));
            Assert.Empty(logic.Datatabase.GetAbsencesWithReasonListDto(list, Day, Day.AddDays(2)));
        }

        [Fact]
        public void ProfileSchedulesGiveEachDayItsSchedule()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            Guid profile = Guid.NewGuid(), month = Guid.NewGuid(), schedule = Guid.NewGuid(), changed = Guid.NewGuid();
            TestDatabase.Execute(logic, @"INSERT INTO Profile (idProfile, name) VALUES (@P, 'Turno');
                INSERT INTO EmployeeProfile (idEmployeeProfile, idEmployee, idProfile, dataInit, dataEnd) VALUES (@EP, @E, @P, '2024-01-01 00:00:00', '2024-01-31 23:59:59');
                INSERT INTO MonthSchedules (idMonthSchedules, day10, day11) VALUES (@M, @S, @S);
                INSERT INTO ProfileMonthSchedules (idProfileMonthSchedules, idProfile, idMonthSchedules, year, month) VALUES (@PM, @P, @M, 2024, 1);
                INSERT INTO SchedulesChanges (idSchedulesChanges, idEmployee, date, idScheduleBefore, idScheduleAfter) VALUES (@SC, @E, '2024-01-11 00:00:00', @S, @C)",
                new { P = profile, EP = Guid.NewGuid(), E = employee, M = month, S = schedule, PM = Guid.NewGuid(), SC = Guid.NewGuid(), C = changed });

            var list = new List<Guid> { employee };
            var schedules = logic.Datatabase.GetEmployeeProfileSchedulesListDto(list, Day.AddDays(-1), Day.AddDays(1)).Single();
            Assert.Equal(Guid.Empty, schedules.Schedule[Day.AddDays(-1)]);
            Assert.Equal(schedule, schedules.Schedule[Day]);
            Assert.Equal(changed, logic.Datatabase.GetScheduleChangeListDto(list, Day, Day.AddDays(2)).Single().IdScheduleAfter);
            // From a time of day across the month's end
            var acrossMonthEnd = logic.Datatabase.GetEmployeeProfileSchedulesListDto(list, new DateTime(2024, 1, 31, 10, 0, 0), new DateTime(2024, 2, 1, 10, 0, 0)).Single();
            Assert.Equal(new[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 1) }, acrossMonthEnd.Schedule.Keys);
        }

        [Fact]
        public void HolidaysAreFixedOrOfOneYear()
        {
            Logic logic = TestDatabase.NewLogic();
            TestDatabase.Execute(logic, "INSERT INTO Holidays (idHolidays, name, day, month, year, fixed) VALUES (@A, 'Natal', 25, 12, 2000, 1), (@B, 'Carnaval', 13, 2, 2024, 0)", new { A = Guid.NewGuid(), B = Guid.NewGuid() });
            logic.LoadParameters("");

            Assert.True(logic.IsHoliday(25, 12, 2031));
            Assert.True(logic.IsHoliday(13, 2, 2024));
            Assert.False(logic.IsHoliday(13, 2, 2025));
        }

        [Fact]
        public void AuxiliaryTableRowIsAddedUpdatedAndDeletedWithAudit()
        {
            Logic logic = TestDatabase.NewLogic();
            logic.LoadEmployeeDetails("tests", logic.Datatabase.GetUserDto(null, "admin", "admin"));
            var skill = new SkillDto { Name = "Soldar" };
            logic.Datatabase.AddSkillDto(skill);
            skill.Name = "Soldadura";
            logic.Datatabase.UpdateSkillDto(skill);

            Assert.Equal("Soldadura", logic.Datatabase.GetAllSkillDto().Single().Name);
            logic.Datatabase.DeleteSkillDto(skill.IdSkill);
            Assert.Empty(logic.Datatabase.GetAllSkillDto());
            Assert.Equal(new[] { "Add", "Update", "Delete" }.Select(a => a + " " + skill.IdSkill), logic.Datatabase.GetAuditLogDto().Select(a => a.Action + " " + a.RecordId));

            // A key whose column has another name
            var value = new EmployeeContingentValueDto { BalanceDays = 2 };
            logic.Datatabase.AddEmployeeContingentValueDto(value);
            Assert.Equal(2, logic.Datatabase.GenericRepository.Get<EmployeeContingentValueDto>(value.IdEmployeeContingentValues).BalanceDays);
        }
    }
}
