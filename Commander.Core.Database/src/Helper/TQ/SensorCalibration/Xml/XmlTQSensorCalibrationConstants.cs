/*
 * Names the XML elements used in sensor calibration files and in the calibration info list. A
 * calibration file has a "SensorCalibration" root with an "Info" header, single-value fields such
 * as factor, offset and temperature, and list elements such as "Volumes" or "MeasValues" whose
 * entries use the "Item" name. A separate "SensorCalibrationInfos" root names "Item" entries that
 * each hold a "File" element.
 */
namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
    internal class XmlTQSensorCalibrationConstants
    {
        public const string XML_ROOT_SENSORCALIBRATION = "SensorCalibration";

        /// <summary>
        /// "Info" is the same header name the TQ sensor save code writes.
        /// </summary>
        public const string XML_SENSORCALIBRATION_INFO = "Info";
        public const string XML_SENSORCALIBRATION_VERSION = "Version";
        public const string XML_SENSORCALIBRATION_TIME = "Time";

        public const string XML_SENSORCALIBRATION_CREATION = "Creation";
        public const string XML_SENSORCALIBRATION_ID = "ID";
        public const string XML_SENSORCALIBRATION_LABEL = "Label";
        public const string XML_SENSORCALIBRATION_AMPLIFIERTYPE = "AmplifierType";
        public const string XML_SENSORCALIBRATION_FACTOR = "Factor";
        public const string XML_SENSORCALIBRATION_OFFSET = "Offset";
        public const string XML_SENSORCALIBRATION_CORRELATION = "Correlation";
        public const string XML_SENSORCALIBRATION_BASEVALUE = "BaseValue";
        public const string XML_SENSORCALIBRATION_CALIBRATIONID = "CalibrationID";
        public const string XML_SENSORCALIBRATION_TEMPERATURE = "Temperature";

        /// <summary>
        /// The element text is "MeasurementMode", not the constant's name.
        /// </summary>
        public const string XML_SENSORCALIBRATION_TQMEASUREMENTMODE = "MeasurementMode";

        public const string XML_SENSORCALIBRATION_MODE = "Mode";
        public const string XML_SENSORCALIBRATION_INJECTIONMODE = "InjectionMode";

        public const string XML_SENSORCALIBRATION_VOLUMES = "Volumes";
        public const string XML_SENSORCALIBRATION_ADDITIONS = "Additions";
        public const string XML_SENSORCALIBRATION_CONCENTRATIONS = "Concentrations";
        public const string XML_SENSORCALIBRATION_ACTIVITIES = "Activities";
        public const string XML_SENSORCALIBRATION_MEASVALUES = "MeasValues";
        public const string XML_SENSORCALIBRATION_DEVIATIONS = "Deviations";
        public const string XML_SENSORCALIBRATION_FACTORS = "Factors";
        public const string XML_SENSORCALIBRATION_CORRELATIONS = "Correlations";
        public const string XML_SENSORCALIBRATION_TEMPERATURES = "Temperatures";

        /// <summary>
        /// Calibration list entries and info list entries both use "Item".
        /// </summary>
        public const string XML_SENSORCALIBRATION_ITEM = "Item";

        /// <summary>
        /// Root and child constants hold the same text "SensorCalibrationInfos".
        /// </summary>
        public const string XML_ROOT_SENSORCALIBRATIONINFOS = "SensorCalibrationInfos";

        public const string XML_SENSORCALIBRATIONINFOS_SENSORCALIBRATIONINFOS = "SensorCalibrationInfos";
        public const string XML_SENSORCALIBRATIONINFOS_ITEM = "Item";
        /// <summary>
        /// The element is named "File" even though the constant ends in FILENAME.
        /// </summary>
        public const string XML_SENSORCALIBRATIONINFOS_FILENAME = "File";

    }
}
