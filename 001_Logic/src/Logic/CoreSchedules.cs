/*
 * Carries one dated core schedule: its id, a schedule identifier string, its employees, DataTables
 * for the schedule and its breaks, and a list of operations. Every part is reached through
 * unchecked get/set properties.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.logic
{
	public class CoreSchedules
	{
		#region Declarations
		private int id;
		private DateTime date;
		private string idSchedule;
		ArrayList employees;
		private DataTable schedule;
		private DataTable breaks;
		private ArrayList operations;
		#endregion

		#region Constructor
		/// <summary>
		/// Every reference field, including both tables and both lists, stays null until it is set
		/// through a property.
		/// </summary>
		public CoreSchedules()
		{
		}

		public CoreSchedules(int id, DateTime date, string idSchedule, ArrayList empl)
		{
			this.id = id;
			this.date = date;
			this.idSchedule = idSchedule;
			// Keeps the caller's list reference itself, so later changes to that list show through
			// Employees. Neither constructor sets Operations, so it stays null until assigned.
			this.employees = empl;
			this.schedule = new DataTable();
			this.breaks = new DataTable();
		}
		#endregion

		#region Properties
		public int Id { get => id; set => id = value; }
		public DateTime Date { get => date; set => date = value; }
		public string IdSchedule { get => idSchedule; set => idSchedule = value; }
		public ArrayList Employees { get => employees; set => employees = value; }
		public DataTable Schedule { get => schedule; set => schedule = value; }
		public DataTable Breaks { get => breaks; set => breaks = value; }
		public ArrayList Operations { get => operations; set => operations = value; }

		#endregion
	}
}
