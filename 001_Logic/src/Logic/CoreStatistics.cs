using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        #region Statistics lists

        public DateTime DateToday => DateTime.Now;

        public ArrayList Operations { get; set; }
        public ArrayList EmployeesIN { get; set; }
        public ArrayList EmployeesLATE { get; set; }
        public ArrayList EmployeesLATEOUT { get; set; }
        public ArrayList EmployeesONBREAK { get; set; }
        public ArrayList EmployeesFAULTS { get; set; }
        public ArrayList EmployeesEXTRAHOURS { get; set; }
        public ArrayList EmployeesVACANCIES { get; set; }
        public ArrayList EmployeesABCENSES { get; set; }
        public ArrayList EmployeesOthers { get; set; }

        #endregion

        /// <summary>
        ///     The day's holidays, the employees on vacation, on absence and with faults, and the schedules of the profiles with their operations.
        /// </summary>
        public DaysInformation LoadDayInformation(DateTime date)
        {
            var day = new DaysInformation(date)
            {
                HolidaysList = _logic.AuxiliarTables.Holidays.Where(x => x.Day == date.Day && x.Month == date.Month && (x.Year == date.Year || x.Fixed)).ToList()
            };
            if (_logic.Parameters.AllAuxTab.Employees == null)
                _logic.Parameters.AllAuxTab.Employees = _logic.DbMethods.getAllEmployeesDetails(_logic.EmployeeDetails.User.IdUsers.ToString(), false, false);
            foreach (DataRow employee in _logic.Parameters.AllAuxTab.Employees.Rows)
            {
                string idEmployee = employee["id"].ToString();
                if (IsEmployeeOnVacations(idEmployee, date, out int _))
                    day.EmployeesOnVacations.Add(idEmployee);
                else if (isEmployeeOnAbcence(idEmployee, date, out TimeSpan _, date.Date, date.GetEndDay(), false))
                    day.EmployeesOnAbsences.Add(idEmployee);
                else if (_logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, date.Date, date.GetEndDay(), date, false).AsEnumerable().Any(x => SharedUtils.IsSystemFault(x["idReason"].ToString(), false)))
                    day.EmployeesFault.Add(idEmployee);
            }
            return LoadDateSchedulesInfo(_logic.DbMethods.GetProfilesSchedulesFromDate(date), day, date);
        }

        /// <summary>
        ///     The employee's schedule on the date, when it is one (not "MD Sem Horário").
        /// </summary>
        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable schedule, out bool isento, out bool isHoliday)
        {
            ScheduleDto scheduleDto = new Schedules(_logic, idEmployee, date).SchedulesDto;
            schedule = _logic.DbMethods.GetSchedule(scheduleDto.IdSchedules.ToString());
            isento = scheduleDto.Isento;
            isHoliday = VerifyHolidays(date, idEmployee);
            return scheduleDto.EmployeeHasSchedule;
        }
    }
}
