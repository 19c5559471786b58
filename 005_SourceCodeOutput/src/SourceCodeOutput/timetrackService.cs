using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceProcess;
using System.Threading;
using time.track.logic;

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

        #endregion

        public timetrackService()
        {
            ServiceName = "timetrackService";
        }

        public void LoadParameters()
        {
            throw new NotImplementedException("issue 9");
        }

        private void ExecuteServiceTask(DataRow serviceRow)
        {
            throw new NotImplementedException("issue 9");
        }

        #region Tasks

        private void CheckAutomaticInsOuts()
        {
            throw new NotImplementedException("issue 9");
        }

        private void CheckExportTaksSGM()
        {
            throw new NotImplementedException("issue 9");
        }

        private void CheckFolderSAP()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckAlerts()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckEmails()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckSMS()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckEmployeesDeleted()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckNotTratedMovements()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckRensanexExcel()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckSapWS()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckNotTratedTaskMovements()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckAutomaticalyAppovedTaskMovements()
        {
            throw new NotImplementedException("issue 10");
        }

        private void CheckImportEticadata()
        {
            throw new NotImplementedException("issue 10");
        }

        #endregion
    }
}
