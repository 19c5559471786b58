using System.Data;
using System.Linq;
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

        /// <summary>
        ///     The employee's own parameters (the hours package), from the employee's row.
        /// </summary>
        public void GetEmployeeParameters(EmployeeDto employee)
        {
            EmployeeParametersDto = _logic.Datatabase.GenericRepository.QueryCustom<EmployeeParametersDto>("SELECT * FROM Employees WHERE idEmployees = @Id", new { Id = employee.IdEmployees }).FirstOrDefault();
        }

        /// <summary>
        ///     The same from a row already read (getEmployee), read again when reload or when none is given.
        /// </summary>
        public void GetEmployeeParameters(DataTable dtEmployee, string idEmployee, bool reload, bool throwOnError)
        {
            if (reload || dtEmployee == null)
                dtEmployee = _logic.DbMethods.getEmployee(idEmployee, false);
            EmployeeParametersDto = SharedUtils.MapDataTableToList<EmployeeParametersDto>(dtEmployee, throwOnError).FirstOrDefault();
        }
    }
}
