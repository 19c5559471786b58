using System;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        #region Auxiliary tables

        public List<AcademicDegreeDto> GetAllAcademicDegreeDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<AptitudeExamDto> GetAllAptitudeExamDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<BreakDto> GetAllBreakDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<BreakTypeDto> GetAllBreakTypeDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<CareerFunctionDto> GetAllCareerFunctionDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<CityDto> GetAllCityDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ContingentDto> GetAllContingentDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ContractDto> GetAllContractDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<CostCenterDto> GetAllCostCenterDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<CountryDto> GetAllCountryDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<DepartmentDto> GetAllDepartmentDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<DeviceDto> GetAllDeviceDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<EmployeeDto> GetAllEmployeeDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<EmployeeWorkCityDto> GetAllEmployeeWorkCityDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<FunctionDto> GetAllFunctionDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<HolidayDto> GetAllHolidayDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<MovimentReasonDto> GetAllMovimentReasonDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<MovimentTypeDto> GetAllMovimentTypeDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<NationalityDto> GetAllNationalityDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<OperationalRequirementDto> GetAllOperationalRequirementDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ParameterDto> GetAllParameterDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ProfileDto> GetAllProfileDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ReasonDto> GetAllReasonDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<RoleDto> GetAllRoleDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<ScheduleDto> GetAllScheduleDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<SkillDto> GetAllSkillDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<TaskManagementProfileDto> GetAllTaskManagementProfileDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public List<TypeExtraHourDto> GetAllTypeExtraHourDto()
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddSkillDto(SkillDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateSkillDto(SkillDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteSkillDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddAcademicDegreeDto(AcademicDegreeDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateAcademicDegreeDto(AcademicDegreeDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteAcademicDegreeDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddCareerFunctionDto(CareerFunctionDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateCareerFunctionDto(CareerFunctionDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteCareerFunctionDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddOperationalRequirementDto(OperationalRequirementDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateOperationalRequirementDto(OperationalRequirementDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteOperationalRequirementDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddCityDto(CityDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateCityDto(CityDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteCityDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddContingentDto(ContingentDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateContingentDto(ContingentDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteContingentDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddContractDto(ContractDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateContractDto(ContractDto entity)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteContractDto(Guid id)
        {
            throw new NotImplementedException("issue 3");
        }

        #endregion

        #region Employees

        public List<EmployeeWorkCityDto> GetEmployeeWorkCityListDto(List<Guid> idEmployeesList)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddEmployeeContingentValueDto(EmployeeContingentValueDto employeeContingentValue)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateEmployeeContingentValueDto(EmployeeContingentValueDto employeeContingentValue)
        {
            throw new NotImplementedException("issue 3");
        }

        public void DeleteEmployeeContingentValueDto(Guid idEmployeeContingentValues)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateEmployeeAutomaticInOutDto(EmployeeAutomaticInOutDto employeeAutomaticInOut)
        {
            throw new NotImplementedException("issue 3");
        }

        #endregion

        #region Movements, absences and work resumes

        public bool AddMovementDto(MovementDto movement)
        {
            throw new NotImplementedException("issue 3");
        }

        public bool AddAbsenceDto(AbsenceDto absence)
        {
            throw new NotImplementedException("issue 3");
        }

        public AbsenceDto GetAbsenceDto(Guid idAbsences)
        {
            throw new NotImplementedException("issue 3");
        }

        public bool UpdateAbsenceDto(AbsenceDto absence)
        {
            throw new NotImplementedException("issue 3");
        }

        public void AddAbsencesJustificationDto(AbsencesJustificationDto absencesJustification)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateWorkResumeDto(WorkResumeDto workResume)
        {
            throw new NotImplementedException("issue 3");
        }

        public void UpdateTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto taskManagementEmployeeOrMachineMovement)
        {
            throw new NotImplementedException("issue 3");
        }

        #endregion
    }
}
