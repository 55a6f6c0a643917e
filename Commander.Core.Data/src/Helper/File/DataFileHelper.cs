using Commander.Core.Base.Helpers.Error;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Logging;

namespace Commander.Core.Data.Helper.File
{
    /// <summary>
    /// Line grammar of the data files (MelvatoXF, CSV with ';'):
    /// <para>setup lines first: "STA;&lt;station number&gt;;&lt;melvato ID&gt;;&lt;label&gt;",
    /// "HSG;&lt;setup hash&gt;" and one "CHN;&lt;position&gt;;&lt;label&gt;;&lt;unit&gt;" per channel,</para>
    /// <para>then the records "D;&lt;yyyy-MM-dd HH:mm:ss&gt;;&lt;value position 1&gt;;&lt;value position 2&gt;..."
    /// (synchronous) and "A;..." (asynchronous, same layout), empty fields for missing values,</para>
    /// <para>a file may close with the signature line "SIG;".</para>
    /// </summary>
    public static class DataFileHelper
    {
        #region Constants

        public const string LINE_STATION = "STA;";
        public const string LINE_SETUPHASH = "HSG;";
        public const string LINE_CHANNEL = "CHN;";
        public const string LINE_SIGNATURE = "SIG;";
        public const string LINE_DATA = "D;";
        public const string LINE_DATA_ASYNCHRON = "A;";
        public const char SEPARATOR = ';';
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        #endregion

        #region Lines

        /// <summary>
        /// 	Datenzeile (synchron "D;" oder asynchron "A;")
        /// </summary>
        public static bool IsDataLine(string line)
        {
            if (String.IsNullOrEmpty(line))
            {
                return false;
            }
            return line.StartsWith(LINE_DATA) || line.StartsWith(LINE_DATA_ASYNCHRON);
        }

        /// <summary>
        /// 	Setup-Zeile: jede Schlüsselzeile "XXX;..." außer Daten- und Signaturzeilen
        /// </summary>
        public static bool IsSetupLine(string line)
        {
            if (String.IsNullOrEmpty(line))
            {
                return false;
            }
            if (IsDataLine(line) || line.StartsWith(LINE_SIGNATURE))
            {
                return false;
            }
            return line.IndexOf(SEPARATOR) > 0;
        }

        /// <summary>
        /// 	Erste Zeile, die mit dem Schlüssel beginnt, sonst null
        /// </summary>
        public static string FindLine(List<string> lines, string key)
        {
            if (lines == null)
            {
                return null;
            }
            foreach (string line in lines)
            {
                if ((line != null) && line.StartsWith(key))
                {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// 	Felder einer Zeile ohne den Schlüssel
        /// </summary>
        public static string[] LineFields(string line)
        {
            int index = line.IndexOf(SEPARATOR);
            if (index < 0)
            {
                return new string[0];
            }
            return line.Substring(index + 1).Split(SEPARATOR);
        }

        /// <summary>
        /// 	Text einer Zeit, wie er in den Datenzeilen steht
        /// </summary>
        public static string DateTimeToString(DateTime datetime)
        {
            return datetime.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 	Zeit aus dem Text einer Datenzeile, DateTime.MinValue wenn er keine ist
        /// </summary>
        public static DateTime StringToDateTime(string text)
        {
            DateTime datetime;
            if (DateTime.TryParseExact(text, DATETIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out datetime))
            {
                return datetime;
            }
            return DateTime.MinValue;
        }

        #endregion

        #region Files

        /// <summary>
        /// 	Liest Stationsnummer, Melvato-ID und Bezeichnung aus der Stationszeile der Datei
        /// </summary>
        /// <returns>
        /// 	false, wenn die Datei fehlt oder keine gültige Stationszeile vor den Daten hat
        /// </returns>
        public static bool StationInfoFromFile(string filename, out string stationnumber, out uint sommerid, out string label)
        {
            stationnumber = "";
            sommerid = uint.MaxValue;
            label = "";
            if (!FileHelper.FileExists(filename))
            {
                return false;
            }
            foreach (string line in FileHelper.ReadFileLines(filename))
            {
                // Only the setup part at the top of the file is searched.
                if (IsDataLine(line))
                {
                    break;
                }
                if ((line == null) || !line.StartsWith(LINE_STATION))
                {
                    continue;
                }
                string[] fields = LineFields(line);
                if (fields.Length < 2)
                {
                    return false;
                }
                uint id = ValueHelper.StringToUInt(fields[1].Trim(), uint.MaxValue);
                if (String.IsNullOrEmpty(fields[0].Trim()) || (id == uint.MaxValue))
                {
                    return false;
                }
                stationnumber = fields[0].Trim();
                sommerid = id;
                if (fields.Length > 2)
                {
                    label = fields[2];
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 	Name der Kopie einer Setup-Datei zu einem Setup-Hash, z.B. "ST1.csv" mit 0x1A2B gibt "ST1_1A2B.csv"
        /// </summary>
        public static string SetupFileTempFileName(string setupfile, ushort hash)
        {
            string directory = Path.GetDirectoryName(setupfile);
            string name = Path.GetFileNameWithoutExtension(setupfile) + "_" + hash.ToString("X4") + Path.GetExtension(setupfile);
            if (String.IsNullOrEmpty(directory))
            {
                return name;
            }
            return Path.Combine(directory, name);
        }

        /// <summary>
        /// 	Schreibt die empfangenen Daten in die Datei
        /// </summary>
        /// <returns>
        /// 	0 wenn Datensätze geschrieben wurden, -17 wenn die Daten keinen Datensatz enthalten
        /// 	(die Datei wird trotzdem geschrieben), -10 wenn die Datei nicht geschrieben werden kann
        /// </returns>
        public static int ReceivedDataStreamToFile(Stream datastream, string filename)
        {
            List<string> lines = new List<string>();
            bool hasdata = false;
            try
            {
                datastream.Seek(0, SeekOrigin.Begin);
                // The reader must leave the stream open: the caller disposes it.
                using (StreamReader reader = new StreamReader(datastream, System.Text.Encoding.UTF8, true, 1024, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length == 0)
                        {
                            continue;
                        }
                        if (IsDataLine(line))
                        {
                            hasdata = true;
                        }
                        lines.Add(line);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ClassedError("DataFileHelper", "ReceivedDataStreamToFile: " + ex.Message);
                return ErrorConstants.ERR_FILE_CREATE;
            }
            if (FileHelper.CreateLines(filename, lines) != 0)
            {
                return ErrorConstants.ERR_FILE_CREATE;
            }
            return hasdata ? 0 : ErrorConstants.ERR_FILE_EMPTY;
        }

        #endregion
    }
}
