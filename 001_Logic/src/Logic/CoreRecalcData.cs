/*
 * Builds each employee's per-day schedule windows and uses them to rebuild stored time-tracking
 * results for a date range. RecalcData resolves the employee ids, deletes the period's system
 * faults, extra hours and exceptions, and calls BuildEmployeesDataToWorkResume. That method
 * bulk-loads schedules, changes, scales, absences, vacations, movements and work resumes once,
 * then calls GetSchedulesDictionary per employee. GetSchedulesDictionary can also recalculate
 * movements for each day window. RecalcEmployeeData then walks each day up to today, running
 * ResumeWorkHours and the contingent recalculations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic;

public partial class Core
{
    /// <summary>
    /// Resolves a schedule id for every date, then turns each into a ScheduleDto with concrete
    /// StartOfDay/EndOfDay bounds and entry, exit, fixed and break times. Each day's bounds depend
    /// on the previous day's result and on the next day's schedule, so the loop relies on the
    /// entries being in date order. When recalcMovements is set and parameters and movements are
    /// supplied, the movements inside each day's window are recalculated.
    /// </summary>
    public Dictionary<DateTime, ScheduleDto> GetSchedulesDictionary(Guid idEmployees, DateTime startDate,
        DateTime endDate, bool recalcMovements,
        List<EmployeeProfileSchedulesDto>? employeesProfilesSchedules = null,
        EmployeeParametersDto? employeeParameters = null, List<MovementDto>? movements = null,
        List<ScheduleChangeDto>? scheduleChanges = null, List<ScaleDto>? scales = null,
        List<AbsenceWithReasonDto>? employeeAbsences = null, List<VacationDto>? employeeVacations = null)
    {
        // With no preloaded profile schedules, only schedules, changes and scales are fetched for
        // this single employee. Movements, absences and vacations still come only from the
        // arguments. BuildEmployeesDataToWorkResume passes all of these lists together.
        if (employeesProfilesSchedules == null) {
            // Get all data once, to use in all dates
            var idEmployeesList = new List<Guid>
            {
                idEmployees
            };
            employeesProfilesSchedules =
                _logic.Datatabase.GetEmployeeProfileSchedulesListDto(idEmployeesList, startDate, endDate);
            scheduleChanges = _logic.Datatabase.GetScheduleChangeListDto(idEmployeesList, startDate, endDate);
            scales = _logic.Datatabase.GetScaleListDto(idEmployeesList, startDate, endDate);
        }

        // An employee without a profile gets one entry per calendar day, all set to
        // Oids.idSchedules. For example, Mar 1 to Mar 3 gives three entries. TimeSpan.Days drops
        // any partial day in the range.
        var employeeProfileSchedules = employeesProfilesSchedules
                .Where(x => x.IdEmployees == idEmployees).FirstOrDefault() ??
            new EmployeeProfileSchedulesDto {
                IdEmployees = idEmployees,
                Schedule = Enumerable.Range(0, (endDate - startDate).Days + 1)
                    .ToDictionary(
                        day => startDate.AddDays(day),
                        day => Oids.idSchedules)
            };

        var employeeScheduleChanges = scheduleChanges
            .Where(x => x.IdEmployee == idEmployees).ToList();
        var employeeScales = scales
            .Where(x => x.IdEmployees == idEmployees).ToList();

        // A schedule change replaces the profile schedule only on dates the profile already
        // contains. Changes outside the range are ignored.
        if (employeeProfileSchedules != null && employeeScheduleChanges is { Count: > 0 }) {
            foreach (var scheduleChange in employeeScheduleChanges) {
                if (employeeProfileSchedules.Schedule.ContainsKey(scheduleChange.Date))
                    employeeProfileSchedules.Schedule[scheduleChange.Date] = scheduleChange.IdScheduleAfter;
            }
        }

        // Scales fill only dates whose schedule is still Guid.Empty, so profile entries and
        // schedule changes take precedence over scales.
        if (employeeScales != null && employeeProfileSchedules != null && employeeScales.Count > 0)
            foreach (var item in employeeScales.Where(item =>
                         employeeProfileSchedules.Schedule.ContainsKey(item.Date) &&
                         employeeProfileSchedules.Schedule[item.Date] == Guid.Empty))
                employeeProfileSchedules.Schedule[item.Date] = item.IdSchedules;

        var schedulesDictionary = new Dictionary<DateTime, ScheduleDto>();
        ScheduleDto? previousSchedule = null;
        ScheduleDto? schedule = null;

        var employeeScheduleList = employeeProfileSchedules.Schedule.ToList();
        for (var i = 0; i < employeeScheduleList.Count; i++) {
            var currentDateTime = employeeScheduleList[i].Key;
            var scheduleId = employeeScheduleList[i].Value;

            // A day counts as scheduled when its resolved schedule differs from the
            // Oids.idSchedules fallback. IsEmpty is simply the inverse of that flag.
            schedule = GetSchedule(scheduleId);
            schedule.IdEmployees = idEmployees;
            schedule.Date = currentDateTime;
            schedule.EmployeeHasSchedule = schedule.IdSchedules != Oids.idSchedules;
            schedule.IsEmpty = !schedule.EmployeeHasSchedule;
            schedule.TsExpectedWorkHours = schedule.MinWorkHours.TimeOfDay;
            schedule.TsIsentoBreakTime = schedule.IsentoBreakTime.TimeOfDay;
            // Converts a time-of-day value to minutes. For example, 01:30 becomes 90.
            schedule.NotDiscountBreakIfWorkLessThanMinutes =
                schedule.NotDiscountBreakIfWorkLessThan.Hour * 60 +
                schedule.NotDiscountBreakIfWorkLessThan.Minute;
            schedule.ChangedSchedule = employeeScheduleChanges.Any(x => x.Date == currentDateTime);
            schedule.SchoolSchedule = false; // = parameterization entry/exit = end of day = belongs to previous day
            // The day begins at HourToChangeDay on its date, moved back a day when
            // StartPreviousDay is set. For example, Jan 2 with 06:00 starts at Jan 2 06:00.
            schedule.StartOfDay = schedule.Date.Add(schedule.HourToChangeDay.TimeOfDay)
                .AddDays(schedule.StartPreviousDay ? -1 : 0);
            // Prevents overlap with the previous window. Suppose the previous day ended at Jan 3
            // 05:59:59 and this day would start at Jan 3 04:00. It is pushed to Jan 3 06:00:00,
            // unless the previous day was unscheduled and this one is scheduled.
            if (previousSchedule != null && schedule.StartOfDay < previousSchedule.EndOfDay)
                if (previousSchedule.EmployeeHasSchedule || !schedule.EmployeeHasSchedule)
                    schedule.StartOfDay = previousSchedule.EndOfDay.AddSeconds(1);

            // Every window initially spans exactly 24 hours less one second.
            schedule.EndOfDay = schedule.StartOfDay.Add(new TimeSpan(23, 59, 59));

            // For Isento schedules, all entry times collapse to StartOfDay and all exit times to
            // EndOfDay. The fixed-time dates are left unset.
            if (schedule.Isento) {
                schedule.EntryHourDate = schedule.StartOfDay;
                schedule.StartEntryHourDate = schedule.StartOfDay;
                schedule.StopEntryHourDate = schedule.StartOfDay;

                schedule.ExitHourDate = schedule.EndOfDay;
                schedule.StartExitHourDate = schedule.EndOfDay;
                schedule.StopExitHourDate = schedule.EndOfDay;
            }
            else {
                // CorrectDate places the stored hour using the day's window bounds. The tolerance
                // band then runs from the hour minus StartEntryHour to the hour plus
                // StopEntryHour. For example, entry 09:00 with 00:30 and 01:00 gives a band of
                // 08:30 to 10:00.
                schedule.EntryHourDate = SharedUtils.CorrectDate(schedule.EntryHour, schedule.StartOfDay, schedule.EndOfDay);
                schedule.StartEntryHourDate = schedule.EntryHourDate.Add(-schedule.StartEntryHour.TimeOfDay);
                schedule.StopEntryHourDate = schedule.EntryHourDate.Add(schedule.StopEntryHour.TimeOfDay);

                schedule.ExitHourDate = SharedUtils.CorrectDate(schedule.ExitHour, schedule.StartOfDay, schedule.EndOfDay);
                schedule.StartExitHourDate = schedule.ExitHourDate.Add(-schedule.StartExitHour.TimeOfDay);
                schedule.StopExitHourDate = schedule.ExitHourDate.Add(schedule.StopExitHour.TimeOfDay);

                schedule.FixedStart1Date = SharedUtils.CorrectDate(schedule.FixedStart1, schedule.StartOfDay, schedule.EndOfDay);
                schedule.FixedStop1Date = SharedUtils.CorrectDate(schedule.FixedStop1, schedule.StartOfDay, schedule.EndOfDay);

                schedule.FixedStart2Date = SharedUtils.CorrectDate(schedule.FixedStart2, schedule.StartOfDay, schedule.EndOfDay);
                schedule.FixedStop2Date = SharedUtils.CorrectDate(schedule.FixedStop2, schedule.StartOfDay, schedule.EndOfDay);
            }

            // Not employee schedule
            if (!schedule.EmployeeHasSchedule && i < employeeScheduleList.Count - 1) {
                // An unscheduled day followed by a scheduled one is stretched to end one second
                // before the next day starts. For example, if the next date is Jan 5 with 22:00
                // and StartPreviousDay set, EndOfDay becomes Jan 4 21:59:59.
                var nextDateTime = employeeScheduleList[i + 1].Key;
                var nextScheduleId = employeeScheduleList[i + 1].Value;

                var nextSchedule = GetSchedule(nextScheduleId);
                if (nextSchedule != null &&
                    nextScheduleId != Oids.idSchedules) // IdSchedules = 0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af = MD Sem Horário
                {
                    schedule.EndOfDay = nextDateTime.Add(nextSchedule.HourToChangeDay.TimeOfDay)
                        .AddDays(nextSchedule.StartPreviousDay ? -1 : 0).AddSeconds(-1);
                    // If the stretched window reaches 24 hours or more, its start is pulled
                    // forward to keep it one day long. This happens only when there is no previous
                    // day or the previous day was unscheduled. A scheduled previous day keeps its
                    // own boundary.
                    if (previousSchedule == null || !previousSchedule.EmployeeHasSchedule)
                        // Ajust start of day - removes previous end of day - except if previous schedule has employee schedule
                        if ((schedule.EndOfDay - schedule.StartOfDay).TotalHours >= 24)
                            schedule.StartOfDay = schedule.EndOfDay.Add(-new TimeSpan(23, 59, 59));
                }
            }

            // Breaks must be computed after StartOfDay and EndOfDay are final, because their times
            // are anchored to those bounds.
            schedule.BreaksList = GetScheduleBreaks(schedule);

            // The dictionary stores a DeepClone taken at this point. The working instance then
            // goes to RecalcMovements and becomes previousSchedule.
            schedulesDictionary[currentDateTime] = schedule.DeepClone();

            if (recalcMovements && employeeParameters != null && movements != null)
            {
                // Only movements inside this day's window (bounds inclusive) are recalculated with
                // this schedule.
                var movementsList = movements.Where(x => x.IdEmployee == idEmployees && x.Date >= schedule.StartOfDay && x.Date <= schedule.EndOfDay).ToList();
                if (recalcMovements && movementsList.Count > 0)
                    RecalcMovements(movementsList, schedule, currentDateTime, employeeParameters, employeeAbsences, employeeVacations);

                // An odd movement count means one entry or exit is unpaired. When
                // AutomaticOutOnDayEnd is enabled, AutomaticCloseDaysDto is asked to close the
                // day.
                if (_logic.Parameters.ParametersDto.AutomaticOutOnDayEnd && movementsList.Count % 2 != 0)
                {
                    AutomaticCloseDaysDto(idEmployees, movementsList, schedule);
                }
            }
            previousSchedule = schedule;
        }

        return schedulesDictionary;
    }

    /// <summary>
    /// Loads every needed table once for all employees and builds one
    /// EmployeesWorkResumeInformation per employee. Any exception is logged, and whatever was built
    /// so far is returned.
    /// </summary>
    public List<EmployeesWorkResumeInformation> BuildEmployeesDataToWorkResume(List<Guid> idEmployeesList,
        DateTime startDate, DateTime endDate, bool recalcMovements)
    {
        var result = new List<EmployeesWorkResumeInformation> { };
        try {
            // The range is widened by one day on each side. For example, a Mar 1 to Mar 31 request
            // loads from Feb 28 or 29 through the end of Apr 1. This covers shifts crossing
            // midnight and the day windows around the edges.
            var startDateMonthBegin = startDate.Date.AddDays(-1); //day before, to enter in extra hours of the previous day
            var endDatePlus1 = SharedUtils.GetEndDay(endDate.AddDays(1));

            var employeeProfileSchedules = _logic.Datatabase.GetEmployeeProfileSchedulesListDto(idEmployeesList, startDateMonthBegin,
                endDatePlus1);
            var scheduleChanges = _logic.Datatabase.GetScheduleChangeListDto(idEmployeesList, startDateMonthBegin, endDatePlus1);
            var scales = _logic.Datatabase.GetScaleListDto(idEmployeesList, startDateMonthBegin, endDatePlus1);
            var employees = _logic.Datatabase.GetEmployeeListDto(idEmployeesList);
            var absences =
                _logic.Datatabase.GetAbsencesWithReasonListDto(idEmployeesList, startDateMonthBegin, endDatePlus1);
            var vacations = _logic.Datatabase.GetVacationListDto(idEmployeesList, startDateMonthBegin, endDatePlus1);
            var movements = _logic.Datatabase.GetMovementListDto(idEmployeesList, startDateMonthBegin, endDatePlus1, true);
            var workResumes = _logic.Datatabase.GetWorkResumeListDto(idEmployeesList, startDateMonthBegin, endDatePlus1);
            var employeesContingents = _logic.Datatabase.GetEmployeeContingentListDto(idEmployeesList);

            foreach (var employee in employees)
            {
                var employeeAbsences = absences.Where(x => x.Absence.IdEmployees == employee.IdEmployees).ToList();
                var employeeVacations = vacations.Where(x => x.IdEmployees == employee.IdEmployees).ToList();
                var employeeParameters = GetEmployeeParametersDto(employee);

                // The full multi-employee lists are passed in, and GetSchedulesDictionary filters
                // them by employee id. Absences and vacations are already filtered here.
                var schedulesDictionary = GetSchedulesDictionary(employee.IdEmployees,
                    startDateMonthBegin, endDatePlus1, recalcMovements,
                    employeeProfileSchedules, employeeParameters, movements, scheduleChanges, scales, employeeAbsences,
                    employeeVacations);

                // Rebuild dictionary
                var existingEmployeeItem =
                    result.FirstOrDefault(x => x.Employee.IdEmployees == employee.IdEmployees);
                // An existing item only occurs if the employee list repeats an id. In that case
                // only its schedule dictionary is replaced.
                if (existingEmployeeItem != null)
                    existingEmployeeItem.SchedulesDictionary = schedulesDictionary;
                else
                    result.Add(new EmployeesWorkResumeInformation {
                        Employee = employee,
                        SchedulesDictionary = schedulesDictionary,
                        EmployeeParameters = employeeParameters,
                        AbsencesList = employeeAbsences,
                        VacationsList = employeeVacations,
                        MovementsList = movements.Where(x => x.IdEmployee == employee.IdEmployees).ToList(),
                        WorkResumesList = workResumes.Where(x => x.IdEmployee == employee.IdEmployees).ToList(),
                        EmployeeContingentList = employeesContingents.Where(x => x.IdEmployees == employee.IdEmployees)
                            .ToList()
                    });
            }

            // Rebuild movements, since they can be changed on recalc
            if (recalcMovements)
            {
                // RecalcMovements may have written changes, so movements are reloaded and
                // reassigned after all dictionaries are built.
                movements = _logic.Datatabase.GetMovementListDto(idEmployeesList, startDateMonthBegin, endDatePlus1, true);
                foreach (var employeesWorkResumeInformation in result)
                    employeesWorkResumeInformation.MovementsList = movements.Where(x => x.IdEmployee ==
                        employeesWorkResumeInformation.Employee.IdEmployees).ToList();
            }
        }
        catch (Exception exception)
        {
            // In cloud mode, the log message is prefixed with the client id.
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + " Error " + exception.Message, exception);
        }

        return result;
    }

    /// <summary>
    /// Guid.Empty, or an id not found in the cached schedules, falls back to the Oids.idSchedules
    /// entry. The result is the DeepClone of the cached entry, which GetSchedulesDictionary then
    /// fills with per-date values.
    /// </summary>
    private ScheduleDto? GetSchedule(Guid scheduleId)
    {
        var schedule = scheduleId != Guid.Empty
            ? _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == scheduleId)
            : _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == Oids.idSchedules);
        schedule ??= _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == Oids.idSchedules);
        return schedule.DeepClone();
    }

    /// <summary>
    /// Unscheduled days get an empty break list. Each break's hours are placed within the
    /// schedule's StartOfDay to EndOfDay window, and tolerance bands are derived as for entry and
    /// exit. TsInterval is the gap between the two placed times.
    /// </summary>
    private List<BreakDto> GetScheduleBreaks(ScheduleDto schedule)
    {
        var breaksList = new List<BreakDto>();
        if (schedule.EmployeeHasSchedule)
        {
            breaksList = _logic.AuxiliarTables.Breaks.Where(x => x.IdSchedules == schedule.IdSchedules).ToList() ??
                         new List<BreakDto>();
            foreach (var breakDto in breaksList)
            {
                breakDto.EntryHourDate =
                    SharedUtils.CorrectDate(breakDto.ExitHour, schedule.StartOfDay, schedule.EndOfDay);
                breakDto.ExitHourDate =
                    SharedUtils.CorrectDate(breakDto.EntryHour, schedule.StartOfDay, schedule.EndOfDay);

                breakDto.StartEntryHourDate = breakDto.EntryHourDate.Add(-breakDto.StartEntryHour.TimeOfDay);
                breakDto.StopEntryHourDate = breakDto.EntryHourDate.Add(breakDto.StopEntryHour.TimeOfDay);
                breakDto.StartExitHourDate = breakDto.ExitHourDate.Add(-breakDto.StartExitHour.TimeOfDay);
                breakDto.StopExitHourDate = breakDto.ExitHourDate.Add(breakDto.StopExitHour.TimeOfDay);

                breakDto.TsInterval = breakDto.ExitHourDate - breakDto.EntryHourDate;
                breakDto.TsDuration = breakDto.Duration.TimeOfDay;
            }
        }

        return breaksList;
    }

    /// <summary>
    /// Builds an EmployeeParameters helper for this employee and returns the DTO it loaded.
    /// </summary>
    public EmployeeParametersDto GetEmployeeParametersDto(EmployeeDto employee)
    {
        var employeeParameters = new EmployeeParameters(_logic);
        employeeParameters.GetEmployeeParameters(employee);
        return employeeParameters.EmployeeParametersDto;
    }

    /// <summary>
    /// Employee ids are taken from the first available source: idEmployeesList, then the
    /// DataTable's idEmployees column, then the single id string, then selectedIdEmployees. If none
    /// is usable, the method returns without doing anything. A malformed id string throws, and the
    /// exception is caught and logged below.
    /// </summary>
    public void RecalcData(DataTable? dtEmployees, string idEmployees, DateTime startDate, DateTime endDate,
        bool recalcMovements, ArrayList selectedIdEmployees, List<Guid>? idEmployeesList = null)
    {
        try
        {
            if (dtEmployees == null && string.IsNullOrEmpty(idEmployees) &&
                (selectedIdEmployees == null || selectedIdEmployees.Count == 0) && idEmployeesList == null)
                return;
            if (idEmployeesList == null)
            {
                idEmployeesList = [];
                if (dtEmployees != null)
                    idEmployeesList = dtEmployees.AsEnumerable().Select(x => x.Field<Guid>("idEmployees")).ToList();
                else if (!string.IsNullOrEmpty(idEmployees))
                    idEmployeesList.Add(new Guid(idEmployees));
                else if (selectedIdEmployees.Count > 0)
                    idEmployeesList = selectedIdEmployees.Cast<string>().Select(Guid.Parse).ToList();
            }

            if (idEmployeesList == null || idEmployeesList.Count == 0)
                return;
            // Work cities are refreshed before recalculation. Faults, extra hours and exceptions
            // for the period are deleted first, so the recalculation writes its results onto a
            // cleared period. System faults are deleted up to GetEndDay(endDate), while the other
            // two deletions receive endDate as given.
            _logic.AuxiliarTables.EmployeeWorkCities = _logic.Datatabase.GetAllEmployeeWorkCityDto();
            _logic.Datatabase.DeleteAllEmployeesSystemFaultsDto(idEmployeesList, startDate, SharedUtils.GetEndDay(endDate));

            _logic.Datatabase.DeleteExtraHoursFromEmployeeOnPeriodDto(idEmployeesList, startDate, endDate);
            _logic.Datatabase.DeleteExceptionsDto(idEmployeesList, startDate, endDate);

            var employeesWorkResumeList = BuildEmployeesDataToWorkResume(idEmployeesList, startDate, endDate, recalcMovements);

            foreach (var employeesWorkResumeInformation in employeesWorkResumeList)
            {
                RecalcEmployeeData(employeesWorkResumeInformation, startDate, endDate);
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + ex.Message, ex);
        }
    }

    /// <summary>
    /// Walks day by day from startDate's date through endDate's date inclusive. For example, Mar 1
    /// to Mar 3 14:00 makes endDate Mar 3 23:59:59, and the loop runs Mar 1, 2 and 3. Future dates
    /// are never processed. The inner try lets a contingent failure on one day be logged while the
    /// later days still run.
    /// </summary>
    private void RecalcEmployeeData(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime startDate, DateTime endDate)
    {
        try
        {
            startDate = startDate.Date;
            endDate = endDate.Date.AddDays(1).AddSeconds(-1);
            while (startDate <= endDate.Date.AddMinutes(1))
            {
                if (startDate > DateTime.Now.Date)
                    break;

                ResumeWorkHours(employeesWorkResumeInformation, startDate);

                try
                {
                    // Calcular backup banco de horas
                    if (employeesWorkResumeInformation.EmployeeContingentList is { Count: > 0 })
                    {
                        // After the day's work is summarised, each contingent is recalculated.
                        // Then each reason linked to each contingent has its values recalculated
                        // for that day.
                        CalcEmployeeContingent(employeesWorkResumeInformation.Employee, employeesWorkResumeInformation.EmployeeContingentList, startDate);

                        foreach (var item in employeesWorkResumeInformation.EmployeeContingentList)
                        {
                            var reasonContingentList = _logic.Datatabase.GetReasonContingentListDtoByContingent(item.IdContingent);
                            if (reasonContingentList is { Count: > 0 })
                            {
                                foreach (var reasonContingent in reasonContingentList)
                                {
                                    RecalcEmployeeContingentValues(employeesWorkResumeInformation.Employee.IdEmployees, startDate, reasonContingent.IdReasons);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + e.Message, e);
                }

                startDate = startDate.AddDays(1);
            }
        }
        catch (Exception e)
        {
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + e.Message, e);
        }
    }


    /// <summary>
    /// Runs only on the first day of a month with AddMonthlyAbsence enabled, and looks at the whole
    /// previous month. For example, Apr 1 covers Mar 1 to Mar 31 23:59:59. If worked minutes fall
    /// short of expected minutes, an absence for the shortfall is added ending at the month's last
    /// second. For example, a shortfall of 120 minutes runs from 21:59:59 to 23:59:59. Shortfalls
    /// of a full day or more add nothing.
    /// </summary>
    private void AddMonthAbsence(Guid idEmployees, DateTime date)
    {
        try
        {
            if (_logic.Parameters.ParametersDto.AddMonthlyAbsence && date.Day == 1)
            {
                var dateBeginMonthBefore = new DateTime(date.AddMonths(-1).Year, date.AddMonths(-1).Month, 1);
                var dateEndMonth = dateBeginMonthBefore.AddMonths(1).AddSeconds(-1);

                var workResumeList =
                    _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { idEmployees }, dateBeginMonthBefore,
                        dateEndMonth);

                var expectedHours = 0;
                var workHours = 0;

                CalculateWorkAndExpectedHours(workResumeList, ref expectedHours, ref workHours);
                AdjustWorkHoursForAbsences(idEmployees, dateBeginMonthBefore, dateEndMonth, ref workHours);

                var timeDiff = workHours - expectedHours;
                if (timeDiff < 0)
                {
                    var tsNegativeSupplies = TimeSpan.FromMinutes(timeDiff * -1);

                    // - Add absence for the missing hours
                    if (tsNegativeSupplies.Days < 1)
                        AddAbsence(idEmployees, Oids.idReasonsMonthAbsence, dateEndMonth.Date,
                            dateEndMonth.AddMinutes(timeDiff), dateEndMonth, tsNegativeSupplies, "",
                            _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults, true, "",
                            !_logic.Parameters.ParametersDto.NeedApprovedBySuperior, "");
                }
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + ex.Message, ex);
        }
    }

    /// <summary>
    /// Sums minutes across the work resumes, truncating each value to whole minutes. Extra hours
    /// count as worked time only when FullEffectiveHours is off.
    /// </summary>
    private void CalculateWorkAndExpectedHours(List<WorkResumeDto>? workResumeList, ref int expectedHours, ref int workHours)
    {
        if (workResumeList != null)
        {
            foreach (var item in workResumeList)
            {
                expectedHours += (int)item.MinWorkHoursTimeSpan.TotalMinutes;
                workHours += (int)item.EfectiveWorkHoursTimeSpan.TotalMinutes;
                if (!_logic.Parameters.ParametersDto.FullEffectiveHours)
                {
                    workHours += (int)item.ExtraHoursTimeSpan.TotalMinutes;
                }
            }
        }
    }

    /// <summary>
    /// Absences whose reason counts toward effective hours are added back as worked minutes. For
    /// example, 2 h 15 m adds 135.
    /// </summary>
    private void AdjustWorkHoursForAbsences(Guid idEmployees, DateTime dateMonthBefore, DateTime dateEndMonth, ref int workHours)
    {
        var absencesList = _logic.Datatabase.GetAbsencesWithReasonListDto(new List<Guid> { idEmployees }, dateMonthBefore, dateEndMonth);
        if (absencesList != null)
        {
            foreach (var item in absencesList)
            {
                if (item.Reason.CountToEffectiveHours)
                    workHours += (item.Absence.Hours * 60 + item.Absence.Minutes);
            }
        }
    }
}
