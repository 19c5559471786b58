using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    public class ScheduleDto
    {
        public Guid IdSchedules { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime Date { get; set; }
        public bool EmployeeHasSchedule { get; set; }
        public bool IsEmpty { get; set; }
        public bool ChangedSchedule { get; set; }
        public bool SchoolSchedule { get; set; }
        public bool Isento { get; set; }
        public bool MonthIsento { get; set; }
        public bool WeekSchedule { get; set; }
        public bool StartPreviousDay { get; set; }
        public DateTime HourToChangeDay { get; set; }
        public DateTime StartOfDay { get; set; }
        public DateTime EndOfDay { get; set; }
        public DateTime EntryHour { get; set; }
        public DateTime StartEntryHour { get; set; }
        public DateTime StopEntryHour { get; set; }
        public DateTime ExitHour { get; set; }
        public DateTime StartExitHour { get; set; }
        public DateTime StopExitHour { get; set; }
        public DateTime EntryHourDate { get; set; }
        public DateTime StartEntryHourDate { get; set; }
        public DateTime StopEntryHourDate { get; set; }
        public DateTime ExitHourDate { get; set; }
        public DateTime StartExitHourDate { get; set; }
        public DateTime StopExitHourDate { get; set; }
        public bool Fixed1 { get; set; }
        public bool Fixed2 { get; set; }
        public DateTime FixedStart1 { get; set; }
        public DateTime FixedStop1 { get; set; }
        public DateTime FixedStart2 { get; set; }
        public DateTime FixedStop2 { get; set; }
        public DateTime FixedStart1Date { get; set; }
        public DateTime FixedStop1Date { get; set; }
        public DateTime FixedStart2Date { get; set; }
        public DateTime FixedStop2Date { get; set; }
        public DateTime MinWorkHours { get; set; }
        public TimeSpan TsExpectedWorkHours { get; set; }
        public DateTime IsentoBreakTime { get; set; }
        public TimeSpan TsIsentoBreakTime { get; set; }
        public DateTime NotDiscountBreakIfWorkLessThan { get; set; }
        public int NotDiscountBreakIfWorkLessThanMinutes { get; set; }
        public List<BreakDto> BreaksList { get; set; }
    }

    public class BreakDto
    {
        public Guid IdSchedules { get; set; }
        public bool ProccessTimeAndMovs { get; set; }
        public DateTime EntryHour { get; set; }
        public DateTime StartEntryHour { get; set; }
        public DateTime StopEntryHour { get; set; }
        public DateTime ExitHour { get; set; }
        public DateTime StartExitHour { get; set; }
        public DateTime StopExitHour { get; set; }
        public DateTime Duration { get; set; }
        public DateTime EntryHourDate { get; set; }
        public DateTime StartEntryHourDate { get; set; }
        public DateTime StopEntryHourDate { get; set; }
        public DateTime ExitHourDate { get; set; }
        public DateTime StartExitHourDate { get; set; }
        public DateTime StopExitHourDate { get; set; }
        public TimeSpan TsDuration { get; set; }
        public TimeSpan TsInterval { get; set; }
    }

    public class ScheduleChangeDto
    {
        public Guid IdEmployee { get; set; }
        public DateTime Date { get; set; }
        public Guid IdScheduleAfter { get; set; }
    }

    public class ScaleDto
    {
        public Guid IdEmployees { get; set; }
        public DateTime Date { get; set; }
        public Guid IdSchedules { get; set; }
    }

    [Table("WorkResume")]
    public class WorkResumeDto
    {
        [Key]
        public Guid IdWorkResume { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime Date { get; set; }
        public bool IsNew { get; set; }
        public bool IsHoliday { get; set; }
        public bool IsOnVacancies { get; set; }
        public bool Late { get; set; }
        public bool RemoveBreakHour { get; set; }
        public bool ExtraHoursAproved { get; set; }
        public string ExtraHoursToDisplay { get; set; }

        #region Times, stored as times of day (DATETIME columns from 1900-01-01)

        private static readonly DateTime Zero = new DateTime(1900, 1, 1);

        public TimeSpan EfectiveWorkHoursTimeSpan { get; set; }
        public TimeSpan FullEfectiveWorkHoursTimeSpan { get; set; }
        public TimeSpan MinWorkHoursTimeSpan { get; set; }
        public TimeSpan ExtraHoursTimeSpan { get; set; }
        public TimeSpan ExtraNightTimeSpan { get; set; }
        public TimeSpan LateTimeTimeSpan { get; set; }

        public DateTime EfectiveWorkHours { get => Zero + EfectiveWorkHoursTimeSpan; set => EfectiveWorkHoursTimeSpan = value - Zero; }
        public DateTime FullEfectiveWorkHours { get => Zero + FullEfectiveWorkHoursTimeSpan; set => FullEfectiveWorkHoursTimeSpan = value - Zero; }
        public DateTime MinWorkHours { get => Zero + MinWorkHoursTimeSpan; set => MinWorkHoursTimeSpan = value - Zero; }
        public DateTime ExtraHours { get => Zero + ExtraHoursTimeSpan; set => ExtraHoursTimeSpan = value - Zero; }
        public DateTime ExtraNight { get => Zero + ExtraNightTimeSpan; set => ExtraNightTimeSpan = value - Zero; }
        public DateTime LateTime { get => Zero + LateTimeTimeSpan; set => LateTimeTimeSpan = value - Zero; }

        #endregion
    }
}
