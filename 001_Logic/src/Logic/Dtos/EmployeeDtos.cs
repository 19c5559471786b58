using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    public class EmployeeDto
    {
        public Guid IdEmployees { get; set; }
        public string Name { get; set; }
        public Guid IdDepartment { get; set; }
        public Guid IdCostCenter { get; set; }
        public bool FixedCostCenter { get; set; }
    }

    [Table("Users")]
    public class UserDto
    {
        [Key]
        public Guid IdUsers { get; set; }
        public Guid IdEmployees { get; set; }
        public string Username { get; set; }
        public int AdminApproval { get; set; }
        public bool AdminApprovalBool { get; set; }
        public bool AllReasonsAvailable { get; set; }
    }

    public class EmployeeDetailsDto
    {
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
        public UserDto User { get; set; }
        public RoleDto Role { get; set; }
        public List<FunctionDto> FunctionList { get; set; }
        public List<DepartmentDto> DepartmentList { get; set; }
        public List<ReasonDto> ReasonList { get; set; }
        public string HeaderName { get; set; }
        public string HomeUrl { get; set; }
        public string CompanyCSS { get; set; }
        public DateTime StartDateFilters { get; set; }
        public DateTime EndDateFilters { get; set; }
        public List<object> TreeDepartmentsList { get; set; }
        public List<object> TreeDepartmentsEmployeesList { get; set; }
        public List<object> TreeCostCenterList { get; set; }
        public List<object> TreeCostCenterTasksList { get; set; }
    }

    public class EmployeeAggregateDto
    {
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
        public BindingList<EmployeeContractDto> EmployeeContractList { get; set; }
        public BindingList<EmployeeContingentDto> EmployeeContingentList { get; set; }
        public BindingList<EmployeeTypeExtraHourDto> EmployeeTypeExtraHourList { get; set; }
        public BindingList<EmployeeWorkCityDto> EmployeeWorkCityList { get; set; }
    }

    public class EmployeeContractDto
    {
    }

    public class EmployeeContractAggregateDto
    {
        public EmployeeContractDto EmployeeContract { get; set; }
        public ContractDto Contract { get; set; }
    }

    public class EmployeeContingentDto
    {
        public Guid IdEmployeesContingent { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdContingent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int CalcValues { get; set; }
        public float FixedValue { get; set; }
        public int Period { get; set; }
    }

    [Table("EmployeesContingentValues")]
    public class EmployeeContingentValueDto
    {
        [Key, Column("idEmployeesContingentValues")]
        public Guid IdEmployeeContingentValues { get; set; }
        public Guid IdEmployeesContingent { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdContingent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public float BalanceDays { get; set; }
        public float BalanceHours { get; set; }
    }

    public class EmployeeCostCenterDto
    {
        public Guid IdCostCenter { get; set; }
    }

    public class EmployeeTypeExtraHourDto
    {
        public Guid IdEmployees { get; set; }
        public Guid IdTypeExtraHours { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeWorkCityDto
    {
        public Guid IdEmployees { get; set; }
        public Guid IdCity { get; set; }
    }

    public class EmployeeProfileDto
    {
        public Guid IdEmployee { get; set; }
        public Guid IdProfile { get; set; }
        public DateTime DataInit { get; set; }
        public DateTime DataEnd { get; set; }
    }

    public class EmployeeProfileSchedulesDto
    {
        public Guid IdEmployees { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public Dictionary<DateTime, Guid> Schedule { get; set; } = new Dictionary<DateTime, Guid>();
    }

    [Table("EmployeesAutomaticInsOuts")]
    public class EmployeeAutomaticInOutDto
    {
        [Key]
        public Guid IdEmployeesAutomaticInsOuts { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastRun { get; set; }
        public string DaysToRepeat { get; set; }
        public int AccordingToSchedule { get; set; }
        public bool AddEntryExitMovements { get; set; }
        public bool AddBreakMovements { get; set; }
        public bool OnlyAddIfHaveMovements { get; set; }
        public int RandomTime { get; set; }
        public string Time { get; set; }
        public Guid? MovimentType { get; set; }
    }

    public class EmployeeParametersDto
    {
        public bool HoursPackage { get; set; }
        public bool HoursPackageAutomaticallyApproved { get; set; }
        public bool HoursPackageNegativeValues { get; set; }
        public int HoursPackagePercent { get; set; }
        public string HourPackageDayToUse { get; set; }
        public string HourPackageDayToUseNegative { get; set; }
        public string HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours { get; set; }
        public int HourPackageFirstHourPercentage { get; set; }
        public int HourPackageSecondHourPercentage { get; set; }
        public int HourPackageThirdHourPercentage { get; set; }
        public int HourPackageFirstToExtraHours { get; set; }
        public int HourPackageFirstToPackageHours { get; set; }
        public bool HourPackageFullDayHoliday { get; set; }
        public int HourPackageHolidayFixedValue { get; set; }
        public double HourPackageHolidayMinTimeToUseFixedValue { get; set; }
        public int HourPackageHolidayPercentage { get; set; }
        public int HourPackageSaturdayPercentage { get; set; }
        public int HourPackageSundayPercentage { get; set; }
        public int HourPackageMaxDayMinutes { get; set; }
        public int HourPackageMaxDayMinutesNegative { get; set; }
        public int HourPackageMaxMonthMinutes { get; set; }
        public int HourPackageMaxMonthMinutesNegative { get; set; }
        public bool HourPackageMaxMonthPass { get; set; }
        public bool HourPackageMaxQuarterPass { get; set; }
        public int HourPackageMinDayMinutes { get; set; }
        public bool HourPackageNeedEmployeeJustification { get; set; }
        public bool HourPackageNotCountNightWork { get; set; }
        public int HourPackageNumberOfMinutesToAccumulateForEachExtraHours { get; set; }
        public bool HourPackageOnlyUnroundedTimeOfExtraHoursCounts { get; set; }
        public bool HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork { get; set; }
        public bool HourPackagePermitDiscountFullDayOfAbsence { get; set; }
        public bool HourPackageUseAutomaticallyAbsences { get; set; }
        public bool HourPackageUseAutomaticallyDelays { get; set; }
    }
}
