/*
 * Holds the external-protocol parameters for one device type as a list of schema parameters. The
 * DeviceType default of 255 is always replaced by the constructor argument.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamExternalProtocol
    {
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseParamExternalProtocol(byte devicetype)
        {
            DeviceType = devicetype;
        }

        private readonly List<SensorDatabaseSchemaParam> _paramlist = new List<SensorDatabaseSchemaParam>();
        public List<SensorDatabaseSchemaParam> ParamList { get { return _paramlist; } }
    }
}
