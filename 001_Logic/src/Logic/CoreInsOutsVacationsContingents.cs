/*
 * Generates scheduled clock movements for employees, rebuilds yearly vacation summaries, and
 * maintains contingent balance records, all through the shared _logic object's database layers and
 * parameters. CheckAutomaticInsOuts walks each automatic rule day by day from its stored LastRun,
 * adds entry, exit or break movements through CheckAddMovementAutomaticInsOuts, and can trigger
 * RecalcData for that day. CalcVacationsResume derives one year's total from the prior year's
 * carry-over, configured seniority rules and discounting absences. CalcEmployeeContingent creates
 * or refreshes period balances, while DeleteEmployeeContingent and RecalcEmployeeContingentValues
 * adjust or rebuild the used amounts. Every public method here catches exceptions and logs them,
 * prefixing ClientId when UseCloud is set.
 */
namespace time.track.logic
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using time.track.logic.Dtos;
    using time.track.utils;
    using Newtonsoft.Json;
    using Shared = utils.Shared;

    public partial class Core
    {
        /// <summary>
        /// Processes automatic in/out rules, either for one employee or, with a null argument, for
        /// an empty filter list passed to the database query. Each rule stores LastRun as the last
        /// day it handled, so a call only covers days after that, up to now and EndDate. Returns
        /// true when every rule finished and false as soon as any exception occurs.
        /// </summary>
        public bool CheckAutomaticInsOuts(Guid? idEmployees = null)
        {
            try
            {
                // Stays empty when no employee is given, so the database filter receives an empty
                // list rather than null.
                List<Guid> listIdEmployees = new List<Guid>();
                if (idEmployees != null)
                {
                    listIdEmployees.Add((Guid)idEmployees);
                }
                List<EmployeeAutomaticInOutDto> list = _logic.Datatabase.GetEmployeeAutomaticInOutListDtoToProcess(listIdEmployees);
                if (list != null)
                {
                    foreach (EmployeeAutomaticInOutDto employeeAutomaticInOut in list)
                    {
                        // Logs the whole rule as JSON before it is changed, which records the
                        // LastRun value the run started from.
                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + JsonConvert.SerializeObject(employeeAutomaticInOut));
                        // LastRun is the last day already processed, so processing starts one day
                        // later; GetEndDay is applied so later comparisons against DateTime.Now
                        // and EndDate use the same form.
                        employeeAutomaticInOut.LastRun = employeeAutomaticInOut.LastRun.AddDays(1).GetEndDay();
                        employeeAutomaticInOut.EndDate = employeeAutomaticInOut.EndDate.GetEndDay();
                        // Skips forward one day at a time while LastRun is still earlier than the
                        // day before BeginDate, so a rule whose LastRun is older than its
                        // BeginDate does not generate movements for days long before it starts.
                        while (employeeAutomaticInOut.LastRun < employeeAutomaticInOut.BeginDate.AddDays(-1))
                        {
                            employeeAutomaticInOut.LastRun = employeeAutomaticInOut.LastRun.AddDays(1);
                        }
                        // Handles one day per pass, stopping once the day reaches the current
                        // moment or goes past EndDate, so a rule that has not run for several days
                        // catches up on all of them in one call.
                        while (employeeAutomaticInOut.LastRun < DateTime.Now && employeeAutomaticInOut.LastRun <= employeeAutomaticInOut.EndDate)
                        {
                            // Holidays and vacation days get no automatic movements, although
                            // LastRun still advances past them.
                            bool isHoliday = VerifyHolidays(employeeAutomaticInOut.LastRun, employeeAutomaticInOut.IdEmployee.ToString());

                            bool isOnVacations = IsEmployeeOnVacations(employeeAutomaticInOut.IdEmployee.ToString(), employeeAutomaticInOut.LastRun, out int _);
                            if (!isHoliday && !isOnVacations)
                            {
                                string dayOfWeek = string.Empty;
                                bool runToday = false;
                                // Maps the weekday to the numeric code that DaysToRepeat holds,
                                // with Sunday as "1" and Saturday as "7"; for a Wednesday the code
                                // is "4", so the day runs only when DaysToRepeat contains "4".
                                switch (employeeAutomaticInOut.LastRun.DayOfWeek.ToString())
                                {
                                    case "Sunday":
                                        dayOfWeek = "1";
                                        break;
                                    case "Monday":
                                        dayOfWeek = "2";
                                        break;
                                    case "Tuesday":
                                        dayOfWeek = "3";
                                        break;
                                    case "Wednesday":
                                        dayOfWeek = "4";
                                        break;
                                    case "Thursday":
                                        dayOfWeek = "5";
                                        break;
                                    case "Friday":
                                        dayOfWeek = "6";
                                        break;
                                    case "Saturday":
                                        dayOfWeek = "7";
                                        break;
                                }
                                if (employeeAutomaticInOut.DaysToRepeat.Contains(dayOfWeek))
                                {
                                    runToday = true;
                                }
                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "runToday: " + runToday);
                                if (runToday)
                                {
                                    bool addMovements = true;
                                    // With OnlyAddIfHaveMovements set, movements are added only
                                    // when the employee already has, from the day's start up to
                                    // LastRun, at least one time movement whose Device is not
                                    // Oids.idDevices.
                                    if (employeeAutomaticInOut.OnlyAddIfHaveMovements)
                                    {
                                        addMovements = false;
                                        var movsDto = _logic.Datatabase.GetMovementListDto(new List<Guid> { employeeAutomaticInOut.IdEmployee }, employeeAutomaticInOut.LastRun.Date, employeeAutomaticInOut.LastRun, onlyTimeMovements: true);
                                        if (movsDto != null && movsDto.Count > 0)
                                        {
                                            foreach (MovementDto movDto in movsDto)
                                            {
                                                if (movDto.Device != Oids.idDevices)
                                                {
                                                    addMovements = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (addMovements)
                                    {
                                        Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Run today");
                                        if (employeeAutomaticInOut.AccordingToSchedule == 1)
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "accordingToSchedule");
                                            // Looks up that day's schedule in the dictionary
                                            // returned for the one-day range, keyed by the date
                                            // part of LastRun.
                                            ScheduleDto scheduleDto = GetSchedulesDictionary(employeeAutomaticInOut.IdEmployee, employeeAutomaticInOut.LastRun.Date, employeeAutomaticInOut.LastRun, false)[employeeAutomaticInOut.LastRun.Date];
                                            // Days without a schedule, or whose schedule has
                                            // Isento set, get no movements and no recalculation.
                                            if (scheduleDto != null && scheduleDto.EmployeeHasSchedule && !scheduleDto.Isento)
                                            {
                                                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "has schedule: ");
                                                if (employeeAutomaticInOut.AddEntryExitMovements)
                                                {
                                                    // Entry uses the schedule's entry hour and exit uses
                                                    // its exit hour; the boolean argument is true for
                                                    // the entry type and false for the exit type,
                                                    // matching what IsEntryMovement gives in the
                                                    // fixed-time branch.
                                                    CheckAddMovementAutomaticInsOuts(employeeAutomaticInOut.IdEmployee, scheduleDto.EntryHourDate, employeeAutomaticInOut.RandomTime, Oids.idMovimentsTypeEntryWork, true);
                                                    CheckAddMovementAutomaticInsOuts(employeeAutomaticInOut.IdEmployee, scheduleDto.ExitHourDate, employeeAutomaticInOut.RandomTime, Oids.idMovimentsTypeExitWork, false);
                                                }
                                                if (employeeAutomaticInOut.AddBreakMovements)
                                                {
                                                    foreach (BreakDto breakDto in scheduleDto.BreaksList)
                                                    {
                                                        // Breaks whose ProccessTimeAndMovs is set are left
                                                        // alone; only the others get exit and return
                                                        // movements.
                                                        if (!breakDto.ProccessTimeAndMovs)
                                                        {
                                                            DateTime breakStart = breakDto.EntryHourDate;
                                                            DateTime breakEnd = breakDto.ExitHourDate;
                                                            // When the break lasts less than its allowed window,
                                                            // the start is placed at a random minute that still
                                                            // leaves room for the full duration. For a
                                                            // 12:00–14:00 window and 60 minutes of duration, the
                                                            // random offset comes from the range 0 to 60, so an
                                                            // offset of 25 gives 12:25 to 13:25.
                                                            if (breakDto.TsDuration < breakDto.TsInterval)
                                                            {
                                                                double minutes = Utils.RandomInt(0, (int)(breakDto.ExitHourDate - breakDto.EntryHourDate - breakDto.TsDuration).TotalMinutes);
                                                                breakStart = breakDto.EntryHourDate.AddMinutes(minutes);
                                                                breakEnd = breakStart.Add(breakDto.TsDuration);
                                                            }
                                                            // Break movements pass setAverageWorkSchedule as
                                                            // false, unlike the schedule entry and exit calls,
                                                            // which leave that argument at its default.
                                                            CheckAddMovementAutomaticInsOuts(employeeAutomaticInOut.IdEmployee, breakStart, employeeAutomaticInOut.RandomTime, Oids.idMovimentsTypeExitForBreak, false, setAverageWorkSchedule: false);
                                                            CheckAddMovementAutomaticInsOuts(employeeAutomaticInOut.IdEmployee, breakEnd, employeeAutomaticInOut.RandomTime, Oids.idMovimentsTypeEntryAfterBreak, true, setAverageWorkSchedule: false);
                                                        }
                                                    }
                                                }
                                                // The recalculation is limited to this employee and
                                                // this single day, and runs only when the
                                                // AutomaticRecalcData parameter is enabled.
                                                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                                                {
                                                    RecalcData(null, string.Empty, employeeAutomaticInOut.LastRun.Date, employeeAutomaticInOut.LastRun, true, null, new List<Guid> { employeeAutomaticInOut.IdEmployee });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "not accordingToSchedule");
                                            // Time is read as hours, minutes and optional seconds
                                            // separated by colons, so "08:30" becomes 08:30:00 on
                                            // the processed day. With fewer than two parts nothing
                                            // is added for that day, and a non-numeric part
                                            // throws, which ends the whole run with false.
                                            string[] timeArr = employeeAutomaticInOut.Time.Split(':');
                                            if (timeArr.Length >= 2)
                                            {
                                                int hours = Convert.ToInt32(timeArr[0]);
                                                int minutes = Convert.ToInt32(timeArr[1]);
                                                int seconds = timeArr.Length > 2 ? Convert.ToInt32(timeArr[2]) : 0;
                                                DateTime date = employeeAutomaticInOut.LastRun.Date.Add(new TimeSpan(hours, minutes, seconds));
                                                // Whether the movement counts as an entry is taken
                                                // from the rule's own movement type instead of being
                                                // fixed as in the schedule branch.
                                                CheckAddMovementAutomaticInsOuts(employeeAutomaticInOut.IdEmployee, date, employeeAutomaticInOut.RandomTime, employeeAutomaticInOut.MovimentType, employeeAutomaticInOut.MovimentType.IsEntryMovement(), setAverageWorkSchedule: false);
                                                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                                                {
                                                    RecalcData(null, string.Empty, employeeAutomaticInOut.LastRun.Date, employeeAutomaticInOut.LastRun, true, null, new List<Guid> { employeeAutomaticInOut.IdEmployee });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Advances to the next day whether or not anything was added, so
                            // skipped days are never retried.
                            employeeAutomaticInOut.LastRun = employeeAutomaticInOut.LastRun.AddDays(1);
                        }
                        // Undoes the loop's final step so the stored LastRun is the last day
                        // actually handled; the next call adds a day back at its start.
                        employeeAutomaticInOut.LastRun = employeeAutomaticInOut.LastRun.AddDays(-1);
                        // Each rule is saved right after its own days are processed, so rules
                        // handled before a later exception keep their new LastRun.
                        _logic.Datatabase.UpdateEmployeeAutomaticInOutDto(employeeAutomaticInOut);
                    }
                }
            }
            catch (Exception exc)
            {
                // A failure in any rule stops the remaining rules from being processed in this
                // call.
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "verifyAutomaticInsOuts error ", exc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds or refreshes the vacation summary row for one employee and year: the year's total
        /// days, the carry-over from the previous year, and, for a new row, an approval flag for
        /// that carry-over. Database errors and bad values are logged and the method returns
        /// without writing.
        /// </summary>
        public void CalcVacationsResume(string idEmployee, int year)
        {
            try
            {
                DataTable dt = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
                // A past year with no row gets a zero row and nothing else is computed, so rules
                // and carry-over are only applied to the current or future years, or to past years
                // that already have a row.
                if (year < DateTime.Now.Year && dt.Rows.Count == 0)
                {
                    _logic.DbMethods.AddVacationsResume(idEmployee, year, 0, 0, 0, "", "");
                    return;
                }
                double olderVacations = 0;
                // Carry-over is the previous year's total plus its own approved carry-over minus
                // what was used. For total 22, older 3 approved and used 20 this gives 5; if older
                // was not approved it counts as 0 and the result is 2.
                DataTable t = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year - 1);
                if (t != null && t.Rows.Count > 0)
                {
                    double totalOld = t.Rows[0]["total"].GetDouble();
                    double usedOld = t.Rows[0]["used"].GetDouble();
                    double toClarifyOld = t.Rows[0]["older"].GetDouble();
                    if (!Convert.ToBoolean(t.Rows[0]["olderApproved"]))
                    {
                        toClarifyOld = 0.0;
                    }
                    olderVacations = totalOld + toClarifyOld - usedOld;
                }
                // Starts from the VacationsDays parameter; an existing row flagged
                // manualyClassified keeps its stored total instead and skips the rules and
                // discounts below.
                double total = _logic.Parameters.ParametersDto.VacationsDays;
                bool manualy = false;
                if (dt != null && dt.Rows.Count > 0)
                {
                    manualy = Convert.ToBoolean(dt.Rows[0]["manualyClassified"]);
                    if (manualy)
                    {
                        total = dt.Rows[0]["total"].GetDouble();
                    }
                }
                if (!manualy)
                {
                    DataTable dtVacsConf = _logic.DbMethods.GetAllVacationsConfiguration();
                    if (dtVacsConf != null && dtVacsConf.Rows.Count > 0)
                    {
                        DataTable eDt = _logic.DbMethods.getEmployee(idEmployee, false);
                        if (eDt != null && eDt.Rows.Count > 0)
                        {
                            // Both join dates are stored encrypted and are decrypted before
                            // parsing; a parse failure lands in the catch and nothing is written.
                            DateTime publicFunctionJoinDate = Convert.ToDateTime(CryptorEngine.Decrypt(eDt.Rows[0]["publicFunctionJoinDate"].ToString()));
                            DateTime companyJoinDate = Convert.ToDateTime(CryptorEngine.Decrypt(eDt.Rows[0]["joinDate"].ToString()));
                            // A public function join date before 1940 is treated as not set, and
                            // the company join date is used instead.
                            if (publicFunctionJoinDate.Year < 1940)
                            {
                                publicFunctionJoinDate = companyJoinDate;
                            }
                            // Seniority is counted up to today, not up to the requested year, so
                            // the same rules apply whichever year is being calculated.
                            int yearsWorked = Utils.CalculateYearsToDate(publicFunctionJoinDate, DateTime.Now);
                            for (int i = 0; i < dtVacsConf.Rows.Count; i++)
                            {
                                int firstYear = Convert.ToInt32(dtVacsConf.Rows[i]["firstYear"]);
                                int lastYear = Convert.ToInt32(dtVacsConf.Rows[i]["lastYear"]);
                                int numberDaysToAdd = Convert.ToInt32(dtVacsConf.Rows[i]["numberDaysToAdd"]);
                                bool twoDayForEachMonthOfWork = Convert.ToBoolean(dtVacsConf.Rows[i]["twoDayForEachMonthOfWork"]);
                                bool oneDayForEachMonthOfWork = Convert.ToBoolean(dtVacsConf.Rows[i]["oneDayForEachMonthOfWork"]);
                                // Every configuration row whose range holds the seniority applies,
                                // with firstYear inclusive and lastYear exclusive, so several
                                // matching rows each add their days.
                                if (yearsWorked >= firstYear && yearsWorked < lastYear)
                                {
                                    if (twoDayForEachMonthOfWork)
                                    {
                                        // The monthly accrual only replaces the total in the year
                                        // the employee joined the company. Joining in March gives
                                        // (12 − 3) × 2 = 18 days, and joining in January gives 22,
                                        // which is capped at 20.
                                        if (companyJoinDate.Year == year)
                                        {
                                            total = 0;
                                            int months = (12 - companyJoinDate.Month) * 2;
                                            if (months > 20)
                                            {
                                                months = 20;
                                            }
                                            total = months;
                                        }
                                    }
                                    else if (oneDayForEachMonthOfWork)
                                    {
                                        if (companyJoinDate.Year == year)
                                        {
                                            // One day per month after the joining month replaces
                                            // the total in the joining year, so a March start
                                            // gives 9.
                                            total = 12 - companyJoinDate.Month;
                                        }
                                    }
                                    // The extra days of a matching row are added in every year,
                                    // whether or not it is the joining year.
                                    total = total + numberDaysToAdd;
                                }

                            }
                        }
                    }
                    // Absences from the previous year that are marked to discount next year's
                    // vacations reduce this year's total: each one longer than 300 minutes costs a
                    // full day and any other costs half a day. A 6-hour absence and a 4-hour
                    // absence together remove 1.5 days.
                    double discountedDays = 0;
                    DataTable discountDt = _logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmployee, year - 1);
                    if (discountDt != null)
                    {
                        foreach (DataRow item in discountDt.Rows)
                        {
                            var vacs = new TimeSpan(Convert.ToInt32(item["hours"]), Convert.ToInt32(item["minutes"]), 0);
                            if (vacs.TotalMinutes > 300)
                            {
                                discountedDays++;
                            }
                            else
                            {
                                discountedDays += 0.5;
                            }
                        }
                    }
                    total -= discountedDays;
                }
                // An existing row keeps its used days, code and notes and only gets the new total
                // and carry-over; a new row starts with zero used and its carry-over approved
                // unless the ApprovalOlderVacationsRequired parameter is set.
                if (dt != null && dt.Rows.Count > 0)
                {
                    _logic.DbMethods.UpdateVacationsResume(dt.Rows[0]["idVacationsResume"].ToString(), idEmployee, year, total, dt.Rows[0]["used"].GetDouble(), olderVacations, dt.Rows[0]["code"].ToString(), dt.Rows[0]["notes"].ToString());
                }
                else
                {
                    _logic.DbMethods.AddVacationsResume(idEmployee, year, total, 0, olderVacations, "", "", aproved: !_logic.Parameters.ParametersDto.ApprovalOlderVacationsRequired);
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : ""), ex);
            }
        }

        /// <summary>
        /// Refreshes contingent balances for one employee at dateCalc: for each contingent whose
        /// validity strictly contains dateCalc, it finds or creates the value record for the
        /// matching period and writes the computed amount into both BalanceDays and BalanceHours. A
        /// null list is loaded from the database for this employee. An exception stops the
        /// remaining contingents and is only logged.
        /// </summary>
        public void CalcEmployeeContingent(EmployeeDto employee, List<EmployeeContingentDto> employeeContingents, DateTime dateCalc)
        {
            try
            {
                if (employeeContingents == null)
                {
                    employeeContingents = _logic.Datatabase.GetEmployeeContingentListDto(new List<Guid> { employee.IdEmployees });
                }
                foreach (var eCDto in employeeContingents)
                {
                    DateTime startDate = eCDto.StartDate;
                    DateTime endDate = eCDto.EndDate;
                    int calcValues = eCDto.CalcValues;
                    float calcValue = eCDto.FixedValue;
                    int period = eCDto.Period;
                    Guid id = eCDto.IdEmployeesContingent;
                    Guid idContingent = eCDto.IdContingent;
                    // Both bounds are exclusive, so a dateCalc equal to the contingent's start or
                    // end leaves it untouched.
                    if (dateCalc > startDate && dateCalc < endDate)
                    {
                        bool createNew = true;
                        EmployeeContingentValueDto employeeContingentValueDto = null;
                        DateTime periodStart = new DateTime();
                        DateTime periodEnd = new DateTime();
                        List<EmployeeContingentValueDto> employeeContingentValueDtoList = _logic.Datatabase.GetEmployeeContingentValueListDto(id);
                        if (employeeContingentValueDtoList != null && employeeContingentValueDtoList.Count > 0)
                        {
                            // The first matching record wins. Kind 6 only reuses a record starting
                            // exactly at dateCalc; the other kinds reuse any record whose range
                            // holds dateCalc, bounds included. A matched record's own dates then
                            // become periodStart and periodEnd for the queries below.
                            foreach (EmployeeContingentValueDto cvDto in employeeContingentValueDtoList)
                            {
                                periodStart = cvDto.StartDate;
                                periodEnd = cvDto.EndDate;
                                if (calcValues == 6)
                                {
                                    if (dateCalc == periodStart)
                                    {
                                        employeeContingentValueDto = cvDto;
                                        createNew = false;
                                        break;
                                    }
                                }
                                else if (dateCalc >= periodStart && dateCalc <= periodEnd)
                                {
                                    employeeContingentValueDto = cvDto;
                                    createNew = false;
                                    break;
                                }
                            }
                        }
                        float calculatedValue = 0;
                        // Without a matching record the period is derived from the contingent's
                        // start and its period code; period 7 keeps the contingent's own start and
                        // end.
                        if (createNew)
                        {
                            periodStart = startDate;
                            periodEnd = endDate;
                            int addMonth = -1;
                            switch (period)
                            {
                                case 1:// "Mensalmente"
                                    addMonth = 1;
                                    break;
                                case 2:// "Bimensalmente"
                                    addMonth = 2;
                                    break;
                                case 3:// "Trimensalmente"
                                    addMonth = 3;
                                    break;
                                case 4:// "Semestral"
                                    addMonth = 6;
                                    break;
                                case 5:// "Anual"
                                    addMonth = 12;
                                    break;
                                case 6: //"Sem validade": não faz nada.
                                    break;
                            }
                            if (period != 7) //7=Custom
                            {
                                // Steps the period start forward by whole periods until the
                                // current period reaches dateCalc. For a monthly contingent
                                // starting 15 January and dateCalc 20 March, the start moves to 15
                                // February and then 15 March, and the end becomes 14 April
                                // 23:59:59, or one second before the contingent's end if that
                                // comes first.
                                while (periodStart.AddMonths(addMonth).AddSeconds(-1) < dateCalc && addMonth != -1)
                                {
                                    periodStart = periodStart.AddMonths(addMonth);
                                }
                                periodEnd = periodStart.AddMonths(addMonth);
                                if (periodEnd > endDate)
                                {
                                    periodEnd = endDate;
                                }
                                periodEnd = periodEnd.AddSeconds(-1);
                                // Codes without a month step, such as 6 or any unlisted value, use
                                // the calendar year of dateCalc instead of the stepped period.
                                if (addMonth == -1)
                                {
                                    periodStart = new DateTime(dateCalc.Year, 1, 1);
                                    periodEnd = new DateTime(dateCalc.Year, 12, 31);
                                }
                            }
                        }
                        if (calcValues == 1) //1 - Fixo, 2 - Horas a mais(Dom), 3 - Horas a mais(2ª to 6ª ou Feriados), 4 - Horas a mais(Dia Útil), 6 - Fixo(até 90 dias) 
                        {
                            calculatedValue = calcValue;
                        }
                        else if (calcValues == 2) // Horas a mais(Dom)
                        {
                            var workResumeDtoList = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee.IdEmployees }, periodStart, periodEnd);
                            if (workResumeDtoList != null)
                            {
                                foreach (WorkResumeDto wrDto in workResumeDtoList)
                                {
                                    if (wrDto.Date.DayOfWeek == DayOfWeek.Sunday)
                                    {
                                        // Extra minutes are summed over the period's Sundays and
                                        // converted to hours only at the end, so 90 minutes become
                                        // 1.5.
                                        calculatedValue += (float)wrDto.ExtraHoursTimeSpan.TotalMinutes;
                                    }
                                }
                            }
                            if (calculatedValue > 0)
                            {
                                calculatedValue = calculatedValue / 60;
                            }
                        }
                        else if (calcValues == 3)// Horas a mais(2ª to 6ª ou Feriados)
                        {
                            var workResumeDtoList = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee.IdEmployees }, periodStart, periodEnd);
                            if (workResumeDtoList != null)
                            {
                                foreach (WorkResumeDto wrDto in workResumeDtoList)
                                {
                                    // Counts extra minutes on Monday to Friday, and also on
                                    // holidays whatever their weekday.
                                    if (wrDto.Date.DayOfWeek == DayOfWeek.Monday || wrDto.Date.DayOfWeek == DayOfWeek.Tuesday || wrDto.Date.DayOfWeek == DayOfWeek.Wednesday || wrDto.Date.DayOfWeek == DayOfWeek.Thursday || wrDto.Date.DayOfWeek == DayOfWeek.Friday || wrDto.IsHoliday)
                                    {
                                        calculatedValue += (float)wrDto.ExtraHoursTimeSpan.TotalMinutes;
                                    }
                                }
                            }
                            if (calculatedValue > 0)
                            {
                                calculatedValue = calculatedValue / 60;
                            }
                        }
                        else if (calcValues == 4)// Horas a mais(Dia Útil)
                        {
                            var workResumeDtoList = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee.IdEmployees }, periodStart, periodEnd);
                            if (workResumeDtoList != null)
                            {
                                foreach (WorkResumeDto wrDto in workResumeDtoList)
                                {
                                    // Counts extra minutes only on Monday to Friday days that are
                                    // not holidays.
                                    if (wrDto.Date.DayOfWeek != DayOfWeek.Saturday && wrDto.Date.DayOfWeek != DayOfWeek.Sunday && !wrDto.IsHoliday)
                                    {
                                        calculatedValue += (float)wrDto.ExtraHoursTimeSpan.TotalMinutes;
                                    }
                                }
                            }
                            if (calculatedValue > 0)
                            {
                                calculatedValue = calculatedValue / 60;
                            }
                        }
                        else if (calcValues == 5)
                        {
                            // Kind 5 ignores the period length and always looks at the whole
                            // calendar month before periodStart.
                            DateTime previousMonth = periodStart.AddMonths(-1);
                            previousMonth = new DateTime(previousMonth.Year, previousMonth.Month, 1);
                            var workResumeDtoList = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { employee.IdEmployees }, previousMonth, previousMonth.AddMonths(1).AddSeconds(-1));
                            int minWorkHours = 0;
                            int workedHours = 0;
                            if (workResumeDtoList != null)
                            {
                                foreach (WorkResumeDto wrDto in workResumeDtoList)
                                {
                                    // Balance minutes are effective work plus extra hours not yet
                                    // approved, minus the minimum required work; approved extra
                                    // hours are left out of the sum.
                                    minWorkHours += (int)wrDto.MinWorkHoursTimeSpan.TotalMinutes;
                                    workedHours += (int)wrDto.EfectiveWorkHoursTimeSpan.TotalMinutes;
                                    if (!wrDto.ExtraHoursAproved)
                                    {
                                        workedHours += (int)wrDto.ExtraHoursTimeSpan.TotalMinutes;
                                    }
                                }
                            }
                            // The balance is clamped to 0–420 minutes before converting to hours.
                            // For 9600 minimum and 9800 worked minutes it is 200, about 3.33
                            // hours; a surplus of 500 is cut to 420, giving 7 hours.
                            calculatedValue = workedHours - minWorkHours;
                            if (calculatedValue < 0)
                            {
                                calculatedValue = 0;
                            }
                            if (calculatedValue > 420)
                            {
                                calculatedValue = 420;
                            }
                            if (calculatedValue > 0)
                            {
                                calculatedValue = calculatedValue / 60;
                            }
                        }
                        else if (calcValues == 6)
                        {
                            if (employee != null)
                            {
                                bool fixedCC = employee.FixedCostCenter;
                                List<Guid> listCostCenters = new List<Guid>();
                                // With a fixed cost center only the employee's own one is checked;
                                // otherwise every cost center assigned to the employee is used,
                                // and an empty list means no value is granted.
                                if (fixedCC)
                                {
                                    listCostCenters.Add(employee.IdCostCenter);
                                }
                                else
                                {
                                    List<EmployeeCostCenterDto> employeeCostCenterDtos = _logic.Datatabase.GetEmployeeCostCenterListDto(new List<Guid> { employee.IdEmployees });
                                    if (employeeCostCenterDtos != null && employeeCostCenterDtos.Count > 0)
                                    {
                                        foreach (EmployeeCostCenterDto eccDto in employeeCostCenterDtos)
                                        {
                                            listCostCenters.Add(eccDto.IdCostCenter);
                                        }
                                    }
                                }
                                if (listCostCenters.Count > 0)
                                {
                                    // The look-back window is the 90 days before dateCalc, but
                                    // never earlier than the contingent's start.
                                    DateTime datePeriod = dateCalc.Date.AddDays(-90);
                                    if (datePeriod < startDate)
                                    {
                                        datePeriod = startDate;
                                    }
                                    // Any value record already starting inside the window skips
                                    // this contingent entirely, so a kind 6 grant is made at most
                                    // once per window.
                                    if (employeeContingentValueDtoList.Any(x => x.StartDate >= datePeriod && x.StartDate < dateCalc))
                                    {
                                        continue;
                                    }
                                    var movs = _logic.Datatabase.GetMovementAggregateListDto(new List<Guid> { employee.IdEmployees }, datePeriod, dateCalc.GetEndDay());
                                    // The fixed value is granted only when there are movements in
                                    // the window, none of them on a device affected to one of the
                                    // listed cost centers, and the first returned movement falls
                                    // before the end of the window's first day.
                                    if (movs != null && movs.Count > 0 && movs.Where(m => listCostCenters.Contains(m.Device.IdCostCenterAffectation)).ToList().Count == 0 && movs[0].Movement.Date < datePeriod.AddDays(1))
                                    {
                                        calculatedValue = calcValue;
                                        if (!createNew)
                                        {
                                            // Kind 6 writes its record here and skips the shared
                                            // write at the end; a new record starts at dateCalc
                                            // and ends at periodEnd.
                                            employeeContingentValueDto.BalanceDays = calculatedValue;
                                            employeeContingentValueDto.BalanceHours = calculatedValue;
                                            _logic.Datatabase.UpdateEmployeeContingentValueDto(employeeContingentValueDto);
                                        }
                                        else
                                        {
                                            employeeContingentValueDto = new EmployeeContingentValueDto
                                            {
                                                IdContingent = idContingent,
                                                IdEmployees = employee.IdEmployees,
                                                IdEmployeesContingent = id,
                                                StartDate = dateCalc,
                                                EndDate = periodEnd,
                                                BalanceDays = calculatedValue,
                                                BalanceHours = calculatedValue,
                                            };
                                            _logic.Datatabase.AddEmployeeContingentValueDto(employeeContingentValueDto);
                                        }
                                    }
                                }
                            }
                            // A zero result for a record that already existed deletes it instead
                            // of storing zero.
                            if (calculatedValue == 0 && !createNew)
                            {
                                _logic.Datatabase.DeleteEmployeeContingentValueDto(employeeContingentValueDto.IdEmployeeContingentValues);
                            }
                        }
                        // All other kinds store their value whether it is zero or not. A newly
                        // created record starts at dateCalc, not at periodStart, and ends at
                        // periodEnd.
                        if (calcValues != 6)
                        {
                            if (!createNew)
                            {
                                employeeContingentValueDto.BalanceDays = calculatedValue;
                                employeeContingentValueDto.BalanceHours = calculatedValue;
                                _logic.Datatabase.UpdateEmployeeContingentValueDto(employeeContingentValueDto);
                            }
                            else
                            {
                                employeeContingentValueDto = new EmployeeContingentValueDto
                                {
                                    IdContingent = idContingent,
                                    IdEmployees = employee.IdEmployees,
                                    IdEmployeesContingent = id,
                                    StartDate = dateCalc,
                                    EndDate = periodEnd,
                                    BalanceDays = calculatedValue,
                                    BalanceHours = calculatedValue,
                                };
                                _logic.Datatabase.AddEmployeeContingentValueDto(employeeContingentValueDto);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : ""), ex);
            }
        }

        /// <summary>
        /// Gives used days or hours back to the employee's contingent values when an absence with
        /// the given reason is removed over startDate to endDate. Only reasons with NeedContingent
        /// equal to 1 are affected, and only value records effective at startDate are changed. A
        /// malformed idReasons throws in Guid.Parse and ends in the catch.
        /// </summary>
        public void DeleteEmployeeContingent(string idReasons, string idEmployee, DateTime startDate, DateTime endDate, bool diasSeguidos)
        {
            try
            {
                var reasonDto = _logic.AuxiliarTables.Reasons.Where(x => x.IdReasons == Guid.Parse(idReasons)).FirstOrDefault();
                if (reasonDto != null && reasonDto.NeedContingent == 1)
                {
                    DataTable dtContigentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);
                    DataTable dtContingents = _logic.DbMethods.getReasonsContingent(idReasons);
                    foreach (DataRow drContingent in dtContingents.Rows)
                    {
                        // Keeps only the employee's value records for the contingent linked to
                        // this reason, using a DataTable filter expression on idContingent.
                        DataRow[] drContigentValues = dtContigentValues.Select(string.Format("idContingent = '{0}' ", drContingent["idContingent"]));
                        if (drContigentValues != null && drContigentValues.Length != 0)
                        {
                            foreach (DataRow drValue in drContigentValues)
                            {
                                // A daysOrHours value of "1" counts whole days; any other value
                                // counts hours.
                                if (drValue["daysOrHours"].ToString() == "1")
                                {
                                    double daysToAdd = 0;
                                    for (DateTime currentDate = startDate; currentDate <= endDate; currentDate = currentDate.AddDays(1))
                                    {
                                        // Every day counts when diasSeguidos is set; otherwise
                                        // only days with a schedule that are not holidays count.
                                        // From Monday to Sunday with a Monday–Friday schedule and
                                        // no holidays, 5 days are taken off usedDays.
                                        if (diasSeguidos || (new Schedules(_logic, idEmployee, currentDate).SchedulesDto.EmployeeHasSchedule && !VerifyHolidays(currentDate, idEmployee)))
                                        {
                                            daysToAdd++;
                                        }
                                    }
                                    _logic.DbMethods.updateEmployeeContingentValues(drValue["idEmployeesContingentValues"].ToString(), drValue["usedDays"].GetDouble() - daysToAdd);
                                }
                                else
                                {
                                    // Hours are added up per day from startDate to endDate, with
                                    // holidays skipped unless diasSeguidos is set.
                                    double calcHoursToAdd = 0;
                                    DateTime currentEndDateTime = startDate;
                                    TimeSpan sevenHours = new TimeSpan(7, 0, 0);
                                    while (currentEndDateTime <= endDate)
                                    {
                                        Schedules schedules = new Schedules(_logic, idEmployee, currentEndDateTime);
                                        bool hasSchedule = schedules.SchedulesDto.EmployeeHasSchedule;
                                        if (hasSchedule || diasSeguidos)
                                        {
                                            bool isHoliday = VerifyHolidays(currentEndDateTime, idEmployee);
                                            if (isHoliday && !diasSeguidos)
                                            {
                                                currentEndDateTime = currentEndDateTime.AddDays(1);
                                                continue;
                                            }
                                            TimeSpan calcTime = new TimeSpan(0, 0, 0, 0);
                                            if (!diasSeguidos)
                                            {
                                                // Scheduled absence time for the day comes from
                                                // CalculateAbsenceTime using that day's schedule and
                                                // the whole absence range; with diasSeguidos each
                                                // day counts a flat 7 hours, so 3 days give 21
                                                // hours.
                                                calcTime = CalculateAbsenceTime(schedules.SchedulesDto, currentEndDateTime, startDate, endDate, TimeSpan.FromSeconds(0));
                                            }
                                            else
                                            {
                                                calcTime = sevenHours;
                                            }
                                            // Whole days are removed so each day adds less than 24
                                            // hours; 1 day 3 hours becomes 3 hours.
                                            if (calcTime.Days >= 1)
                                            {
                                                calcTime = calcTime.Subtract(new TimeSpan(calcTime.Days, 0, 0, 0));
                                            }
                                            calcHoursToAdd += calcTime.TotalHours;
                                        }
                                        currentEndDateTime = currentEndDateTime.AddDays(1);
                                    }
                                    // The total is subtracted from the stored usedHours, unlike
                                    // RecalcEmployeeContingentValues, which writes a freshly
                                    // computed value.
                                    _logic.DbMethods.updateEmployeeContingentValues(drValue["idEmployeesContingentValues"].ToString(), drValue["usedHours"].GetDouble() - calcHoursToAdd);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : ""), ex);
            }
        }

        /// <summary>
        /// Recomputes, from stored absences, how much of each contingent linked to the reason has
        /// been used, for value records effective at the given date. The result replaces the stored
        /// value rather than adjusting it.
        /// </summary>
        public void RecalcEmployeeContingentValues(Guid idEmployees, DateTime date, Guid idReasons)
        {
            try
            {
                DataTable dtContigentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployees.ToString(), date);
                DataTable dtContingents = _logic.DbMethods.getReasonsContingent(idReasons.ToString());
                foreach (DataRow drContingent in dtContingents.Rows)
                {
                    DataRow[] drContigentValues = dtContigentValues.Select(string.Format("idContingent = '{0}' ", drContingent["idContingent"]));
                    if (drContigentValues != null && drContigentValues.Length != 0)
                    {
                        foreach (DataRow drValue in drContigentValues)
                        {
                            DateTime startDate = Convert.ToDateTime(drValue["startDate"]);
                            DateTime endDate = Convert.ToDateTime(drValue["endDate"]);
                            // Only records whose range strictly contains the date are rebuilt; a
                            // date on either bound leaves the record as it is.
                            if (date > startDate && date < endDate)
                            {
                                double calcValue = 0;
                                bool isDays = false;
                                if (drValue["daysOrHours"].ToString() == "1")
                                {
                                    isDays = true;
                                }
                                // Reads every absence for this reason over the record's whole
                                // period, not only around the given date, so the result covers the
                                // full period.
                                DataTable reasonsHoursDt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees.ToString(), startDate, endDate, idReasons.ToString());
                                if (reasonsHoursDt != null && reasonsHoursDt.Rows.Count > 0)
                                {
                                    foreach (DataRow drHours in reasonsHoursDt.Rows)
                                    {
                                        // In day mode each absence row counts as one day, whatever
                                        // its length.
                                        if (isDays)
                                        {
                                            calcValue += 1;
                                        }
                                        else
                                        {
                                            int hours = Convert.ToInt32(drHours["hours"]);
                                            int minutes = Convert.ToInt32(drHours["minutes"]);
                                            calcValue += hours;
                                            // In hour mode minutes are turned into fractions of an
                                            // hour, so 2 hours 45 minutes adds 2.75.
                                            calcValue += minutes / 60.0;
                                        }
                                    }
                                }
                                // The total is rounded to two decimals and written even when no
                                // absences were found, which resets the used value to 0.
                                calcValue = Math.Round(calcValue, 2);
                                _logic.DbMethods.updateEmployeeContingentValues(drValue["idEmployeesContingentValues"].ToString(), calcValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : ""), ex);
            }
        }
    }
}
