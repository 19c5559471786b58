using System;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class EmployeesWorkResumeInformation
    {
        public EmployeeDto Employee { get; set; }
        public EmployeeParametersDto EmployeeParameters { get; set; }
        public Dictionary<DateTime, ScheduleDto> SchedulesDictionary { get; set; }
        public List<AbsenceWithReasonDto> AbsencesList { get; set; }
        public List<VacationDto> VacationsList { get; set; }
        public List<MovementDto> MovementsList { get; set; }
        public List<WorkResumeDto> WorkResumesList { get; set; }
        public List<EmployeeContingentDto> EmployeeContingentList { get; set; }
    }
}
