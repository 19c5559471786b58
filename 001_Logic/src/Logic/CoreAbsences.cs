using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        ///     A holiday of the whole country, or of one of the employee's work cities.
        /// </summary>
        public bool VerifyHolidays(DateTime date, string idEmployee)
        {
            var cities = _logic.AuxiliarTables.EmployeeWorkCities.Where(x => x.IdEmployees == Guid.Parse(idEmployee)).Select(x => x.IdCity).ToList();
            return _logic.AuxiliarTables.Holidays.Any(x => x.Day == date.Day && x.Month == date.Month && (x.Year == date.Year || x.Fixed) && (x.IdCity == null || cities.Contains(x.IdCity.Value)));
        }

        /// <summary>
        ///     On approved vacations on the date (status 1), or not (status 0).
        /// </summary>
        public bool IsEmployeeOnVacations(string idEmployee, DateTime date, out int dataAbsenceStatus)
        {
            dataAbsenceStatus = _logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, date).Rows.Count > 0 ? 1 : 0;
            return dataAbsenceStatus == 1;
        }

        /// <summary>
        ///     Adds an automatic movement up to randomTime minutes around date: an entry before it and an exit after it,
        ///     or either way when setAverageWorkSchedule, so that the schedule is kept on average.
        /// </summary>
        public void CheckAddMovementAutomaticInsOuts(Guid idEmployee, DateTime date, int randomTime, Guid? movimentType, bool isEntry, bool setAverageWorkSchedule = true)
        {
            double minutes = setAverageWorkSchedule ? Utils.RandomInt(-randomTime, randomTime) : Utils.RandomInt(0, randomTime) * (isEntry ? -1 : 1);
            CheckMovementToAdd(date.AddMinutes(minutes), idEmployee, movimentType, Oids.idDevices, manuallyClassified: true, justification: "Movimento automático", automaticInOut: 1);
        }

        /// <summary>
        ///     An absence of the day went to the hours package: the contingents of that reason are counted again.
        /// </summary>
        public void UpdateAbsencesInfo(string idEmployee, DateTime date)
        {
            RecalcEmployeeContingentValues(Guid.Parse(idEmployee), date, Oids.idReasonsHoursPackage);
        }

        /// <summary>
        ///     The hours package of a schedule kept over the month: the month's balance so far.
        /// </summary>
        public bool ResumePackageHoursMonth(string idEmployee, DateTime date, ScheduleDto schedule, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            return ResumePackageHoursPeriod(idEmployee, date, new DateTime(date.Year, date.Month, 1), employeeParameters, dtEmployee);
        }

        /// <summary>
        ///     The hours package of a schedule kept over the week (from Monday, within the month): the week's balance so far.
        /// </summary>
        public bool ResumePackageHoursWeek(string idEmployee, DateTime date, ScheduleDto schedule, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            DateTime monday = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
            return ResumePackageHoursPeriod(idEmployee, date, monday.Month == date.Month ? monday : new DateTime(date.Year, date.Month, 1), employeeParameters, dtEmployee);
        }

        /// <summary>
        ///     Stores on the date what the period's worked time less its expected time adds to what the period's package already holds.
        /// </summary>
        private bool ResumePackageHoursPeriod(string idEmployee, DateTime date, DateTime from, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            var resumes = _logic.Datatabase.GetWorkResumeListDto(new List<Guid> { Guid.Parse(idEmployee) }, from, date.GetEndDay());
            int balance = (int)resumes.Sum(x => (x.FullEfectiveWorkHoursTimeSpan - x.MinWorkHoursTimeSpan).TotalMinutes);
            int before = SharedUtils.GetInt(_logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, date.Day).Rows[0][0], 0)
                - SharedUtils.GetInt(_logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, from.Day).Rows[0][0], 0);

            DataTable day = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, date);
            if (day.Rows.Count > 0)
                _logic.DbMethods.UpdateHoursPackageResume(day.Rows[0]["idHoursPackageResume"].ToString(), balance - before);
            else if (balance != before)
                _logic.DbMethods.InsertHoursPackageResume(idEmployee, balance - before, date, employeeParameters.HoursPackageAutomaticallyApproved, Oids.idReasonsPackageExtraHours.ToString(),
                    !employeeParameters.HourPackageNeedEmployeeJustification);
            updateHoursPackageTable(idEmployee, date, employeeParameters, dtEmployee);
            return true;
        }

        /// <summary>
        ///     The employee's hours package: each month's minutes, a month held to maxMonthMinutes unless its excess passes on,
        ///     and to maxMonthMinutesNegative below.
        /// </summary>
        public int getTotalHourPackage(string idEmployee, int maxMonthMinutes, bool maxMonthPass, bool maxQuarterPass, int maxMonthMinutesNegative)
        {
            int total = 0;
            foreach (DataRow month in _logic.DbMethods.GetHoursPackage(idEmployee).Rows)
            {
                int minutes = Convert.ToInt32(month["minutes"]);
                if (maxMonthMinutes > 0 && !maxMonthPass && !maxQuarterPass && minutes > maxMonthMinutes)
                    minutes = maxMonthMinutes;
                if (maxMonthMinutesNegative < 0 && minutes < maxMonthMinutesNegative)
                    minutes = maxMonthMinutesNegative;
                total += minutes;
            }
            return total;
        }

        /// <summary>
        ///     Stores the month's total of the hours package.
        /// </summary>
        public void updateHoursPackageTable(string idEmployee, DateTime date, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            int minutes = SharedUtils.GetInt(_logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, DateTime.DaysInMonth(date.Year, date.Month) + 1).Rows[0][0], 0);
            _logic.DbMethods.UpdateHoursPackage(idEmployee, date.Year, date.Month, minutes);
        }

        /// <summary>
        ///     Records an event of the application, with its description in each language.
        /// </summary>
        public void addSystemAudit(string action, string descriptionPt, string descriptionEn, string descriptionEs, string descriptionBr, string module, string application)
        {
            _logic.DbMethods.InsertSystemAudit(action, descriptionPt, descriptionEn, descriptionEs, descriptionBr, module, application, Utils.LocalIPAddress());
        }
    }
}
