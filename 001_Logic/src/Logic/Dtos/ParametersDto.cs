namespace time.track.logic.Dtos
{
    public class ParametersDto
    {
        public bool AddFullDayAbsenceOnMaxLate { get; set; }
        public bool AddMonthlyAbsence { get; set; }
        public bool ApprovalExtraHoursRequired { get; set; }
        public bool ApprovalOlderVacationsRequired { get; set; }
        public bool AutomaticApproveSystemFaults { get; set; }
        public bool AutomaticCloseTask { get; set; }
        public bool AutomaticOutOnDayEnd { get; set; }
        public bool AutomaticRecalcData { get; set; }
        public bool AutomaticStartAssiduity { get; set; }
        public bool ExtraHoursDiscountTolerancePeriod { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExit { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExitBreaks { get; set; }
        public bool FaultInCaseOfMissingFixedSchedule { get; set; }
        public bool FullEffectiveHours { get; set; }
        public bool HolidayAsNormalDayIfEmployeeHasSchedule { get; set; }
        public bool HourPackageDifferentValueSunday { get; set; }
        public bool HourPackageFixedValueSunday { get; set; }
        public int HourPackageFixedValueSundayMinutes { get; set; }
        public bool HourPackageFullDaySunday { get; set; }
        public bool HourPackageHalfDaySunday { get; set; }
        public bool HourPackageRoundHigher { get; set; }
        public bool HourPackageRoundLower { get; set; }
        public bool HourPackageRoundUp { get; set; }
        public bool HourPackageRoundValues { get; set; }
        public int HourPackageRoundValuesBlock { get; set; }
        public bool IgnoreSecondsOfMovements { get; set; }
        public string IpServer { get; set; }
        public double MaxAbsencesWorkDays { get; set; }
        public int MaxLateMonth { get; set; }
        public int MinTimeForExtraHours { get; set; }
        public bool NeedApprovedBySuperior { get; set; }
        public bool RemoveToleranceTimeFromExtraHours { get; set; }
        public bool RoundExtraHours { get; set; }
        public bool ShowActiveDirectoryLoginPage { get; set; }
        public double TimeBetweenMovs { get; set; }
        public bool ToleranceCountToEarlyExit { get; set; }
        public bool ToleranceCountToLateEntry { get; set; }
        public bool UseHourPackage { get; set; }
        public double VacationsDays { get; set; }
    }
}
