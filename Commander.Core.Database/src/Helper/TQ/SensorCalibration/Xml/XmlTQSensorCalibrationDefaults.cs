using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
    /// <summary>
    /// Root element of a sensor calibration file and the values taken when a file does not hold
    /// them: the salt (conductivity) slug injection of the first file versions.
    /// </summary>
    internal static class XmlTQSensorCalibrationDefaults
    {
        public const string ROOT = XmlTQSensorCalibrationConstants.XML_ROOT_SENSORCALIBRATION;

        public const TQInjectionModes INJECTIONMODE = TQInjectionModes.SlugInjection;

        public const TQAmplifierTypes AMPLIFIERTYPE = TQAmplifierTypes.TQAmpClassic;

        public const TQMeasurementModes MEASUREMENTMODE = TQMeasurementModes.Conductivity;
    }
}
