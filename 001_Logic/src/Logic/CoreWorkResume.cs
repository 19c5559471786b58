using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        #region Work resume of a day

        /// <summary>
        ///     Works out the day's work resume from its schedule, movements, absences, vacations and holidays, and stores it
        ///     with its extra-hours details and the absences that the movements give.
        /// </summary>
        public void ResumeWorkHours(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date)
        {
            Guid idEmployee = employeesWorkResumeInformation.Employee.IdEmployees;
            try
            {
                if (!employeesWorkResumeInformation.SchedulesDictionary.TryGetValue(date.Date, out ScheduleDto schedule))
                    return;
                bool ignoreSeconds = _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements;

                List<MovementDto> todayTimeMovementsList = employeesWorkResumeInformation.MovementsList
                    .Where(x => x.Date >= schedule.StartOfDay && x.Date <= schedule.EndOfDay).OrderBy(x => x.Date).ToList();
                List<AbsenceWithReasonDto> listAbsencesOfDay = employeesWorkResumeInformation.AbsencesList
                    .Where(x => x.Absence.StartDate <= schedule.EndOfDay && x.Absence.EndDate >= schedule.StartOfDay).ToList();

                WorkResumeDto workResume = employeesWorkResumeInformation.WorkResumesList.FirstOrDefault(x => x.Date.Date == date.Date);
                if (workResume == null)
                {
                    workResume = new WorkResumeDto { IdEmployee = idEmployee, Date = date.Date, IsNew = true, ExtraHoursAproved = !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired };
                    employeesWorkResumeInformation.WorkResumesList.Add(workResume);
                }
                workResume.IsHoliday = VerifyHolidays(date, idEmployee.ToString());
                workResume.IsOnVacancies = employeesWorkResumeInformation.VacationsList.Any(x => x.StartDate <= date.GetEndDay() && x.EndDate >= date.Date);
                workResume.Late = false;
                workResume.LateTimeTimeSpan = TimeSpan.Zero;
                bool workDay = schedule.EmployeeHasSchedule && !workResume.IsOnVacancies && (!workResume.IsHoliday || _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule);
                TimeSpan expected = workDay ? schedule.TsExpectedWorkHours : TimeSpan.Zero;

                // Worked time: each entry with the exit that follows it
                TimeSpan worked = TimeSpan.Zero;
                TimeSpan night = TimeSpan.Zero;
                for (int i = 0; i + 1 < todayTimeMovementsList.Count; i++)
                {
                    if (!todayTimeMovementsList[i].MovimentType.IsEntryMovement() || !SharedUtils.IsExitMovement(todayTimeMovementsList[i + 1].MovimentType))
                        continue;
                    DateTime entry = SharedUtils.GetCorrectMovementDate(ignoreSeconds, todayTimeMovementsList[i]);
                    DateTime exit = SharedUtils.GetCorrectMovementDate(ignoreSeconds, todayTimeMovementsList[++i]);
                    worked += exit - entry;
                    night += NightTime(entry, exit);
                }

                // A break within the worked day that no movement marks is taken from the worked time
                TimeSpan breaks = schedule.Isento ? schedule.TsIsentoBreakTime : new TimeSpan(schedule.BreaksList
                    .Where(x => todayTimeMovementsList.Any(m => m.Date <= x.EntryHourDate) && todayTimeMovementsList.Any(m => m.Date >= x.ExitHourDate)).Sum(x => x.TsDuration.Ticks));
                workResume.RemoveBreakHour = breaks > TimeSpan.Zero && worked > breaks && worked.TotalMinutes > schedule.NotDiscountBreakIfWorkLessThanMinutes
                    && !todayTimeMovementsList.Any(x => x.MovimentType == Oids.idMovimentsTypeExitForBreak);
                if (workResume.RemoveBreakHour)
                    worked -= breaks;

                workResume.FullEfectiveWorkHoursTimeSpan = worked;
                workResume.MinWorkHoursTimeSpan = expected;
                workResume.ExtraHoursTimeSpan = worked > expected ? worked - expected : TimeSpan.Zero;
                ApplyExtraHoursDiscountTolerance(workResume, false, schedule, todayTimeMovementsList);
                RemoveToleranceTimeFromExtraHours(workResume, false, schedule, todayTimeMovementsList);
                if (workResume.ExtraHoursTimeSpan < TimeSpan.Zero)
                    workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                workResume.EfectiveWorkHoursTimeSpan = worked - workResume.ExtraHoursTimeSpan;
                workResume.ExtraNightTimeSpan = night < workResume.ExtraHoursTimeSpan ? night : workResume.ExtraHoursTimeSpan;
                workResume.ExtraHoursToDisplay = workResume.ExtraHoursTimeSpan.ToString("hh\\:mm");

                // Absences that the movements give
                TimeSpan tsTotalAbsences = new TimeSpan(listAbsencesOfDay.Sum(x => new TimeSpan(x.Absence.Hours, x.Absence.Minutes, 0).Ticks));
                if (workDay && todayTimeMovementsList.Count == 0 && !schedule.Isento && schedule.ExitHourDate < DateTime.Now)
                    addFaultToAbsences(idEmployee, date, true, expected, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                HandleLateEntryOrEarlyExit(idEmployee, workResume, schedule, todayTimeMovementsList, listAbsencesOfDay, ref tsTotalAbsences);
                HandleMaxLateMonth(idEmployee, date, workResume, schedule, todayTimeMovementsList, listAbsencesOfDay, ref tsTotalAbsences);

                if (workResume.IsNew)
                    _logic.Datatabase.AddWorkResumeDto(workResume);
                else
                    _logic.Datatabase.UpdateWorkResumeDto(workResume);
                SaveWorkResumeExtraHoursDetails(true, workResume, schedule, todayTimeMovementsList);
                workResume.IsNew = false;

                ResumePackageHours(idEmployee.ToString(), date, null, null, null, employeesWorkResumeInformation.EmployeeParameters);
                AddMonthAbsence(idEmployee, date);
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error ResumeWorkHours, for employee(id): " + idEmployee + " " + ex.Message, ex);
            }
        }

        /// <summary>
        ///     The part of a worked period that falls at night (22:00 to 07:00).
        /// </summary>
        private static TimeSpan NightTime(DateTime start, DateTime end)
        {
            TimeSpan night = TimeSpan.Zero;
            for (DateTime day = start.Date.AddDays(-1); day <= end.Date; day = day.AddDays(1))
            {
                DateTime from = day.AddHours(22) > start ? day.AddHours(22) : start;
                DateTime to = day.AddDays(1).AddHours(7) < end ? day.AddDays(1).AddHours(7) : end;
                if (to > from)
                    night += to - from;
            }
            return night;
        }

        #endregion

        #region Movements

        /// <summary>
        ///     Classifies the day's work movements by their order: entry, exit for break, entry after break, ..., exit.
        ///     Movements classified by hand keep their type.
        /// </summary>
        public void RecalcMovements(List<MovementDto> movementsList, ScheduleDto schedule, DateTime date, EmployeeParametersDto employeeParameters, List<AbsenceWithReasonDto> employeeAbsences, List<VacationDto> employeeVacations)
        {
            var workTypes = new Guid?[] { Oids.idMovimentsTypeEntryWork, Oids.idMovimentsTypeExitForBreak, Oids.idMovimentsTypeEntryAfterBreak, Oids.idMovimentsTypeExitWork };
            List<MovementDto> workMovements = movementsList.Where(x => workTypes.Contains(x.MovimentType)).OrderBy(x => x.Date).ToList();
            for (int i = 0; i < workMovements.Count; i++)
            {
                Guid type = i == 0 ? Oids.idMovimentsTypeEntryWork : i % 2 == 0 ? Oids.idMovimentsTypeEntryAfterBreak : i == workMovements.Count - 1 ? Oids.idMovimentsTypeExitWork : Oids.idMovimentsTypeExitForBreak;
                if (!workMovements[i].ManualyClassified && workMovements[i].MovimentType != type)
                {
                    workMovements[i].MovimentType = type;
                    _logic.Datatabase.GenericRepository.Update(workMovements[i]);
                }
            }
        }

        /// <summary>
        ///     Closes a past day left open: an exit at the schedule's exit, or at the end of the day when that has passed.
        /// </summary>
        public void AutomaticCloseDaysDto(Guid idEmployees, List<MovementDto> movementsList, ScheduleDto schedule)
        {
            if (schedule.EndOfDay >= DateTime.Now)
                return;
            DateTime lastMovement = movementsList.Max(x => x.Date);
            DateTime exit = schedule.EmployeeHasSchedule && lastMovement < schedule.ExitHourDate ? schedule.ExitHourDate : schedule.EndOfDay;
            AddMovementDto(exit, idEmployees, Oids.idMovimentsTypeExitWork, justification: "Saída automática no fim do dia");
        }

        #endregion

        #region Breaks and absences

        /// <summary>
        ///     The break of the schedule that a moment falls in, or the nearest one.
        /// </summary>
        private BreakDto GetCorrectBreak(ScheduleDto schedule, DateTime date)
        {
            return schedule.BreaksList?.OrderBy(x => date < x.StartEntryHourDate ? x.StartEntryHourDate - date : date > x.StopExitHourDate ? date - x.StopExitHourDate : TimeSpan.Zero).FirstOrDefault();
        }

        /// <summary>
        ///     A fault for leaving for a break before its time.
        /// </summary>
        private void HandleBreakExit(Guid idEmployee, ScheduleDto schedule, DateTime dateMoviment, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            BreakDto bk = GetCorrectBreak(schedule, dateMoviment);
            if (bk != null && dateMoviment < bk.StartEntryHourDate)
                CheckIfCanAddAbsence(idEmployee, dateMoviment, _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? bk.EntryHourDate : bk.StartEntryHourDate, Oids.idReasonsEarlyExit, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
        }

        /// <summary>
        ///     Adds the absence of the period, less what an absence of the day already justifies at the start (lateEntry) or at the end (earlyExit),
        ///     and never more than the expected work of the day. Returns the time added.
        /// </summary>
        private TimeSpan CheckIfCanAddAbsence(Guid idEmployee, DateTime startDate, DateTime endDate, Guid idReason, bool lateEntry, bool earlyExit, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            foreach (AbsenceDto absence in listAbsencesOfDay.Select(x => x.Absence))
            {
                if (lateEntry && absence.StartDate <= startDate && absence.EndDate > startDate)
                    startDate = absence.EndDate;
                if (earlyExit && absence.EndDate >= endDate && absence.StartDate < endDate)
                    endDate = absence.StartDate;
            }
            TimeSpan ts = CalculateAbsenceTime(schedule, schedule.Date, startDate, endDate, TimeSpan.Zero);
            if (tsTotalAbsences + ts > schedule.TsExpectedWorkHours)
                ts = schedule.TsExpectedWorkHours - tsTotalAbsences;
            if (ts <= TimeSpan.Zero)
                return TimeSpan.Zero;

            AbsenceDto added = AddAbsence(idEmployee, idReason, schedule.Date, startDate, endDate, ts, "", _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults, true, "",
                !_logic.Parameters.ParametersDto.NeedApprovedBySuperior);
            if (added == null)
                return TimeSpan.Zero;
            tsTotalAbsences += ts;
            listAbsencesOfDay.Add(new AbsenceWithReasonDto { Absence = added, Reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == idReason) });
            return ts;
        }

        /// <summary>
        ///     A fault of the whole working day, or of tsFault at its end.
        /// </summary>
        private void addFaultToAbsences(Guid idEmployee, DateTime date, bool fullDay, TimeSpan tsFault, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            CheckIfCanAddAbsence(idEmployee, fullDay ? schedule.EntryHourDate : schedule.ExitHourDate - tsFault, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
        }

        /// <summary>
        ///     The time of an absence (startDate to endDate) that falls in the working hours of the schedule on date, less its breaks and tsToDiscount.
        /// </summary>
        public TimeSpan CalculateAbsenceTime(ScheduleDto schedule, DateTime date, DateTime startDate, DateTime endDate, TimeSpan tsToDiscount)
        {
            TimeSpan shift = date.Date - schedule.Date.Date;
            DateTime from = startDate > schedule.EntryHourDate + shift ? startDate : schedule.EntryHourDate + shift;
            DateTime to = endDate < schedule.ExitHourDate + shift ? endDate : schedule.ExitHourDate + shift;
            if (to <= from)
                return TimeSpan.Zero;

            TimeSpan ts = to - from - tsToDiscount;
            foreach (BreakDto bk in schedule.BreaksList ?? new List<BreakDto>())
            {
                DateTime breakFrom = bk.EntryHourDate + shift > from ? bk.EntryHourDate + shift : from;
                DateTime breakTo = bk.ExitHourDate + shift < to ? bk.ExitHourDate + shift : to;
                if (breakTo > breakFrom)
                    ts -= breakTo - breakFrom < bk.TsDuration ? breakTo - breakFrom : bk.TsDuration;
            }
            return ts > TimeSpan.Zero ? ts : TimeSpan.Zero;
        }

        #endregion
    }
}
