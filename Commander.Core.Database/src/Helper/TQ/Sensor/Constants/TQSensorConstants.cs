/*
 * Holds fixed values for TQ sensors: the sensor file version, an ID prefix, per-amplifier labels
 * and ID lengths, label rules, allowed ranges for device address and radio channel, and the
 * default values for a new sensor's settings. SENSOR_VERSION matches the "2.1.2" literal that the
 * XML save code writes into sensor files.
 */
using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.Database.Helper.TQ.Sensor.Constants
{
    public class TQSensorConstants
    {
        public const string SENSOR_VERSION = "2.1.2";
        public const string PREFIX_SENSOR = "SE";

        public const string LABEL_TQ_AMP_CLASSIC = "TQ-Amp";
        public const string LABEL_TQ_AMP_V2 = "TQ-Amp3";
        public const int ID_LENGTH_TQ_AMP_CLASSIC = 12;
        public const int ID_LENGTH_TQ_AMP_V2 = 8;
        public const int LABEL_MAXLENGTH = 4;
        /// <summary>
        /// Matches any single character that is not an ASCII letter or digit.
        /// </summary>
        public const string LABEL_REGEX = "[^A-Za-z0-9]";

        public const int DEVICEADDRESS_LENGTH = 1;
        public const int DEVICEADDRESS_MINIMUM = 1;
        /// <summary>
        /// The inclusive range 1 to 4 holds exactly DEVICEADDRESS_COUNT values.
        /// </summary>
        public const int DEVICEADDRESS_MAXIMUM = 4;
        public const int DEVICEADDRESS_COUNT = 4;

        public const int RADIOCHANNEL_LENGTH = 1;
        public const int RADIOCHANNEL_MINIMUM = 1;
        /// <summary>
        /// The inclusive range 1 to 8 holds exactly RADIOCHANNEL_COUNT values.
        /// </summary>
        public const int RADIOCHANNEL_MAXIMUM = 8;
        public const int RADIOCHANNEL_COUNT = 8;

        public const string BLUETOOTH_ADDRESS_SEPARATOR = ":";

        /// <summary>
        /// 4294967295 is uint.MaxValue, the largest value a uint can hold.
        /// </summary>
        public const uint DEVICEID_DEFAULT = 4294967295u;

        public const TQAmplifierTypes AMPLIFIERTYPE_DEFAULT = TQAmplifierTypes.TQAmpClassic;
        public const TQModuleTypes MODULETYPE_DEFAULT = TQModuleTypes.Bluetooth;
        public const TQConnectionTypes CONNECTIONTYPE_DEFAULT = TQConnectionTypes.BluetoothLE;
        public const TQMeasurementModes TQMEASUREMENTMODE_DEFAULT = TQMeasurementModes.None;
        public const TQFluorescenceModes FLUORESCENCEMODE_DEFAULT = TQFluorescenceModes.None;
        /// <summary>
        /// An empty radio channel is left out when a sensor is saved to XML.
        /// </summary>
        public const string RADIOCHANNEL_DEFAULT = "";
        public const bool AUTOCONNECT_DEFAULT = true;
    }
}
