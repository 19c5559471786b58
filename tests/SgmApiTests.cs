using System;
using System.Data;
using System.Linq;
using time.track.logic;
using Xunit;

namespace time.track.tests
{
    public class SgmApiTests
    {
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        [Fact]
        public void TaskTimesAreExportedAndMarked()
        {
            Logic logic = TestDatabase.NewLogic();
            Guid ana = TestDatabase.AddEmployee(logic, "Ana"), rui = TestDatabase.AddEmployee(logic, "Rui");
            TestDatabase.Execute(logic, @"UPDATE Employees SET number = 101 WHERE idEmployees = @Ana; UPDATE Employees SET number = 102 WHERE idEmployees = @Rui;
                INSERT INTO TaskManagement (idTaskManagement, code, name, idTaskManagementProfile) VALUES (@T1, '1001', 'Bomba', '4a4ba34f-3395-4544-843c-db227dd9c1fb'),
                    (@T2, '1002', 'Caldeira', '4a4ba34f-3395-4544-843c-db227dd9c1fb')", new { Ana = ana, Rui = rui, T1 = Guid.NewGuid(), T2 = Guid.NewGuid() });
            foreach (var (employee, code, start, stop) in new[] { (ana, "1001", 9, 10.5), (rui, "1002", 11, 12) })
            {
                logic.Core.AddMovementDto(Day.AddHours(start), employee, Oids.idMovimentsTypeTaskStart, workCode: code);
                logic.Core.AddMovementDto(Day.AddHours(stop), employee, Oids.idMovimentsTypeTaskStop, workCode: code);
            }
            var api = new SgmApi(logic, "http://127.0.0.1:18090");

            string message;
            using (new OutsideServices.OutsideServices("http://127.0.0.1:18090/", new[] { "1002" }))
                message = api.ExportTasks(api.GetTasksToExport(null, Day, Day.AddDays(1), false, true)).Result;

            Assert.Contains("Resultado da tarefa 1001, funcionário 101, na data 2024-01-10: Tempo registado", message);
            Assert.Contains("Resultado da tarefa 1002, funcionário 102, na data 2024-01-10: A ordem de trabalho 1002 está fechada", message);
            Assert.Equal(new[] { true, true, false, false }, logic.Datatabase.GetMovementListDto(new() { ana, rui }, Day, Day.AddDays(1), false).Select(m => m.SentToEticadata));
            Assert.Equal(1, logic.DbMethods.getAllTaskManagement("", false, "", false, false, false).AsEnumerable().Count(t => (bool)t["closedOnSgm"]));
            Assert.Equal(0, api.GetTasksToExport(null, Day, Day.AddDays(1), false, true).Rows.Count);
        }

        [Fact]
        public void UnreachableServerGivesTheErrorMessage()
        {
            Logic logic = TestDatabase.NewLogic();
            var api = new SgmApi(logic, "http://127.0.0.1:1");
            DataTable tasks = api.GetTasksToExport(null, Day, Day.AddDays(1), false, false);
            tasks.Rows.Add("1", "", "", "", "1001", "Bomba", "2024-01-10", 1.5m, "101", "Ana");

            Assert.Equal("Erro ao enviar tarefa para a API!", api.ExportTasks(tasks).Result);
        }
    }
}
