/*
 * Names the file extensions as plain strings with their leading dot, and lists the file kinds as
 * an enum whose zero value is None.
 */
namespace Commander.Core.Base.Helpers.File
{
	public static class FileConstants
	{
		// extensions
		public const string EXT_XML = ".xml";
		/// <summary>
		/// Each of these XML kinds carries its own extension, .xml plus one letter, and the backup
		/// form of the parameter file puts a tilde after the dot.
		/// </summary>
		public const string EXT_XML_SCHEMA_SCHEMA = ".xmlc";
		public const string EXT_XML_SCHEMA_PARAMETER = ".xmld";
		public const string EXT_XML_SCHEMA_PARAMETER_BAK = ".~xmld";
		public const string EXT_XML_SCHEMA_DEVICES = ".xmla";
		public const string EXT_XML_CONNECTION = ".xmlv";
		public const string EXT_XML_STATION = ".xmlt";
		public const string EXT_XML_SPECTRUM = ".xmls";
		public const string EXT_XML_RADARASSESSMENT = ".xmlb";
		public const string EXT_XML_PROFILE = ".xmlp";
		public const string EXT_XML_PROFILER = ".xmlw";
		/// <summary>
		/// From here several kinds share the plain .xml extension, and EXT_SOMMERXF equals EXT_CSV,
		/// so the extension alone does not tell these kinds apart.
		/// </summary>
		public const string EXT_XML_DATABASE_STATION = ".xml";
		public const string EXT_XML_TQ_MEASUREMENT = ".xml";
		public const string EXT_XML_TQ_CALIBRATIONSETUP = ".xml";
		public const string EXT_XML_TQ_SENSORCALIBRATION = ".xml";
		public const string EXT_XML_TQ_SENSOR = ".xml";
		public const string EXT_TQZ = ".tqz";
		public const string EXT_XML_PROFILER_MEASUREMENT = ".xml";
		public const string EXT_XML_PROFILER_PROFIL = ".xml";
		public const string EXT_SOMMERXF = ".csv";
		public const string EXT_TXT = ".txt";
		public const string EXT_CSV = ".csv";
		public const string EXT_PDF = ".pdf";
		public const string EXT_ZIP = ".zip";
		public const string EXT_JPG = ".jpg";
		public const string EXT_PNG = ".png";
	}

	public enum FileTypes
	{
		None,
		MelvatoXF,
		XmlParamDevice,
		XmlParamDevices,
		XmlStation,
		XmlProfile,
		XmlProfiler,
		Xml,
		Zip,
		Tqz,
		Csv,
		Jpg,
		Png,
		Pdf
	}
}
