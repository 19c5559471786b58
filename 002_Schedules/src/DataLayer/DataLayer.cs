using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DataLayer
{
    public class DataLayer
    {
        public string ConnectionString { get; set; }

        public DataLayer(string clientID, string picturesLocation, string connectionString, bool useCloud)
        {
            ConnectionString = connectionString ?? "";
        }

        #region Connection

        /// <summary>
        ///     Opens a connection through the ADO.NET provider named beside the "TimeTrack" connection string of the program's .config.
        /// </summary>
        public static DbConnection OpenConnection(string connectionString)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["TimeTrack"];
            DbProviderFactory factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(settings?.ProviderName) ? "System.Data.SqlClient" : settings.ProviderName);
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private DataTable GetDataTable(string sql, params object[] parameters)
        {
            using (DbConnection connection = OpenConnection(ConnectionString))
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                DbDataAdapter adapter = DbProviderFactories.GetFactory(connection).CreateDataAdapter();
                adapter.SelectCommand = command;
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                return dataTable;
            }
        }

        private int ExecuteNonQuery(string sql, params object[] parameters)
        {
            using (DbConnection connection = OpenConnection(ConnectionString))
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        ///     The parameters are given in pairs: name, value.
        /// </summary>
        private static DbCommand CreateCommand(DbConnection connection, string sql, object[] parameters)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < parameters.Length; i += 2)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = parameters[i].ToString();
                parameter.Value = parameters[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        ///     A list of ids ("id1, id2" or "'id1', 'id2'") for an IN (...) clause, each checked to be an id.
        /// </summary>
        private static string GuidList(string ids)
        {
            return string.Join(", ", ids.Split(',').Select(id => "'" + Guid.Parse(id.Trim().Trim('\'')) + "'"));
        }

        #endregion

        /// <summary>
        ///     Applies the schema script to an empty database.
        /// </summary>
        public void CheckDatabaseVersion(string path, string language, string appVersion)
        {
            DataTable tables = GetDataTable("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Parameters'");
            if (tables.Rows.Count > 0)
                return;

            using (Stream stream = typeof(DataLayer).Assembly.GetManifestResourceStream("Schema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                ExecuteNonQuery(reader.ReadToEnd());
            }
        }

        public DataTable getAllDepartments()
        {
            return GetDataTable("SELECT * FROM Department WHERE deletedAt IS NULL ORDER BY name");
        }

        /// <summary>
        ///     The work resumes of the period, of the employees and departments given (all when empty), with each flag that is set filtering.
        /// </summary>
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployees, string idDepartments, bool onlyLate, bool onlyExtraHours,
            bool onlyExtraHoursNotAproved, bool onlyHolidays, bool onlyVacations, bool onlyBreakRemoved)
        {
            string sql = @"
                SET DATEFORMAT ymd;
                SELECT w.*
                FROM WorkResume w
                JOIN Employees e ON e.idEmployees = w.idEmployee
                WHERE w.deletedAt IS NULL AND w.date BETWEEN @StartDate AND @EndDate"
                + (idEmployees == "" ? "" : " AND w.idEmployee IN (" + GuidList(idEmployees) + ")")
                + (idDepartments == "" ? "" : " AND e.idDepartment IN (" + GuidList(idDepartments) + ")")
                + (onlyLate ? " AND w.late = 1" : "")
                + (onlyExtraHours ? " AND w.extraHours > '1900-01-01 00:00:00'" : "")
                + (onlyExtraHoursNotAproved ? " AND w.extraHoursAproved = 0" : "")
                + (onlyHolidays ? " AND w.isHoliday = 1" : "")
                + (onlyVacations ? " AND w.isOnVacancies = 1" : "")
                + (onlyBreakRemoved ? " AND w.removeBreakHour = 1" : "")
                + " ORDER BY w.idEmployee, w.date";
            return GetDataTable(sql, "@StartDate", startDate, "@EndDate", endDate);
        }

        /// <summary>
        ///     The extra-hours details of a work resume, each marked to be deleted ("toDelete" = "1") until the caller keeps it.
        /// </summary>
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume)
        {
            return GetDataTable("SELECT w.*, '1' AS toDelete FROM WorkResumeExtraHours w WHERE w.deletedAt IS NULL AND w.idWorkResume = @IdWorkResume ORDER BY w.extraStart",
                "@IdWorkResume", Guid.Parse(idWorkResume));
        }

        public void AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraTime, bool aproved)
        {
            ExecuteNonQuery(@"INSERT INTO WorkResumeExtraHours (idWorkResumeExtraHours, idWorkResume, extraStart, extraEnd, extraTime, aproved)
                VALUES (@Id, @IdWorkResume, @ExtraStart, @ExtraEnd, @ExtraTime, @Aproved)",
                "@Id", Guid.NewGuid(), "@IdWorkResume", Guid.Parse(idWorkResume), "@ExtraStart", extraStart, "@ExtraEnd", extraEnd, "@ExtraTime", extraTime, "@Aproved", aproved);
        }

        public void DeleteWorkResumeExtraHours(string idWorkResume)
        {
            ExecuteNonQuery("UPDATE WorkResumeExtraHours SET deletedAt = @Now WHERE deletedAt IS NULL AND idWorkResume = @Id", "@Now", DateTime.Now, "@Id", Guid.Parse(idWorkResume));
        }

        public void DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours)
        {
            ExecuteNonQuery("UPDATE WorkResumeExtraHours SET deletedAt = @Now WHERE idWorkResumeExtraHours = @Id", "@Now", DateTime.Now, "@Id", Guid.Parse(idWorkResumeExtraHours));
        }

        public void AddEmployeesAbsences(string idEmployees, string idAbsences)
        {
            ExecuteNonQuery("INSERT INTO EmployeesAbsences (idEmployeesAbsences, idEmployees, idAbsences) VALUES (@Id, @IdEmployees, @IdAbsences)",
                "@Id", Guid.NewGuid(), "@IdEmployees", Guid.Parse(idEmployees), "@IdAbsences", Guid.Parse(idAbsences));
        }

        public void AddVacationsResume(string idEmployee, int year, double total, int used, double older, string code, string notes, bool aproved = false)
        {
            ExecuteNonQuery(@"INSERT INTO VacationsResume (idVacationsResume, idEmployee, year, total, used, older, olderApproved, code, notes)
                VALUES (@Id, @IdEmployee, @Year, @Total, @Used, @Older, @OlderApproved, @Code, @Notes)",
                "@Id", Guid.NewGuid(), "@IdEmployee", Guid.Parse(idEmployee), "@Year", year, "@Total", total, "@Used", used, "@Older", older, "@OlderApproved", aproved, "@Code", code, "@Notes", notes);
        }

        public void UpdateVacationsResume(string idVacationsResume, string idEmployee, int year, double total, double used, double older, string code, string notes)
        {
            ExecuteNonQuery("UPDATE VacationsResume SET idEmployee = @IdEmployee, year = @Year, total = @Total, used = @Used, older = @Older, code = @Code, notes = @Notes WHERE idVacationsResume = @Id",
                "@Id", Guid.Parse(idVacationsResume), "@IdEmployee", Guid.Parse(idEmployee), "@Year", year, "@Total", total, "@Used", used, "@Older", older, "@Code", code, "@Notes", notes);
        }

        public DataTable GetEmployeeYearVacationsResume(string idEmployee, int year)
        {
            return GetDataTable("SELECT * FROM VacationsResume WHERE deletedAt IS NULL AND idEmployee = @Id AND year = @Year", "@Id", Guid.Parse(idEmployee), "@Year", year);
        }

        public DataTable GetAllVacationsConfiguration()
        {
            return GetDataTable("SELECT * FROM VacationsConfiguration WHERE deletedAt IS NULL ORDER BY firstYear");
        }

        /// <summary>
        ///     The year's absences whose reason takes days from the next year's vacations.
        /// </summary>
        public DataTable GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int year)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM Absences a
                JOIN Reasons r ON r.idReasons = a.reason
                WHERE a.deletedAt IS NULL AND r.discountVacationsNextYear = 1 AND a.idEmployees = @Id AND a.dateOfProccess BETWEEN @Start AND @End",
                "@Id", Guid.Parse(idEmployee), "@Start", new DateTime(year, 1, 1), "@End", new DateTime(year, 12, 31, 23, 59, 59));
        }

        /// <summary>
        ///     The approved absences of the employee within the period; for an exempt schedule, those of the day.
        /// </summary>
        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT a.*, a.reason AS idReason, r.discountFromPackageHours, r.addToEffectiveHours
                FROM Absences a
                JOIN Reasons r ON r.idReasons = a.reason
                WHERE a.deletedAt IS NULL AND a.approved = 1 AND a.approvedBySuperior = 1 AND a.idEmployees = @Id"
                + (isento ? " AND a.dateOfProccess BETWEEN @DayStart AND @DayEnd" : " AND a.startDate < @End AND a.endDate > @Start")
                + " ORDER BY a.startDate",
                "@Id", Guid.Parse(idEmployee), "@Start", startDate, "@End", endDate, "@DayStart", date.Date, "@DayEnd", date.Date.AddDays(1).AddSeconds(-1));
        }

        public DataTable GetEmployeeDatePeriodAbsencesByReason(string idEmployee, DateTime startDate, DateTime endDate, string idReason)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM Absences a
                WHERE a.deletedAt IS NULL AND a.idEmployees = @Id AND a.reason = @IdReason AND a.startDate BETWEEN @Start AND @End",
                "@Id", Guid.Parse(idEmployee), "@IdReason", Guid.Parse(idReason), "@Start", startDate, "@End", endDate);
        }

        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL AND v.approved = 1 AND v.approvedBySuperior = 1 AND v.idEmployees = @Id AND v.startDate <= @DayEnd AND v.endDate >= @Day",
                "@Id", Guid.Parse(idEmployee), "@Day", date.Date, "@DayEnd", date.Date.AddDays(1).AddSeconds(-1));
        }

        public DataTable getEmployee(string idEmployee, bool includeDeleted)
        {
            return GetDataTable("SELECT * FROM Employees WHERE idEmployees = @Id" + (includeDeleted ? "" : " AND deletedAt IS NULL"), "@Id", Guid.Parse(idEmployee));
        }

        /// <summary>
        ///     The employee's contingent values whose period holds the date, with their contingent's days or hours.
        /// </summary>
        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime date)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT v.*, c.daysOrHours
                FROM EmployeesContingentValues v
                JOIN Contingent c ON c.idContingent = v.idContingent
                WHERE v.deletedAt IS NULL AND v.idEmployees = @Id AND v.startDate <= @Date AND v.endDate >= @Date",
                "@Id", Guid.Parse(idEmployee), "@Date", date);
        }

        public DataTable getReasonsContingent(string idReasons)
        {
            return GetDataTable("SELECT * FROM ReasonsContingent WHERE deletedAt IS NULL AND idReasons = @Id", "@Id", Guid.Parse(idReasons));
        }

        /// <summary>
        ///     Sets what is used of a contingent value: its days or its hours, as its contingent counts.
        /// </summary>
        public void updateEmployeeContingentValues(string idEmployeesContingentValues, double usedValue)
        {
            ExecuteNonQuery(@"UPDATE EmployeesContingentValues
                SET usedDays = CASE WHEN (SELECT c.daysOrHours FROM Contingent c WHERE c.idContingent = EmployeesContingentValues.idContingent) = 1 THEN @Used ELSE usedDays END,
                    usedHours = CASE WHEN (SELECT c.daysOrHours FROM Contingent c WHERE c.idContingent = EmployeesContingentValues.idContingent) = 1 THEN usedHours ELSE @Used END
                WHERE idEmployeesContingentValues = @Id", "@Id", Guid.Parse(idEmployeesContingentValues), "@Used", usedValue);
        }

        public void updateAbsencesReason(string idAbsences, string idReason)
        {
            ExecuteNonQuery("UPDATE Absences SET reason = @IdReason WHERE idAbsences = @Id", "@Id", Guid.Parse(idAbsences), "@IdReason", Guid.Parse(idReason));
        }

        public DataTable GetAllHoursPackageReasonsConfigurations()
        {
            return GetDataTable("SELECT * FROM HoursPackageReasonsConfigurations WHERE deletedAt IS NULL");
        }

        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date)
        {
            return GetDataTable("SELECT * FROM HoursPackageResume WHERE deletedAt IS NULL AND idEmployee = @Id AND date BETWEEN @Day AND @DayEnd ORDER BY date",
                "@Id", Guid.Parse(idEmployee), "@Day", date.Date, "@DayEnd", date.Date.AddDays(1).AddSeconds(-1));
        }

        public void DeleteHoursPackageResumeById(string idHoursPackageResume)
        {
            ExecuteNonQuery("UPDATE HoursPackageResume SET deletedAt = @Now WHERE idHoursPackageResume = @Id", "@Now", DateTime.Now, "@Id", Guid.Parse(idHoursPackageResume));
        }

        public void InsertHoursPackageResume(string idEmployee, int minutes, DateTime date, bool approved, string idReason, bool justificationByEmployee)
        {
            ExecuteNonQuery(@"INSERT INTO HoursPackageResume (idHoursPackageResume, idEmployee, date, minutes, approved, idReason, justificationByEmployee)
                VALUES (@Id, @IdEmployee, @Date, @Minutes, @Approved, @IdReason, @JustificationByEmployee)",
                "@Id", Guid.NewGuid(), "@IdEmployee", Guid.Parse(idEmployee), "@Date", date.Date, "@Minutes", minutes, "@Approved", approved,
                "@IdReason", Guid.Parse(idReason), "@JustificationByEmployee", justificationByEmployee);
        }

        public void UpdateHoursPackageResume(string idHoursPackageResume, int minutes)
        {
            ExecuteNonQuery("UPDATE HoursPackageResume SET minutes = @Minutes WHERE idHoursPackageResume = @Id", "@Id", Guid.Parse(idHoursPackageResume), "@Minutes", minutes);
        }

        /// <summary>
        ///     The minutes of the month's hours package on the days before day.
        /// </summary>
        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmployee, int month, int year, int day)
        {
            return GetDataTable("SELECT COALESCE(SUM(minutes), 0) FROM HoursPackageResume WHERE deletedAt IS NULL AND idEmployee = @Id AND date >= @Start AND date < @Day",
                "@Id", Guid.Parse(idEmployee), "@Start", new DateTime(year, month, 1), "@Day", new DateTime(year, month, 1).AddDays(day - 1));
        }

        /// <summary>
        ///     The employee's hours package, month by month.
        /// </summary>
        public DataTable GetHoursPackage(string idEmployee)
        {
            return GetDataTable("SELECT * FROM HoursPackage WHERE deletedAt IS NULL AND idEmployee = @Id ORDER BY year, month", "@Id", Guid.Parse(idEmployee));
        }

        public void UpdateHoursPackage(string idEmployee, int year, int month, int minutes)
        {
            ExecuteNonQuery(@"DELETE FROM HoursPackage WHERE idEmployee = @IdEmployee AND year = @Year AND month = @Month;
                INSERT INTO HoursPackage (idHoursPackage, idEmployee, year, month, minutes) VALUES (@Id, @IdEmployee, @Year, @Month, @Minutes)",
                "@Id", Guid.NewGuid(), "@IdEmployee", Guid.Parse(idEmployee), "@Year", year, "@Month", month, "@Minutes", minutes);
        }

        public DataTable GetStatisticsFromDate(DateTime date)
        {
            return GetDataTable("SELECT * FROM Statistics WHERE date BETWEEN @Day AND @DayEnd", "@Day", date.Date, "@DayEnd", date.Date.AddDays(1).AddSeconds(-1));
        }

        public void addStatistic(DateTime date, string employeesIN, string employeesLATE, string employeesLATEOUT, string employeesONBREAK, string employeesFAULTS, string employeesVACANCIES,
            string employeesABCENSES, string employeesEXTRAHOURS, string connectedDevices, string employeesOthers)
        {
            ExecuteNonQuery(@"INSERT INTO Statistics (idStatistics, date, employeesIN, employeesLATE, employeesLATEOUT, employeesONBREAK, employeesFAULTS, employeesVACANCIES, employeesABCENSES, employeesEXTRAHOURS, connectedDevices, employeesOthers)
                VALUES (@Id, @Date, @In, @Late, @LateOut, @OnBreak, @Faults, @Vacancies, @Abcenses, @ExtraHours, @ConnectedDevices, @Others)",
                "@Id", Guid.NewGuid(), "@Date", date, "@In", employeesIN, "@Late", employeesLATE, "@LateOut", employeesLATEOUT, "@OnBreak", employeesONBREAK, "@Faults", employeesFAULTS,
                "@Vacancies", employeesVACANCIES, "@Abcenses", employeesABCENSES, "@ExtraHours", employeesEXTRAHOURS, "@ConnectedDevices", connectedDevices, "@Others", employeesOthers);
        }

        public void changeStatistics(string idStatistics, DateTime date, string employeesIN, string employeesLATE, string employeesLATEOUT, string employeesONBREAK, string employeesFAULTS,
            string employeesVACANCIES, string employeesABCENSES, string employeesEXTRAHOURS, string connectedDevices, string employeesOthers)
        {
            ExecuteNonQuery(@"UPDATE Statistics SET date = @Date, employeesIN = @In, employeesLATE = @Late, employeesLATEOUT = @LateOut, employeesONBREAK = @OnBreak, employeesFAULTS = @Faults,
                employeesVACANCIES = @Vacancies, employeesABCENSES = @Abcenses, employeesEXTRAHOURS = @ExtraHours, connectedDevices = @ConnectedDevices, employeesOthers = @Others
                WHERE idStatistics = @Id",
                "@Id", Guid.Parse(idStatistics), "@Date", date, "@In", employeesIN, "@Late", employeesLATE, "@LateOut", employeesLATEOUT, "@OnBreak", employeesONBREAK, "@Faults", employeesFAULTS,
                "@Vacancies", employeesVACANCIES, "@Abcenses", employeesABCENSES, "@ExtraHours", employeesEXTRAHOURS, "@ConnectedDevices", connectedDevices, "@Others", employeesOthers);
        }

        /// <summary>
        ///     The enabled employees that hold the profile on the date.
        /// </summary>
        public DataTable GetAllProfileEmployees(string idProfile, string idUsers, DateTime date)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM EmployeeProfile ep
                JOIN Employees e ON e.idEmployees = ep.idEmployee
                WHERE ep.deletedAt IS NULL AND e.deletedAt IS NULL AND e.enable = 1 AND ep.idProfile = @IdProfile AND ep.dataInit <= @Date AND ep.dataEnd >= @Date
                ORDER BY e.number", "@IdProfile", Guid.Parse(idProfile), "@Date", date);
        }

        /// <summary>
        ///     Each profile's schedule of the date (idProfile, idSchedule, isento).
        /// </summary>
        public DataTable GetProfilesSchedulesFromDate(DateTime date)
        {
            return GetDataTable($@"
                SELECT pms.idProfile, s.idSchedules AS idSchedule, s.isento
                FROM ProfileMonthSchedules pms
                JOIN MonthSchedules ms ON ms.idMonthSchedules = pms.idMonthSchedules
                JOIN Schedules s ON s.idSchedules = ms.day{date.Day}
                WHERE pms.deletedAt IS NULL AND pms.year = @Year AND pms.month = @Month", "@Year", date.Year, "@Month", date.Month);
        }

        public DataTable GetSchedule(string idSchedule)
        {
            return GetDataTable("SELECT * FROM Schedules WHERE deletedAt IS NULL AND idSchedules = @Id", "@Id", Guid.Parse(idSchedule));
        }

        public DataTable getSchedulesBreaks(string idSchedule)
        {
            return GetDataTable("SELECT * FROM Breaks WHERE deletedAt IS NULL AND idSchedules = @Id ORDER BY exitHour", "@Id", Guid.Parse(idSchedule));
        }

        /// <summary>
        ///     The employee's attendance movements of the interval (no task work code), in order.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime startDate, DateTime endDate, bool includeIgnored)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments m
                WHERE m.deletedAt IS NULL AND m.idEmployee = @Id AND m.date BETWEEN @Start AND @End
                    AND (m.workCode IS NULL OR m.workCode IN ('', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '10'))"
                + (includeIgnored ? "" : " AND m.ignored = 0")
                + " ORDER BY m.date", "@Id", Guid.Parse(idEmployee), "@Start", startDate, "@End", endDate);
        }

        /// <summary>
        ///     The employees, with their id also as "id".
        /// </summary>
        public DataTable getAllEmployeesDetails(string idUsers, bool includeDisabled, bool includeDeleted)
        {
            return GetDataTable("SELECT e.*, e.idEmployees AS id FROM Employees e WHERE 1 = 1"
                + (includeDisabled ? "" : " AND e.enable = 1") + (includeDeleted ? "" : " AND e.deletedAt IS NULL") + " ORDER BY e.number");
        }

        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime date)
        {
            return GetDataTable("SELECT * FROM SchedulesChanges WHERE deletedAt IS NULL AND idEmployee = @Id AND date BETWEEN @Day AND @DayEnd",
                "@Id", Guid.Parse(idEmployee), "@Day", date.Date, "@DayEnd", date.Date.AddDays(1).AddSeconds(-1));
        }

        /// <summary>
        ///     The tasks, filtered by each argument that is given (an empty id or a false flag does not filter).
        /// </summary>
        public DataTable getAllTaskManagement(string idCostCenter, bool includeDeleted, string idTaskManagementProfile, bool onlyOpen, bool onlyNotClosedOnSgm, bool onlyWithCode)
        {
            string sql = @"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TaskManagement t
                WHERE 1 = 1"
                + (includeDeleted ? "" : " AND t.deletedAt IS NULL")
                + (idCostCenter == "" ? "" : " AND t.idCostCenter = @IdCostCenter")
                + (idTaskManagementProfile == "" ? "" : " AND t.idTaskManagementProfile = @IdTaskManagementProfile")
                + (onlyOpen ? " AND t.done = 0" : "")
                + (onlyNotClosedOnSgm ? " AND t.closedOnSgm = 0" : "")
                + (onlyWithCode ? " AND t.code IS NOT NULL AND t.code <> ''" : "")
                + " ORDER BY t.code";
            return GetDataTable(sql, "@IdCostCenter", idCostCenter, "@IdTaskManagementProfile", idTaskManagementProfile);
        }

        /// <summary>
        ///     The movements that stop a task (by its code, or by a list of quoted codes) in the period, by date or by date of creation,
        ///     all or only those not yet sent.
        /// </summary>
        public DataTable GetEmployeesWithNewExitTaskMovsOnPeriod(string taskCode, DateTime startDate, DateTime endDate, bool byCreated, bool onlyNotSent, string taskCodes)
        {
            // Each quoted code of the list ('a', 'b''c') is given as a parameter
            object[] codes = Regex.Matches(taskCodes, "'((?:[^']|'')*)'").Cast<Match>().SelectMany((m, i) => new object[] { "@Code" + i, m.Groups[1].Value.Replace("''", "'") }).ToArray();
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments m
                WHERE m.deletedAt IS NULL AND m.movimentType = @TaskStop"
                + (byCreated ? " AND m.dateAdd BETWEEN @Start AND @End" : " AND m.date BETWEEN @Start AND @End")
                + (onlyNotSent ? " AND m.sentToEticadata = 0" : "")
                + (taskCode != "" ? " AND m.workCode = @TaskCode" : " AND m.workCode IN (" + string.Join(", ", codes.Where((c, i) => i % 2 == 0)) + ")")
                + " ORDER BY m.date", new object[] { "@TaskStop", time.track.logic.Oids.idMovimentsTypeTaskStop, "@Start", startDate, "@End", endDate, "@TaskCode", taskCode }.Concat(codes).ToArray());
        }

        /// <summary>
        ///     The employee's movements of the interval on the work code, in order, with the employee's number and name.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFromintervalWithWorkCode(string idEmployee, DateTime startDate, DateTime endDate, string workCode)
        {
            return GetDataTable(@"
                SET DATEFORMAT ymd;
                SELECT m.*, e.number, e.name
                FROM Moviments m
                JOIN Employees e ON e.idEmployees = m.idEmployee
                WHERE m.deletedAt IS NULL AND m.idEmployee = @Id AND m.workCode = @WorkCode AND m.date BETWEEN @Start AND @End
                ORDER BY m.date", "@Id", Guid.Parse(idEmployee), "@WorkCode", workCode, "@Start", startDate, "@End", endDate);
        }

        public void UpdateMovimentsSentToEticadata(string idMoviments)
        {
            ExecuteNonQuery("UPDATE Moviments SET sentToEticadata = 1 WHERE idMoviments IN (" + GuidList(idMoviments) + ")");
        }

        public void UpdateTaskManagementClosedOnSgm(string idTaskManagement, bool closedOnSgm)
        {
            ExecuteNonQuery("UPDATE TaskManagement SET closedOnSgm = @Closed WHERE idTaskManagement = @Id", "@Id", Guid.Parse(idTaskManagement), "@Closed", closedOnSgm);
        }

        public DataTable getAllAlarms(bool onlyActive)
        {
            return GetDataTable("SELECT * FROM Alarms WHERE deletedAt IS NULL" + (onlyActive ? " AND active = 1" : ""));
        }

        /// <summary>
        ///     The active scheduled services that are due, and those that have no next run yet.
        /// </summary>
        public DataTable GetServicesToRun()
        {
            return GetDataTable("SELECT * FROM CloudServices WHERE deletedAt IS NULL AND active = 1 AND (nextRun IS NULL OR nextRun <= @Now)", "@Now", DateTime.Now);
        }

        public void UpdateServiceLastRun(string idCloudService, DateTime lastRun)
        {
            ExecuteNonQuery("UPDATE CloudServices SET lastRun = @Date WHERE idCloudService = @Id", "@Id", Guid.Parse(idCloudService), "@Date", lastRun);
        }

        public void UpdateServiceNextRun(string idCloudService, DateTime nextRun)
        {
            ExecuteNonQuery("UPDATE CloudServices SET nextRun = @Date WHERE idCloudService = @Id", "@Id", Guid.Parse(idCloudService), "@Date", nextRun);
        }

        public DataTable getAllDevices()
        {
            return GetDataTable("SELECT * FROM Devices WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable getAllRoles()
        {
            return GetDataTable("SELECT * FROM Roles WHERE deletedAt IS NULL ORDER BY name");
        }

        /// <summary>
        ///     The devices that the user's desktop session works with.
        /// </summary>
        public DataTable getDevicesByUser(string idUsers)
        {
            return getAllDevices();
        }

        /// <summary>
        ///     The users whose admin approval was never set, with their role.
        /// </summary>
        public DataTable getUsersAdminApprovalInvalid()
        {
            return GetDataTable("SELECT u.idUsers, ur.idRoles FROM Users u LEFT JOIN UsersRoles ur ON ur.idUsers = u.idUsers AND ur.deletedAt IS NULL WHERE u.deletedAt IS NULL AND u.adminApproval = -1");
        }

        public bool isDatabaseEncrypted()
        {
            return Convert.ToBoolean(GetDataTable("SELECT is_encrypted FROM sys.databases WHERE name = DB_NAME()").Rows[0][0]);
        }

        public void UpdateAppsVersion(string app, string version, string hardwareId, string ipAddress)
        {
            object[] parameters = { "@App", app, "@Version", version, "@HardwareId", hardwareId, "@IpAddress", ipAddress, "@Date", DateTime.Now };
            if (ExecuteNonQuery("UPDATE AppsVersion SET version = @Version, ipAddress = @IpAddress, updatedAt = @Date WHERE app = @App AND hardwareId = @HardwareId", parameters) == 0)
                ExecuteNonQuery("INSERT INTO AppsVersion (idAppsVersion, app, version, hardwareId, ipAddress, updatedAt) VALUES (@Id, @App, @Version, @HardwareId, @IpAddress, @Date)", parameters.Concat(new object[] { "@Id", Guid.NewGuid() }).ToArray());
        }

        public void UpdateDeviceBrandAndModel(string idDevices, string brand, string model)
        {
            ExecuteNonQuery("UPDATE Devices SET brand = @Brand, model = @Model WHERE idDevices = @Id", "@Id", Guid.Parse(idDevices), "@Brand", brand, "@Model", model);
        }

        /// <summary>
        ///     Stores the role with its access to the desktop program, the portal and the mobile app.
        /// </summary>
        public void changeRoles(string idRoles, string name, string description, bool desktopAccess, bool portalAccess, bool appAccess)
        {
            ExecuteNonQuery("UPDATE Roles SET name = @Name, description = @Description, desktopAccess = @Desktop, portalAccess = @Portal, appAccess = @App WHERE idRoles = @Id",
                "@Id", Guid.Parse(idRoles), "@Name", name, "@Description", description, "@Desktop", desktopAccess ? 1 : 0, "@Portal", portalAccess ? 1 : 0, "@App", appAccess ? 1 : 0);
        }

        public void changeUserAdminApproval(string idUsers, int adminApproval)
        {
            ExecuteNonQuery("UPDATE Users SET adminApproval = @AdminApproval WHERE idUsers = @Id", "@Id", Guid.Parse(idUsers), "@AdminApproval", adminApproval);
        }

        public void InsertSystemAudit(string action, string descriptionPt, string descriptionEn, string descriptionEs, string descriptionBr, string module, string application, string ipAddress)
        {
            ExecuteNonQuery("INSERT INTO SystemAudit (idSystemAudit, date, action, descriptionPt, descriptionEn, descriptionEs, descriptionBr, module, application, ipAddress) VALUES (@Id, @Date, @Action, @Pt, @En, @Es, @Br, @Module, @Application, @IpAddress)",
                "@Id", Guid.NewGuid(), "@Date", DateTime.Now, "@Action", action, "@Pt", descriptionPt, "@En", descriptionEn, "@Es", descriptionEs, "@Br", descriptionBr, "@Module", module, "@Application", application, "@IpAddress", ipAddress);
        }

        #region Service tasks

        /// <summary>
        ///     The attendance movements not yet exported, with the employee's number.
        /// </summary>
        public DataTable GetMovimentsNotExported()
        {
            return GetDataTable(@"SELECT m.idMoviments, m.date, m.movimentType, e.number FROM Moviments m JOIN Employees e ON e.idEmployees = m.idEmployee
                WHERE m.deletedAt IS NULL AND m.exported = 0 AND m.isTimeMoviment = 1 ORDER BY m.date");
        }

        public void UpdateMovimentsExported(string idMoviments)
        {
            ExecuteNonQuery("UPDATE Moviments SET exported = 1 WHERE idMoviments IN (" + GuidList(idMoviments) + ")");
        }

        public DataTable GetAlertsToRun()
        {
            return GetDataTable("SELECT * FROM Alerts WHERE deletedAt IS NULL AND active = 1 AND (lastRun IS NULL OR lastRun < @Today)", "@Today", DateTime.Today);
        }

        public void UpdateAlertLastRun(string idAlerts, DateTime lastRun)
        {
            ExecuteNonQuery("UPDATE Alerts SET lastRun = @Date WHERE idAlerts = @Id", "@Id", Guid.Parse(idAlerts), "@Date", lastRun);
        }

        /// <summary>
        ///     The absences that the software set on the days of the period, with the employee's and the reason's names.
        /// </summary>
        public DataTable GetAbsencesSetBySoftware(DateTime startDate, DateTime endDate)
        {
            return GetDataTable(@"SELECT a.*, e.name AS employeeName, r.name AS reasonName FROM Absences a JOIN Employees e ON e.idEmployees = a.idEmployees JOIN Reasons r ON r.idReasons = a.reason
                WHERE a.deletedAt IS NULL AND a.setBySoftware = 1 AND a.dateOfProccess BETWEEN @Start AND @End ORDER BY a.dateOfProccess, e.name", "@Start", startDate, "@End", endDate);
        }

        public void AddEmailToSend(string toAddress, string subject, string body)
        {
            ExecuteNonQuery("INSERT INTO EmailsToSend (idEmailsToSend, toAddress, subject, body) VALUES (@Id, @To, @Subject, @Body)", "@Id", Guid.NewGuid(), "@To", toAddress, "@Subject", subject, "@Body", body);
        }

        public DataTable GetEmailsToSend()
        {
            return GetDataTable("SELECT * FROM EmailsToSend WHERE sent = 0");
        }

        public void UpdateEmailSent(string idEmailsToSend)
        {
            ExecuteNonQuery("UPDATE EmailsToSend SET sent = 1, sentDate = @Now WHERE idEmailsToSend = @Id", "@Id", Guid.Parse(idEmailsToSend), "@Now", DateTime.Now);
        }

        public void AddSmsToSend(string phone, string text)
        {
            ExecuteNonQuery("INSERT INTO SmsToSend (idSmsToSend, phone, text) VALUES (@Id, @Phone, @Text)", "@Id", Guid.NewGuid(), "@Phone", phone, "@Text", text);
        }

        public DataTable GetSmsToSend()
        {
            return GetDataTable("SELECT * FROM SmsToSend WHERE sent = 0");
        }

        public void UpdateSmsSent(string idSmsToSend)
        {
            ExecuteNonQuery("UPDATE SmsToSend SET sent = 1, sentDate = @Now WHERE idSmsToSend = @Id", "@Id", Guid.Parse(idSmsToSend), "@Now", DateTime.Now);
        }

        public DataTable GetEmployeesDeletedNotRemovedFromDevices()
        {
            return GetDataTable("SELECT * FROM Employees WHERE deletedAt IS NOT NULL AND deletedFromDevices = 0");
        }

        public void UpdateEmployeeRemovedFromDevices(string idEmployees)
        {
            ExecuteNonQuery("UPDATE Employees SET deletedFromDevices = 1 WHERE idEmployees = @Id", "@Id", Guid.Parse(idEmployees));
        }

        public DataTable GetNotTreatedMoviments()
        {
            return GetDataTable("SELECT * FROM NotTreatedMoviments WHERE treated = 0 ORDER BY date");
        }

        public void UpdateNotTreatedMoviment(string idNotTreatedMoviments, string error)
        {
            ExecuteNonQuery("UPDATE NotTreatedMoviments SET treated = 1, error = @Error WHERE idNotTreatedMoviments = @Id", "@Id", Guid.Parse(idNotTreatedMoviments), "@Error", error);
        }

        public DataTable getEmployeeByNumber(int number)
        {
            return GetDataTable("SELECT * FROM Employees WHERE deletedAt IS NULL AND number = @Number", "@Number", number);
        }

        /// <summary>
        ///     The movements that start or stop a task and are not yet in the tasks' records.
        /// </summary>
        public DataTable GetNotTreatedTaskMoviments()
        {
            return GetDataTable("SELECT * FROM Moviments WHERE deletedAt IS NULL AND taskTreated = 0 AND movimentType IN (@Start, @Stop) AND idTaskManagement IS NOT NULL ORDER BY date",
                "@Start", time.track.logic.Oids.idMovimentsTypeTaskStart, "@Stop", time.track.logic.Oids.idMovimentsTypeTaskStop);
        }

        public void StartTaskManagementMovement(string idTaskManagement, string idEmployees, DateTime startDate)
        {
            ExecuteNonQuery(@"INSERT INTO TaskManagementEmployeesOrMachinesMovements (idTaskManagementEmployeesOrMachinesMovements, idTaskManagement, idEmployees, idEmployeesThatStarted, startDate)
                VALUES (@Id, @IdTask, @IdEmployees, @IdEmployees, @Start)", "@Id", Guid.NewGuid(), "@IdTask", Guid.Parse(idTaskManagement), "@IdEmployees", Guid.Parse(idEmployees), "@Start", startDate);
        }

        public void StopTaskManagementMovement(string idTaskManagement, string idEmployees, DateTime endDate)
        {
            ExecuteNonQuery(@"UPDATE TaskManagementEmployeesOrMachinesMovements SET endDate = @End, done = 1, idEmployeesThatFinished = @IdEmployees
                WHERE deletedAt IS NULL AND done = 0 AND idTaskManagement = @IdTask AND idEmployees = @IdEmployees AND startDate <= @End",
                "@IdTask", Guid.Parse(idTaskManagement), "@IdEmployees", Guid.Parse(idEmployees), "@End", endDate);
        }

        public void UpdateMovimentTaskTreated(string idMoviments)
        {
            ExecuteNonQuery("UPDATE Moviments SET taskTreated = 1 WHERE idMoviments = @Id", "@Id", Guid.Parse(idMoviments));
        }

        /// <summary>
        ///     Approves the finished records of the tasks approved automatically; returns how many.
        /// </summary>
        public int ApproveTaskManagementMovementsAutomatically()
        {
            return ExecuteNonQuery(@"UPDATE TaskManagementEmployeesOrMachinesMovements SET approved = 1
                WHERE deletedAt IS NULL AND done = 1 AND approved = 0 AND idTaskManagement IN (SELECT t.idTaskManagement FROM TaskManagement t WHERE t.automaticApproval = 1)");
        }

        /// <summary>
        ///     Adds the task with the code, or renames it.
        /// </summary>
        public void SaveTaskManagement(string code, string name)
        {
            ExecuteNonQuery(@"UPDATE TaskManagement SET name = @Name WHERE deletedAt IS NULL AND code = @Code;
                INSERT INTO TaskManagement (idTaskManagement, code, name) SELECT @Id, @Code, @Name WHERE NOT EXISTS (SELECT 1 FROM TaskManagement WHERE deletedAt IS NULL AND code = @Code)",
                "@Id", Guid.NewGuid(), "@Code", code, "@Name", name);
        }

        #endregion
    }
}
