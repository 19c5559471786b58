using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    [Table("AcademicDegree")]
    public class AcademicDegreeDto
    {
        [Key]
        public Guid IdAcademicDegree { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class AptitudeExamDto
    {
    }

    public class BreakTypeDto
    {
    }

    [Table("CareerFunction")]
    public class CareerFunctionDto
    {
        [Key]
        public Guid IdCareerFunction { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    [Table("City")]
    public class CityDto
    {
        [Key]
        public Guid IdCity { get; set; }
        public string Name { get; set; }
    }

    [Table("Contingent")]
    public class ContingentDto
    {
        [Key]
        public Guid IdContingent { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public double FixedValue { get; set; }
        public int CalcValues { get; set; }
        public int DaysOrHours { get; set; }
        public int Period { get; set; }
    }

    public class ContingentCalcValuesDto
    {
        public int CalcValues { get; set; }
        public string Name { get; set; }

        public static List<ContingentCalcValuesDto> GetData()
        {
            return new List<ContingentCalcValuesDto>
            {
                new ContingentCalcValuesDto { CalcValues = 1, Name = "Fixo" },
                new ContingentCalcValuesDto { CalcValues = 2, Name = "Horas a mais (Dom)" },
                new ContingentCalcValuesDto { CalcValues = 3, Name = "Horas a mais (2ª a 6ª ou Feriados)" },
                new ContingentCalcValuesDto { CalcValues = 4, Name = "Horas a mais (Dia Útil)" },
                new ContingentCalcValuesDto { CalcValues = 5, Name = "Horas a mais (Mês anterior)" },
                new ContingentCalcValuesDto { CalcValues = 6, Name = "Fixo (até 90 dias)" }
            };
        }
    }

    public class ContingentPeriodDto
    {
        public int Period { get; set; }
        public string Name { get; set; }

        public static List<ContingentPeriodDto> GetData()
        {
            return new List<ContingentPeriodDto>
            {
                new ContingentPeriodDto { Period = 1, Name = "Mensalmente" },
                new ContingentPeriodDto { Period = 2, Name = "Bimensalmente" },
                new ContingentPeriodDto { Period = 3, Name = "Trimensalmente" },
                new ContingentPeriodDto { Period = 4, Name = "Semestral" },
                new ContingentPeriodDto { Period = 5, Name = "Anual" },
                new ContingentPeriodDto { Period = 6, Name = "Sem validade" },
                new ContingentPeriodDto { Period = 7, Name = "Personalizado" }
            };
        }
    }

    public class ContingentDaysOrHoursDto
    {
        public int DaysOrHours { get; set; }
        public string Name { get; set; }

        public static List<ContingentDaysOrHoursDto> GetData()
        {
            return new List<ContingentDaysOrHoursDto>
            {
                new ContingentDaysOrHoursDto { DaysOrHours = 1, Name = "Dias" },
                new ContingentDaysOrHoursDto { DaysOrHours = 2, Name = "Horas" }
            };
        }
    }

    [Table("Contracts")]
    public class ContractDto
    {
        [Key]
        public Guid IdContract { get; set; }
        public string Name { get; set; }
    }

    public class CostCenterDto
    {
        public Guid IdCostCenter { get; set; }
        public string Name { get; set; }
    }

    public class CountryDto
    {
    }

    public class DepartmentDto
    {
    }

    public class DeviceDto
    {
        public Guid? IdDevices { get; set; }
        public bool IsTimeDevice { get; set; }
        public Guid IdCostCenterAffectation { get; set; }
    }

    public class FunctionDto
    {
        public Guid IdFunctions { get; set; }
    }

    public class HolidayDto
    {
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public bool Fixed { get; set; }
        public Guid? IdCity { get; set; }
    }

    public class MovimentReasonDto
    {
    }

    public class MovimentTypeDto
    {
    }

    public class NationalityDto
    {
    }

    [Table("OperationalRequirements")]
    public class OperationalRequirementDto
    {
        [Key]
        public Guid IdOperationalRequirements { get; set; }
        public string Name { get; set; }
    }

    public class ParameterDto
    {
        public Guid IdParameters { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ProfileDto
    {
    }

    public class ReasonDto
    {
        public Guid IdReasons { get; set; }
        public bool CountToEffectiveHours { get; set; }
        public int NeedContingent { get; set; }
    }

    public class ReasonContingentDto
    {
        public Guid IdReasons { get; set; }
    }

    public class RoleDto
    {
        public Guid IdRoles { get; set; }
        public bool IsAdmin { get; set; }
        public int OnlyIsData { get; set; }
        public bool OnlyIsDataBool { get; set; }
    }

    [Table("Skills")]
    public class SkillDto
    {
        [Key]
        public Guid IdSkill { get; set; }
        public string Name { get; set; }
    }

    public class TaskManagementProfileDto
    {
    }

    public class TypeExtraHourDto
    {
        public Guid IdTypeExtraHours { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class TypeExtraHourByCountryDto
    {
    }

    public class AuditLogDto
    {
        public DateTime ActionDate { get; set; }
        public string Action { get; set; }
        public string TableName { get; set; }
        public string RecordId { get; set; }
        public Guid IdEmployees { get; set; }
    }
}
