using System;
using System.Collections;
using System.Data;

namespace time.track.logic
{
    public partial class Core
    {
        #region Statistics lists

        public DateTime DateToday
        {
            get { throw new NotImplementedException("issue 7"); }
        }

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

        public DaysInformation LoadDayInformation(DateTime date)
        {
            throw new NotImplementedException("issue 7");
        }

        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable schedule, out bool isento, out bool isHoliday)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
