/*
 * Builds SQL for an employee time-tracking database, runs it through the one GenericRepository
 * made in the constructor, and maps the rows into DTOs. Each query skips soft-deleted rows
 * (deletedAt IS NULL) and returns either the first row or a list. Date bounds are written as
 * "yyyy-MM-dd HH:mm:ss", and most queries begin with SET DATEFORMAT ymd so the server reads those
 * literals as year-month-day. GetEmployeeProfileSchedulesListDto first calls
 * GetEmployeeProfileListDto to learn which profile covers each day, then builds one pivoted row
 * per employee with one column per date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using DataLayer.Repositories;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        /// <summary>
        /// Every query in this class goes through this repository; because it has a setter it can
        /// be swapped after construction, and ConnectionString does not follow the change.
        /// </summary>
        public GenericRepository GenericRepository { get; set; }
        public string ConnectionString { get; }

        public DataLayerDtos(string sqlConnectionString)
        {
            this.ConnectionString = sqlConnectionString;
            // The repository is created once, here, from the same connection string that
            // ConnectionString exposes.
            this.GenericRepository = new GenericRepository(ConnectionString);
        }

        #region Specific Methods for DTOs

        public EmployeeDetailsDto GetEmployeeDetailsDto(Guid idEmployees)
        {
            // The empty Split1 column sits between the Employees columns and the Department
            // columns, and its name is passed as the last argument below, marking where the
            // employee part of each row ends.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = '{idEmployees}' ";
            return GenericRepository.QueryMultipleObjects(sql, new Type[] {
                    typeof(EmployeeDto),
                    typeof(DepartmentDto)
                }, objects => {
                // The objects come in the order of the Type array: index 0 is the employee and
                // index 1 is the department.
                var employeeDto = (EmployeeDto)objects[0];
                var departmentDto = (DepartmentDto)objects[1];
                return new EmployeeDetailsDto
                {
                    Employee = employeeDto,
                    Department = departmentDto
                };
            }, null, "Split1"
            ).FirstOrDefault();
        }
        /// <summary>
        /// The checks run in a fixed order: an id wins and the other arguments are ignored, then
        /// login plus password, then login alone; with nothing supplied the method returns null.
        /// </summary>
        public UserDto GetUserDto(Guid? idUsers = null, string login = "", string password = "")
        {
            if (idUsers.HasValue)
            {
                return GenericRepository.Get<UserDto>(idUsers.Value);
            }

            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password))
            {
                string sql = "SELECT * FROM Users WHERE deletedAt IS NULL AND password = @Password AND username = @Login";

                // The password is run through SharedUtils.GetMd5Hash first, so it is compared with
                // the hash stored in the password column, not with the plain text.
                return GenericRepository.QueryCustom<UserDto>(sql, new { Password = SharedUtils.GetMd5Hash(password), Login = login }).FirstOrDefault();
            }

            if (!string.IsNullOrEmpty(login))
            {
                // This branch checks no password and matches the login against either username or
                // usernameAD; if several users match, the first row is taken.
                string sql = "SELECT * FROM Users WHERE deletedAt IS NULL AND (username = @Login OR usernameAD = @Login)";

                return GenericRepository.QueryCustom<UserDto>(sql, new { Login = login }).FirstOrDefault();
            }

            return null;
        }
        public List<MovementDto> GetMovementListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate, bool onlyTimeMovements = true)
        {
            // With onlyTimeMovements true, a NULL isTimeMoviment counts as a time movement; with
            // false, movements of every kind are returned.
            string addSelectWhere = onlyTimeMovements ? $@"AND (m.isTimeMoviment = 'True' OR m.isTimeMoviment IS NULL)   " : string.Empty;

            // BETWEEN includes both bounds. A movement is returned only if it is not ignored, has
            // approved NULL or true, and approvedBySuperior = 1; rows come back ordered by date.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL
                    {addSelectWhere}
                    AND m.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND m.ignored = 0
                    AND m.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND (m.approved IS NULL OR m.approved = 'True')
                    AND m.approvedBySuperior = 1
                ORDER BY m.date ASC";

            return GenericRepository.QueryCustom<MovementDto>(sql).ToList();
        }
        public List<MovementDto> GetMovementListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // Always limited to time movements, this returns those where either approval flag is
            // 0. A row whose approvedBySuperior is NULL matches neither this filter nor the one in
            // GetMovementListDto.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL
                    AND (m.isTimeMoviment = 'True' OR m.isTimeMoviment IS NULL)                     
                    AND m.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND m.ignored = 0
                    AND m.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND (m.approved = 0 OR m.approvedBySuperior = 0)
                ORDER BY m.date ASC";

            return GenericRepository.QueryCustom<MovementDto>(sql).ToList();
        }
        public RoleDto GetRoleByUserDto(Guid idUsers)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Roles AS r
                INNER JOIN UsersRoles AS ur ON ur.idRoles = r.idRoles
                WHERE r.deletedAt IS NULL
                  AND ur.deletedAt IS NULL
                  AND ur.idUsers = @IdUsers";
            // If the user has several active roles, only the first row returned is used; with no
            // active role the result is null.
            var result = GenericRepository.QueryCustom<RoleDto>(sql, new { IdUsers = idUsers }).FirstOrDefault();
            if (result != null)
            {
                // IsAdmin is not a column; it is worked out here by comparing the role id with
                // Oids.idRolesAdmin.
                result.IsAdmin = result.IdRoles == Oids.idRolesAdmin;
            }
            return result;
        }
        public List<FunctionDto> GetFunctionListDto(Guid idRoles)
        {
            string sql;
            // This stays null for the admin query, which has no placeholders.
            object parameters = null;

            // The admin role skips FunctionsRoles and gets every non-deleted function, sorted by
            // name, except names starting with 'APP access' and names equal to the other three
            // patterns, which contain no wildcards. Other roles get only their linked functions,
            // in no set order.
            if (idRoles == Oids.idRolesAdmin)
            {
                sql = $@"
                    SET DATEFORMAT ymd;
                    SELECT *
                    FROM Functions
                    WHERE deletedAt IS NULL
                      AND name NOT LIKE 'APP access%'
                      AND name NOT LIKE 'Funcionário'
                      AND name NOT LIKE 'Gestor'
                      AND name NOT LIKE 'Total'
                    ORDER BY Name";
            }
            else
            {
                sql = $@"
                    SET DATEFORMAT ymd;
                    SELECT f.*
                    FROM FunctionsRoles AS fr
                    INNER JOIN Functions AS f ON fr.idFunctions = f.idFunctions
                    WHERE fr.deletedAt IS NULL
                      AND f.deletedAt IS NULL
                      AND fr.idRoles = @IdRoles";
                parameters = new { IdRoles = idRoles };
            }

            return GenericRepository.QueryCustom<FunctionDto>(sql, parameters).ToList();
        }
        public List<EmployeeDto> GetEmployeeListDto(List<Guid> idEmployeesList)
        {
            // Only deleted employees are excluded; disabled ones are returned, in order of
            // employee number.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM Employees e
                WHERE e.deletedAt IS NULL
                  AND e.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                ORDER BY e.number";

            return GenericRepository.QueryCustom<EmployeeDto>(sql).ToList();
        }
        public List<AbsenceDto> GetAbsenceListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // The three OR branches catch absences that start in the range, end in it, or span it
            // entirely. Example: for the range Mar 1–Mar 31, an absence from Feb 20 to Apr 5
            // matches only the third branch.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM Absences a
                WHERE a.deletedAt IS NULL
                  AND a.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                  AND (
                      a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR (a.startDate < '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND a.endDate > '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                  )
                ORDER BY a.idEmployees, a.startDate";
            return GenericRepository.QueryCustom<AbsenceDto>(sql).ToList();
        }
        public List<VacationDto> GetVacationListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // Uses the same overlap test as absences, and also requires both approval flags to be
            // 1.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL
                  AND v.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                  AND (
                      v.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR v.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR (v.startDate < '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND v.endDate > '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                  )
                  AND v.approved = 1
                  AND v.approvedBySuperior = 1
                ORDER BY v.idEmployees, v.startDate";
            return GenericRepository.QueryCustom<VacationDto>(sql).ToList();
        }
        public List<VacationDto> GetVacationListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // The extra dateOfProccess branch returns a pending vacation processed inside the
            // window even when its own dates fall outside it. The result keeps rows where either
            // approval flag is 0.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL
                  AND v.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                  AND (
                      v.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR v.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR (v.startDate < '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND v.endDate > '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                      OR v.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                  )
                  AND (v.approved = 0 OR v.approvedBySuperior = 0)
                ORDER BY v.idEmployees, v.startDate";
            return GenericRepository.QueryCustom<VacationDto>(sql).ToList();
        }

        public List<EmployeeProfileSchedulesDto> GetEmployeeProfileSchedulesListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // These are the profile assignments that overlap the range. They are held in memory so
            // a profile can be chosen for each day without more queries.
            var profilesList = GetEmployeeProfileListDto(idEmployeesList, startDate, endDate);

            // Construir um SQL dinamicamente para cada idEmployee
            var unionQueries = new List<string>();
            // Each employee gets its own SELECT, and the SELECTs are later joined with UNION ALL.
            // Every employee walks the same day sequence from startDate to endDate, so all the
            // SELECTs have the same date columns in the same order.
            foreach (var id in idEmployeesList)
            {
                var daySelects = new List<string>();
                var joins = new List<string>();
                // Each block of days sharing one profile and one month gets its own pms{n}/ms{n}
                // alias pair, so a new join starts when the month or the profile changes.
                int joinIndex = 1;

                for (DateTime day = startDate; day <= endDate;)
                {
                    // If several assignments cover the day, the first one wins; since the list is
                    // ordered by idEmployee and dataInit, that is the one that starts earliest.
                    var profileForDay = profilesList.AsEnumerable().FirstOrDefault(row => row.IdEmployee == id && day >= row.DataInit && day <= row.DataEnd);
                    if (profileForDay != null)
                    {
                        var idProfile = profileForDay.IdProfile;
                        DateTime profileEndDate = profileForDay.DataEnd;
                        // endOfMonth is the first day of the next month, and the block ends one
                        // second before it, clipped to endDate and to the profile's end. Example:
                        // day Jan 15, endDate Mar 10, profile ending Feb 5 gives Jan 15–31 from
                        // ms1, then a second block for Feb 1–5.
                        var endOfMonth = new DateTime(day.Year, day.Month, 1).AddMonths(1);
                        var monthEndDate = endOfMonth <= endDate ? endOfMonth.AddSeconds(-1) : endDate;
                        if (monthEndDate > profileEndDate) monthEndDate = profileEndDate;

                        // Adicionar joins únicos
                        joins.Add($@"
            LEFT JOIN ProfileMonthSchedules pms{joinIndex} ON pms{joinIndex}.idProfile = '{idProfile}' AND pms{joinIndex}.deletedAt IS NULL AND pms{joinIndex}.year = {day.Year} AND pms{joinIndex}.month = {day.Month}
            LEFT JOIN MonthSchedules ms{joinIndex} ON ms{joinIndex}.idMonthSchedules = pms{joinIndex}.idMonthSchedules");

                        // This inner loop advances the outer day variable itself. The outer for
                        // has no increment, so it carries on from the first day after the block.
                        for (; day <= monthEndDate; day = day.AddDays(1))
                        {
                            // Each date reads MonthSchedules column day{N} for its day of the
                            // month, and the column is aliased with the ISO date.
                            var columnName = $"ms{joinIndex}.day{day.Day}";
                            var columnSelect = $"{columnName} as [{day:yyyy-MM-dd}]";
                            daySelects.Add(columnSelect);
                        }
                        joinIndex++;
                    }
                    else
                    {
                        // A day with no profile gets the Guid.Empty text as a constant column and
                        // moves on one day.
                        var columnSelect = $"'{Guid.Empty}' as [{day:yyyy-MM-dd}]";
                        daySelects.Add(columnSelect);
                        day = day.AddDays(1);
                    }
                }

                var daySelectsStr = string.Join(", ", daySelects);

                // An employee who is disabled or deleted yields no row, so they are missing from
                // the result rather than present with empty days.
                unionQueries.Add($@"
            SELECT e.idEmployees, 
                e.number, 
                e.name, 
                {daySelectsStr}
            FROM Employees e
                {string.Join(Environment.NewLine, joins)}
            WHERE e.deletedAt IS NULL 
                AND e.enable = 1
                AND e.idEmployees = '{id}'");
            }

            // An empty employee list leaves this empty, and the batch then holds only the SET
            // statement.
            var sql = string.Join(" UNION ALL ", unionQueries);
            var formatedSql = $@"SET DATEFORMAT ymd;
                {sql}";
            var rows = GenericRepository.QueryCustom<dynamic>(formatedSql);

            var result = new List<EmployeeProfileSchedulesDto>();
            foreach (var row in rows)
            {
                var dto = new EmployeeProfileSchedulesDto();

                dto.IdEmployees = Guid.Parse(row.idEmployees.ToString()); // "idEmployees" como GUID para EmployeeProfileSchedulesDto
                dto.Number = int.Parse(row.number.ToString()); // "number" como INT para EmployeeProfileSchedulesDto
                dto.Name = row.name.ToString(); // "name" como VARCHAR(50) para EmployeeProfileSchedulesDto

                // The cast relies on the dynamic row listing its columns as name/value pairs.
                foreach (var property in row as IDictionary<string, object>)
                {
                    // Only the date-named columns parse as dates; idEmployees, number and name do
                    // not, so they are skipped. Each key becomes midnight of its date.
                    if (DateTime.TryParse(property.Key, out DateTime day))
                    {
                        // A NULL, empty or non-GUID value is stored as Guid.Empty, so every date
                        // column returned has an entry in Schedule.
                        if (property.Value != null && !string.IsNullOrEmpty(property.Value.ToString()) && Guid.TryParse(property.Value.ToString(), out Guid scheduleId))
                        {
                            dto.Schedule[day] = scheduleId;
                        }
                        else
                        {
                            dto.Schedule[day] = Guid.Empty;
                        }
                    }
                }

                result.Add(dto);
            }

            return result;
        }

        public List<EmployeeProfileDto> GetEmployeeProfileListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // An assignment is kept when it overlaps the range (dataInit <= endDate and dataEnd >=
            // startDate) and its Profile is not deleted. The ordering by idEmployee and dataInit
            // decides which assignment wins in GetEmployeeProfileSchedulesListDto.
            var sql = $@"
                SELECT ep.*
                FROM EmployeeProfile ep
                JOIN Profile p ON ep.idProfile = p.idProfile
                WHERE ep.deletedAt IS NULL AND p.deletedAt IS NULL 
                    AND ep.idEmployee in ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND ep.dataInit <= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                    AND ep.dataEnd >= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY ep.idEmployee, ep.dataInit";

            return GenericRepository.QueryCustom<EmployeeProfileDto>(sql).ToList();
        }

        #endregion
    }
}
