/*
 * Holds the fixed element, attribute and value names and date formats for an XML measurement
 * export, and builds the export's file name from a measurement's creation time and station fields.
 * The constants class is internal, so only this assembly can reach it, while the helper is public.
 * The helper draws only on the file-date format from the constants; the other names are for code
 * that writes the XML itself.
 */
using Commander.Core.Database.Models.Items.TQ;
using System;
using System.IO;

namespace Commander.Core.Database.Helper.TQ.Measurement.Fendeza
{
	internal class FendezaTQMeasurementConstants
	{
		/// <summary>
		/// This separator is fixed here, unlike the CSV report, which takes both of its separators
		/// from the configuration.
		/// </summary>
		public const string DECIMAL_SEPARATOR = ",";
		/// <summary>
		/// HH is the 24-hour clock and there is no seconds field, so a reading taken at 14:05:30 is
		/// written as "14:05".
		/// </summary>
		public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm";
		/// <summary>
		/// The format has no colons or spaces, so it can sit inside a file name. Seconds are
		/// dropped, so two measurements at the same station created in the same minute get the same
		/// name.
		/// </summary>
		public const string FILEDATETIME_FORMAT = "yyyyMMdd-HHmm";
		public const string XML_ROOT = "BIBERTRACE";

		public const string XML_ELEMENT_TRACERGAUGING = "TRACERGAUGING";
		public const string XML_ELEMENT_LOCATION = "LOCATION";
		public const string XML_ELEMENT_DEVICE = "DEVICE";
		public const string XML_ELEMENT_TRACERPLOT = "TRACERPLOT";

		public const string XML_ELEMENT_SENSOR = "SENSOR";
		public const string XML_ELEMENT_CALIBRATION = "CALIBRATION";
		public const string XML_ELEMENT_CALCPOINT = "CALCPOINT";

		public const string XML_ELEMENT_SERIES = "SERIES";
		public const string XML_ELEMENT_RECORD = "RECORD";

		public const string XML_ATTRIBUTE_VERSION = "VERSION";
		public const string XML_ATTRIBUTE_TSTAMP = "TSTAMP";

		public const string XML_ATTRIBUTE_TEAM = "TEAM";
		public const string XML_ATTRIBUTE_STAGEBEGIN = "STAGEBEGIN";
		public const string XML_ATTRIBUTE_STAGEEND = "STAGEEND";
		public const string XML_ATTRIBUTE_INJDISTANCE = "INJDISTANCE";
		public const string XML_ATTRIBUTE_METHOD = "METHOD";
		public const string XML_ATTRIBUTE_TRACERTYPE = "TRACERTYPE";

		/// <summary>
		/// TRACER_QUANTITY and TRACER_SUBSTANCE are separate attributes, so the amount and the
		/// substance are written as two values.
		/// </summary>
		public const string XML_ATTRIBUTE_TRACER_QUANTITY = "TRACER_QUANTITY"; // Einspeisemasse
		public const string XML_ATTRIBUTE_TRACER_SUBSTANCE = "TRACER_SUBSTANCE"; // Tracerstoff

		public const string XML_ATTRIBUTE_CAL_VOLUME = "CAL_VOLUME";
		public const string XML_ATTRIBUTE_CAL_ADDVOLUME = "CAL_ADDVOLUME";
		public const string XML_ATTRIBUTE_CAL_CONCENTRATION = "CAL_CONCENTRATION";

		public const string XML_ATTRIBUTE_STATIONNUMBER = "STATIONNUMBER";
		public const string XML_ATTRIBUTE_NUMBER = "NUMBER";
		public const string XML_ATTRIBUTE_TYPE = "TYPE";
		public const string XML_ATTRIBUTE_MANUFACTURER = "MANUFACTURER";

		public const string XML_ATTRIBUTE_VOLUME = "VOLUME";
		public const string XML_ATTRIBUTE_CONCENTRATION = "CONCENTRATION";
		public const string XML_ATTRIBUTE_VALUE = "VALUE";
		public const string XML_ATTRIBUTE_TEMPERATURE = "TEMPERATURE";
		public const string XML_ATTRIBUTE_SECOND = "SECOND";

		public const string XML_VALUE_VERSION = "0.9.2";
		public const string XML_VALUE_EMPTY = "---";
		public const string XML_VALUE_INTEGRATION = "INTEGRATION"; // Dauerinjektion
		public const string XML_VALUE_SALT = "SALT";
		public const string XML_VALUE_FLUORESCENCE = "FLUORESCENCE"; // Fluoreszenz
		public const string XML_VALUE_MANUFACTURER = "MELVATO GMBH";

		/// <summary>
		/// The constant name says V2, but its value is "TQAmp3"; the value is the one written out.
		/// </summary>
		public const string XML_AMPLIFIERTYPE_TQAMP_V2 = "TQAmp3";
	}

	public class FendezaTQMeasurementHelper
	{
		/// <summary>
		/// Builds "M_yyyyMMdd-HHmm_StationID[_Location][_Water][_Site].xml". Parts that are empty
		/// are left out. Path separators become '-' so station text cannot create subfolders.
		/// </summary>
		public static string FendezaFilename(TQMeasurementObject measurement)
		{
			// The time comes from the measurement itself, not from its setup, which is where the
			// CSV report gets its date line.
			String filename = "M_" + measurement.CreationTime.ToString(FendezaTQMeasurementConstants.FILEDATETIME_FORMAT);
			// The station ID is appended with no empty check. An empty ID leaves two underscores
			// in a row when a location follows, for example "M_<time>__<location>.xml".
			filename += "_" + measurement.MeasurementSetup.Station.StationID;
			if (!String.IsNullOrEmpty(measurement.MeasurementSetup.Station.Location))
			{
				filename += "_" + measurement.MeasurementSetup.Station.Location;
			}
			if (!String.IsNullOrEmpty(measurement.MeasurementSetup.Station.Water))
			{
				filename += "_" + measurement.MeasurementSetup.Station.Water;
			}
			if (!String.IsNullOrEmpty(measurement.MeasurementSetup.Station.Site))
			{
				filename += "_" + measurement.MeasurementSetup.Station.Site;
			}
			if (filename.Contains("/"))
			{
				filename = filename.Replace("/", "-");
			}
			if (filename.Contains("\\"))
			{
				filename = filename.Replace("\\", "-");
			}
			// The extension is appended, so a dot inside station text stays in the name.
			filename += ".xml";

			return filename;
		}
	}
}
