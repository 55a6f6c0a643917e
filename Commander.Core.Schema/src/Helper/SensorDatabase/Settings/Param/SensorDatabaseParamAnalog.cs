/*
 * Holds the analog setup for one device type: a list of schema parameters, a calculation type and
 * a shunt value that defaults to 100.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamAnalog
    {
        /// <summary>
        /// The 255 initializer is always replaced by the constructor argument.
        /// </summary>
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseParamAnalog(byte devicetype)
        {
            DeviceType = devicetype;
        }

        private readonly List<SensorDatabaseSchemaParam> _paramlist = new List<SensorDatabaseSchemaParam>();
        public List<SensorDatabaseSchemaParam> ParamList { get { return _paramlist; } }

        public SensorDatabaseCalculationTypes CalculationType { get; set; }

        public double Shunt { get; set; } = 100;
    }
}
