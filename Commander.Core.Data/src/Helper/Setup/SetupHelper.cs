using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Commander.Core.Base.Model.Config;
using Commander.Core.Data.Helper.File;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Data.Helper.Setup
{
    /// <summary>
    /// The setup file of a station (the setup lines of its logger, see DataFileHelper) and the
    /// setup part of its data files.
    /// </summary>
    public static class SetupHelper
    {
        /// <summary>
        /// 	Setup-Datei der Station im Setup-Verzeichnis; "" ohne Station
        /// </summary>
        public static string SetupFileName(StationObject station)
        {
            if (station == null)
            {
                return "";
            }
            // SetupDirectory is the absolute setup folder (external storage applied); the old
            // DataSetupDirectory holds only a folder name.
            string directory = ConfigObject.Instance.SetupDirectory;
            // Creates the folder as a side effect, so the file can be written right away.
            FileHelper.EnsureFolderExists(directory);
            return Path.Combine(directory, Path.ChangeExtension(station.StationID, ".csv"));
        }

        /// <summary>
        /// 	Setup-Hash aus einer Zeile "HSG;&lt;hash&gt;" (hexadezimal mit 0x oder dezimal); 65535 wenn er fehlt
        /// </summary>
        public static ushort SetupHashFromLine(string line)
        {
            if (String.IsNullOrEmpty(line) || !line.StartsWith(DataFileHelper.LINE_SETUPHASH))
            {
                return 65535;
            }
            string[] fields = DataFileHelper.LineFields(line);
            if (fields.Length < 1)
            {
                return 65535;
            }
            string text = fields[0].Trim();
            ushort hash;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                if (ushort.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hash))
                {
                    return hash;
                }
            }
            else if (ushort.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out hash))
            {
                return hash;
            }
            return 65535;
        }

        /// <summary>
        /// 	Sorgt dafür, dass die Datei das Setup der Station trägt, bevor Datensätze folgen:
        /// 	eine neue Datei beginnt mit den Setup-Zeilen, einer Datei ohne Setup werden sie
        /// 	vorangestellt, und hat sich das Setup seit dem letzten Setup der Datei geändert,
        /// 	werden die neuen Setup-Zeilen angehängt.
        /// </summary>
        public static void UpdateSetup(string datafile, StationObject station)
        {
            if ((station == null) || String.IsNullOrEmpty(datafile))
            {
                return;
            }
            string setupfile = SetupFileName(station);
            if (!FileHelper.FileExists(setupfile))
            {
                return;
            }
            List<string> setuplines = new List<string>();
            foreach (string line in FileHelper.ReadFileLines(setupfile))
            {
                if (DataFileHelper.IsSetupLine(line))
                {
                    setuplines.Add(line);
                }
            }
            if (setuplines.Count == 0)
            {
                return;
            }

            if (!FileHelper.FileExists(datafile))
            {
                FileHelper.CreateLines(datafile, setuplines);
                return;
            }

            List<string> lines = FileHelper.ReadFileLines(datafile);
            // The last hash line is the setup the latest records belong to.
            string hashline = null;
            foreach (string line in lines)
            {
                if ((line != null) && line.StartsWith(DataFileHelper.LINE_SETUPHASH))
                {
                    hashline = line;
                }
            }
            if (hashline == null)
            {
                List<string> newlines = new List<string>(setuplines);
                newlines.AddRange(lines);
                FileHelper.CreateLines(datafile, newlines);
            }
            else if (SetupHashFromLine(hashline) != SetupHashFromLine(DataFileHelper.FindLine(setuplines, DataFileHelper.LINE_SETUPHASH)))
            {
                FileHelper.AppendLines(datafile, setuplines);
            }
        }
    }
}
