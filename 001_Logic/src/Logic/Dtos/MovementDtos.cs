using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    [Table("Moviments")]
    public class MovementDto
    {
        [Key]
        public Guid IdMoviments { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateAdd { get; set; }
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public Guid? MovimentType { get; set; }
        public Guid? Device { get; set; }
        public string Photo { get; set; }
        public bool Ignored { get; set; }
        public bool ManualyClassified { get; set; }
        public string Justification { get; set; }
        public Guid? IdUser { get; set; }
        public string WorkCode { get; set; }
        public int AprovmentLevel { get; set; }
        public Guid? IdUserJust { get; set; }
        public string JustificationObs { get; set; }
        public int InsertType { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int AutomaticInOut { get; set; }
        public bool Approved { get; set; }
        public string InfoString { get; set; }
        public Guid? IdDoor { get; set; }
        public Guid? IdMovimentsDirection { get; set; }
        public int DoorID { get; set; }
        public bool IsTimeMoviment { get; set; }
        public bool IsAccessMoviment { get; set; }
        public bool ApprovedBySuperior { get; set; }
        public int EventType { get; set; }
        public string DescriptionA { get; set; }
        public string DescriptionB { get; set; }
        public string DescriptionC { get; set; }
        public string DescriptionD { get; set; }
        public string DescriptionE { get; set; }
        public bool IgnoreToBreakTime { get; set; }
        public string StreetName { get; set; }
        public bool SentToEticadata { get; set; }
        public Guid? IdZones { get; set; }
        public bool DriveMovement { get; set; }
        public bool Exported { get; set; }
        public Guid idTaskManagement { get; set; }
    }

    public class MovementAggregateDto
    {
        public EmployeeDto Employee { get; set; }
        public MovementDto Movement { get; set; }
        public DeviceDto Device { get; set; }
    }

    [Table("Absences")]
    public class AbsenceDto
    {
        [Key]
        public Guid IdAbsences { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime DateOfProccess { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid Reason { get; set; }
        public string Comments { get; set; }
        public bool Approved { get; set; }
        public bool ApprovedBySuperior { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public bool SetBySoftware { get; set; }
        public string Justify { get; set; }
    }

    public class AbsenceWithReasonDto
    {
        public AbsenceDto Absence { get; set; }
        public ReasonDto Reason { get; set; }
    }

    [Table("AbsencesJustification")]
    public class AbsencesJustificationDto
    {
        [Key]
        public Guid IdAbsencesJustification { get; set; }
        public Guid IdAbsences { get; set; }
        public Guid IdEmployees { get; set; }
        public string JustificationName { get; set; }
        public byte[] JustificationBytes { get; set; }
    }

    public class VacationDto
    {
        public Guid IdEmployees { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class VacationResumeDto
    {
    }

    public class HourPackageResumeDto
    {
    }

    public class TaskManagementDto
    {
        public Guid? IdTaskManagement { get; set; }
    }

    [Table("TaskManagementEmployeesOrMachinesMovements")]
    public class TaskManagementEmployeeOrMachineMovementDto
    {
        [Key]
        public Guid IdTaskManagementEmployeesOrMachinesMovements { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdEmployeesThatFinished { get; set; }
        public DateTime EndDate { get; set; }
        public bool Done { get; set; }
        public bool OnBreak { get; set; }
    }
}
