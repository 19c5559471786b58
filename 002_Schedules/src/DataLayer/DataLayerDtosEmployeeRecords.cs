/*
 * Reads and soft-deletes employee time-tracking records by building SQL Server query text and
 * passing it to GenericRepository, which maps the rows onto DTOs. Most reads insert the employee
 * ids through SharedUtils.ListGuidToStringSql into an IN list, and they format the window bounds
 * as "yyyy-MM-dd HH:mm:ss" literals after SET DATEFORMAT ymd. Joined reads add an empty Split
 * column between the tables so each row can be cut into two or three DTOs that a lambda then
 * pairs. Each delete method builds one filter fragment and shares it between an UPDATE that stamps
 * deletedAt and a SELECT, and both go to UpdateDeleteCustom. The methods share no state and can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Repositories;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        /// <summary>
        /// Returns the live schedule changes of the given employees inside the window, grouped by
        /// employee and then in date order. BETWEEN includes both ends, so with endDate at 00:00:00
        /// a change stamped 00:00:01 that day is left out.
        /// </summary>
        public List<ScheduleChangeDto> GetScheduleChangeListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                SELECT sc.*
                FROM SchedulesChanges sc
                WHERE sc.deletedAt IS NULL 
                    AND sc.idEmployee in ({SharedUtils.ListGuidToStringSql(idEmployeesList)})                     
                    AND sc.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                ORDER BY sc.idEmployee, sc.date";

            return GenericRepository.QueryCustom<ScheduleChangeDto>(query).ToList();
        }

        /// <summary>
        /// Returns live Scale rows for the employees in the window, ordered by employee and date.
        /// The filter column here is idEmployees, not idEmployee. SET DATEFORMAT ymd makes SQL
        /// Server read the literals as year-month-day whatever the session language is.
        /// </summary>
        public List<ScaleDto> GetScaleListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"SET DATEFORMAT ymd
                SELECT s.*
                FROM Scale s
                WHERE s.deletedAt IS NULL
                    AND s.idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND s.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY s.idEmployees, s.date ";

            return GenericRepository.QueryCustom<ScaleDto>(query).ToList();
        }

        /// <summary>
        /// Returns the live breaks of a single schedule, ordered by exit hour. There is no employee
        /// or date filter, so every break row of that schedule comes back.
        /// </summary>
        public List<BreakDto> GetBreakListDtoBySchedule(Guid idSchedules)
        {
            var query = string.Format(@"
                SET DATEFORMAT ymd
                SELECT b.*
                FROM Breaks b
                WHERE b.deletedAt IS NULL 
                  AND b.idSchedules = '{0}'
                ORDER BY b.exitHour", idSchedules);

            return GenericRepository.QueryCustom<BreakDto>(query).ToList();
        }

        /// <summary>
        /// Returns the absences that both approval flags accept and that touch the window, each
        /// paired with its reason row. The inner join drops any absence whose reason id has no
        /// match in Reasons.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // The empty Split1 column sits between the absence columns and the reason columns. Its
            // name is passed as the last argument to QueryMultipleObjects, so each row is cut at
            // that point into the two types.
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                JOIN Reasons r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL
                    AND a.approved = 1 
                    AND a.approvedBySuperior = 1
                    AND a.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND (
                        a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR (a.startDate < '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND a.endDate > '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                        OR a.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    )
                ORDER BY a.idEmployees, a.startDate";

            // objects holds one instance for each entry of the Type array, in the same order, so
            // index 0 is the absence and index 1 is the reason. Reordering either list without the
            // other breaks the casts.
            return GenericRepository.QueryMultipleObjects<AbsenceWithReasonDto>(querySql,
            new Type[] { typeof(AbsenceDto), typeof(ReasonDto) },
            objects =>
            {
                var absence = (AbsenceDto)objects[0];
                var reason = (ReasonDto)objects[1];

                return new AbsenceWithReasonDto
                {
                    Absence = absence,
                    Reason = reason
                };
            }, null, "Split1").ToList();
        }

        /// <summary>
        /// Same window logic and pairing as the approved variant, but it keeps absences where
        /// either flag is 0. A row whose flags are NULL satisfies neither "= 1" nor "= 0", so it
        /// appears in neither list.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                JOIN Reasons r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL
                    AND (a.approved = 0 OR a.approvedBySuperior = 0)
                    AND a.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND (
                        a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR (a.startDate < '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND a.endDate > '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                        OR a.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    )
                ORDER BY a.idEmployees, a.startDate";

            return GenericRepository.QueryMultipleObjects<AbsenceWithReasonDto>(querySql,
            new Type[] { typeof(AbsenceDto), typeof(ReasonDto) },
            objects =>
            {
                var absence = (AbsenceDto)objects[0];
                var reason = (ReasonDto)objects[1];

                return new AbsenceWithReasonDto
                {
                    Absence = absence,
                    Reason = reason
                };
            }, null, "Split1").ToList();
        }

        /// <summary>
        /// Despite its name, this loads a single live employee together with its department. The
        /// result is null when the employee is missing or deleted, or when no department matches,
        /// because the join is inner. The employee's deletedAt is checked, but the department's is
        /// not.
        /// </summary>
        public EmployeeDetailsDto GetAbsenceWithReasonDto(Guid idEmployees)
        {            
            var querySql = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = '{0}' ", idEmployees);

            return GenericRepository.QueryMultipleObjects<EmployeeDetailsDto>(querySql,
            new Type[] { typeof(EmployeeDto), typeof(DepartmentDto) },
            objects =>
            {
                var employee = (EmployeeDto)objects[0];
                var department = (DepartmentDto)objects[1];

                return new EmployeeDetailsDto
                {
                    Employee = employee,
                    Department = department
                };
            }, null, "Split1").FirstOrDefault();
        }

        /// <summary>
        /// Returns the reasons linked to a user through UsersReasons, sorted by name. Both the
        /// reason and the link must be undeleted, so a removed link hides the reason even when the
        /// reason itself is still live.
        /// </summary>
        public List<ReasonDto> GetReasonListDtoByUser(Guid idUsers)
        {            
            var querySql = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Reasons AS r
                JOIN UsersReasons AS ur ON r.idReasons = ur.idReasons
                WHERE r.deletedAt IS NULL AND ur.deletedAt IS NULL AND ur.idUsers = '{0}'
                ORDER BY r.name", idUsers);

            return GenericRepository.QueryCustom<ReasonDto>(querySql).ToList();
        }

        /// <summary>
        /// Returns every live ReasonsContingent row for one reason, in no set order.
        /// </summary>
        public List<ReasonContingentDto> GetReasonContingentListDtoByReason(Guid idReasons)
        {            
            var querySql = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM ReasonsContingent AS r
                WHERE r.deletedAt IS NULL AND r.idReasons = '{0}'", idReasons);

            return GenericRepository.QueryCustom<ReasonContingentDto>(querySql).ToList();
        }
        // Método para obtener todos los registros de AuditLog, opcionalmente filtrados por fecha
        public List<AuditLogDto> GetAuditLogDto(DateTime? startDate = null, DateTime? endDate = null, string actionFilter = null)
        {
            // "WHERE 1 = 1" lets each optional filter below be added as a plain " AND ..." whether
            // or not an earlier filter was added. With no arguments, every AuditLog row is
            // returned.
            var query = @"
            SET DATEFORMAT ymd;
            SELECT * 
            FROM AuditLog
            WHERE 1 = 1";

            // Añadir condiciones de filtro de fecha
            if (startDate.HasValue)
            {
                // Both bounds are inclusive and each can be set alone, so giving only endDate
                // returns everything up to and including that instant.
                query += " AND ActionDate >= @StartDate";
            }

            if (endDate.HasValue)
            {
                query += " AND ActionDate <= @EndDate";
            }
           

            // Añadir filtro por acción si se proporciona
            if (!string.IsNullOrEmpty(actionFilter))
            {
                // A null or empty actionFilter adds no condition, and the match is an exact
                // equality, not a pattern.
                query += " AND Action = @ActionFilter";
            }

            // The ORDER BY has to be added after every filter, because an AND placed after it
            // would not be valid SQL. All three parameters are always sent, and the ones the text
            // does not reference have no effect.
            query += " ORDER BY actionDate";

            // Usamos el método QueryCustom de GenericRepository para ejecutar la consulta
            return GenericRepository.QueryCustom<AuditLogDto>(query, new
            {
                StartDate = startDate,
                EndDate = endDate,
                ActionFilter = actionFilter
            }).ToList();
        }
        /// <summary>
        /// Returns the live contract assignments of the given employees. Sorting is by startDate
        /// alone, so rows for different employees come back mixed together in date order.
        /// </summary>
        public List<EmployeeContractDto> GetEmployeeContractListDto(List<Guid> idEmployeesList)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeeContract ec
                WHERE ec.deletedAt IS NULL AND ec.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                ORDER BY ec.startDate ";

            return GenericRepository.QueryCustom<EmployeeContractDto>(query).ToList();
        }

        /// <summary>
        /// Pairs each live assignment of one employee with its contract definition, split at
        /// Split1. Assignments whose contract is deleted or missing are dropped by the inner join
        /// and the c.deletedAt filter.
        /// </summary>
        public List<EmployeeContractAggregateDto> GetEmployeeContractAggregateListDto(Guid idEmployees)
        {
            var querySql = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT ec.*, '' AS Split1, c.*
                FROM EmployeeContract ec
                INNER JOIN Contracts c ON ec.idContract = c.idContract
                WHERE ec.deletedAt IS NULL AND c.deletedAt IS NULL AND ec.idEmployee = '{0}' ", idEmployees);

            return GenericRepository.QueryMultipleObjects<EmployeeContractAggregateDto>(querySql,
            new Type[] { typeof(EmployeeContractDto), typeof(ContractDto) },
            objects =>
            {
                var employeeContract = (EmployeeContractDto)objects[0];
                var contract = (ContractDto)objects[1];

                return new EmployeeContractAggregateDto
                {
                    EmployeeContract = employeeContract,
                    Contract = contract
                };
            }, null, "Split1").ToList();
        }

        public bool DeleteAllEmployeesSystemFaultsDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // The shared fragment begins with FROM and a join so that it can follow both "UPDATE a
            // SET ..." and "SELECT a.*". It selects live absences that have a system-fault reason
            // and no comment text and whose processing date falls in the window. Absences with a
            // comment are kept even when they are system faults.
            var query = $@"
                FROM Absences as a
                INNER JOIN Reasons as r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL 
                    AND a.idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND r.idReasons in ({SharedUtils.GetQuerySystemFault()})
                    AND (a.comments IS NULL OR a.comments = '')
                    AND a.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' and '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}';";

            // This is a soft delete. The matching rows stay in the table, and deletedAt is set to
            // the current time, so every read in this class that checks deletedAt IS NULL stops
            // seeing them.
            var queryUpdate = $@"
                SET DATEFORMAT ymd;
                UPDATE a
                SET a.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var queryGet = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                {query}";

            // UpdateDeleteCustom receives the update, the key column and table name, and the
            // select built on the same fragment, so both statements address the same rows. Its
            // bool result is returned unchanged.
            return GenericRepository.UpdateDeleteCustom(queryUpdate, columnName: "idAbsences", "Absences", queryGet, null, false);
        }

        /// <summary>
        /// Soft-deletes the live extra-hour rows of the given employees inside the window.
        /// </summary>
        public bool DeleteExtraHoursFromEmployeeOnPeriodDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // A row counts when its processing date is in the window. Only when that date is NULL
            // does its own date decide, so a row processed outside the window is kept even if its
            // date falls inside.
            var query = $@"
                WHERE deletedAt IS NULL 
                    AND idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND (dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' OR (dateOfProccess IS NULL AND date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'));";

            // The fragment here begins with WHERE, so it can follow the single-table UPDATE
            // directly. The "\r\n" only separates the SET clause from it.
            var queryUpdate = $"SET DATEFORMAT ymd UPDATE ExtraHours SET deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}' \r\n{query}";

            var queryGet = $@"
                SET DATEFORMAT ymd;
                SELECT * 
                FROM ExtraHours
                {query}";

            return GenericRepository.UpdateDeleteCustom(queryUpdate, columnName: "idExtraHours", "ExtraHours", queryGet, null, false);
        }

        /// <summary>
        /// Marks the live exceptions of the given employees within the window as ignored and
        /// deleted in one UPDATE. The filter uses idEmployee, while the extra-hour filter uses
        /// idEmployees.
        /// </summary>
        public bool DeleteExceptionsDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                WHERE deletedAt IS NULL 
                    AND idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}';";

            var queryUpdate = $"SET DATEFORMAT ymd UPDATE [Exceptions] SET ignored = '1', deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}' \r\n{query}";

            var queryGet = $@"
                SET DATEFORMAT ymd;
                SELECT * 
                FROM Exceptions
                {query}";

            return GenericRepository.UpdateDeleteCustom(queryUpdate, columnName: "idExceptions", "Exceptions", queryGet, null, false);
        }

        /// <summary>
        /// Looks for a live movement of the employee with exactly the same timestamp, down to the
        /// second. It returns the first match, or null when there is none, so a non-null result
        /// means that the movement already exists.
        /// </summary>
        public MovementDto GetDuplicatedMovementDto(Guid idEmployees, DateTime date)
        {
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL                 
                    AND m.idEmployee = '{idEmployees}'
                    AND m.date = '{SharedUtils.DateTimeToString(date, "yyyy-MM-dd HH:mm:ss")}'";

            return GenericRepository.QueryCustom<MovementDto>(querySql).FirstOrDefault();
        }

        public TaskManagementDto GetTaskManagementDtoByCode(string code)
        {
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TaskManagement AS t
                WHERE t.deletedAt IS NULL                 
                    AND t.code = @Code";

            return GenericRepository.QueryCustom<TaskManagementDto>(querySql, new { Code = code }).FirstOrDefault();
        }

        /// <summary>
        /// Returns the live work-resume rows of the given employees in the window, ordered by
        /// employee and then by date.
        /// </summary>
        public List<WorkResumeDto> GetWorkResumeListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT w.*
                FROM WorkResume w
                WHERE w.deletedAt IS NULL
                  AND w.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                  AND w.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY w.idEmployee, w.date";

            return GenericRepository.QueryCustom<WorkResumeDto>(query).ToList();
        }

        /// <summary>
        /// Returns the live vacation resume of one employee for one year, or null when there is
        /// none. If there are several, only the first is returned.
        /// </summary>
        public VacationResumeDto GetVacationResumeDtoByEmployeeAndYear(Guid idEmployees, int year)
        {
            var query = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT vr.*
                FROM VacationsResume vr
                WHERE vr.deletedAt IS NULL
                  AND vr.idEmployee = '{0}'
                  AND vr.year = '{1}'", idEmployees, year);

            return GenericRepository.QueryCustom<VacationResumeDto>(query).FirstOrDefault();
        }

        /// <summary>
        /// Returns hour-package rows in the window that the employee has justified but that are not
        /// yet approved, grouped by employee and date.
        /// </summary>
        public List<HourPackageResumeDto> GetHourPackageResumeListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT hpr.*
                FROM HoursPackageResume hpr
                WHERE hpr.deletedAt IS NULL
                    AND hpr.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND hpr.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND hpr.approved = 0 
                    AND hpr.justificationByEmployee = 1
                ORDER BY hpr.idEmployee, hpr.date";

            return GenericRepository.QueryCustom<HourPackageResumeDto>(query).ToList();
        }

        /// <summary>
        /// Returns unfinished task movements that started in the window. A movement counts when one
        /// of the employees is either assigned to it or started it, so the same list is inserted
        /// twice.
        /// </summary>
        public List<TaskManagementEmployeeOrMachineMovementDto> GetTaskManagementEmployeeOrMachineMovementListDtoToClose(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT tmemm.*
                FROM TaskManagementEmployeesOrMachinesMovements tmemm
                WHERE tmemm.deletedAt IS NULL
                    AND (tmemm.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) OR tmemm.idEmployeesThatStarted IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)}))
                    AND tmemm.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND tmemm.done = 0 
                ORDER BY tmemm.idEmployees, tmemm.startDate";

            return GenericRepository.QueryCustom<TaskManagementEmployeeOrMachineMovementDto>(query).ToList();
        }

        #region EMPLOYEES CONTINGENTS
        /// <summary>
        /// Returns every live contingent of the given employees, ordered by employee and start
        /// date, with no date window.
        /// </summary>
        public List<EmployeeContingentDto> GetEmployeeContingentListDto(List<Guid> idEmployeesList)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeesContingent ec
                WHERE ec.deletedAt IS NULL
                    AND ec.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                ORDER BY ec.idEmployees, ec.startDate";

            return GenericRepository.QueryCustom<EmployeeContingentDto>(query).ToList();
        }

        /// <summary>
        /// Returns the live values stored under one employee contingent.
        /// </summary>
        public List<EmployeeContingentValueDto> GetEmployeeContingentValueListDto(Guid idEmployeesContingent)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT ecv.*
                FROM EmployeesContingentValues ecv
                WHERE ecv.deletedAt IS NULL
                    AND ecv.idEmployeesContingent = '{idEmployeesContingent}' ";

            return GenericRepository.QueryCustom<EmployeeContingentValueDto>(query).ToList();
        }

        /// <summary>
        /// Returns the live reason links of one contingent, the reverse lookup of
        /// GetReasonContingentListDtoByReason.
        /// </summary>
        public List<ReasonContingentDto> GetReasonContingentListDtoByContingent(Guid idContingent)
        {            
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT rc.*
                FROM ReasonsContingent rc
                WHERE rc.deletedAt IS NULL
                    AND rc.idContingent = '{idContingent}' ";

            return GenericRepository.QueryCustom<ReasonContingentDto>(querySql).ToList();
        }
        #endregion EMPLOYEES CONTINGENTS

        #region EMPLOYEES COSTCENTERS
        /// <summary>
        /// Returns the live cost-center assignments of the given employees, ordered only by
        /// employee.
        /// </summary>
        public List<EmployeeCostCenterDto> GetEmployeeCostCenterListDto(List<Guid> idEmployeesList)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT ecc.*
                FROM EmployeesCostCenter ecc
                WHERE ecc.deletedAt IS NULL
                    AND ecc.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                ORDER BY ecc.idEmployees ";

            return GenericRepository.QueryCustom<EmployeeCostCenterDto>(query).ToList();
        }
        #endregion EMPLOYEES COSTCENTERS

        #region MOVEMENTS        
        public List<MovementAggregateDto> GetMovementAggregateListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // Each row carries the employee, the movement and the device, separated by Split1 and
            // Split2. Only movements that are live and not ignored are kept, with approved either
            // NULL or true and approvedBySuperior set. The inner joins drop movements whose
            // employee or device row is missing. The ordering is by date only, so employees
            // interleave.
            var querySql = $@"                
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, m.*, '' AS Split2, d.*
                FROM Moviments AS m
                JOIN Employees e ON e.idEmployees = m.idEmployee
                JOIN Devices d ON d.idDevices = m.device
                WHERE m.deletedAt IS NULL 
                    AND m.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND m.ignored = 0
                    AND m.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND (m.approved IS NULL OR m.approved = 'True')
                    AND m.approvedBySuperior = 1
                ORDER BY m.date ASC";

            // "Split1,Split2" gives the two cut points, which produce three objects in the order
            // of the Type array: employee, movement, device.
            return GenericRepository.QueryMultipleObjects<MovementAggregateDto>(querySql,
            new Type[] { typeof(EmployeeDto), typeof(MovementDto), typeof(DeviceDto) },
            objects =>
            {
                var employee = (EmployeeDto)objects[0];
                var movement = (MovementDto)objects[1];
                var device = (DeviceDto)objects[2];

                return new MovementAggregateDto
                {
                    Employee = employee,
                    Movement = movement,
                    Device = device
                };
            }, null, "Split1,Split2").ToList();
        }
        #endregion MOVEMENTS

        #region EMPLOYEES AUTOMATIC INOUT
        public List<EmployeeAutomaticInOutDto> GetEmployeeAutomaticInOutListDtoToProcess(List<Guid> idEmployeesList)
        {
            // An empty id list adds no employee filter at all, so every qualifying employee is
            // processed rather than none.
            var filterEmployees = idEmployeesList.Count == 0 ? string.Empty : $"AND eaio.idEmployee IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})";
            
            // Keeps active rules whose lastRun is before both their own endDate column and
            // 23:59:59 of the previous day. For example, a rule last run at 23:59:59 yesterday is
            // skipped, while one run earlier yesterday is picked up. The employee must be enabled
            // and have typeOfApproval 0, 3 or 4.
            var querySql = $@"
                SET DATEFORMAT ymd;
                SELECT eaio.*
                FROM EmployeesAutomaticInsOuts eaio
                JOIN Employees e ON e.idEmployees = eaio.idEmployee
                WHERE eaio.deletedAt IS NULL
                    AND eaio.active = 1 
                    AND eaio.lastRun < endDate
                    AND eaio.lastRun < '{SharedUtils.DateTimeToString(DateTime.Now.Date.AddSeconds(-1), "yyyy-MM-dd HH:mm:ss")}'
                    AND e.enable = 1 AND (e.typeOfApproval = 0 OR e.typeOfApproval = 3 OR e.typeOfApproval = 4)
                    {filterEmployees}
                ORDER BY eaio.idEmployee, eaio.time ";

            return GenericRepository.QueryCustom<EmployeeAutomaticInOutDto>(querySql).ToList();
        }
        #endregion EMPLOYEES AUTOMATIC INOUT

        #region EMPLOYE TYPE EXTRAHOUR
        /// <summary>
        /// Returns the live extra-hour types of the given employees, ordered by employee and then
        /// by code.
        /// </summary>
        public List<EmployeeTypeExtraHourDto> GetEmployeeTypeExtraHourListDto(List<Guid> idEmployeesList)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT etee.*
                FROM EmployeesTypeExtraHours etee
                WHERE etee.deletedAt IS NULL AND etee.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                ORDER BY etee.idEmployees, etee.code ";

            return GenericRepository.QueryCustom<EmployeeTypeExtraHourDto>(query).ToList();
        }
        #endregion 
               
        #region TYPE EXTRAHOUR BY COUNTRY
        /// <summary>
        /// Returns the live extra-hour types defined for one country, ordered by code.
        /// </summary>
        public List<TypeExtraHourByCountryDto> GetTypeExtraHourByCountryListDto(Guid idCountry)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TypeExtraHoursByCountry t
                WHERE t.deletedAt IS NULL AND t.idCountry = '{idCountry}'
                ORDER BY t.code ";

            return GenericRepository.QueryCustom<TypeExtraHourByCountryDto>(query).ToList();
        }
        #endregion
        
    }
}
