/*
 * Gathers what is known about one calendar day: employees on vacation, on absence or at fault, and
 * that day's core schedules, employees and holidays. Every collection except HolidaysList is an
 * untyped ArrayList, so its element types depend only on the code that fills it. HolidaysList is
 * typed to HolidayDto.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class DaysInformation
    {
        #region Declarations

        private DateTime date;
        private ArrayList employeesOnVacations;
        private ArrayList employeesOnAbsences;
        private ArrayList employeesFault;
        private ArrayList coreSchedules;
        private ArrayList employees;

        public List<HolidayDto> HolidaysList { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// All collections, HolidaysList included, stay null here, and the date is left at its
        /// default; only the date constructor creates them.
        /// </summary>
        public DaysInformation()
		{
		}
        public DaysInformation(DateTime date)
        {
            this.date = date;
            // Each collection starts empty rather than null, so callers can add to any of them
            // right after construction.
            HolidaysList = new List<HolidayDto>();
            this.employeesOnVacations = new ArrayList();
            this.employeesOnAbsences = new ArrayList();
            this.employeesFault = new ArrayList();
            this.coreSchedules = new ArrayList();
            this.employees = new ArrayList();
        }
        #endregion

        #region Properties
        public DateTime Date { get => date; set => date = value; }
        public ArrayList EmployeesOnVacations { get => employeesOnVacations; set => employeesOnVacations = value; }
        public ArrayList EmployeesOnAbsences { get => employeesOnAbsences; set => employeesOnAbsences = value; }
        public ArrayList EmployeesFault { get => employeesFault; set => employeesFault = value; }
        public ArrayList CoreSchedules { get => coreSchedules; set => coreSchedules = value; }
        public ArrayList Employees { get => employees; set => employees = value; }
        #endregion
    }
}
