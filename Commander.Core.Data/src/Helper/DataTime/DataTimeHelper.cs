using System;
using System.Collections.Generic;
using System.IO;
using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.File;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Data.Helper.DataTime
{
    /// <summary>
    /// Times of the data records in lines, files and station archives. DateTime.MinValue stands
    /// for "no record".
    /// </summary>
    public static class DataTimeHelper
    {
        /// <summary>
        /// 	Zeit einer Datenzeile, DateTime.MinValue wenn es keine Datenzeile ist
        /// </summary>
        public static DateTime DateTimeOfLine(string line)
        {
            if (!DataFileHelper.IsDataLine(line))
            {
                return DateTime.MinValue;
            }
            string[] fields = DataFileHelper.LineFields(line);
            if (fields.Length < 1)
            {
                return DateTime.MinValue;
            }
            return DataFileHelper.StringToDateTime(fields[0].Trim());
        }

        /// <summary>
        /// 	Zeit der ersten Datenzeile mit gültiger Zeit
        /// </summary>
        public static DateTime FirstDateTimeOfLines(List<string> lines)
        {
            if (lines != null)
            {
                foreach (string line in lines)
                {
                    DateTime datetime = DateTimeOfLine(line);
                    if (datetime != DateTime.MinValue)
                    {
                        return datetime;
                    }
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 	Zeit der letzten Datenzeile mit gültiger Zeit
        /// </summary>
        public static DateTime LastDateTimeOfLines(List<string> lines)
        {
            if (lines != null)
            {
                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    DateTime datetime = DateTimeOfLine(lines[i]);
                    if (datetime != DateTime.MinValue)
                    {
                        return datetime;
                    }
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 	Zeit des ersten Datensatzes in empfangenen Daten (Text mit Zeilenumbrüchen)
        /// </summary>
        public static DateTime FirstDateTimeOfData(string data)
        {
            if (String.IsNullOrEmpty(data))
            {
                return DateTime.MinValue;
            }
            List<string> lines = new List<string>();
            foreach (string line in data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                lines.Add(line.Trim());
            }
            return FirstDateTimeOfLines(lines);
        }

        /// <summary>
        /// 	Zeit des letzten Datensatzes der Datei; DateTime.MinValue wenn sie fehlt oder leer ist
        /// </summary>
        public static DateTime LastDateTimeOfFile(string filename)
        {
            if (String.IsNullOrEmpty(filename) || !FileHelper.FileExists(filename))
            {
                return DateTime.MinValue;
            }
            return LastDateTimeOfLines(FileHelper.ReadFileLines(filename));
        }

        /// <summary>
        /// 	Setzt die Datenzeit der Station auf den letzten Datensatz ihres Archivs (über alle
        /// 	Perioden-Dateien); ohne Datensatz bleibt sie unverändert
        /// </summary>
        public static void LastDateTimeOfArchive(StationObject station)
        {
            if (station == null)
            {
                return;
            }
            DateTime last = DateTime.MinValue;
            if (station.DataArchiveType == ArchiveTypes.None)
            {
                last = LastDateTimeOfFile(ArchiveHelper.ArchiveBaseFileName(station));
            }
            else
            {
                // Every period file starts with the mask name (e.g. ST1_Y or ST1_M), so all of
                // them are searched for the latest record.
                string mask = ArchiveHelper.ArchiveMaskFileName(station);
                string directory = Path.GetDirectoryName(mask);
                string prefix = Path.GetFileNameWithoutExtension(mask);
                string extension = Path.GetExtension(mask);
                foreach (string file in FileHelper.GetFilesIn(directory))
                {
                    string name = Path.GetFileName(file);
                    if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) &&
                        String.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime datetime = LastDateTimeOfFile(file);
                        if (datetime > last)
                        {
                            last = datetime;
                        }
                    }
                }
            }
            if (last > DateTime.MinValue)
            {
                station.DataDateTime = last;
            }
        }
    }
}
