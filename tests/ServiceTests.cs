using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using ClosedXML.Excel;
using Dapper;
using DeviceConnections;
using log4net.Appender;
using log4net.Config;
using time.track.logic;
using Xunit;

namespace time.track.tests
{
    public class ServiceTests
    {
        private const string Folder = "/tmp/timetrack-tests";
        private readonly Logic logic = TestDatabase.NewLogic();
        private readonly timetrackService service;

        public ServiceTests()
        {
            service = new timetrackService { Logic = logic };
            foreach (string folder in new[] { "sap", "rensanex", "mail" })
            {
                if (Directory.Exists(Path.Combine(Folder, folder)))
                    Directory.Delete(Path.Combine(Folder, folder), true);
                Directory.CreateDirectory(Path.Combine(Folder, folder));
            }
        }

        private T Scalar<T>(string sql, object param = null)
        {
            using (DbConnection connection = DataLayer.DataLayer.OpenConnection(logic.DbMethods.ConnectionString))
            {
                return connection.ExecuteScalar<T>(sql, param);
            }
        }

        private static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
        }

        private Guid AddDevice(string type, string ipAddress = "")
        {
            Guid id = Guid.NewGuid();
            TestDatabase.Execute(logic, "INSERT INTO Devices (idDevices, name, type, ipAddress) VALUES (@Id, @Type, @Type, @Ip)", new { Id = id, Type = type, Ip = ipAddress });
            return id;
        }

        [Fact]
        public void CyclePlaysTheAlarmOnItsDeviceRunsTheDueServiceAndEndsTheWorker()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            while (DateTime.Now.Second > 50)
                Thread.Sleep(1000);
            Guid kmtronic = AddDevice("5d317201-bb42-4227-a37d-781d55cb125f"), zk = AddDevice("2c15c7ac-8fbc-4f47-8f47-c18269bfcf03");
            Guid due = Guid.NewGuid(), fresh = Guid.NewGuid();
            TestDatabase.Execute(logic, @"INSERT INTO Alarms (idAlarms, name, repeat, daysToRepeat, time, relay, devicesIds) VALUES (@A, 'Sirene', 1, '1234567', @Time, 1, @Device);
                INSERT INTO CloudServices (idCloudService, name, task, date, time, repeat, daysToRepeat, nextRun) VALUES (@Due, 'Recalcular', 'RecalcData', '2024-01-01 00:00:00', '03:00', 1, '1234567', '2024-01-01 03:00:00'),
                    (@Fresh, 'Recalcular mais tarde', 'RecalcData', '2024-01-01 00:00:00', '03:00', 1, '1234567', NULL)",
                new { A = Guid.NewGuid(), Time = DateTime.Now.ToString("HH:mm"), Device = kmtronic.ToString().ToUpper(), Due = due, Fresh = fresh });

            using (new OutsideServices.OutsideServices("http://127.0.0.1:18091/", new string[0]))
            {
                service.ProcessService();
                Until(() => log.GetEvents().Any(e => e.RenderedMessage.Contains("End running thread")));
            }

