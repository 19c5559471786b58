using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;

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
            throw new NotImplementedException("issue 6");
        }

        public void UpdateVacationsResume(string idVacationsResume, string idEmployee, int year, double total, double used, double older, string code, string notes)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetEmployeeYearVacationsResume(string idEmployee, int year)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetAllVacationsConfiguration()
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int year)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, bool p5 = false, bool p6 = false)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetEmployeeDatePeriodAbsencesByReason(string idEmployee, DateTime startDate, DateTime endDate, string idReason)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable getEmployee(string idEmployee, bool includeDeleted)
        {
            return GetDataTable("SELECT * FROM Employees WHERE idEmployees = @Id" + (includeDeleted ? "" : " AND deletedAt IS NULL"), "@Id", Guid.Parse(idEmployee));
        }

        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime date)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable getReasonsContingent(string idReasons)
        {
            throw new NotImplementedException("issue 6");
        }

        public void updateEmployeeContingentValues(string idEmployeesContingentValues, double usedValue)
        {
            throw new NotImplementedException("issue 6");
        }

        public void updateAbsencesReason(string idAbsences, string idReason)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetAllHoursPackageReasonsConfigurations()
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date)
        {
            throw new NotImplementedException("issue 6");
        }

        public void DeleteHoursPackageResumeById(string idHoursPackageResume)
        {
            throw new NotImplementedException("issue 6");
        }

        public void InsertHoursPackageResume(string idEmployee, int minutes, DateTime date, bool approved, string idReason, bool justificationByEmployee)
        {
            throw new NotImplementedException("issue 6");
        }

        public void UpdateHoursPackageResume(string idHoursPackageResume, int minutes)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmployee, int month, int year, int day)
        {
            throw new NotImplementedException("issue 6");
        }

        public DataTable GetStatisticsFromDate(DateTime date)
        {
            throw new NotImplementedException("issue 7");
        }

        public void addStatistic(DateTime date, string employeesIN, string employeesLATE, string employeesLATEOUT, string employeesONBREAK, string employeesFAULTS, string employeesVACANCIES, string employeesABCENSES, string employeesEXTRAHOURS, string connectedDevices, string employeesOthers)
        {
            throw new NotImplementedException("issue 7");
        }

        public void changeStatistics(string idStatistics, DateTime date, string employeesIN, string employeesLATE, string employeesLATEOUT, string employeesONBREAK, string employeesFAULTS, string employeesVACANCIES, string employeesABCENSES, string employeesEXTRAHOURS, string connectedDevices, string employeesOthers)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable GetAllProfileEmployees(string idProfile, string idUsers, DateTime date)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable GetSchedule(string idSchedule)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable getSchedulesBreaks(string idSchedule)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime startDate, DateTime endDate, bool p3)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable getAllEmployeesDetails(string idUsers, bool p1, bool p2)
        {
            throw new NotImplementedException("issue 7");
        }

        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime date)
        {
            throw new NotImplementedException("issue 7");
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

        public DataTable GetEmployeesWithNewExitTaskMovsOnPeriod(string taskCode, DateTime startDate, DateTime endDate, bool byCreated, bool onlyNotSent, string taskCodes)
        {
            throw new NotImplementedException("issue 8");
        }

        public DataTable GetLastEmployeeMovimentsFromintervalWithWorkCode(string idEmployee, DateTime startDate, DateTime endDate, string workCode)
        {
            throw new NotImplementedException("issue 8");
        }

        public void UpdateMovimentsSentToEticadata(string idMoviments)
        {
            throw new NotImplementedException("issue 8");
        }

        public void UpdateTaskManagementClosedOnSgm(string idTaskManagement, bool closedOnSgm)
        {
            throw new NotImplementedException("issue 8");
        }

        public DataTable getAllAlarms(bool p0)
        {
            throw new NotImplementedException("issue 9");
        }

        public DataTable GetServicesToRun()
        {
            throw new NotImplementedException("issue 9");
        }

        public void UpdateServiceLastRun(string idCloudService, DateTime lastRun)
        {
            throw new NotImplementedException("issue 9");
        }

        public void UpdateServiceNextRun(string idCloudService, DateTime nextRun)
        {
            throw new NotImplementedException("issue 9");
        }

        public DataTable getAllDevices()
        {
            return GetDataTable("SELECT * FROM Devices WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable getAllRoles()
        {
            return GetDataTable("SELECT * FROM Roles WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable getDevicesByUser(string idUsers)
        {
            throw new NotImplementedException("issue 11");
        }

        public DataTable getUsersAdminApprovalInvalid()
        {
            throw new NotImplementedException("issue 11");
        }

        public bool isDatabaseEncrypted()
        {
            throw new NotImplementedException("issue 11");
        }

        public void UpdateAppsVersion(string app, string version, string hardwareId, string ipAddress)
        {
            throw new NotImplementedException("issue 11");
        }

        public void UpdateDeviceBrandAndModel(string idDevices, string brand, string model)
        {
            throw new NotImplementedException("issue 11");
        }

        public void changeRoles(string idRoles, string name, string description, bool p3, bool p4, bool p5)
        {
            throw new NotImplementedException("issue 11");
        }

        public void changeUserAdminApproval(string idUsers, int adminApproval)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
