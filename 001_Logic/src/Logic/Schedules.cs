using System;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class Schedules
    {
        public ScheduleDto SchedulesDto { get; set; }

        /// <summary>
        ///     The employee's schedule on the date, with its times and breaks.
        /// </summary>
        public Schedules(Logic logic, string idEmployee, DateTime date)
        {
            SchedulesDto = logic.Core.GetSchedulesDictionary(Guid.Parse(idEmployee), date.Date, date.Date, false)[date.Date];
        }
    }
}
