using System;
using System.Data;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class EmployeeParameters
    {
        private readonly Logic _logic;

        public EmployeeParametersDto EmployeeParametersDto { get; set; }

        public EmployeeParameters(Logic logic)
        {
            _logic = logic;
        }

        public void GetEmployeeParameters(EmployeeDto employee)
        {
            throw new NotImplementedException("issue 5");
        }

        public void GetEmployeeParameters(DataTable dtEmployee, string idEmployee, bool p2, bool p3)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
