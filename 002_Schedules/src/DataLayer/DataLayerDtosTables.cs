using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        #region Auxiliary tables

        public List<AcademicDegreeDto> GetAllAcademicDegreeDto()
        {
            return GenericRepository.QueryCustom<AcademicDegreeDto>("SELECT * FROM AcademicDegree WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<AptitudeExamDto> GetAllAptitudeExamDto()
        {
            return GenericRepository.QueryCustom<AptitudeExamDto>("SELECT * FROM AptitudeExam WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<BreakDto> GetAllBreakDto()
        {
            return GenericRepository.QueryCustom<BreakDto>("SELECT * FROM Breaks WHERE deletedAt IS NULL ORDER BY exitHour").ToList();
        }

        public List<BreakTypeDto> GetAllBreakTypeDto()
        {
            return GenericRepository.QueryCustom<BreakTypeDto>("SELECT * FROM BreakType WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<CareerFunctionDto> GetAllCareerFunctionDto()
        {
            return GenericRepository.QueryCustom<CareerFunctionDto>("SELECT * FROM CareerFunction WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<CityDto> GetAllCityDto()
        {
            return GenericRepository.QueryCustom<CityDto>("SELECT * FROM City WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ContingentDto> GetAllContingentDto()
        {
            return GenericRepository.QueryCustom<ContingentDto>("SELECT * FROM Contingent WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ContractDto> GetAllContractDto()
        {
            return GenericRepository.QueryCustom<ContractDto>("SELECT * FROM Contracts WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<CostCenterDto> GetAllCostCenterDto()
        {
            return GenericRepository.QueryCustom<CostCenterDto>("SELECT * FROM CostCenter WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<CountryDto> GetAllCountryDto()
        {
            return GenericRepository.QueryCustom<CountryDto>("SELECT * FROM Country WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<DepartmentDto> GetAllDepartmentDto()
        {
            return GenericRepository.QueryCustom<DepartmentDto>("SELECT * FROM Department WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<DeviceDto> GetAllDeviceDto()
        {
            return GenericRepository.QueryCustom<DeviceDto>("SELECT * FROM Devices WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<EmployeeDto> GetAllEmployeeDto()
        {
            return GenericRepository.QueryCustom<EmployeeDto>("SELECT * FROM Employees WHERE deletedAt IS NULL ORDER BY number").ToList();
        }

        public List<EmployeeWorkCityDto> GetAllEmployeeWorkCityDto()
        {
            return GenericRepository.QueryCustom<EmployeeWorkCityDto>("SELECT * FROM EmployeeWorkCity WHERE deletedAt IS NULL ORDER BY idEmployees").ToList();
        }

        public List<FunctionDto> GetAllFunctionDto()
        {
            return GenericRepository.QueryCustom<FunctionDto>("SELECT * FROM Functions WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<HolidayDto> GetAllHolidayDto()
        {
            return GenericRepository.QueryCustom<HolidayDto>("SELECT * FROM Holidays WHERE deletedAt IS NULL ORDER BY month, day").ToList();
        }

        public List<MovimentReasonDto> GetAllMovimentReasonDto()
        {
            return GenericRepository.QueryCustom<MovimentReasonDto>("SELECT * FROM MovimentReason WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<MovimentTypeDto> GetAllMovimentTypeDto()
        {
            return GenericRepository.QueryCustom<MovimentTypeDto>("SELECT * FROM MovimentType WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<NationalityDto> GetAllNationalityDto()
        {
            return GenericRepository.QueryCustom<NationalityDto>("SELECT * FROM Nationality WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<OperationalRequirementDto> GetAllOperationalRequirementDto()
        {
            return GenericRepository.QueryCustom<OperationalRequirementDto>("SELECT * FROM OperationalRequirements WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ParameterDto> GetAllParameterDto()
        {
            return GenericRepository.QueryCustom<ParameterDto>("SELECT * FROM Parameters WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ProfileDto> GetAllProfileDto()
        {
            return GenericRepository.QueryCustom<ProfileDto>("SELECT * FROM Profile WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ReasonDto> GetAllReasonDto()
        {
            return GenericRepository.QueryCustom<ReasonDto>("SELECT * FROM Reasons WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<RoleDto> GetAllRoleDto()
        {
            return GenericRepository.QueryCustom<RoleDto>("SELECT * FROM Roles WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<ScheduleDto> GetAllScheduleDto()
        {
            return GenericRepository.QueryCustom<ScheduleDto>("SELECT * FROM Schedules WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<SkillDto> GetAllSkillDto()
        {
            return GenericRepository.QueryCustom<SkillDto>("SELECT * FROM Skills WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<TaskManagementProfileDto> GetAllTaskManagementProfileDto()
        {
            return GenericRepository.QueryCustom<TaskManagementProfileDto>("SELECT * FROM TaskManagementProfile WHERE deletedAt IS NULL ORDER BY name").ToList();
        }

        public List<TypeExtraHourDto> GetAllTypeExtraHourDto()
        {
            return GenericRepository.QueryCustom<TypeExtraHourDto>("SELECT * FROM TypeExtraHours WHERE deletedAt IS NULL ORDER BY code").ToList();
        }

        public void AddSkillDto(SkillDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateSkillDto(SkillDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteSkillDto(Guid id)
        {
            GenericRepository.Delete<SkillDto>(id);
        }

        public void AddAcademicDegreeDto(AcademicDegreeDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateAcademicDegreeDto(AcademicDegreeDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteAcademicDegreeDto(Guid id)
        {
            GenericRepository.Delete<AcademicDegreeDto>(id);
        }

        public void AddCareerFunctionDto(CareerFunctionDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateCareerFunctionDto(CareerFunctionDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteCareerFunctionDto(Guid id)
        {
            GenericRepository.Delete<CareerFunctionDto>(id);
        }

        public void AddOperationalRequirementDto(OperationalRequirementDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateOperationalRequirementDto(OperationalRequirementDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteOperationalRequirementDto(Guid id)
        {
            GenericRepository.Delete<OperationalRequirementDto>(id);
        }

        public void AddCityDto(CityDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateCityDto(CityDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteCityDto(Guid id)
        {
            GenericRepository.Delete<CityDto>(id);
        }

        public void AddContingentDto(ContingentDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateContingentDto(ContingentDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteContingentDto(Guid id)
        {
            GenericRepository.Delete<ContingentDto>(id);
        }

        public void AddContractDto(ContractDto entity)
        {
            GenericRepository.Add(entity);
        }

        public void UpdateContractDto(ContractDto entity)
        {
            GenericRepository.Update(entity);
        }

        public void DeleteContractDto(Guid id)
        {
            GenericRepository.Delete<ContractDto>(id);
        }

        #endregion

        #region Employees

        public List<EmployeeWorkCityDto> GetEmployeeWorkCityListDto(List<Guid> idEmployeesList)
        {
            string sql = $@"
                SELECT ewc.*
                FROM EmployeeWorkCity ewc
                WHERE ewc.deletedAt IS NULL AND ewc.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})";
            
            return GenericRepository.QueryCustom<EmployeeWorkCityDto>(sql).ToList();
        }

        public void AddEmployeeContingentValueDto(EmployeeContingentValueDto employeeContingentValue)
        {
            GenericRepository.Add(employeeContingentValue);
        }

        public void UpdateEmployeeContingentValueDto(EmployeeContingentValueDto employeeContingentValue)
        {
            GenericRepository.Update(employeeContingentValue);
        }

        public void DeleteEmployeeContingentValueDto(Guid idEmployeeContingentValues)
        {
            GenericRepository.Delete<EmployeeContingentValueDto>(idEmployeeContingentValues);
        }

        public void UpdateEmployeeAutomaticInOutDto(EmployeeAutomaticInOutDto employeeAutomaticInOut)
        {
            GenericRepository.Update(employeeAutomaticInOut);
        }

        #endregion

        #region Movements, absences and work resumes

        public bool AddMovementDto(MovementDto movement)
        {
            if (movement.DateAdd == DateTime.MinValue)
                movement.DateAdd = DateTime.Now;
            return GenericRepository.Add(movement);
        }

        public bool AddAbsenceDto(AbsenceDto absence)
        {
            return GenericRepository.Add(absence);
        }

        public AbsenceDto GetAbsenceDto(Guid idAbsences)
        {
            return GenericRepository.Get<AbsenceDto>(idAbsences);
        }

        public bool UpdateAbsenceDto(AbsenceDto absence)
        {
            return GenericRepository.Update(absence);
        }

        public void AddAbsencesJustificationDto(AbsencesJustificationDto absencesJustification)
        {
            GenericRepository.Add(absencesJustification);
        }

        public bool AddWorkResumeDto(WorkResumeDto workResume)
        {
            return GenericRepository.Add(workResume);
        }

        public void UpdateWorkResumeDto(WorkResumeDto workResume)
        {
            GenericRepository.Update(workResume);
        }

        public void UpdateTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto taskManagementEmployeeOrMachineMovement)
        {
            GenericRepository.Update(taskManagementEmployeeOrMachineMovement);
        }

        #endregion
    }
}
