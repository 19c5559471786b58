using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using ClosedXML.Excel;
using DeviceConnections;
using Newtonsoft.Json;
using time.track.utils.Shared;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("time.track.tests")]

namespace time.track
{
    /// <summary>
    ///     The background tasks of the worker thread. A task whose outside system has no settings logs that it was skipped.
    /// </summary>
    partial class timetrackService
    {
        /// <summary>Devices of this type stand for SAP's web service, at their ipAddress.</summary>
        private const string SapWsDeviceType = "784a4bb1-4c4b-43e6-8207-e575c8643e54";

        private string Prefix => this.UseCloud ? ClientId : "";

        private static string Ids(DataTable table, string column)
        {
            return string.Join(", ", table.AsEnumerable().Select(r => r[column].ToString()));
        }

        #region SAP

        /// <summary>
        ///     SAP reads the attendance movements from a folder (SapFolder): the movements not yet exported go to a new file there.
        /// </summary>
        internal void CheckFolderSAP()
        {
            try
            {
                DataTable movements = Logic.DbMethods.GetMovimentsNotExported();
                if (movements.Rows.Count == 0)
                    return;
                string folder = ConfigurationManager.AppSettings["SapFolder"];
                if (string.IsNullOrEmpty(folder))
                {
                    Log.Debug(Prefix + " SAP folder skipped: no SapFolder");
                    return;
                }
                File.WriteAllLines(Path.Combine(folder, "movements_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv"),
                    movements.AsEnumerable().Select(m => m["number"] + ";" + ((DateTime)m["date"]).ToString("yyyy-MM-dd HH:mm:ss") + ";" + ((m["movimentType"] as Guid?).IsEntryMovement() ? "E" : "S")));
                Logic.DbMethods.UpdateMovimentsExported(Ids(movements, "idMoviments"));
                Log.Info(Prefix + " SAP folder: " + movements.Rows.Count + " movements exported");
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error writing movements to SAP's folder: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Sends the movements not yet exported to each SAP web service device (its ipAddress holds the service's URL).
        /// </summary>
        internal void CheckSapWS()
        {
            var devices = Logic.Parameters.AllAuxTab.Devices.AsEnumerable().Where(d => d["type"].ToString() == SapWsDeviceType).ToList();
            DataTable movements = devices.Count == 0 ? null : Logic.DbMethods.GetMovimentsNotExported();
            if (movements == null || movements.Rows.Count == 0)
                return;
            try
            {
                string json = JsonConvert.SerializeObject(movements.AsEnumerable().Select(m => new { employeeNumber = m["number"], date = ((DateTime)m["date"]).ToString("yyyy-MM-dd HH:mm:ss"),
                    direction = (m["movimentType"] as Guid?).IsEntryMovement() ? "E" : "S" }));
                using (var client = new HttpClient())
                {
                    foreach (DataRow device in devices)
                        client.PostAsync(device["ipAddress"].ToString(), new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                }
                Logic.DbMethods.UpdateMovimentsExported(Ids(movements, "idMoviments"));
                Log.Info(Prefix + " SAP web service: " + movements.Rows.Count + " movements exported");
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error sending movements to SAP's web service: " + exc.Message, exc);
            }
        }

        #endregion

        #region Alerts, e-mails and SMS

        /// <summary>
        ///     Each active alert, once a day, tells its e-mail and phone the faults and lates that the software set since its last run.
        /// </summary>
        internal void CheckAlerts()
        {
            try
            {
                foreach (DataRow alert in Logic.DbMethods.GetAlertsToRun().Rows)
                {
                    DateTime from = alert["lastRun"] == DBNull.Value ? DateTime.Today.AddDays(-1) : (DateTime)alert["lastRun"];
                    DataTable absences = Logic.DbMethods.GetAbsencesSetBySoftware(from.Date, DateTime.Today.AddSeconds(-1));
                    if (absences.Rows.Count > 0)
                    {
                        string text = string.Join("\n", absences.AsEnumerable().Select(a => $"{a["employeeName"]} {(DateTime)a["dateOfProccess"]:yyyy-MM-dd} {a["reasonName"]} {a["hours"]:00}:{a["minutes"]:00}"));
                        if (!string.IsNullOrEmpty(alert["email"].ToString()))
                            Logic.DbMethods.AddEmailToSend(alert["email"].ToString(), "time.track: " + alert["name"], text);
                        if (!string.IsNullOrEmpty(alert["phone"].ToString()))
                            Logic.DbMethods.AddSmsToSend(alert["phone"].ToString(), text);
                    }
                    Logic.DbMethods.UpdateAlertLastRun(alert["idAlerts"].ToString(), DateTime.Today);
                }
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error running the alerts: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Sends the e-mails waiting, through the mail server (SmtpHost, SmtpPort) or its pickup directory (MailPickupDirectory), from MailFrom.
        /// </summary>
        internal void CheckEmails()
        {
            try
            {
                DataTable emails = Logic.DbMethods.GetEmailsToSend();
                if (emails.Rows.Count == 0)
                    return;
                string host = ConfigurationManager.AppSettings["SmtpHost"], pickup = ConfigurationManager.AppSettings["MailPickupDirectory"];
                if (string.IsNullOrEmpty(host) && string.IsNullOrEmpty(pickup))
                {
                    Log.Debug(Prefix + " E-mails skipped: no SmtpHost nor MailPickupDirectory");
                    return;
                }
                using (SmtpClient smtp = string.IsNullOrEmpty(pickup) ? new SmtpClient(host, int.Parse(ConfigurationManager.AppSettings["SmtpPort"] ?? "25"))
                    : new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickup })
                {
                    foreach (DataRow email in emails.Rows)
                    {
                        smtp.Send(new MailMessage(ConfigurationManager.AppSettings["MailFrom"] ?? "timetrack@localhost", email["toAddress"].ToString(), email["subject"].ToString(), email["body"].ToString())
                        {
                            BodyEncoding = Encoding.UTF8,
                            SubjectEncoding = Encoding.UTF8
                        });
                        Logic.DbMethods.UpdateEmailSent(email["idEmailsToSend"].ToString());
                    }
                }
                Log.Info(Prefix + " E-mails sent: " + emails.Rows.Count);
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error sending e-mails: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Sends the SMS waiting through the SMS gateway (SmsGatewayUrl).
        /// </summary>
        internal void CheckSMS()
        {
            try
            {
                DataTable messages = Logic.DbMethods.GetSmsToSend();
                if (messages.Rows.Count == 0)
                    return;
                string url = ConfigurationManager.AppSettings["SmsGatewayUrl"];
                if (string.IsNullOrEmpty(url))
                {
                    Log.Debug(Prefix + " SMS skipped: no SmsGatewayUrl");
                    return;
                }
                using (var client = new HttpClient())
                {
                    foreach (DataRow sms in messages.Rows)
                    {
                        string json = JsonConvert.SerializeObject(new { phone = sms["phone"], text = sms["text"] });
                        if (client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode)
                            Logic.DbMethods.UpdateSmsSent(sms["idSmsToSend"].ToString());
                    }
                }
                Log.Info(Prefix + " SMS sent: " + messages.Rows.Count);
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error sending SMS: " + exc.Message, exc);
            }
        }

        #endregion

        #region Employees and movements

        /// <summary>
        ///     Removes the deleted employees from the devices, and marks them removed once every device connected.
        /// </summary>
        internal void CheckEmployeesDeleted()
        {
            try
            {
                DataTable employees = Logic.DbMethods.GetEmployeesDeletedNotRemovedFromDevices();
                if (employees.Rows.Count == 0)
                    return;
                bool allConnected = true;
                foreach (DeviceConnection device in Logic.Parameters.AllDevices)
                {
                    device.ConnectEthernet();
                    if (!device.Connected)
                    {
                        allConnected = false;
                        continue;
                    }
                    foreach (DataRow employee in employees.Rows)
                        device.DeleteUser(Convert.ToInt32(employee["number"]));
                    device.Disconnect();
                }
                if (!allConnected)
                    return;
                foreach (DataRow employee in employees.Rows)
                    Logic.DbMethods.UpdateEmployeeRemovedFromDevices(employee["idEmployees"].ToString());
                Log.Info(Prefix + " Deleted employees removed from the devices: " + employees.Rows.Count);
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error removing deleted employees from the devices: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Adds the movements that the devices gave by employee number, each to its employee.
        /// </summary>
        internal void CheckNotTratedMovements()
        {
            try
            {
                foreach (DataRow movement in Logic.DbMethods.GetNotTreatedMoviments().Rows)
                {
                    string error = AddMovementOfNumber(Convert.ToInt32(movement["employeeNumber"]), (DateTime)movement["date"], movement["idDevice"] as Guid?);
                    Logic.DbMethods.UpdateNotTreatedMoviment(movement["idNotTreatedMoviments"].ToString(), error);
                }
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error adding the movements of the devices: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Adds the movement of the employee with the number; returns what went wrong, or "".
        /// </summary>
        private string AddMovementOfNumber(int number, DateTime date, Guid? device)
        {
            DataTable employee = Logic.DbMethods.getEmployeeByNumber(number);
            if (employee.Rows.Count == 0)
                return "Funcionário desconhecido";
            return Logic.Core.CheckMovementToAdd(date, (Guid)employee.Rows[0]["idEmployees"], device: device) == null ? "Movimento repetido" : "";
        }

        /// <summary>
        ///     Adds the movements of each Rensanex Excel file in RensanexExcelFolder (employee number, date and time, from the second row) and moves the file to Processed.
        /// </summary>
        internal void CheckRensanexExcel()
        {
            try
            {
                string folder = ConfigurationManager.AppSettings["RensanexExcelFolder"];
                if (string.IsNullOrEmpty(folder))
                {
                    Log.Debug(Prefix + " Rensanex Excel skipped: no RensanexExcelFolder");
                    return;
                }
                foreach (string file in Directory.GetFiles(folder, "*.xlsx"))
                {
                    using (var workbook = new XLWorkbook(file))
                    {
                        foreach (IXLRow row in workbook.Worksheet(1).RowsUsed().Skip(1))
                        {
                            string error = AddMovementOfNumber(row.Cell(1).GetValue<int>(), row.Cell(2).GetDateTime(), null);
                            if (error != "")
                                Log.Error(Prefix + " Rensanex Excel " + Path.GetFileName(file) + ", row " + row.RowNumber() + ": " + error);
                        }
                    }
                    Directory.CreateDirectory(Path.Combine(folder, "Processed"));
                    string processed = Path.Combine(folder, "Processed", Path.GetFileName(file));
                    if (File.Exists(processed))
                        processed = Path.Combine(folder, "Processed", Path.GetFileNameWithoutExtension(file) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(file));
                    File.Move(file, processed);
                    Log.Info(Prefix + " Rensanex Excel imported: " + Path.GetFileName(file));
                }
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error importing Rensanex Excel: " + exc.Message, exc);
            }
        }

        #endregion

        #region Tasks

        /// <summary>
        ///     Records the task movements: a start opens the employee's record of the task, a stop closes it.
        /// </summary>
        internal void CheckNotTratedTaskMovements()
        {
            try
            {
                foreach (DataRow movement in Logic.DbMethods.GetNotTreatedTaskMoviments().Rows)
                {
                    if ((Guid)movement["movimentType"] == logic.Oids.idMovimentsTypeTaskStart)
                        Logic.DbMethods.StartTaskManagementMovement(movement["idTaskManagement"].ToString(), movement["idEmployee"].ToString(), (DateTime)movement["date"]);
                    else
                        Logic.DbMethods.StopTaskManagementMovement(movement["idTaskManagement"].ToString(), movement["idEmployee"].ToString(), (DateTime)movement["date"]);
                    Logic.DbMethods.UpdateMovimentTaskTreated(movement["idMoviments"].ToString());
                }
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error recording task movements: " + exc.Message, exc);
            }
        }

        internal void CheckAutomaticalyAppovedTaskMovements()
        {
            try
            {
                int approved = Logic.DbMethods.ApproveTaskManagementMovementsAutomatically();
                if (approved > 0)
                    Log.Info(Prefix + " Task records approved automatically: " + approved);
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error approving task records automatically: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Imports Eticadata's work orders (EticadataUrl answers [{ code, name }]) as tasks.
        /// </summary>
        internal void CheckImportEticadata()
        {
            string url = ConfigurationManager.AppSettings["EticadataUrl"];
            if (string.IsNullOrEmpty(url))
            {
                Log.Debug(Prefix + " Eticadata import skipped: no EticadataUrl");
                return;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    var workOrders = JsonConvert.DeserializeAnonymousType(client.GetStringAsync(url).Result, new[] { new { code = "", name = "" } });
                    foreach (var workOrder in workOrders)
                        Logic.DbMethods.SaveTaskManagement(workOrder.code, workOrder.name);
                    if (workOrders.Length > 0)
                        Log.Info(Prefix + " Eticadata work orders imported: " + workOrders.Length);
                }
            }
            catch (Exception exc)
            {
                Log.Error(Prefix + " Error importing from Eticadata: " + exc.Message, exc);
            }
        }

        #endregion
    }
}
