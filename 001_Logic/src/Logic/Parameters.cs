using System;
using System.Collections;
using System.Collections.Generic;
using DataLayer;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public class Parameters
    {
        public enum AppLanguage
        {
            en_GB,
            pt_BR,
            pt_PT,
            es_ES
        }

        private readonly Logic _logic;

        #region Properties

        public ParametersDto ParametersDto { get; set; }
        public AllAuxTables AllAuxTab { get; set; }
        public ArrayList AllDevices { get; set; }
        public Dictionary<string, string> AnvizSerialRelations { get; set; }
        public AppLanguage Language { get; set; }
        public AppPermitions TimeTrackPermitions { get; set; }
        public string AppVersionName { get; set; }
        public string HardwareID { get; set; }
        public string ServerVersion { get; set; }

        #endregion

        public Parameters(Logic logic)
        {
            _logic = logic;
        }

        public Parameters LoadParameters(Parameters parameters, List<ParameterDto> parameterList)
        {
            throw new NotImplementedException("issue 3");
        }

        public void LoadConfigurationParametro(string picturesLocation)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
