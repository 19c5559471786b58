using System;
using System.Linq;
using time.track.logic;
using Xunit;

namespace time.track.tests
{
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseGetsTheSchemaAndTheAuxiliaryTables()
        {
            Logic logic = TestDatabase.NewLogic();

            Assert.Contains(logic.AuxiliarTables.Schedules, s => s.IdSchedules == Oids.idSchedules);
            Assert.Contains(logic.AuxiliarTables.Cities, c => c.IdCity == Oids.idCity);
            Assert.Contains(logic.AuxiliarTables.AcademicDegrees, a => a.IdAcademicDegree == Oids.idAcademicDegree);
            Assert.Contains(logic.AuxiliarTables.Devices, d => d.IdDevices == Oids.idDevices);
            Assert.Equal(3, logic.AuxiliarTables.Roles.Count);
            Assert.True(logic.Parameters.ParametersDto.AutomaticApproveSystemFaults);
            Assert.Equal(Parameters.AppLanguage.pt_PT, logic.Parameters.Language);
            Assert.Equal(3, logic.Parameters.AllAuxTab.Roles.Rows.Count);
        }

        [Fact]
        public void AdministratorSignsInAndGetsRoleFunctionsAndHome()
        {
            Logic logic = TestDatabase.NewLogic();

            Assert.Null(logic.Datatabase.GetUserDto(null, "admin", "wrong"));
            var user = logic.Datatabase.GetUserDto(null, "admin", "admin");
            Assert.Equal(Oids.idUsers, user.IdUsers);

            logic.LoadEmployeeDetails("portal", user, null, true);
            logic.LoadDetails(true);

            Assert.Equal(Oids.idRolesAdmin, logic.EmployeeDetails.Role.IdRoles);
            Assert.True(logic.EmployeeDetails.User.AdminApprovalBool);
            Assert.True(logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkills));
            Assert.Equal("../Common/Dashboard.aspx", logic.EmployeeDetails.HomeUrl);
            Assert.Equal("Administrador", logic.EmployeeDetails.HeaderName);
        }

        [Fact]
        public void EmployeeAggregateTakesTheDefaultTypesOfExtraHours()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, "INSERT INTO TypeExtraHours (idTypeExtraHours, code, name) VALUES (@Id, 'HE1', 'Primeira hora')", new { Id = Guid.NewGuid() });
            logic.LoadParameters("");

            var aggregate = logic.GetEmployeeAggregateDto(employee);

            Assert.Equal("Ana", aggregate.Employee.Name);
            Assert.Equal("HE1", aggregate.EmployeeTypeExtraHourList.Single().Code);
            Assert.Equal(employee, aggregate.EmployeeTypeExtraHourList.Single().IdEmployees);
        }
    }
}
