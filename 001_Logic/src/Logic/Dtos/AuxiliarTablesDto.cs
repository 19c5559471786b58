using System.Collections.Generic;

namespace time.track.logic.Dtos
{
    public class AuxiliarTablesDto
    {
        public List<AcademicDegreeDto> AcademicDegrees { get; set; }
        public List<AptitudeExamDto> AptitudeExams { get; set; }
        public List<BreakDto> Breaks { get; set; }
        public List<BreakTypeDto> BreakTypes { get; set; }
        public List<CareerFunctionDto> CareerFunctions { get; set; }
        public List<CityDto> Cities { get; set; }
        public List<ContingentDto> Contingents { get; set; }
        public List<ContractDto> Contracts { get; set; }
        public List<CostCenterDto> CostCenters { get; set; }
        public List<CountryDto> Countries { get; set; }
        public List<DepartmentDto> Departments { get; set; }
        public List<DeviceDto> Devices { get; set; }
        public List<EmployeeDto> Employees { get; set; }
        public List<EmployeeWorkCityDto> EmployeeWorkCities { get; set; }
        public List<FunctionDto> Functions { get; set; }
        public List<HolidayDto> Holidays { get; set; }
        public List<MovimentReasonDto> MovimentReasons { get; set; }
        public List<MovimentTypeDto> MovimentTypes { get; set; }
        public List<NationalityDto> Nationalities { get; set; }
        public List<OperationalRequirementDto> OperationalRequirements { get; set; }
        public List<ProfileDto> Profiles { get; set; }
        public List<ReasonDto> Reasons { get; set; }
        public List<RoleDto> Roles { get; set; }
        public List<ScheduleDto> Schedules { get; set; }
        public List<SkillDto> Skills { get; set; }
        public List<TaskManagementProfileDto> TaskManagementProfiles { get; set; }
        public List<TypeExtraHourDto> TypeExtraHours { get; set; }
    }
}
