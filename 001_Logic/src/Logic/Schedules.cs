using System;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class Schedules
    {
        public ScheduleDto SchedulesDto { get; set; }

        public Schedules(Logic logic, string idEmployee, DateTime date, bool loadBreaks = false, bool loadAbsences = false)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
