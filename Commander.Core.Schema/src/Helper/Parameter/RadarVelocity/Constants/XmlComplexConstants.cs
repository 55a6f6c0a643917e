using Commander.Core.Schema.Helper.Spectrum.Xml;

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    /// <summary>
    /// Element names of a radar assessment file. It is a radar spectrum file, so the names are
    /// those of XmlSpectrumConstants.
    /// </summary>
    public static class XmlComplexConstants
    {
        public const string XML_RADARSPECTRUM = XmlSpectrumConstants.XML_SPECTRUM_ROOT;
        public const string XML_VERSION = XmlSpectrumConstants.XML_SPECTRUM_VERSION;
        public const string XML_SPECTRUM = XmlSpectrumConstants.XML_SPECTRUM_SPECTRUM;
        public const string XML_ITEMS = XmlSpectrumConstants.XML_SPECTRUM_LIST;
        public const string XML_TYPE = XmlSpectrumConstants.XML_SPECTRUM_TYPE;
    }
}
