using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    public class WorkResumeTests
    {
        private static readonly DateTime Monday = new DateTime(2024, 1, 8);
        private readonly Logic logic = TestDatabase.NewLogic();
        private readonly Guid employee;

        /// <summary>
        ///     An employee on a 09:00-18:00 schedule (10 minutes of tolerance, one-hour break at 13:00) for two weeks.
        /// </summary>
        public WorkResumeTests()
        {
            employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.AddSchedule(logic, employee, Monday.AddDays(-2), 14);
        }

        private void Move(DateTime date, Guid type)
        {
            logic.Core.AddMovementDto(date, employee, type);
        }

        private void Day(DateTime day, params (int Hour, int Minute, Guid Type)[] movements)
        {
            foreach (var movement in movements)
                Move(day.AddHours(movement.Hour).AddMinutes(movement.Minute), movement.Type);
        }

        private WorkResumeDto Recalc(DateTime day)
        {
            logic.Core.RecalcData(null, employee.ToString(), day, day, true, null);
            return logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee }, day, day.GetEndDay()).Single();
        }

        private List<AbsenceWithReasonDto> Absences(DateTime day)
        {
            return logic.Datatabase.GetAbsencesWithReasonListDto(new List<Guid> { employee }, day, day.GetEndDay());
        }

        private static (int Hour, int Minute, Guid Type) In(int hour, int minute = 0) => (hour, minute, Oids.idMovimentsTypeEntryWork);
        private static (int Hour, int Minute, Guid Type) Out(int hour, int minute = 0) => (hour, minute, Oids.idMovimentsTypeExitWork);

        [Fact]
        public void RecalcDataWritesEachDayOnceWithHoursLateAndExtraHours()
        {
            Day(Monday, In(9), (13, 0, Oids.idMovimentsTypeExitForBreak), (14, 0, Oids.idMovimentsTypeEntryAfterBreak), Out(18));
            Day(Monday.AddDays(1), In(9, 25), Out(18));
            Day(Monday.AddDays(2), In(8), Out(19, 30));

            for (int run = 0; run < 2; run++)
                logic.Core.RecalcData(null, employee.ToString(), Monday, Monday.AddDays(2), true, null);

            var resumes = logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee }, Monday, Monday.AddDays(2).GetEndDay());
            Assert.Equal(3, resumes.Count);
            Assert.Equal(new[] { 8.0, 8, 8 }, resumes.Select(r => r.MinWorkHoursTimeSpan.TotalHours));
            Assert.Equal(new[] { 480.0, 455, 480 }, resumes.Select(r => r.EfectiveWorkHoursTimeSpan.TotalMinutes));
            Assert.Equal(new[] { 0.0, 15, 0 }, resumes.Select(r => r.LateTimeTimeSpan.TotalMinutes));
            Assert.Equal(new[] { 0.0, 0, 150 }, resumes.Select(r => r.ExtraHoursTimeSpan.TotalMinutes));

            AbsenceDto late = Absences(Monday.AddDays(1)).Single().Absence;
            Assert.Equal((Oids.idReasonsLate, 0, 15), (late.Reason, late.Hours, late.Minutes));
            DataTable details = logic.DbMethods.GetWorkResumeExtraHoursDetails(resumes[2].IdWorkResume.ToString());
            Assert.Equal(new[] { "08:00-09:00", "18:00-19:30" }, details.AsEnumerable().Select(r => $"{(DateTime)r["extraStart"]:HH:mm}-{(DateTime)r["extraEnd"]:HH:mm}"));
        }

        [Fact]
        public void ToleranceIsTakenFromExtraHoursOnceADay()
        {
            logic.Parameters.ParametersDto.RemoveToleranceTimeFromExtraHours = true;
            Day(Monday, In(9), Out(19, 15), (19, 30, Oids.idMovimentsTypeEntryExtraHours), (20, 30, Oids.idMovimentsTypeExitExtraHours));
            Day(Monday.AddDays(1), (6, 0, Oids.idMovimentsTypeEntryExtraHours), (7, 0, Oids.idMovimentsTypeExitExtraHours), In(7, 45), Out(18));

            Assert.Equal(75, Recalc(Monday).ExtraHoursTimeSpan.TotalMinutes);
            Assert.Equal(75, Recalc(Monday.AddDays(1)).ExtraHoursTimeSpan.TotalMinutes);
        }

        [Fact]
        public void SchedulesDictionaryGivesEachDayItsTimes()
        {
            var schedules = logic.Core.GetSchedulesDictionary(employee, Monday, Monday.AddDays(1), false);

            ScheduleDto monday = schedules[Monday];
            Assert.True(monday.EmployeeHasSchedule);
            Assert.Equal((Monday, Monday.AddDays(1).AddSeconds(-1)), (monday.StartOfDay, monday.EndOfDay));
            Assert.Equal((Monday.AddHours(9), Monday.AddHours(18)), (monday.EntryHourDate, monday.ExitHourDate));
            Assert.Equal(Monday.AddHours(9).AddMinutes(10), monday.StopEntryHourDate);
            Assert.Equal((Monday.AddHours(13), Monday.AddHours(14)), (monday.BreaksList.Single().EntryHourDate, monday.BreaksList.Single().ExitHourDate));
            Assert.Equal(Monday.AddDays(1).AddHours(9), schedules[Monday.AddDays(1)].EntryHourDate);
        }

        [Fact]
        public void LateEntryCountsFromTheEntryHourWhenTheToleranceCounts()
        {
            logic.Parameters.ParametersDto.ToleranceCountToLateEntry = true;
            Day(Monday, In(9, 25), Out(18));

            Assert.Equal(25, Recalc(Monday).LateTimeTimeSpan.TotalMinutes);
        }

        [Fact]
        public void EarlyExitIsAnAbsenceUpToTheExitTolerance()
        {
            Day(Monday, In(9), Out(17, 30));

            WorkResumeDto resume = Recalc(Monday);

            AbsenceDto earlyExit = Absences(Monday).Single().Absence;
            Assert.Equal((Oids.idReasonsEarlyExit, 20), (earlyExit.Reason, earlyExit.Minutes));
            Assert.False(resume.Late);
        }

        [Fact]
        public void BreakOverrunIsLate()
        {
            logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks = true;
            Day(Monday, In(9), (13, 0, Oids.idMovimentsTypeExitForBreak), (14, 30, Oids.idMovimentsTypeEntryAfterBreak), Out(18));

            WorkResumeDto resume = Recalc(Monday);

            Assert.Equal(20, resume.LateTimeTimeSpan.TotalMinutes);
            Assert.Equal(Oids.idReasonsLate, Absences(Monday).Single().Absence.Reason);
        }

        [Fact]
        public void HolidayWorkIsAllExtraHours()
        {
            TestDatabase.Execute(logic, "INSERT INTO Holidays (idHolidays, name, day, month, year, fixed) VALUES (@Id, 'Feriado', 8, 1, 2024, 0)", new { Id = Guid.NewGuid() });
            logic.LoadParameters("");
            Day(Monday, In(9), Out(13));

            WorkResumeDto resume = Recalc(Monday);

            Assert.True(resume.IsHoliday);
            Assert.Equal((0, 240.0), (resume.MinWorkHoursTimeSpan.TotalMinutes, resume.ExtraHoursTimeSpan.TotalMinutes));
        }

        [Fact]
        public void DayOnVacationExpectsNoWorkAndHasNoFault()
        {
            TestDatabase.Execute(logic, "INSERT INTO Vacations (idVacations, idEmployees, startDate, endDate, dateOfProccess) VALUES (@Id, @E, '2024-01-08 00:00:00', '2024-01-08 23:59:59', '2024-01-08 00:00:00')", new { Id = Guid.NewGuid(), E = employee });

            WorkResumeDto resume = Recalc(Monday);

            Assert.True(resume.IsOnVacancies);
            Assert.Equal(TimeSpan.Zero, resume.MinWorkHoursTimeSpan);
            Assert.Empty(Absences(Monday));
        }

        [Fact]
        public void DayWithoutMovementsIsAFault()
        {
            Recalc(Monday);

            AbsenceDto fault = Absences(Monday).Single().Absence;
            Assert.Equal((Oids.idReasonsFault, 8), (fault.Reason, fault.Hours));
        }

        [Fact]
        public void OpenDayIsClosedWhenTheParameterAsks()
        {
            logic.Parameters.ParametersDto.AutomaticOutOnDayEnd = true;
            Day(Monday, In(9));

            Recalc(Monday);

            var movements = logic.Datatabase.GetMovementListDto(new List<Guid> { employee }, Monday, Monday.GetEndDay());
            Assert.Equal((Oids.idMovimentsTypeExitWork, Monday.AddHours(18)), (movements.Last().MovimentType.Value, movements.Last().Date));
        }
    }
}
