/*
 * Gathers the fixed strings for a radar spectrum XML file: a numeric format version, element and
 * attribute names, and four spectrum type labels. Every member is a public const, so its value is
 * compiled into each caller. A caller in another assembly keeps the old value until that assembly
 * is rebuilt.
 */
namespace Commander.Core.Schema.Helper.Spectrum.Xml
{
    /// <summary>
    /// Задаёт параметры сериализации спектра эхосигнала в XML-файл
    /// </summary>
    public class XmlSpectrumConstants
    {
        /// <summary>
        /// This is a double, not a string. As text it depends on the formatting culture: for
        /// example, 1.4 is written as 1,4 under a culture that uses a comma as the decimal
        /// separator.
        /// </summary>
        public const double INFO_SPECTRUM_VERSION = 1.4;
        public const string XML_SPECTRUM_ROOT = "RadarSpectrum";
        public const string XML_SPECTRUM_VERSION = "Version";
        public const string XML_SPECTRUM_DEVICE = "Device";
        public const string XML_SPECTRUM_SOFTWARE = "Software";
        public const string XML_SPECTRUM_SERIALNUMBER = "SerialNumber";
        public const string XML_SPECTRUM_SPECTRUM = "Spectrum";
        public const string XML_SPECTRUM_PROGRAM = "Program";
        public const string XML_SPECTRUM_INFO = "Info";
        public const string XML_SPECTRUM_TIME = "Time";
        public const string XML_SPECTRUM_LIST = "Items";
        public const string XML_SPECTRUM_ITEM = "Item";
        public const string XML_SPECTRUM_TYPE = "Type";
        public const string XML_SPECTRUM_DATETIME = "DateTime";
        public const string XML_SPECTRUM_ACTIVE = "Active";
        public const string XML_SPECTRUM_VEL = "Vel";
        public const string XML_SPECTRUM_EMV = "EmV";
        public const string XML_SPECTRUM_ADD = "Add";
        public const string XML_SPECTRUM_MCO = "MCo";
        public const string XML_SPECTRUM_AMP = "Amp";
        public const string XML_SPECTRUM_TBL = "Tbl";
        public const string XML_SPECTRUM_SNR = "SNR";
        public const string XML_SPECTRUM_SCR = "SCR";
        /// <summary>
        /// XML names are case-sensitive, so the exact spelling NAv matters. It is not Nav.
        /// </summary>
        public const string XML_SPECTRUM_NAV = "NAv"; // Таков запрос к ЦП
        public const string XML_SPECTRUM_MIN = "Min";
        public const string XML_SPECTRUM_MAX = "Max";
        public const string XML_SPECTRUM_DUR = "Dur";
        public const string XML_SPECTRUM_LEV = "Lev";
        public const string XML_SPECTRUM_POINTS = "Points";
        public const string XML_SPECTRUM_POINT = "Point";
        public const string XML_SPECTRUM_X = "X";
        public const string XML_SPECTRUM_Y = "Y";
        /// <summary>
        /// X, Y and Y2 match, by name, the three integer properties of SpectrumPoint.
        /// </summary>
        public const string XML_SPECTRUM_Y2 = "Y2";
        public const string XML_SPECTRUM_APPROACH = "Approach";
        public const string XML_SPECTRUM_DEPART = "Depart";
        public const string XML_SPECTRUM_VELMIN = "VelMin";
        public const string XML_SPECTRUM_VELMEAN = "VelMean";
        public const string XML_SPECTRUM_VELMAX = "VelMax";
        public const string XML_SPECTRUM_MAX1 = "Max1";
        public const string XML_SPECTRUM_SINK = "Sink";
        public const string XML_SPECTRUM_MAX2 = "Max2";
        public const string XML_SPECTRUM_MAX1MAX2 = "Max1Max2";
        public const string XML_SPECTRUM_PEAKSINK = "PeakSink";
        public const string XML_SPECTRUM_PEAK = "Peak";
        /// <summary>
        /// The constant name and its value differ: NUMSMOOTH stands for the text SmoothCycles.
        /// </summary>
        public const string XML_SPECTRUM_NUMSMOOTH = "SmoothCycles";
        public const string XML_SPECTRUM_NETCSR = "NetCSR";
        public const string XML_SPECTRUM_AMPRMS1 = "AmpRMS1";
        public const string XML_SPECTRUM_AMPRMS2 = "AmpRMS2";
        public const string XML_SPECTRUM_AMPMODULE1 = "AmpModule1";
        public const string XML_SPECTRUM_AMPMODULE2 = "AmpModule2";
        public const string XML_SPECTRUM_AMPMEAN = "AmpMean";
        /// <summary>
        /// These names put the word Bit last, unlike their constant names.
        /// </summary>
        public const string XML_SPECTRUM_BITAPPROACH = "ApproachBit";
        public const string XML_SPECTRUM_BITDEPART = "DepartBit";
        public const string XML_SPECTRUM_BITERROR = "ErrorBit";
        public const string XML_SPECTRUM_ERRORCOUNT = "ErrorCount";
        /// <summary>
        /// The text is NoiseOfOffset, which does not match the shorter constant name.
        /// </summary>
        public const string XML_SPECTRUM_NOISEOFFSET = "NoiseOfOffset"; //Дополнительно к 1.3
        public const string XML_SPECTRUM_OVERMODULATION = "Overmodulation";
        public const string XML_SPECTRUM_MONITOR1 = "Monitor1";
        public const string XML_SPECTRUM_MONITOR2 = "Monitor2";
        public const string XML_SPECTRUM_MEASVALUE = "MeasValue";
        /// <summary>
        /// Start, Step, Number and Temperature match the property names of USHSpectrumObject
        /// exactly.
        /// </summary>
        public const string XML_SPECTRUM_START = "Start";
        public const string XML_SPECTRUM_STEP = "Step";
        public const string XML_SPECTRUM_NUMBER = "Number";
        public const string XML_SPECTRUM_TEMPERATURE = "Temperature";
        public const string XML_SPECTRUM_VALUES = "Values";
        /// <summary>
        /// The value is the single letter V, not the word Value.
        /// </summary>
        public const string XML_SPECTRUM_VALUE = "V";

        /// <summary>
        /// Spectrum type labels rather than element names. RG-30 keeps its hyphen, which is allowed
        /// both in XML names and in text.
        /// </summary>
        public const string XML_SPECTRUMTYPE_OLD = "Old";
        public const string XML_SPECTRUMTYPE_RG30 = "RG-30";
        public const string XML_SPECTRUMTYPE_USH = "USH";
        public const string XML_SPECTRUMTYPE_LASER = "Laser";
    }
}
