using System;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        public void ResumeWorkHours(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date)
        {
            throw new NotImplementedException("issue 5");
        }

        public void RecalcMovements(List<MovementDto> movementsList, ScheduleDto schedule, DateTime date, EmployeeParametersDto employeeParameters, List<AbsenceWithReasonDto> employeeAbsences, List<VacationDto> employeeVacations)
        {
            throw new NotImplementedException("issue 5");
        }

        public void AutomaticCloseDaysDto(Guid idEmployees, List<MovementDto> movementsList, ScheduleDto schedule)
        {
            throw new NotImplementedException("issue 5");
        }

        private BreakDto GetCorrectBreak(ScheduleDto schedule, DateTime date)
        {
            throw new NotImplementedException("issue 5");
        }

        private void HandleBreakExit(Guid idEmployee, ScheduleDto schedule, DateTime dateMoviment, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            throw new NotImplementedException("issue 5");
        }

        private TimeSpan CheckIfCanAddAbsence(Guid idEmployee, DateTime startDate, DateTime endDate, Guid idReason, bool isEntry, bool isExit, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            throw new NotImplementedException("issue 5");
        }

        private void addFaultToAbsences(Guid idEmployee, DateTime date, bool fullDay, TimeSpan tsFault, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            throw new NotImplementedException("issue 5");
        }

        public TimeSpan CalculateAbsenceTime(ScheduleDto schedule, DateTime date, DateTime startDate, DateTime endDate, TimeSpan tsBreaks)
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