            var devices = logic.Parameters.AllDevices.Cast<DeviceConnection>().ToDictionary(d => Guid.Parse(d.IdDevice));
            Assert.Equal(new[] { "connect", "unlock relay 1 for 10 s" }, devices[kmtronic].Requests);
            Assert.Empty(devices[zk].Requests);
            DateTime next = DateTime.Today.AddHours(3) > DateTime.Now ? DateTime.Today.AddHours(3) : DateTime.Today.AddDays(1).AddHours(3);
            Until(() => Scalar<DateTime?>("SELECT lastRun FROM CloudServices WHERE idCloudService = @Id", new { Id = due }) != null && Scalar<DateTime>("SELECT nextRun FROM CloudServices WHERE idCloudService = @Id", new { Id = due }) == next);
            Assert.Equal(new[] { next, next }, new[] { due, fresh }.Select(id => Scalar<DateTime>("SELECT nextRun FROM CloudServices WHERE idCloudService = @Id", new { Id = id })));
            Assert.Contains(log.GetEvents(), e => e.RenderedMessage.Contains("End running thread"));
            Assert.DoesNotContain(log.GetEvents(), e => e.Level >= log4net.Core.Level.Error);
        }

        [Fact]
        public void SmsGatewayDownIsLoggedAndTheCycleGoesOn()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, @"UPDATE Employees SET number = 7, deletedAt = '2024-01-10 00:00:00' WHERE idEmployees = @Id;
                INSERT INTO SmsToSend (idSmsToSend, phone, text) VALUES (@Sms, '910000000', 'Atraso')", new { Id = employee, Sms = Guid.NewGuid() });
            AddDevice("2c15c7ac-8fbc-4f47-8f47-c18269bfcf03");

            service.ProcessService();
            Until(() => log.GetEvents().Any(e => e.RenderedMessage.Contains("End running thread")));

            Assert.Contains(log.GetEvents(), e => e.Level == log4net.Core.Level.Error && e.RenderedMessage.Contains("Error sending SMS"));
            Assert.True(Scalar<bool>("SELECT deletedFromDevices FROM Employees WHERE idEmployees = @Id", new { Id = employee }));
        }

        [Fact]
        public void SgmGetsEachTimeOnceFromTheDueServiceAndTheWorker()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, @"INSERT INTO TaskManagement (idTaskManagement, code, name, idTaskManagementProfile) VALUES (@Task, '1001', 'Bomba', '4a4ba34f-3395-4544-843c-db227dd9c1fb');
                INSERT INTO CloudServices (idCloudService, name, task, date, time, repeat, daysToRepeat, nextRun) VALUES (@Service, 'SGM', 'ExportTasksSGM', '2024-01-01 00:00:00', '03:00', 1, '1234567', '2024-01-01 03:00:00')",
                new { Task = Guid.NewGuid(), Service = Guid.NewGuid() });
            logic.Core.AddMovementDto(DateTime.Today.AddDays(-1).AddHours(9), employee, Oids.idMovimentsTypeTaskStart, workCode: "1001");
            logic.Core.AddMovementDto(DateTime.Today.AddDays(-1).AddHours(10), employee, Oids.idMovimentsTypeTaskStop, workCode: "1001");

            using (var sgm = new OutsideServices.OutsideServices("http://127.0.0.1:18092/", new string[0]))
            {
                // the stand-in answers only after this lock: the first export waits there while the second caller comes
                lock (sgm.Received)
                {
                    service.ProcessService();
                    Until(() => log.GetEvents().Count(e => e.RenderedMessage.StartsWith("json")) > 1);
                }
                Until(() => log.GetEvents().Any(e => e.RenderedMessage.Contains("End running thread")) && Scalar<DateTime>("SELECT nextRun FROM CloudServices") > DateTime.Now);
                Assert.Single(sgm.Received);
            }
        }

        [Fact]
        public void CloudAccountsAreTheActiveOnes()
        {
            string file = Path.Combine(Path.GetTempPath(), "accounts-" + Guid.NewGuid() + ".db");
            TestDatabase.Execute(new Logic("", "", "Data Source=" + file, true, "", "pt_PT", ""), @"CREATE TABLE Accounts (Account_id NVARCHAR(50), ModuleService NVARCHAR(50), state INT, AccountType_id NVARCHAR(50), ExpirationDate DATETIME);
                INSERT INTO Accounts VALUES ('a1', 'm1', 1, 'TIMETRACK_CLOUD', '2999-01-01 00:00:00'), ('a2', 'm2', 0, 'TIMETRACK_CLOUD', '2999-01-01 00:00:00'), ('a3', 'm3', 1, 'TIMETRACK_CLOUD', '2000-01-01 00:00:00')");

            Assert.Equal(new[] { "a1" }, timetrackService.GetAccounts("Data Source=" + file).AsEnumerable().Select(r => r["Account_id"].ToString()));
        }

        [Fact]
        public void SapGetsTheMovementsOnceThroughItsFolderOrItsWebService()
        {
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            logic.Core.AddMovementDto(new DateTime(2024, 1, 10, 9, 0, 0), employee, Oids.idMovimentsTypeEntryWork);

            service.CheckFolderSAP();
            logic.Core.AddMovementDto(new DateTime(2024, 1, 10, 18, 0, 0), employee, Oids.idMovimentsTypeExitWork);
            AddDevice("784a4bb1-4c4b-43e6-8207-e575c8643e54", "http://127.0.0.1:18091/sap/movements");
            service.LoadParameters();
            using (var sap = new OutsideServices.OutsideServices("http://127.0.0.1:18091/", new string[0]))
            {
                service.CheckSapWS();
                service.CheckSapWS();
                Assert.Equal("POST /sap/movements [{\"employeeNumber\":1,\"date\":\"2024-01-10 18:00:00\",\"direction\":\"S\"}]", sap.Received.Single());
            }

            Assert.Equal(new[] { "1;2024-01-10 09:00:00;E" }, File.ReadAllLines(Directory.GetFiles(Path.Combine(Folder, "sap")).Single()));
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM Moviments WHERE exported = 0"));
        }

        [Fact]
        public void AlertsGoOutByEmailAndSms()
        {
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            logic.Core.AddAbsence(employee, Oids.idReasonsLate, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1).AddHours(9), DateTime.Today.AddDays(-1).AddHours(9).AddMinutes(15), TimeSpan.FromMinutes(15), setBySoftware: true);
            TestDatabase.Execute(logic, "INSERT INTO Alerts (idAlerts, name, email, phone) VALUES (@Id, 'Atrasos', 'chefe@localhost', '910000000')", new { Id = Guid.NewGuid() });

            using (var gateway = new OutsideServices.OutsideServices("http://127.0.0.1:18091/", new string[0]))
            {
                service.CheckAlerts();
                service.CheckAlerts();
                service.CheckEmails();
                service.CheckSMS();
                Assert.Contains("\"phone\":\"910000000\"", gateway.Received.Single());
            }

            string email = File.ReadAllText(Directory.GetFiles(Path.Combine(Folder, "mail")).Single());
            Assert.Equal($"Ana {DateTime.Today.AddDays(-1):yyyy-MM-dd} Atraso 00:15", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(email.Substring(email.IndexOf("\r\n\r\n") + 4))));
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM EmailsToSend WHERE sent = 0") + Scalar<int>("SELECT COUNT(*) FROM SmsToSend WHERE sent = 0"));
        }

        [Fact]
        public void DeletedEmployeeIsRemovedFromTheDevices()
        {
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, "UPDATE Employees SET number = 7, deletedAt = '2024-01-10 00:00:00' WHERE idEmployees = @Id", new { Id = employee });
            AddDevice("2c15c7ac-8fbc-4f47-8f47-c18269bfcf03");
            service.LoadParameters();

            service.CheckEmployeesDeleted();

            Assert.Contains("delete user 7", logic.Parameters.AllDevices.Cast<DeviceConnection>().Single().Requests);
            Assert.True(Scalar<bool>("SELECT deletedFromDevices FROM Employees WHERE idEmployees = @Id", new { Id = employee }));
        }

        [Fact]
        public void MovementsByEmployeeNumberComeFromTheDevicesAndFromRensanex()
        {
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, "INSERT INTO NotTreatedMoviments (idNotTreatedMoviments, employeeNumber, date) VALUES (@A, 1, '2024-01-10 09:00:00'), (@B, 99, '2024-01-10 09:00:00')",
                new { A = Guid.NewGuid(), B = Guid.NewGuid() });
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Marcações");
                sheet.Cell(1, 1).Value = "Número";
                sheet.Cell(2, 1).Value = 1;
                sheet.Cell(2, 2).Value = new DateTime(2024, 1, 10, 18, 0, 0);
                workbook.SaveAs(Path.Combine(Folder, "rensanex", "janeiro.xlsx"));
            }

            service.CheckNotTratedMovements();
            service.CheckRensanexExcel();

            Assert.Equal(new[] { "09:00", "18:00" }, logic.Datatabase.GetMovementListDto(new List<Guid> { employee }, new DateTime(2024, 1, 10), new DateTime(2024, 1, 11), false).Select(m => m.Date.ToString("HH:mm")));
            Assert.Equal("Funcionário desconhecido", Scalar<string>("SELECT error FROM NotTreatedMoviments WHERE employeeNumber = 99"));
            Assert.True(File.Exists(Path.Combine(Folder, "rensanex", "Processed", "janeiro.xlsx")));
        }

        [Fact]
        public void RensanexFileOfANameAlreadyProcessedIsMovedBesideTheOther()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "rensanex", "Processed"));
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Marcações");
                sheet.Cell(1, 1).Value = "Número";
                sheet.Cell(2, 1).Value = 1;
                sheet.Cell(2, 2).Value = new DateTime(2024, 1, 10, 18, 0, 0);
                workbook.SaveAs(Path.Combine(Folder, "rensanex", "Processed", "janeiro.xlsx"));
                workbook.SaveAs(Path.Combine(Folder, "rensanex", "janeiro.xlsx"));
                workbook.SaveAs(Path.Combine(Folder, "rensanex", "fevereiro.xlsx"));
            }

            service.CheckRensanexExcel();

            Assert.Empty(Directory.GetFiles(Path.Combine(Folder, "rensanex"), "*.xlsx"));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(Folder, "rensanex", "Processed")).Length);
        }

        [Fact]
        public void TaskRecordsAreKeptApprovedAndImported()
        {
            Guid employee = TestDatabase.AddEmployee(logic, "Ana");
            TestDatabase.Execute(logic, "INSERT INTO TaskManagement (idTaskManagement, code, name, automaticApproval) VALUES (@Id, '2001', 'Compressor', 1)", new { Id = Guid.NewGuid() });
            logic.Core.AddMovementDto(new DateTime(2024, 1, 10, 9, 0, 0), employee, Oids.idMovimentsTypeTaskStart, workCode: "2001");
            logic.Core.AddMovementDto(new DateTime(2024, 1, 10, 11, 0, 0), employee, Oids.idMovimentsTypeTaskStop, workCode: "2001");

            service.CheckNotTratedTaskMovements();
            service.CheckAutomaticalyAppovedTaskMovements();
            using (new OutsideServices.OutsideServices("http://127.0.0.1:18091/", new string[0], new Dictionary<string, string> { ["2001"] = "Compressor grande", ["2002"] = "Caldeira" }))
                service.CheckImportEticadata();

            Assert.Equal("2024-01-10 11:00:00 True True", Scalar<string>("SELECT endDate || ' ' || CASE done WHEN 1 THEN 'True' ELSE 'False' END || ' ' || CASE approved WHEN 1 THEN 'True' ELSE 'False' END FROM TaskManagementEmployeesOrMachinesMovements"));
            Assert.Equal("Caldeira,Compressor grande", Scalar<string>("SELECT group_concat(name) FROM (SELECT name FROM TaskManagement ORDER BY name)"));
        }
    }
}
