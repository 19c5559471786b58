using System;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.utils.Dtos.Helpers
{
    public static class DtoMapper
    {
        public static List<EmployeeTypeExtraHourDto> ToEmployeeTypeExtraHourDtoList(List<TypeExtraHourDto> typeExtraHours, Guid idEmployees)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
