/*
 * Holds XML element names as string constants: the root and info names, version, creation time,
 * ID, the volume and concentration values, the calculation type and used points, and temperature
 * correction. Changing a value changes the element name wherever that constant is used, so files
 * stored under the old name would no longer match it.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.CalibrationParam.Xml
{
    internal class XmlTQCalibrationParamConstants
    {
        internal const string XML_ROOT_CALIBRATIONPARAM = "CalibrationParam";
        internal const string XML_CALIBRATIONPARAM_INFO = "Info";
        internal const string XML_CALIBRATIONPARAM_VERSION = "Version";
        public const string XML_CALIBRATIONPARAM_CREATION = "Creation";
        public const string XML_CALIBRATIONPARAM_ID = "ID";
        public const string XML_CALIBRATIONPARAM_INITIALVOLUME = "InitialVolume";
        public const string XML_CALIBRATIONPARAM_ADDITIONVOLUME = "AdditionVolume";
        public const string XML_CALIBRATIONPARAM_ADDITIONCONCENTRATION = "AdditionConcentration";
        public const string XML_CALIBRATIONPARAM_SECONDARYINITIALVOLUME = "SecondarySolutionInitialVolume";
        public const string XML_CALIBRATIONPARAM_INJECTIONSOLUTIONVOLUME = "SecondarySolutionInjectionSolutionVolume";
        public const string XML_CALIBRATIONPARAM_CALCULATIONTYPE = "CalculationType";
        public const string XML_CALIBRATIONPARAM_CALCULATIONUSEDPOINTS = "CalculationUsedPoints";
        public const string XML_CALIBRATIONPARAM_CORRECTION_TEMPERATURE = "CorrectionTemperature";
    }
}
