
namespace Commander.Core.Communication.Helpers.RadarAssessment.Xml
{
    /// <summary>
    /// Holds the format version written into saved files and the name of the element that carries
    /// it inside the version block.
    /// </summary>
    public class XmlRadarAssessmentConstants
    {
        /// <summary>
        /// Информационная версия формата файлов протоколов
        /// </summary>
        public const double INFO_RADARASSESSMENT_VERSION = 1.0;

        /// <summary>
        /// Имя элемента "Assessment"
        /// </summary>
        public const string XML_RADARASSESSMENT_RADARASSESSMENT = "Assessment";
    }
}
