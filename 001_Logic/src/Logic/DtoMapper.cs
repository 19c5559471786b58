using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.utils.Dtos.Helpers
{
    public static class DtoMapper
    {
        public static List<EmployeeTypeExtraHourDto> ToEmployeeTypeExtraHourDtoList(List<TypeExtraHourDto> typeExtraHours, Guid idEmployees)
        {
            return typeExtraHours.Select(t => new EmployeeTypeExtraHourDto { IdEmployees = idEmployees, IdTypeExtraHours = t.IdTypeExtraHours, Code = t.Code, Name = t.Name }).ToList();
        }
    }
}
