/*
 * Holds the time-tracking logic's state: two data access layers over one connection string, the
 * loaded parameters, cached auxiliary lookup tables and the signed-in employee's details. The
 * expected order is construction, which may check the database version, then LoadParameters to
 * fill the parameters and caches. LoadEmployeeDetails follows to resolve the user, role and
 * allowed functions. LoadDetails then derives per-user lists and, for the portal, the header,
 * department trees and home page. IsHoliday, FunctionExists and GetEmployeeAggregateDto read these
 * caches and details, so they depend on the loads that fill them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils.Dtos.Helpers;
using time.track.utils.Shared;

namespace time.track.logic
{
    public class Logic
    {

        /// <summary>
        /// DataTable-based access; Datatabase below returns DTOs and is built on the same
        /// connection string.
        /// </summary>
        public DataLayer.DataLayer DbMethods { get; set; }
        public Parameters Parameters { get; set; }
        public Core Core { get; set; }
        /// <summary>
        /// Starts as an empty object after construction; LoadParameters fills its tables, and
        /// IsHoliday and GetEmployeeAggregateDto read them.
        /// </summary>
        public AuxiliarTablesDto AuxiliarTables { get; set; }
        /// <summary>
        /// Null until LoadEmployeeDetails finds a user; LoadDetails and FunctionExists dereference
        /// it.
        /// </summary>
        public EmployeeDetailsDto EmployeeDetails { get; set; }
        public DataLayer.DataLayerDtos Datatabase { get; }
        public string ClientId { get; set; }
        public bool UseCloud { get; set; }
        public Logic(string clientID, string picturesLocattion, string sqlConnectionString, bool useCloud, string path, string language, string appVersion)
        {
            DbMethods = new DataLayer.DataLayer(clientID, picturesLocattion, sqlConnectionString, useCloud);
            // The version check runs only with a non-empty connection string, and in cloud mode
            // only when a client ID is given; outside cloud mode the client ID is ignored.
            if (DbMethods.ConnectionString != "")
            {
                if (!useCloud || (useCloud && clientID != ""))
                {
                    DbMethods.CheckDatabaseVersion(path, language, appVersion);
                }
            }
            this.Datatabase = new DataLayer.DataLayerDtos(DbMethods.ConnectionString);
            // ClientId and UseCloud are assigned after Parameters and Core are built, so they
            // still hold their defaults while those constructors run.
            this.Parameters = new Parameters(this);
            this.Core = new Core(this);
            AuxiliarTables = new AuxiliarTablesDto();
            ClientId = clientID;
            UseCloud = useCloud;
        }
        public void LoadParameters(string picturesLocattion)
        {
            // Parameters is replaced by the object returned from loading all parameter rows; the
            // configuration and auxiliary tables are loaded only after that.
            Parameters = Parameters.LoadParameters(Parameters, this.Datatabase.GetAllParameterDto());
            Parameters.LoadConfigurationParametro(picturesLocattion);
            LoadAuxiliarTables();
        }
        private void LoadAuxiliarTables()
        {
            AuxiliarTables.AcademicDegrees = Datatabase.GetAllAcademicDegreeDto();
            AuxiliarTables.AptitudeExams = Datatabase.GetAllAptitudeExamDto();
            AuxiliarTables.Breaks = Datatabase.GetAllBreakDto();
            AuxiliarTables.BreakTypes = Datatabase.GetAllBreakTypeDto();
            AuxiliarTables.CareerFunctions = Datatabase.GetAllCareerFunctionDto();
            AuxiliarTables.Cities = Datatabase.GetAllCityDto();
            AuxiliarTables.Contingents = Datatabase.GetAllContingentDto();
            AuxiliarTables.Contracts = Datatabase.GetAllContractDto();
            AuxiliarTables.CostCenters = Datatabase.GetAllCostCenterDto();
            AuxiliarTables.Countries = Datatabase.GetAllCountryDto();
            AuxiliarTables.Departments = Datatabase.GetAllDepartmentDto();
            AuxiliarTables.Devices = Datatabase.GetAllDeviceDto();
            AuxiliarTables.Employees = Datatabase.GetAllEmployeeDto();
            AuxiliarTables.Functions = Datatabase.GetAllFunctionDto();
            AuxiliarTables.Holidays = Datatabase.GetAllHolidayDto();
            AuxiliarTables.MovimentReasons = Datatabase.GetAllMovimentReasonDto();
            AuxiliarTables.MovimentTypes = Datatabase.GetAllMovimentTypeDto();
            AuxiliarTables.Nationalities = Datatabase.GetAllNationalityDto();
            AuxiliarTables.OperationalRequirements = Datatabase.GetAllOperationalRequirementDto();
            AuxiliarTables.Profiles = Datatabase.GetAllProfileDto();
            AuxiliarTables.Schedules = Datatabase.GetAllScheduleDto();
            AuxiliarTables.Reasons = Datatabase.GetAllReasonDto();
            AuxiliarTables.Roles = Datatabase.GetAllRoleDto();
            AuxiliarTables.Skills = Datatabase.GetAllSkillDto();
            AuxiliarTables.TaskManagementProfiles = Datatabase.GetAllTaskManagementProfileDto();
            AuxiliarTables.TypeExtraHours = Datatabase.GetAllTypeExtraHourDto();
            AuxiliarTables.EmployeeWorkCities = Datatabase.GetAllEmployeeWorkCityDto();
        }

        public bool IsHoliday(int day, int month, int year)
        {
            // A holiday matches on day and month, and also on year unless it is fixed. A fixed
            // entry for day 25, month 12 matches every year, while a non-fixed one with year 2023
            // matches only 2023. Holidays must have been loaded by LoadParameters first.
            List<HolidayDto> holidayList = AuxiliarTables.Holidays.Where(x => (x.Day == day && x.Month == month && (x.Year == year || x.Fixed))).ToList();
            if (holidayList != null && holidayList.Count > 0)
                return true;
            return false;
        }


        public void LoadEmployeeDetails(string appName, UserDto userDto = null, Guid? idUsers = null, bool portal = false)
        {
            // With no user object given, the user is looked up by idUsers. If that still yields
            // nothing, the method returns without touching EmployeeDetails or the repository
            // context.
            if (userDto == null)
                userDto = this.Datatabase.GetUserDto(idUsers, "", "");
            if (userDto != null)
            {
                // Sets the repository's employee, local IP address, app name and browser and
                // device info before the queries below are made through it.
                this.Datatabase.GenericRepository.IdEmployees = userDto.IdEmployees;
                this.Datatabase.GenericRepository.IpAddress = Utils.LocalIPAddress();
                this.Datatabase.GenericRepository.App = appName;
                this.Datatabase.GenericRepository.BrowserInfo = SharedUtils.GetBrowserInfo();
                this.Datatabase.GenericRepository.DeviceInfo = SharedUtils.GetDeviceInfo();
                EmployeeDetails = this.Datatabase.GetEmployeeDetailsDto(userDto.IdEmployees);
                EmployeeDetails.User = userDto;
                EmployeeDetails.Role = Datatabase.GetRoleByUserDto(EmployeeDetails.User.IdUsers);
                // Functions are resolved through the role, so FunctionExists answers per role
                // rather than per user.
                EmployeeDetails.FunctionList = Datatabase.GetFunctionListDto(EmployeeDetails.Role.IdRoles);

                // -1 means the user's approval flag is unset, and it then defaults to true only
                // for the admin role; any other value is converted by SharedUtils.GetBool.
                if (EmployeeDetails.User.AdminApproval == -1)
                {
                    if (EmployeeDetails.Role.IdRoles == Oids.idRolesAdmin)
                        EmployeeDetails.User.AdminApprovalBool = true;
                    else
                        EmployeeDetails.User.AdminApprovalBool = false;
                }
                else
                    EmployeeDetails.User.AdminApprovalBool = SharedUtils.GetBool(EmployeeDetails.User.AdminApproval, true);

                // OnlyIsData follows the same rule: when unset (-1) it defaults to true for the
                // employee and employee-marketing roles and false for others.
                if (EmployeeDetails.Role.OnlyIsData == -1)
                {
                    if (EmployeeDetails.Role.IdRoles == Oids.idRolesEmployee || EmployeeDetails.Role.IdRoles == Oids.idRolesEmployeeMarketing)
                        EmployeeDetails.Role.OnlyIsDataBool = true;
                    else
                        EmployeeDetails.Role.OnlyIsDataBool = false;
                }
                else
                    EmployeeDetails.Role.OnlyIsDataBool = SharedUtils.GetBool(EmployeeDetails.Role.OnlyIsData, true);

                EmployeeDetails.StartDateFilters = Utils.appStartDate;
                EmployeeDetails.EndDateFilters = Utils.appEndDate;
            }
        }

        public void LoadDetails(bool portal = false)
        {
            // Requires LoadEmployeeDetails to have set EmployeeDetails with its user and employee,
            // and Parameters to hold the department table.
            EmployeeDetails.DepartmentList = SharedUtils.MapDataTableToList<DepartmentDto>(this.Parameters.AllAuxTab.Departments, false);
            // Users allowed every reason get the cached reason table passed through
            // SharedUtils.DeepClone; others get the reasons queried for their user ID.
            if (EmployeeDetails.User.AllReasonsAvailable)
            {
                EmployeeDetails.ReasonList = SharedUtils.DeepClone(AuxiliarTables.Reasons);
            }
            else
                EmployeeDetails.ReasonList = Datatabase.GetReasonListDtoByUser(EmployeeDetails.User.IdUsers);
            if (portal)
            {

                // Falls back to the username when the employee name is empty. In cloud mode the
                // client ID is appended, so user "admin" of client "C01" shows "admin (C01)".
                EmployeeDetails.HeaderName = string.IsNullOrEmpty(EmployeeDetails.Employee.Name) ? EmployeeDetails.User.Username : EmployeeDetails.Employee.Name;
                if (UseCloud)
                    EmployeeDetails.HeaderName += " (" + ClientId + ")";

                GetTopDepartment(EmployeeDetails.Employee.IdDepartment.ToString());
                (EmployeeDetails.TreeDepartmentsList, EmployeeDetails.TreeDepartmentsEmployeesList) = Utils.GetDepartmentsEmployeesTree(this);

                (EmployeeDetails.TreeCostCenterList, EmployeeDetails.TreeCostCenterTasksList) = Utils.GetCostCenterTask(this);

                // The dashboard is the home page when the role has its function. Otherwise the
                // first function found in the order below picks the page, and with none of them
                // the dashboard URL is kept.
                string url = @"../Common/Dashboard.aspx";
                if (!FunctionExists(Oids.idFunctionstimetrackPortalDashboard))
                {
                    if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsUpdate))
                        url = "../Employees/EmployeeMovements.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsRead))
                        url = "../Employees/Default.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalDayResume))
                        url = "../Employees/EmployeeWorkResumeNew.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMonthResume))
                        url = "../Employees/EmployeeWorkResume.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalTrackingRequests))
                        url = "../WorkFlow/ConsultTrackingRequests.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalAbsencesRead))
                        url = "../WorkFlow/FormConsultAbsences.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalVacationsRead))
                        url = "../WorkFlow/Vacations.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsChangePassword))
                        url = "../Common/EditAcount.aspx";
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMaterialRequisition))
                        url = "../MaterialRequest/MaterialRequestList.aspx";

                }
                EmployeeDetails.HomeUrl = url;
            }
        }

        private void GetTopDepartment(string idDepartment)
        {
            DataTable allDepartments = DbMethods.getAllDepartments();
            EmployeeDetails.CompanyCSS = GetTopCompanyCss(idDepartment, allDepartments);
        }
        private string GetTopCompanyCss(string idDepartment, DataTable dtDepartments)
        {
            // Walks from the given department up through idFather until it finds a department with
            // a non-empty css value. This fixed department ID ends the walk with an empty string,
            // as does an ID with no row. For example, a department with no css whose father has
            // css "blue" yields "blue".
            if (idDepartment == "623e6c22-5f51-469d-851e-818b95d5bf33")
                return string.Empty;

            DataRow[] rows = dtDepartments.Select("idDepartment = '" + idDepartment + "'");
            if (rows.Length > 0)
            {
                string css = rows[0]["css"].ToString();
                if (!string.IsNullOrEmpty(css))
                    return css;
                else
                    return GetTopCompanyCss(rows[0]["idFather"].ToString(), dtDepartments);
            }
            return string.Empty;
        }

        public bool FunctionExists(String id)
        {
            // Guid.Parse throws FormatException when the text is not a valid GUID.
            return FunctionExists(Guid.Parse(id));
        }

        public bool FunctionExists(Guid id)
        {
            // Returns false when no function list was loaded; EmployeeDetails itself must be set.
            return this.EmployeeDetails.FunctionList != null ? this.EmployeeDetails.FunctionList.Any(f => f.IdFunctions == id) : false;
        }

        public void LogExceptions(String errorMessage, Exception ex, string methodName)
        {
            if (String.IsNullOrEmpty(errorMessage))
            {
                // An empty message is replaced by one built from the method name, exception
                // message and stack trace. In cloud mode the client ID comes first, padded
                // left-aligned to 20 characters, so "C01" gets 17 trailing spaces.
                errorMessage = (UseCloud ? String.Format("{0,-20}", ClientId) : "") +
                                                     "Error on " + methodName + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
            }

            Log.Error(errorMessage, ex);
        }


        public EmployeeAggregateDto GetEmployeeAggregateDto(Guid idEmployees)
        {
            EmployeeAggregateDto emp = new EmployeeAggregateDto();
            // The list queries take a set of employee IDs, so the single ID is wrapped in a
            // one-element list.
            List<Guid> auxList = new List<Guid> { idEmployees };
            EmployeeDetailsDto employeeDetailsDto = Datatabase.GetEmployeeDetailsDto(idEmployees);
            emp.Employee = employeeDetailsDto.Employee;
            emp.Department = employeeDetailsDto.Department;
            emp.EmployeeContractList = new System.ComponentModel.BindingList<EmployeeContractDto>(Datatabase.GetEmployeeContractListDto(auxList));
            emp.EmployeeContingentList = new System.ComponentModel.BindingList<EmployeeContingentDto>(Datatabase.GetEmployeeContingentListDto(auxList));
            emp.EmployeeTypeExtraHourList = new System.ComponentModel.BindingList<EmployeeTypeExtraHourDto>(Datatabase.GetEmployeeTypeExtraHourListDto(auxList));
            emp.EmployeeWorkCityList = new System.ComponentModel.BindingList<EmployeeWorkCityDto>(Datatabase.GetEmployeeWorkCityListDto(auxList));
            // With no extra-hour types stored for the employee, the list is built by DtoMapper
            // from the cached TypeExtraHours table for this employee, which requires
            // LoadParameters to have run.
            if (emp.EmployeeTypeExtraHourList == null || emp.EmployeeTypeExtraHourList.Count == 0)
            {
                emp.EmployeeTypeExtraHourList = new System.ComponentModel.BindingList<EmployeeTypeExtraHourDto>(DtoMapper.ToEmployeeTypeExtraHourDtoList(this.AuxiliarTables.TypeExtraHours, idEmployees));
            }

            return emp;
        }
    }
}
