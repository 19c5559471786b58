using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using DeviceConnections;
using time.track.logic;
using time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService : ServiceBase
    {
        #region Declarations

        public Logic Logic { get; set; }
        public string ClientId { get; set; } = "";
        public bool UseCloud { get; set; }
        public List<string> RunningServices { get; } = new List<string>();
        public bool NeedToProcessPlayAlarm { get; set; }
        public double TimeToKillThread { get; set; }
        public bool ForceAbort { get; set; }

        private ManualResetEvent m_shutdownEvent;
        private Thread workerThread;
        private DateTime threadStarted;
        private DateTime runningDate;
        private Timer cycle;
        private readonly object cycleLock = new object();
        private readonly object sgmLock = new object();

        #endregion

        public timetrackService()
        {
            ServiceName = "timetrackService";
        }

        #region Start and stop

        /// <summary>
        ///     Starts the cycle that calls ProcessService every CycleSeconds.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            UseCloud = CheckCloud(out List<string> clients);
            if (UseCloud && clients.Count == 0)
            {
                Log.Error("Cloud mode without an active account: the service runs no cycle");
                return;
            }
            if (UseCloud)
            {
                ClientId = clients[0].Split('|')[0];
                Log.Info("Cloud accounts: " + string.Join(", ", clients));
            }
            Log.Info((this.UseCloud ? ClientId : "") + " Service started");
            cycle = new Timer(_ => Cycle(), null, 0, int.Parse(ConfigurationManager.AppSettings["CycleSeconds"] ?? "60") * 1000);
        }

        private void Cycle()
        {
            if (!Monitor.TryEnter(cycleLock))
                return;
            try
            {
                ProcessService();
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error on the service's cycle: " + exc.Message, exc);
            }
            finally
            {
                Monitor.Exit(cycleLock);
            }
        }

        protected override void OnStop()
        {
            cycle?.Dispose();
            m_shutdownEvent?.Set();
            workerThread?.Join(TimeSpan.FromSeconds(10));
            Log.Info((this.UseCloud ? ClientId : "") + " Service stopped");
        }

        #endregion

        /// <summary>
        ///     Loads the parameters, the settings of the cycle and the devices.
        /// </summary>
        public void LoadParameters()
        {
            if (Logic == null)
                Logic = new Logic(ClientId, "", ConfigurationManager.ConnectionStrings["TimeTrack"].ConnectionString, UseCloud, AppDomain.CurrentDomain.BaseDirectory, "pt_PT",
                    GetType().Assembly.GetName().Version.ToString());
            Logic.LoadParameters("");
            NeedToProcessPlayAlarm = Logic.DbMethods.getAllAlarms(true).Rows.Count > 0;
            TimeToKillThread = double.Parse(ConfigurationManager.AppSettings["TimeToKillThread"] ?? "0", CultureInfo.InvariantCulture);
            ForceAbort = Utils.GetBoolFromString(ConfigurationManager.AppSettings["ForceAbort"]);
            LoadDevices();
            Log.Info((this.UseCloud ? ClientId : "") + " Devices loaded: " + string.Join(", ", Logic.Parameters.AllDevices.Cast<DeviceConnection>().Select(d => d.IdDevice)));
        }

        /// <summary>
        ///     Runs a scheduled service's task: RecalcData (the work of yesterday and today) or ExportTasksSGM.
        /// </summary>
        private void ExecuteServiceTask(DataRow serviceRow)
        {
            string task = serviceRow["task"].ToString();
            Log.Info((this.UseCloud ? ClientId : "") + " Run scheduled service " + serviceRow["name"] + " (" + task + ")");
            if (task == "RecalcData")
                Logic.Core.RecalcData(Logic.DbMethods.getAllEmployeesDetails("", false, false), "", DateTime.Today.AddDays(-1), DateTime.Today, true, null);
            else if (task == "ExportTasksSGM")
                CheckExportTaksSGM();
            else
                Log.Error((this.UseCloud ? ClientId : "") + " Unknown task of scheduled service " + serviceRow["name"] + ": " + task);
        }

        #region Tasks

        private void CheckAutomaticInsOuts()
        {
            try
            {
                Logic.Core.CheckAutomaticInsOuts();
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error checking automatic ins and outs: " + exc.Message, exc);
            }
        }

        /// <summary>
        ///     Exports to SGM (SgmApiUrl) the task times of the last month not sent yet.
        /// </summary>
        private void CheckExportTaksSGM()
        {
            try
            {
                string url = ConfigurationManager.AppSettings["SgmApiUrl"];
                if (string.IsNullOrEmpty(url))
                {
                    Log.Debug((this.UseCloud ? ClientId : "") + " SGM export skipped: no SgmApiUrl");
                    return;
                }
                var api = new SgmApi(Logic, url);
                lock (sgmLock)
                {
                    DataTable tasks = api.GetTasksToExport(null, DateTime.Today.AddMonths(-1), DateTime.Now, false, true);
                    if (tasks.Rows.Count > 0)
                        Log.Info((this.UseCloud ? ClientId : "") + " SGM export: " + api.ExportTasks(tasks).Result);
                }
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error exporting to SGM: " + exc.Message, exc);
            }
        }

        #endregion
    }
}
