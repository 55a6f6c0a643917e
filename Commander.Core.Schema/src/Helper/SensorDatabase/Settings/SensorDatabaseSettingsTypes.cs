/*
 * Holds the type catalogues of the sensor database: a list of parameter types and a map from each
 * sensor database input type to an analog settings type. Both collections start empty and are
 * exposed only through getters, so callers fill them in place. A duplicate input-type key cannot
 * be added twice with Add.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings
{
    public class SensorDatabaseSettingsTypes
    {
        private readonly List<SensorDatabaseParamTypes> _paramtypes = new List<SensorDatabaseParamTypes>();
        public List<SensorDatabaseParamTypes> ParamTypes
        {
            get
            {
                return _paramtypes;
            }
        }

        private readonly Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes> _inputtypes = new Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes>();
        public Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes> InputTypes
        {
            get
            {
                return _inputtypes;
            }
        }

        public SensorDatabaseSettingsTypes()
        {
        }
    }
}
