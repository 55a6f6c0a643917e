/*
 * Holds the XML name strings for calibration setups. The first region covers a single setup
 * document; the second covers the index of setup infos with its items, file names, sensors and
 * labels. In the second region, the root constant and the container constant have the same text,
 * so the same name appears at two levels.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml
{
    class XmlTQCalibrationSetupConstants
    {
        #region Calibration Setup Xml Constants

        public const String XML_ROOT_CALIBRATIONSETUP = "CalibrationSetup";

        public const String XML_CALIBRATIONSETUP_INFO = "Info";
        public const String XML_CALIBRATIONSETUP_VERSION = "Version";
        public const String XML_CALIBRATIONSETUP_TIME = "Time";
        public const String XML_CALIBRATIONSETUP_CREATION = "Creation";
        public const String XML_CALIBRATIONSETUP_ID = "ID";
        public const String XML_CALIBRATIONSETUP_SENSORCALIBRATIONS = "SensorCalibrations";
        public const String XML_CALIBRATIONSETUP_COMMENT = "Comment";
        public const String XML_CALIBRATIONSETUP_TQMEASUREMENTMODE = "MeasurementMode";
        public const String XML_CALIBRATIONSETUP_MODE = "Mode";

        public const String XML_CALIBRATIONSETUP_INJECTIONMODE = "InjectionMode";

        #endregion Calibration Setup Xml Constants

        #region Calibration SetupInfo Xml Constants

        /// <summary>
        /// Same text as XML_CALIBRATIONSETUPINFOS_CALIBRATIONSETUPINFOS below; changing one without
        /// the other makes the root and container names differ.
        /// </summary>
        public const String XML_ROOT_CALIBRATIONSETUPINFOS = "CalibrationSetupInfos";

        public const String XML_CALIBRATIONSETUPINFOS_CALIBRATIONSETUPINFOS = "CalibrationSetupInfos";
        public const String XML_CALIBRATIONSETUPINFOS_ITEM = "Item";
        public const String XML_CALIBRATIONSETUPINFOS_FILENAME = "File";
        public const String XML_CALIBRATIONSETUPINFOS_SENSORS = "Sensors";
        public const String XML_CALIBRATIONSETUPINFOS_SENSORLABELS = "Labels";

        #endregion Calibration SetupInfo Xml Constants
    }
}
