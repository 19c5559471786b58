using System;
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

        public bool IsEmployeeOnVacations(string idEmployee, DateTime date, out int dataAbsenceStatus)
        {
            throw new NotImplementedException("issue 6");
        }

        public void CheckAddMovementAutomaticInsOuts(Guid idEmployee, DateTime date, int randomTime, Guid? movimentType, bool isEntry, bool setAverageWorkSchedule = true)
        {
            throw new NotImplementedException("issue 6");
        }

        public void UpdateAbsencesInfo(string idEmployee, DateTime date)
        {
            throw new NotImplementedException("issue 6");
        }

        public bool ResumePackageHoursMonth(string idEmployee, DateTime date, ScheduleDto schedule, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            throw new NotImplementedException("issue 6");
        }

        public bool ResumePackageHoursWeek(string idEmployee, DateTime date, ScheduleDto schedule, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            throw new NotImplementedException("issue 6");
        }

        public int getTotalHourPackage(string idEmployee, int maxMonthMinutes, bool maxMonthPass, bool maxQuarterPass, int maxMonthMinutesNegative)
        {
            throw new NotImplementedException("issue 6");
        }

        public void updateHoursPackageTable(string idEmployee, DateTime date, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            throw new NotImplementedException("issue 6");
        }

        public void addSystemAudit(string action, string descriptionPt, string descriptionEn, string descriptionEs, string descriptionBr, string module, string application)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
