/*
 * Turns completed task intervals from time-tracking movements into rows and posts them as
 * work-order employee times to a remote API, then writes each item's outcome back to the database.
 * GetTasksToExport pairs each task-exit movement in the period with the latest task start for the
 * same work code in the preceding day, building a DataTable of durations in hours. ExportTasks
 * sends that table as a JSON array, matches each response item back to a row and marks the
 * movements as sent or the task as closed. SgmTask and SgmTaskResponse describe the response
 * items, and all SgmApi instances share one static HttpClient.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    /// Shape of one response item: the posted fields echoed back, plus a per-item responseData
    /// carrying the result code and message.
    /// </summary>
    public class SgmTask
    {
        public string workOrderId { get; set; }
        public string date { get; set; }
        public string duration { get; set; }
        public string employeeCode { get; set; }

        public SgmTaskResponse responseData { get; set; }
        
    }
    public class SgmTaskResponse
    {
        public string result { get; set; }
        public string message { get; set; }
    }
    public class SgmApi
    {
        private readonly Logic _logic;
        private readonly string _url;
        /// <summary>
        /// The static client below is reassigned by every constructor call, so the base URL of the
        /// most recently built SgmApi applies to all instances.
        /// </summary>
        private readonly HttpMessageHandler handler = new HttpClientHandler();
        private static HttpClient client = null;

        public SgmApi(Logic logic, string url)
        {
            _logic = logic;
            _url = url;

            // The trailing slash keeps the last path segment of the base URL when the relative
            // endpoint is resolved. Without it, a base ending in ".../sgm" would resolve the
            // endpoint beside "sgm" instead of under it.
            if (!_url.EndsWith("/"))
            {
                _url += "/";
            }

            client = new HttpClient(handler)
            {
                BaseAddress = new Uri(_url),
                Timeout = TimeSpan.FromMinutes(1)
            };

            client.DefaultRequestHeaders.Add("ContentType", "application/json");

        }
        /// <summary>
        /// Obter lista de tarefas para exportar para Eticadata para as tarefas na lista e para um período entre as datas de início e de fim
        /// </summary>
        /// <param name="selectedIdTaskManagement">Lista de tarefas de gestão, baseea em idTaskManagement. Se null, filtra por todas as tarefas de gestão a exportar</param>
        /// <param name="startdate">Data de início do período a exportar</param>
        /// <param name="endDate">Data de fim do período a exportar</param>
        /// <returns></returns>
        public DataTable GetTasksToExport(ArrayList selectedIdTaskManagement, DateTime startdate, DateTime endDate, bool byCreated = false, bool onlyNotSent = false)
        {
            // Each output row is one matched start/exit pair. It holds the two movement IDs, the
            // task's ID, code and name, the exit date as yyyy-MM-dd, the duration in hours, and
            // the employee's number and name.
            DataTable dt = new DataTable();
            dt.Columns.Add("id", typeof(string));
            dt.Columns.Add("idMovimentsEntry", typeof(string));
            dt.Columns.Add("idMovimentsExit", typeof(string));
            dt.Columns.Add("idTaskManagement", typeof(string));
            dt.Columns.Add("taskCode", typeof(string));
            dt.Columns.Add("taskName", typeof(string));
            dt.Columns.Add("date", typeof(string));
            dt.Columns.Add("duration", typeof(decimal));
            dt.Columns.Add("number", typeof(string));
            dt.Columns.Add("name", typeof(string));
            // Task rows used to resolve code, ID and name in both branches; the arguments are
            // passed to getAllTaskManagement as given.
            DataTable dtTaskManagemnet = _logic.DbMethods.getAllTaskManagement("", false, "4a4ba34f-3395-4544-843c-db227dd9c1fb", true, true, true);
             
            if (selectedIdTaskManagement == null)
            {
                // With no selection, every task code is joined into one quoted, comma-separated
                // list with single quotes doubled. Codes A and O'B become 'A', 'O''B', and a
                // single query fetches exit movements for all of them.
                string taskCodes = "";
                foreach(DataRow dr in dtTaskManagemnet.Rows)
                {
                    string code = dr["code"].ToString().Replace("'", "''");
                    taskCodes += string.IsNullOrEmpty(taskCodes) ? string.Format("'{0}'", code) : string.Format(", '{0}'", code);
                }
                 
                if(!string.IsNullOrEmpty(taskCodes))
                {
                    DataTable dtMoves = _logic.DbMethods.GetEmployeesWithNewExitTaskMovsOnPeriod("", startdate, endDate, byCreated, onlyNotSent, taskCodes);
                    if (dtMoves != null && dtMoves.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtMoves.Rows.Count; i++)
                        {
                            string taskCode = dtMoves.Rows[i]["workcode"].ToString();
                            // Exit movements whose work code has no task row are skipped.
                            DataRow[] ra = dtTaskManagemnet.Select("code = '" + taskCode.Replace("'", "''") + "'");
                            if (ra != null && ra.Length > 0)
                            {
                                string idTaskManagement = ra[0]["idTaskManagement"].ToString();
                                string taskName = ra[0]["name"].ToString();
                                TimeSpan duration = new TimeSpan(0, 0, 0);

                                DateTime exitDate = Convert.ToDateTime(dtMoves.Rows[i]["date"]);
                                string idEmp = dtMoves.Rows[i]["idEmployee"].ToString();
                                string idExitMoves = dtMoves.Rows[i]["idMoviments"].ToString();

                                // The search runs from one day before the exit to one second
                                // before it. The exit itself is excluded, and a start more than a
                                // day earlier is not found, which leaves that exit without a row.
                                DataTable dt2 = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalWithWorkCode(idEmp, exitDate.AddDays(-1), exitDate.AddSeconds(-1), taskCode);
                                if (dt2 != null && dt2.Rows.Count > 0)
                                {
                                    // Only the last row returned counts, and only when it is a
                                    // task start with the same work code; any other last movement
                                    // produces no row.
                                    if (dt2.Rows[dt2.Rows.Count - 1]["workCode"].ToString() == dtMoves.Rows[i]["workCode"].ToString() && dt2.Rows[dt2.Rows.Count - 1]["movimentType"].ToString() == Oids.idMovimentsTypeTaskStart.ToString())
                                    {
                                        DateTime dtAux = Convert.ToDateTime(dt2.Rows[dt2.Rows.Count - 1]["date"]);
                                        string entryIdMoves = dt2.Rows[dt2.Rows.Count - 1]["idMoviments"].ToString();
                                        // A start at 09:00 and an exit at 10:20 give 80 minutes,
                                        // which is 1.333... hours and is stored rounded as 1.33.
                                        // Zero or negative intervals are dropped.
                                        duration = duration.Add(exitDate - dtAux);
                                        if (duration.TotalMinutes > 0)
                                        {
                                            dt.Rows.Add(Guid.NewGuid().ToString(), entryIdMoves, idExitMoves, idTaskManagement, taskCode, taskName, exitDate.ToString("yyyy-MM-dd"), decimal.Round(Convert.ToDecimal(duration.TotalHours), 2), dt2.Rows[dt2.Rows.Count - 1]["number"].ToString(), dt2.Rows[dt2.Rows.Count - 1]["name"].ToString());
                                        }                                         
                                    }
                                }
                            }
                        }
                    }
                }                
            }
            else
            {

                foreach (DataRow dr in dtTaskManagemnet.Rows)
                {
                    // ArrayList.Contains uses Equals, so the selection must hold strings equal to
                    // the idTaskManagement text; a Guid object would not match. Each selected task
                    // is then queried separately by its own code.
                    if (selectedIdTaskManagement == null || selectedIdTaskManagement.Contains(dr["idTaskManagement"].ToString()))
                    {
                        string idTaskManagement = dr["idTaskManagement"].ToString();
                        string code = dr["code"].ToString();
                        string taskName = dr["name"].ToString();
                        DataTable dtMoves = _logic.DbMethods.GetEmployeesWithNewExitTaskMovsOnPeriod(code, startdate, endDate, byCreated, onlyNotSent, "");
                        if (dtMoves != null && dtMoves.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtMoves.Rows.Count; i++)
                            {
                                TimeSpan duration = new TimeSpan(0, 0, 0);

                                DateTime exitDate = Convert.ToDateTime(dtMoves.Rows[i]["date"]);
                                string idEmp = dtMoves.Rows[i]["idEmployee"].ToString();
                                string idExitMoves = dtMoves.Rows[i]["idMoviments"].ToString();

                                DataTable dt2 = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalWithWorkCode(idEmp, exitDate.AddDays(-1), exitDate.AddSeconds(-1), code);
                                if (dt2 != null && dt2.Rows.Count > 0)
                                {
                                    if (dt2.Rows[dt2.Rows.Count - 1]["workCode"].ToString() == dtMoves.Rows[i]["workCode"].ToString() && dt2.Rows[dt2.Rows.Count - 1]["movimentType"].ToString() == Oids.idMovimentsTypeTaskStart.ToString())
                                    {
                                        DateTime dtAux = Convert.ToDateTime(dt2.Rows[dt2.Rows.Count - 1]["date"]);
                                        string entryIdMoves = dt2.Rows[dt2.Rows.Count - 1]["idMoviments"].ToString();
                                        duration = duration.Add(exitDate - dtAux);
                                        if (duration.TotalMinutes > 0)
                                        {
                                            dt.Rows.Add(Guid.NewGuid().ToString(), entryIdMoves, idExitMoves, idTaskManagement, code, taskName, exitDate.ToString("yyyy-MM-dd"), decimal.Round(Convert.ToDecimal(duration.TotalHours), 2), dt2.Rows[dt2.Rows.Count - 1]["number"].ToString(), dt2.Rows[dt2.Rows.Count - 1]["name"].ToString()); 
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

                return dt;
        }
        public Task<bool> TestConnectionAsync()
        {
            // Always reports success without contacting the server.
            return Task.FromResult(true);
        }

        public async Task<string> ExportTasks(DataTable dt)        
        {
            string message = "";
            try
            {
                Log.Debug(string.Format("number tasks to export SGM: {0}", dt.Rows.Count));
                // The JSON is assembled by hand. workOrderId is written unquoted, so the task code
                // goes out as a raw JSON value, while date, duration and employee number are
                // quoted strings.
                string taskJson = "[";
                foreach (DataRow dr in dt.Rows)                {
                    if (taskJson.Length > 1)                    {
                        taskJson += ",";
                    }
                    taskJson += string.Format("{{ \"workOrderId\": {0}," +
                                                "\"date\": \"{1}\"," +
                                                "\"duration\": \"{2}\"," +
                                                "\"employeeCode\": \"{3}\"}}", dr["taskCode"], dr["date"], dr["duration"], dr["number"]);
                }
                taskJson += "]";
                Log.Debug("json: " +  taskJson);

                var content = new StringContent(taskJson, Encoding.UTF8, "application/json");

                // ConfigureAwait(false) lets both continuations run without returning to the
                // caller's synchronization context.
                string result = await (await client.PostAsync("api/WorkOrderEmployeeTimes/Multiple", content).ConfigureAwait(false)).Content.ReadAsStringAsync().ConfigureAwait(false);

                List<SgmTask> resultTaskList = JsonConvert.DeserializeObject<List<SgmTask>>(result);
                foreach (SgmTask resultTask in resultTaskList)
                {
                    // A response item is matched back to its row by task code, employee number,
                    // duration and date. Only the date part before 'T' is used, so
                    // yyyy-MM-ddT00:00:00 becomes yyyy-MM-dd. Only the first matching row is used.
                    var rows = dt.Select("taskCode = '" + resultTask.workOrderId + "' AND date = '" + resultTask.date.Split('T')[0] + "' AND number = '" + resultTask.employeeCode + "' AND duration = '" + resultTask.duration + "'");
                    if (rows.Length > 0)
                    {
                        message += "Resultado da tarefa " + resultTask.workOrderId + ", funcionário " + resultTask.employeeCode + ", na data " + resultTask.date.Split('T')[0] + ": " + resultTask.responseData.message + "\n";
                        Log.Debug("taskCode '" + resultTask.workOrderId + "', date '" + resultTask.date + "', number '" + resultTask.employeeCode + "', result: " + resultTask.responseData.result + ", message: " + resultTask.responseData.message);
                        
                        // Result "0" marks the row's entry and exit movements as sent, passing
                        // them as a quoted, comma-separated pair of IDs. Result "5" with a message
                        // containing "fechada" in any case marks the task as closed. Other results
                        // only add a line to the message.
                        if (resultTask.responseData.result == "0")
                        {
                            _logic.DbMethods.UpdateMovimentsSentToEticadata(string.Format("'{0}', '{1}'", rows[0]["idMovimentsEntry"], rows[0]["idMovimentsExit"]));
                        }
                        else if(resultTask.responseData.result=="5" && resultTask.responseData.message.ToLower().Contains("fechada"))
                        {
                            _logic.DbMethods.UpdateTaskManagementClosedOnSgm(rows[0]["idTaskManagement"].ToString(), true);
                        }
                    }
                    else
                    {
                        // Response items with no matching row are only logged.
                        Log.Debug("taskCode '" + resultTask.workOrderId + "' not found");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building, posting, parsing or updating ends the loop. Lines
                // already collected in message are kept, and a generic error line is appended.
                Log.Error("Error export task: " + ex.Message, ex);
                message += "Erro ao enviar tarefa para a API!";
            }
            return message;
        }
    }
}
