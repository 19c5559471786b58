using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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

        /// <summary>
        ///     Fills ParametersDto and the language from the parameter rows, each row named as the property it sets.
        /// </summary>
        public Parameters LoadParameters(Parameters parameters, List<ParameterDto> parameterList)
        {
            parameters.ParametersDto = new ParametersDto();
            foreach (ParameterDto parameter in parameterList)
            {
                var property = typeof(ParametersDto).GetProperty(parameter.Name);
                if (property != null)
                    property.SetValue(parameters.ParametersDto, Convert.ChangeType(parameter.Value, property.PropertyType, CultureInfo.InvariantCulture));
                else if (parameter.Name == "Language")
                    parameters.Language = (AppLanguage)Enum.Parse(typeof(AppLanguage), parameter.Value);
            }
            return parameters;
        }

        /// <summary>
        ///     Loads the tables that the programs keep in memory.
        /// </summary>
        public void LoadConfigurationParametro(string picturesLocation)
        {
            AllAuxTab = new AllAuxTables(_logic.DbMethods.getAllDevices(), _logic.DbMethods.getAllRoles(), null, null, _logic.DbMethods.getAllDepartments(), null, true);
        }
    }
}
