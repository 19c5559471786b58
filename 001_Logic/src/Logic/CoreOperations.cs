/*
 * Holds one timed operation linked to a core schedule by its id, along with an alarm flag and an
 * untyped list of employees. All state is read and replaced through plain get/set properties,
 * which do no checks.
 */
using System;
using System.Collections;

namespace time.track.logic
{
	public class CoreOperations
	{
		#region Declarations

		private DateTime operationTime;
		private int operationType;
		private int idCoreSchedule;
		private bool alarm;
		private ArrayList employees;

		#endregion

		#region Constructor

		public CoreOperations(DateTime oTime, int oType, int idCoreSchedule)
		{
			this.operationTime = oTime;
			this.operationType = oType;
			this.idCoreSchedule = idCoreSchedule;
			// Each new instance starts with the alarm off and an empty employee list, so Employees
			// is non-null until a caller assigns null to it.
			this.alarm = false;
			this.employees = new ArrayList();
		}

		#endregion

		#region Properties

		public DateTime OperationTime { get => operationTime; set => operationTime = value; }
		public int OperationType { get => operationType; set => operationType = value; }
		public int IdCoreSchedule { get => idCoreSchedule; set => idCoreSchedule = value; }
		public bool Alarm { get => alarm; set => alarm = value; }
		public ArrayList Employees { get => employees; set => employees = value; }
		#endregion

	}
}
