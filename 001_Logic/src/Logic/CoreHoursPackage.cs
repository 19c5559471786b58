/*
 * Works out how many minutes one employee's hour package gains or loses for one day and stores
 * that in a per-day resume row. ResumePackageHours fills in any missing inputs, keeps one existing
 * day row, stops early if that row is locked, and hands month-exempt or week schedules to
 * ResumePackageHoursMonth or ResumePackageHoursWeek. Otherwise it builds a signed minute total: a
 * credit from extra hours, minus charged absences, lates or missing work, plus holiday and
 * vacation minutes. It then applies percentage tiers, rounding and day and month limits before
 * inserting or updating the day row and refreshing the package table. Along the way it can rewrite
 * the work resume's extra hours and the reasons of absences.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        #region Public Methods 

        /// <summary>
        /// Returns true on every path it finishes itself; when it hands off to a month or week
        /// method it returns that method's result. Callers may pass the employee table, schedule,
        /// work resume and parameters; any left null is loaded here for the given idEmployee and
        /// date.
        /// </summary>
        public bool ResumePackageHours(string idEmployee, DateTime date, DataTable dtEmployee, ScheduleDto schedule = null, WorkResumeDto workResume = null, EmployeeParametersDto employeeParameters = null)
        {
            // The global package option gates everything; when it is off nothing is read or
            // written and the method returns true.
            if (_logic.Parameters.ParametersDto.UseHourPackage)
            {                
                // Passing an employee table skips this lookup; the table may still be null or
                // empty afterwards, which the check further down handles.
                if (dtEmployee == null)
                {
                    dtEmployee = _logic.DbMethods.getEmployee(idEmployee, false);
                }

                // Parameters are only built when the caller did not supply them, so a caller can
                // reuse one parameters object across many days of the same employee.
                if (employeeParameters == null)
                {
                    // The parameters helper reads from dtEmployee, so the employee table must be
                    // loaded first; that is why this block comes after the lookup above.
                    EmployeeParameters employeeClass = new EmployeeParameters(_logic);

                    // Reads the parameters into employeeClass, whose EmployeeParametersDto is
                    // taken on the next line.
                    employeeClass.GetEmployeeParameters(dtEmployee, idEmployee, false, true);
                    employeeParameters = employeeClass.EmployeeParametersDto;
                }

                // A null or empty employee table skips all processing and the method returns true
                // without writing anything.
                if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    try
                    {
                        // Employees whose parameters do not enable the hour package fall through
                        // to return true with no day row written.
                        if (employeeParameters.HoursPackage)
                        {
                            // Both start at zero, so with no work resume the expected time stays
                            // zero and the shortfall check later can never discount anything.
                            TimeSpan spExpectedHours = TimeSpan.Zero;
                            TimeSpan spEffectiveHours = TimeSpan.Zero;

                            bool isHoliday = false;
                            // Kept at method scope so the holiday reason step can reuse the
                            // absences already read by the negative-value step instead of querying
                            // again.
                            DataTable dtAbsences = null;

                            // The day and month negative limits may be configured as positive
                            // numbers; they are turned negative so they can be compared directly
                            // with a negative minutesToUpdate. For example 120 becomes -120, while
                            // 0 stays 0 and later disables the limit because those checks require
                            // a value below zero.
                            int maxMinutesDayNegative = employeeParameters.HourPackageMaxDayMinutesNegative;
                            int maxMinutesMonthNegative = employeeParameters.HourPackageMaxMonthMinutesNegative;

                            if (maxMinutesDayNegative > 0)
                            {
                                maxMinutesDayNegative = maxMinutesDayNegative * -1; //convert to negative value
                            }
                            if (maxMinutesMonthNegative > 0)
                            {
                                maxMinutesMonthNegative = maxMinutesMonthNegative * -1; //convert to negative value
                            }

                            //First check if day is locked
                            DataTable dataTable = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, date);

                            // Any existing row for this employee and day means the result will
                            // update that row instead of inserting a new one.
                            if (dataTable != null && dataTable.Rows.Count > 0)
                            {
                                try
                                {
                                    // Starts at 1 so row 0 survives as the row to update and every
                                    // extra duplicate for the day is deleted, leaving at most one.
                                    for (int i = 1; i < dataTable.Rows.Count; i++)
                                    {
                                        _logic.DbMethods.DeleteHoursPackageResumeById(dataTable.Rows[i]["idHoursPackageResume"].ToString());
                                    }                                   

                                    // A DBNull value converts to an empty string, so the first two
                                    // tests keep Convert.ToBoolean away from missing values; a
                                    // locked day is never recalculated and returns true at once.
                                    if (dataTable.Rows[0]["locked"] != null && dataTable.Rows[0]["locked"].ToString() != "" && Convert.ToBoolean(dataTable.Rows[0]["locked"]))
                                    {
                                        return true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure while deleting duplicates or reading the lock is
                                    // only logged, and processing goes on as if the day were not
                                    // locked.
                                    Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error getting locked state: " + ex.Message, ex);
                                }

                            }

                            //Second, check if is worked Day to process employee package hours and calculate
                            if (schedule == null)
                            {
                                // Loads the schedule for this exact date when the caller did not
                                // pass one.
                                schedule = new Schedules(_logic, idEmployee, date).SchedulesDto;
                            }
                            if (workResume == null)
                            {
                                // Reads the work resume covering the whole day, from 00:00:00 to
                                // 23:59:59; FirstOrDefault leaves it null when none exists.
                                // Guid.Parse throws for an id that is not a GUID, which the outer
                                // catch then logs.
                                workResume = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { Guid.Parse(idEmployee) }, date.Date, date.Date.AddDays(1).AddSeconds(-1)).FirstOrDefault();
                            }

                            if (workResume != null)
                            {
                                // Effective time may grow later when justified absences are marked
                                // to count as worked time.
                                spEffectiveHours = workResume.FullEfectiveWorkHoursTimeSpan;
                                spExpectedHours = workResume.MinWorkHoursTimeSpan;
                            }

                            // && binds tighter than ?:, so the holiday is ignored only when the
                            // holiday-as-normal-day option is on and the employee has a schedule;
                            // otherwise the work resume's flag is used, or VerifyHolidays when
                            // there is no work resume.
                            isHoliday = _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule ? false : (workResume != null ? workResume.IsHoliday : VerifyHolidays(date, idEmployee));

                            // Month-exempt and week schedules are handled wholly by their own
                            // methods; a scheduled day that is neither goes on to the daily
                            // calculation below.
                            if (schedule.EmployeeHasSchedule)
                            {
                                if (schedule.MonthIsento)
                                {
                                    // Returns that method's result and skips the daily
                                    // calculation, the day row update and the package table update
                                    // here.
                                    return ResumePackageHoursMonth(idEmployee, date, schedule, employeeParameters, dtEmployee);
                                }
                                else if (schedule.WeekSchedule)
                                {
                                    return ResumePackageHoursWeek(idEmployee, date, schedule, employeeParameters, dtEmployee);
                                }
                            }
                            else
                            {
                                //Third, check if is saturday or sunday to do work package hours by week or month if employee have schedule and your work day is by week or month
                                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                                {
                                    // On an unscheduled Saturday or Sunday the Friday of that week
                                    // is checked (one day back from Saturday, two from Sunday) to
                                    // decide whether the weekend belongs to month or week
                                    // processing. Friday's schedule only picks the mode; the call
                                    // still receives this day's schedule.
                                    Schedules scheduleDays = new Schedules(_logic, idEmployee, date.DayOfWeek == DayOfWeek.Saturday ? date.AddDays(-1) : date.AddDays(-2));

                                    if (scheduleDays.SchedulesDto.EmployeeHasSchedule && (scheduleDays.SchedulesDto.MonthIsento || scheduleDays.SchedulesDto.WeekSchedule))
                                    {
                                        if (scheduleDays.SchedulesDto.MonthIsento)
                                        {
                                            return ResumePackageHoursMonth(idEmployee, date, schedule, employeeParameters, dtEmployee);
                                        }
                                        else if (scheduleDays.SchedulesDto.WeekSchedule)
                                        {
                                            return ResumePackageHoursWeek(idEmployee, date, schedule, employeeParameters, dtEmployee);
                                        }
                                    }
                                }
                            }

                            // Rows[0] exists because the table was checked to be non-empty above.
                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Calc package hours for employee: " + dtEmployee.Rows[0]["name"] + ", date: " + date.ToString("yyyy-MM-dd") + ", ID: " + idEmployee);

                            // Signed running total for the day: positive minutes are added to the
                            // package, negative minutes discount it, and zero leaves a new day
                            // without a row.
                            int minutesToUpdate = 0;

                            // The day code also depends on isHoliday; the code below treats "1" as
                            // Sunday and "7" as Saturday.
                            string day = SharedUtils.GetDayOhWeek(isHoliday, date);

                            // The day must be listed for positive or negative use; otherwise
                            // minutesToUpdate stays 0, nothing new is inserted, and an existing
                            // row is updated to 0 further down.
                            if (employeeParameters.HourPackageDayToUse.Contains(day) || employeeParameters.HourPackageDayToUseNegative.Contains(day))
                            {
                                //Check extra hours

                                if (workResume != null)
                                {
                                    // Copies, so the night adjustment below does not change the
                                    // work resume itself.
                                    TimeSpan spExtraHourstoCalc = workResume.ExtraHoursTimeSpan;
                                    TimeSpan spExtraNighttoCalc = workResume.ExtraNightTimeSpan;

                                    // When night work does not count, night extra time is taken
                                    // out of extra time and the result never goes below zero. For
                                    // example 3h extra with 1h night leaves 2h, while 1h extra
                                    // with 2h night leaves 0.
                                    if (employeeParameters.HourPackageNotCountNightWork)
                                    {
                                        if (spExtraNighttoCalc >= spExtraHourstoCalc)
                                        {
                                            spExtraHourstoCalc = TimeSpan.Zero;
                                        }
                                        else
                                        {
                                            spExtraHourstoCalc = spExtraHourstoCalc.Subtract(spExtraNighttoCalc);
                                        }
                                    }

                                    // The credit from extra hours applies only to days in the
                                    // positive list; a day only in the negative list goes straight
                                    // to the discount step.
                                    if (employeeParameters.HourPackageDayToUse.Contains(day))
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee work on this day. Total extra hours to process: " + spExtraHourstoCalc.ToString("hh\\:mm\\:ss"));

                                        // Non-short-circuit & on two booleans behaves like &&
                                        // here; on a holiday with this option the whole effective
                                        // work time is credited, even with no extra hours, and
                                        // none of the split modes below run.
                                        if (employeeParameters.HourPackageFullDayHoliday & isHoliday)
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "It's holiday, and option hourPackageFullDayHoliday is active!");
                                            minutesToUpdate = (int)workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes;
                                        }
                                        else if (spExtraHourstoCalc.TotalMinutes > 0) //Is for positive value
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees made extra hours! Going to Package hours!");

                                            // On Sundays with the different-value option the first
                                            // of full day, half day or fixed value that is enabled
                                            // wins; if none is, minutesToUpdate stays 0 and extra
                                            // hours are not credited.
                                            if (day.Equals("1") && _logic.Parameters.ParametersDto.HourPackageDifferentValueSunday)
                                            {
                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Day of week sunday and have different value to Sunday!");

                                                if (_logic.Parameters.ParametersDto.HourPackageFullDaySunday)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add full day of work!");
                                                    // Credits the expected work time of the day, not the
                                                    // extra hours actually made.
                                                    minutesToUpdate = (int)workResume.MinWorkHoursTimeSpan.TotalMinutes;
                                                }
                                                else if (_logic.Parameters.ParametersDto.HourPackageHalfDaySunday)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add half day of work!");
                                                    // The cast applies before the division, so this is
                                                    // integer halving: 485 expected minutes give 242.
                                                    minutesToUpdate = (int)workResume.MinWorkHoursTimeSpan.TotalMinutes / 2;
                                                }
                                                else if (_logic.Parameters.ParametersDto.HourPackageFixedValueSunday)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add fixed value of work!");
                                                    minutesToUpdate = _logic.Parameters.ParametersDto.HourPackageFixedValueSundayMinutes;
                                                }
                                            }
                                            else
                                            {
                                                // The cast drops seconds, so 95.5 extra minutes
                                                // become 95. The split modes below are tried in
                                                // order and only the first that applies is used.
                                                int totalMinutesToProccess = (int)spExtraHourstoCalc.TotalMinutes;

                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Normal package hours, value to process: " + totalMinutesToProccess);

                                                if (employeeParameters.HourPackageFirstToExtraHours > 0)
                                                {
                                                    // The first N extra minutes stay as extra hours and
                                                    // only the rest is credited. With 150 extra minutes
                                                    // and N = 60, 90 go to the package and the work
                                                    // resume keeps 60 minutes (01:00) of extra time.
                                                    totalMinutesToProccess = totalMinutesToProccess - employeeParameters.HourPackageFirstToExtraHours;

                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToExtraHours + " minutes are for extra hours, remaining: " + totalMinutesToProccess);

                                                    // If extra time does not exceed N, nothing is
                                                    // credited and the work resume is left unchanged.
                                                    if (totalMinutesToProccess > 0)
                                                    {
                                                        //Min to add
                                                        minutesToUpdate = totalMinutesToProccess;

                                                        //Recert value to Extra hours
                                                        TimeSpan newExtraHoursTimeSpan = TimeSpan.FromMinutes(employeeParameters.HourPackageFirstToExtraHours);

                                                        //Update work resume
                                                        workResume.ExtraHoursTimeSpan = newExtraHoursTimeSpan;
                                                        // The display text uses the hours and minutes
                                                        // components of the new value.
                                                        workResume.ExtraHoursToDisplay = newExtraHoursTimeSpan.ToString("hh\\:mm");

                                                        // The work resume is saved immediately, before the
                                                        // day row is written, so this change stays even if a
                                                        // later step throws.
                                                        _logic.Datatabase.UpdateWorkResumeDto(workResume);
                                                    }
                                                    else
                                                    {
                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Does not remaining any value to package hours!");

                                                        minutesToUpdate = 0;
                                                    }
                                                }
                                                else if (employeeParameters.HourPackageFirstToPackageHours > 0)
                                                {
                                                    // The first N extra minutes go to the package and
                                                    // the rest stays as extra hours. With 150 extra
                                                    // minutes and N = 60, 60 are credited and the work
                                                    // resume keeps 90 minutes.
                                                    totalMinutesToProccess = totalMinutesToProccess - employeeParameters.HourPackageFirstToPackageHours;

                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToPackageHours + " minutes are for package hours, remaining: " + totalMinutesToProccess);

                                                    if (totalMinutesToProccess > 0)
                                                    {
                                                        //Min to add
                                                        minutesToUpdate = employeeParameters.HourPackageFirstToPackageHours;

                                                        //Recert value to Extra hours
                                                        TimeSpan newExtraHoursTimeSpan = TimeSpan.FromMinutes(totalMinutesToProccess);

                                                        //Update work resume
                                                        workResume.ExtraHoursTimeSpan = newExtraHoursTimeSpan;
                                                        workResume.ExtraHoursToDisplay = newExtraHoursTimeSpan.ToString("hh\\:mm");

                                                        _logic.Datatabase.UpdateWorkResumeDto(workResume);
                                                    }
                                                    else
                                                    {
                                                        // Adding N back restores the original extra time, so
                                                        // all of it is credited. With 40 extra minutes and N
                                                        // = 60 the remainder is -20, 40 minutes are credited
                                                        // and the work resume's extra time is cleared.
                                                        minutesToUpdate = totalMinutesToProccess + employeeParameters.HourPackageFirstToPackageHours;

                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Does not remaining any value to extra hours!");

                                                        //Del all extra Hours:
                                                        workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                                                        workResume.ExtraHoursToDisplay = "00:00";

                                                        _logic.Datatabase.UpdateWorkResumeDto(workResume);
                                                    }
                                                }
                                                else if (employeeParameters.HoursPackagePercent > 0)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HoursPackagePercent + " percent are for package hours!");

                                                    // Dividing by 100d keeps the fraction until the cast
                                                    // truncates it. At 25% of 150 minutes, 37.5 becomes
                                                    // 37 credited and 113 stay as extra hours.
                                                    minutesToUpdate = (int)((employeeParameters.HoursPackagePercent / 100d) * totalMinutesToProccess);

                                                    //Recert value to Extra hours
                                                    totalMinutesToProccess = totalMinutesToProccess - minutesToUpdate;

                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Value of packageHours: " + employeeParameters.HoursPackagePercent + ", value of extra hours: " + totalMinutesToProccess);

                                                    TimeSpan newExtraHoursTimeSpan = TimeSpan.FromMinutes(totalMinutesToProccess);

                                                    //Update work resume
                                                    workResume.ExtraHoursTimeSpan = newExtraHoursTimeSpan;
                                                    workResume.ExtraHoursToDisplay = newExtraHoursTimeSpan.ToString("hh\\:mm");

                                                    _logic.Datatabase.UpdateWorkResumeDto(workResume);
                                                }
                                                else if (employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours > 0
                                                        && employeeParameters.HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Contains(day))
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Only count " + employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours + " of each extra hours for package hours!");

                                                    // Uses only the whole-hours component of the extra
                                                    // time, so a partial hour earns nothing: at 20
                                                    // minutes per hour, 2h50 of extra time credits 40
                                                    // minutes. The work resume is not changed in this
                                                    // mode.
                                                    minutesToUpdate = employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours * spExtraHourstoCalc.Hours;
                                                }
                                                else if (employeeParameters.HourPackageOnlyUnroundedTimeOfExtraHoursCounts)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Only remain unrounded extra hours counts for package hours!");

                                                    // Adding the extra time to a fixed base date lets
                                                    // its minutes and seconds be read and trimmed like a
                                                    // time of day.
                                                    DateTime minDate = SharedUtils.GetMinimunDate();
                                                    DateTime totalDate = minDate.Add(spExtraHourstoCalc);

                                                    // With rounding off, totalDate is never trimmed, the
                                                    // difference below is zero and nothing is credited.
                                                    if (_logic.Parameters.ParametersDto.RoundExtraHours)
                                                    {
                                                        int timeToRound = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                                                        // Number of rounding blocks in an hour; a 15-minute
                                                        // block gives 4.
                                                        int howManyBlocksPerHour = 60 / timeToRound;

                                                        // Each pass checks one block and moves a minute
                                                        // strictly inside it down to the block start, also
                                                        // dropping seconds. A minute exactly on a block
                                                        // boundary is left as it is, seconds included.
                                                        for (int i = 0; i < howManyBlocksPerHour; i++)
                                                        {
                                                            if (i == 0)
                                                            {
                                                                // First block: minutes 1 to timeToRound-1 go down to
                                                                // the full hour.
                                                                if (totalDate.Minute > 0 && totalDate.Minute < timeToRound)
                                                                {
                                                                    totalDate = totalDate.AddMinutes(-totalDate.Minute);
                                                                    totalDate = totalDate.AddSeconds(-totalDate.Second);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // With a 15-minute block and extra time 1:37:20, the
                                                                // pass for i = 2 sees 37 between 30 and 45, moves
                                                                // back 7 minutes and drops the 20 seconds, giving
                                                                // 1:30:00.
                                                                if (totalDate.Minute > (timeToRound * i) && totalDate.Minute < timeToRound * (i + 1))
                                                                {
                                                                    totalDate = totalDate.AddMinutes((timeToRound * i) - totalDate.Minute);
                                                                    totalDate = totalDate.AddSeconds(-totalDate.Second);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // The part cut off by rounding is what gets
                                                    // credited; in the example 1:37:20 minus 1:30:00
                                                    // leaves 7:20, so 7 minutes.
                                                    TimeSpan newExtraHours = spExtraHourstoCalc.Subtract(totalDate.TimeOfDay);
                                                    minutesToUpdate = (int)newExtraHours.TotalMinutes;

                                                    // Keeps the credit from going negative.
                                                    if (minutesToUpdate < 0)
                                                    {
                                                        minutesToUpdate = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "All value to package hours!");

                                                    // Default mode when no split option applies: the
                                                    // whole extra time, in whole minutes, is credited.
                                                    minutesToUpdate = (int)spExtraHourstoCalc.TotalMinutes;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have extra hours on this day");
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have option to add positive value on this day");
                                    }
                                }

                                //Check absences before other values to remove from Package hours 
                                if (employeeParameters.HourPackageDayToUseNegative.Contains(day))
                                {
                                    // Discounts for absences, lates and missing work apply only to
                                    // days in the negative list.
                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check absences");

                                    // Without a schedule none of these discounts run, and the
                                    // holiday step reads absences itself if needed.
                                    if (schedule.EmployeeHasSchedule)
                                    {
                                        // Current package balance, compared against each absence
                                        // to decide whether there is enough balance to charge it.
                                        int totalHoursPackage = getTotalHourPackage(idEmployee, employeeParameters.HourPackageMaxMonthMinutes, employeeParameters.HourPackageMaxMonthPass, employeeParameters.HourPackageMaxQuarterPass, maxMinutesMonthNegative);

                                        // Set when any fault, early exit or late is charged to the
                                        // package; the shortfall check below is then skipped, so
                                        // that time is not also charged as missing work.
                                        bool alreadyCountToPackageHoursReason = false;
                                        // Absences inside the schedule's start and end of day for
                                        // this date.
                                        dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento);

                                        if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                                        {
                                            for (int i = 0; i < dtAbsences.Rows.Count; i++)
                                            {
                                                bool hourPackageCount = false;
                                                bool discountFromPackageHours = false;
                                                // If reading the flags throws, a row is treated as
                                                // not discounting and as counting toward effective
                                                // time; if only the second read fails, the first
                                                // value is kept.
                                                bool addToEffectiveHours = true;

                                                try
                                                {
                                                    discountFromPackageHours = Convert.ToBoolean(dtAbsences.Rows[i]["discountFromPackageHours"]);
                                                    addToEffectiveHours = Convert.ToBoolean(dtAbsences.Rows[i]["addToEffectiveHours"]);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "", ex);
                                                }

                                                // Absence length in minutes; 2 hours and 15 minutes
                                                // give 135.
                                                int minutesAbsence = Convert.ToInt32(dtAbsences.Rows[i]["hours"]) * 60 + Convert.ToInt32(dtAbsences.Rows[i]["minutes"]);

                                                // Faults and early exits share one rule; lates have
                                                // their own below.
                                                if (dtAbsences.Rows[i]["idReason"].ToString() == Oids.idReasonsFault.ToString()
                                                    || dtAbsences.Rows[i]["idReason"].ToString() == Oids.idReasonsEarlyExit.ToString())   //Is absence
                                                {
                                                    if (employeeParameters.HourPackageUseAutomaticallyAbsences)
                                                    {
                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Discount hours for the absence");

                                                        // An absence at least as long as the expected work
                                                        // time is a full-day absence; it is charged only
                                                        // when full-day discounts are permitted and the
                                                        // balance is not checked. Without a work resume the
                                                        // balance rule below applies instead.
                                                        if (workResume != null && (int)workResume.MinWorkHoursTimeSpan.TotalMinutes <= minutesAbsence)
                                                        {
                                                            if (employeeParameters.HourPackagePermitDiscountFullDayOfAbsence)
                                                            {
                                                                hourPackageCount = true;
                                                                alreadyCountToPackageHoursReason = true;
                                                            }
                                                        }
                                                        else if (minutesAbsence > totalHoursPackage)
                                                        {
                                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + totalHoursPackage);

                                                            // With negative balances allowed the absence is
                                                            // charged even though it exceeds the balance;
                                                            // otherwise it is left as it is.
                                                            if (employeeParameters.HoursPackageNegativeValues)
                                                            {
                                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is permited to have negative values, continue processing");
                                                                hourPackageCount = true;
                                                                alreadyCountToPackageHoursReason = true;
                                                            }
                                                            else
                                                            {
                                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The balance covers the absence, so it is charged.
                                                            hourPackageCount = true;

                                                            alreadyCountToPackageHoursReason = true;

                                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has value to discount on absence");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not allow to automatic discount on absences");
                                                    }
                                                }
                                                else if (dtAbsences.Rows[i]["idReason"].ToString() == Oids.idReasonsLate.ToString())   //Is lates
                                                {
                                                    // Lates follow the same balance rule as faults,
                                                    // without the full-day case.
                                                    if (employeeParameters.HourPackageUseAutomaticallyDelays)
                                                    {
                                                        if (minutesAbsence > totalHoursPackage)
                                                        {
                                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + totalHoursPackage);

                                                            if (employeeParameters.HoursPackageNegativeValues)
                                                            {
                                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is permited to have negative values, continue processing");
                                                                hourPackageCount = true;
                                                                alreadyCountToPackageHoursReason = true;
                                                            }
                                                            else
                                                            {
                                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            hourPackageCount = true;

                                                            alreadyCountToPackageHoursReason = true;

                                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has value to discount on lates");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not allow to automatic discount on lates");
                                                    }
                                                }
                                                else if (discountFromPackageHours)
                                                {
                                                    // Other reasons marked to discount are subtracted
                                                    // directly, with no balance check; they do not set
                                                    // alreadyCountToPackageHoursReason and their reason
                                                    // is not changed.
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees have package hours absence that discount");

                                                    minutesToUpdate -= minutesAbsence;

                                                    if (addToEffectiveHours)
                                                    {
                                                        // Counting the justified time as worked shrinks the
                                                        // shortfall below. With 8h expected, 6h worked and a
                                                        // 2h absence counted here, effective time reaches 8h
                                                        // and no shortfall is charged.
                                                        spEffectiveHours = spEffectiveHours.Add(new TimeSpan(Convert.ToInt32(dtAbsences.Rows[i]["hours"]), Convert.ToInt32(dtAbsences.Rows[i]["minutes"]), 0));
                                                    }
                                                }
                                                else
                                                {
                                                    // A justified absence that does not discount only
                                                    // affects effective time.
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees have justified absence that does not discount");

                                                    if (addToEffectiveHours)
                                                    {
                                                        spEffectiveHours = spEffectiveHours.Add(new TimeSpan(Convert.ToInt32(dtAbsences.Rows[i]["hours"]), Convert.ToInt32(dtAbsences.Rows[i]["minutes"]), 0));
                                                    }
                                                }

                                                // A charged fault, early exit or late is subtracted
                                                // and its absence row is moved to the hours-package
                                                // reason, then the employee's absence info for the
                                                // day is refreshed, once per charged row.
                                                if (hourPackageCount)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Discount hours for the delay : " + minutesAbsence);

                                                    minutesToUpdate -= minutesAbsence;

                                                    _logic.DbMethods.updateAbsencesReason(dtAbsences.Rows[i]["idAbsences"].ToString(), Oids.idReasonsHoursPackage.ToString());
                                                    UpdateAbsencesInfo(idEmployee, date);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees does not have absences");
                                        }

                                        // Missing work is charged only when this option is on and
                                        // no fault, early exit or late was charged today.
                                        if (employeeParameters.HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork && !alreadyCountToPackageHoursReason)
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check if employee work less than expected");

                                            Shared.Log.Debug(string.Format("tsExpected: {0}, tsEffective: {1}", spExpectedHours.ToString("hh\\:mm"), spEffectiveHours.ToString("hh\\:mm")));

                                            if (spExpectedHours > spEffectiveHours)
                                            {
                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee work less than expected, discount from package hours");

                                                // Missing time, for example 8h expected and 7h10
                                                // effective give 50 minutes.
                                                TimeSpan totalTimeSpan = spExpectedHours - spEffectiveHours;

                                                bool discountHours = true;

                                                // The tolerance is in minutes; a shortfall strictly
                                                // below it is ignored, while one equal to or above
                                                // it is charged in full, not only the part beyond
                                                // it. With a tolerance of 15, 10 missing minutes
                                                // charge nothing and 20 charge 20.
                                                if (_logic.Parameters.ParametersDto.MaxAbsencesWorkDays > 0)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has tolerance, check if greater");

                                                    TimeSpan ts = TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.MaxAbsencesWorkDays);
                                                    if (totalTimeSpan < ts)
                                                    {
                                                        discountHours = false;
                                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Tolerance is greater, do not discount");
                                                    }
                                                }

                                                if (discountHours)
                                                {
                                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Value to discount: " + (int)totalTimeSpan.TotalMinutes);
                                                    // Fractions of a minute are dropped by the cast.
                                                    minutesToUpdate -= (int)totalTimeSpan.TotalMinutes;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have option to add negative value on this day");
                                }

                                //HourPackageHolidayFixedValue
                                if (isHoliday && employeeParameters.HourPackageHolidayFixedValue > 0)
                                {
                                    // The holiday fixed value works as a floor: if the employee
                                    // worked at least the minimum time and the total is below it,
                                    // the total is raised to it. With a fixed value of 240, a
                                    // minimum of 60 and 90 minutes worked, a total of 100 becomes
                                    // 240.
                                    if (spEffectiveHours.TotalMinutes >= employeeParameters.HourPackageHolidayMinTimeToUseFixedValue && minutesToUpdate < employeeParameters.HourPackageHolidayFixedValue)
                                        minutesToUpdate = employeeParameters.HourPackageHolidayFixedValue;
                                }

                                if (isHoliday)
                                {
                                    // Reason configurations give a number of minutes to add on
                                    // holidays for certain absence reasons and for vacation.
                                    DataTable dtReason = _logic.DbMethods.GetAllHoursPackageReasonsConfigurations();

                                    if (dtReason != null && dtReason.Rows.Count > 0)
                                    {
                                        // Reuses the absences read in the negative-value step;
                                        // they are read here only when that step did not run.
                                        if (dtAbsences == null)
                                        {
                                            dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento);
                                        }

                                        if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                                        {
                                            // Only the first absence whose reason has a
                                            // configuration adds minutes; the loop stops there, so
                                            // several configured absences on one holiday still add
                                            // one value.
                                            foreach (DataRow rAbsences in dtAbsences.Rows)
                                            {
                                                // Matches the absence's reason id against the
                                                // configured reason ids with a DataTable filter
                                                // expression.
                                                DataRow[] rowConfiguration = dtReason.Select(string.Format("idReasons = '{0}'", rAbsences["idReason"]));

                                                if (rowConfiguration != null && rowConfiguration.Length > 0)
                                                {
                                                    minutesToUpdate += Convert.ToInt32(rowConfiguration[0]["numberMinutes"]);

                                                    break;
                                                }
                                            }
                                        }

                                        //null Id are for Vacations
                                        DataRow[] rowConfigurationVacations = dtReason.Select("idReasons = '00000000-0000-0000-0000-000000000000'");

                                        // If the vacation configuration selected above exists and
                                        // the employee has vacation on this date, its minutes are
                                        // added as well.
                                        if (rowConfigurationVacations != null && rowConfigurationVacations.Length > 0)
                                        {
                                            DataTable dtVacation = _logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, date);

                                            if (dtVacation != null && dtVacation.Rows.Count > 0)
                                            {
                                                minutesToUpdate += Convert.ToInt32(rowConfigurationVacations[0]["numberMinutes"]);
                                            }
                                        }

                                    }
                                }
                                
                                //Verify percentages of Value to update
                                if (minutesToUpdate > 0)
                                {
                                    // Percentages apply only to a positive total, and only the
                                    // first matching rule is used: holiday, then Sunday, then
                                    // Saturday, then the hourly tiers.
                                    if (isHoliday && employeeParameters.HourPackageHolidayPercentage > 0)
                                    {
                                        // Multiplying before dividing keeps integer precision: 90
                                        // minutes at 150% give 135.
                                        minutesToUpdate = minutesToUpdate * employeeParameters.HourPackageHolidayPercentage / 100;
                                    }
                                    else if (day == "1" && employeeParameters.HourPackageDayToUse.Contains(day) && employeeParameters.HourPackageSundayPercentage > 0)
                                    {
                                        // The Sunday and Saturday rates also require that day to
                                        // be in the positive list.
                                        minutesToUpdate = minutesToUpdate * employeeParameters.HourPackageSundayPercentage / 100;
                                    }
                                    else if (day == "7" && employeeParameters.HourPackageDayToUse.Contains(day) && employeeParameters.HourPackageSaturdayPercentage > 0)
                                    {
                                        minutesToUpdate = minutesToUpdate * employeeParameters.HourPackageSaturdayPercentage / 100;
                                    }
                                    else if (employeeParameters.HourPackageFirstHourPercentage > 0 || employeeParameters.HourPackageSecondHourPercentage > 0 || employeeParameters.HourPackageThirdHourPercentage > 0)
                                    {
                                        int minutesFirstHour = 0;
                                        int minutesSecondHour = 0;
                                        int minutesThirtHour = 0;

                                        // Tiers apply the third rate to minutes above 120, the
                                        // second to minutes 61 to 120 and the first to the first
                                        // 60. With 150 minutes and rates 100, 125 and 150: 30
                                        // beyond 120 give 45, the next 60 give 75 and the first 60
                                        // give 60, totalling 180.
                                        if (minutesToUpdate > 120 && employeeParameters.HourPackageThirdHourPercentage > 0)
                                        {
                                            minutesThirtHour = minutesToUpdate - 120;
                                            minutesToUpdate = 120;
                                            minutesThirtHour = minutesThirtHour * employeeParameters.HourPackageThirdHourPercentage / 100;
                                        }
                                        // When the third rate is 0, minutes above 120 were not
                                        // split off and fall into this tier; with 150 minutes that
                                        // is 90 minutes at the second rate.
                                        if (minutesToUpdate > 60 && employeeParameters.HourPackageSecondHourPercentage > 0)
                                        {
                                            minutesSecondHour = minutesToUpdate - 60;
                                            minutesToUpdate = 60;
                                            minutesSecondHour = minutesSecondHour * employeeParameters.HourPackageSecondHourPercentage / 100;
                                        }
                                        if (minutesToUpdate > 0 && employeeParameters.HourPackageFirstHourPercentage > 0)
                                        {
                                            minutesFirstHour = minutesToUpdate;
                                            minutesFirstHour = minutesFirstHour * employeeParameters.HourPackageFirstHourPercentage / 100;
                                        }

                                        // With no first-hour rate the remaining first-hour minutes
                                        // are added unscaled.
                                        minutesToUpdate = (employeeParameters.HourPackageFirstHourPercentage > 0 ? minutesFirstHour : minutesToUpdate) + minutesSecondHour + minutesThirtHour;
                                    }
                                }

                                //For sum monthly total
                                int monthValue = SharedUtils.GetInt(_logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, date.Day).Rows[0][0], 0);

                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "value To Update before conditions: " + minutesToUpdate);

                                // Negative totals are limited by the day limit first and then by
                                // the month limit. With a day limit of -120, -200 becomes -120;
                                // with a month limit of -600 and -550 already this month, -120
                                // would reach -670, so it becomes -50.
                                if (minutesToUpdate < 0)
                                {
                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Negative value, has to discount");

                                    // A limit of 0 means no limit, because both checks require the
                                    // limit to be below zero.
                                    if (minutesToUpdate < maxMinutesDayNegative && maxMinutesDayNegative < 0)
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to discount greater than the defined for the day!:   " + minutesToUpdate + "  <  " + maxMinutesDayNegative);
                                        minutesToUpdate = maxMinutesDayNegative;
                                    }
                                    if (minutesToUpdate + monthValue < maxMinutesMonthNegative && maxMinutesMonthNegative < 0)
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to discount greater than the defined to the max of the month, valueToUpdate: " + minutesToUpdate + " + monthValue: " + monthValue + "  >  " + maxMinutesMonthNegative);
                                        minutesToUpdate = maxMinutesMonthNegative - monthValue;
                                    }
                                }
                                else if (minutesToUpdate >= employeeParameters.HourPackageMinDayMinutes)
                                {
                                    //Roud value
                                    if (_logic.Parameters.ParametersDto.HourPackageRoundValues)
                                    {
                                        // Rounding options are tried in order: round down, round
                                        // up, then round to the nearest block.
                                        int minutesBlock = _logic.Parameters.ParametersDto.HourPackageRoundValuesBlock;
                                        // With a 15-minute block, 52 minutes leave a rest of 7.
                                        int minutesRest = minutesToUpdate % minutesBlock;

                                        if (_logic.Parameters.ParametersDto.HourPackageRoundLower)
                                        {
                                            // Round down: 52 becomes 45.
                                            minutesToUpdate -= minutesRest;
                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageRoundHigher)
                                        {
                                            if (minutesRest > 0)
                                            {
                                                // Round up to the next block: 52 becomes 60, while
                                                // an exact multiple is left as it is.
                                                minutesToUpdate += minutesBlock - minutesRest;
                                            }
                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageRoundUp)
                                        {
                                            // Half of the block uses integer division, so for 15
                                            // it is 7 and a rest of 7 already rounds up: 52
                                            // becomes 60, while 51 becomes 45.
                                            if (minutesRest >= (minutesBlock / 2))
                                            {
                                                minutesToUpdate += minutesBlock - minutesRest;
                                            }
                                            else
                                            {
                                                minutesToUpdate -= minutesRest;
                                            }
                                        }
                                    }

                                    // A maximum of 0 means no daily cap; otherwise the credit is
                                    // cut to it.
                                    if (minutesToUpdate > employeeParameters.HourPackageMaxDayMinutes && employeeParameters.HourPackageMaxDayMinutes > 0)
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to add greater than the defined for the day!:   " + minutesToUpdate + "  >  " + employeeParameters.HourPackageMaxDayMinutes);
                                        minutesToUpdate = employeeParameters.HourPackageMaxDayMinutes;
                                    }
                                    // The monthly cap limits the credit to what is left of the
                                    // month; with a cap of 600 and 560 already recorded, a credit
                                    // of 60 becomes 40.
                                    if (minutesToUpdate + monthValue > employeeParameters.HourPackageMaxMonthMinutes && employeeParameters.HourPackageMaxMonthMinutes > 0)
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to add greater than the defined to the max of the month, valueToUpdate: " + minutesToUpdate + " + monthValue: " + monthValue + "  >  " + employeeParameters.HourPackageMaxMonthMinutes);
                                        minutesToUpdate = employeeParameters.HourPackageMaxMonthMinutes - monthValue;
                                    }
                                }
                                else
                                {
                                    // A positive total below the daily minimum is dropped; with a
                                    // minimum of 30, 20 minutes become 0.
                                    minutesToUpdate = 0;
                                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough minutes to count to package hours!");
                                }


                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "value To Update after conditions: " + minutesToUpdate);
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "This day is not day of package hours");
                            }

                            // A new row is inserted only when the value is non-zero; an existing
                            // row is always updated, even to 0, so a recalculation clears a value
                            // that no longer applies.
                            if (dataTable == null || dataTable.Rows.Count == 0)
                            {
                                if (minutesToUpdate != 0)
                                {
                                    // The approval flag comes from the parameters and the row is
                                    // stored with the extra-hours package reason; the last
                                    // argument is the negation of the need-justification option.
                                    _logic.DbMethods.InsertHoursPackageResume(idEmployee, minutesToUpdate, date, employeeParameters.HoursPackageAutomaticallyApproved,
                                                                              Oids.idReasonsPackageExtraHours.ToString(), !employeeParameters.HourPackageNeedEmployeeJustification);
                                }
                            }
                            else //Update
                            {
                                // Row 0 is the single row left after the duplicate deletion above.
                                _logic.DbMethods.UpdateHoursPackageResume(dataTable.Rows[0]["idHoursPackageResume"].ToString(), minutesToUpdate);
                            }

                            //Update fields of packages resume day at HoursPackage Table:
                            updateHoursPackageTable(idEmployee, date, employeeParameters, dtEmployee);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any error in the calculation is logged and the method still returns
                        // true; work resume and absence changes saved before the error are kept.
                        Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "saveWorkResume: if (_logic.Parameters.ParametersDto.DefaultHourPackage)  ", ex);
                    }
                }
            }
            // Also reached when the package option is off, the employee table is empty or the
            // employee has no hour package.
            return true;
        }

        #endregion

    }

}
