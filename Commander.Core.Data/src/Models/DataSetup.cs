using Melvato.Core.Common.Helpers.File;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Stations.Models;

namespace Commander.Core.Data.Models
{
    /// <summary>
    /// Static helpers that keep the station's setup file and its stored setup hash in step with
    /// downloaded data files.
    /// </summary>
    public class DataSetup
    {
        /// <summary>
        /// 	Überprüft, ob die Setup-Datei geöffnet ist
        /// </summary>
        /// <param name="station">
        /// 	Die Station
        /// </param>
        /// <returns>
        /// 	<value>true</value> für geöffnet, <value>false</value> für geschlossen
        /// </returns>
        public static bool CheckSetupFile(StationObject station)
        {
            // The file name comes from the station, so this checks that station's own setup file.
            return FileHelper.CheckFileOpen(SetupHelper.SetupFileName(station));
        }

        /// <summary>
        /// 	Check Setup Hash
        /// </summary>
        /// <param name="station">
        /// 	A <see cref="StationObject" />
        /// </param>
        /// <returns>
        /// 	A <see cref="System.Boolean" />
        /// </returns>
        public static bool CheckSetupHash(StationObject station)
        {
            string file = SetupHelper.SetupFileName(station);
            // A missing file or one without an HSG line counts as a mismatch, the same as a
            // different hash.
            if ((FileHelper.FileExists(file))) {
                // gibt es eine Setup-Zeile mit Hash
                string lsetupline = DataFileHelper.FindLine(FileHelper.ReadFileLines(file), "HSG;");
                if ((lsetupline != null)) {
                    // Hash aus der Setupdatei
                    if ((SetupHelper.SetupHashFromLine(lsetupline) == station.DataSetupHash)) {
                        return true;
                    }
                }
            }
            // Neuer Hash kommt dazu
            bool E = station.Modified;
            // 65535 marks the hash as unknown, so the next comparison fails until a setup with a
            // real hash is saved. Modified is saved before and restored after, so resetting the
            // hash never counts as a user change.
            station.DataSetupHash = 65535;
            station.Modified = E;
            return false;
        }

        /// <summary>
        /// 	Speichern des Setups
        /// </summary>
        /// <param name="datafile">
        /// 	Der Datei-Name
        /// </param>
        /// <param name="station">
        /// 	Die Station
        /// </param>
        /// <returns>
        /// 	Ergebnis des Speicherns
        /// </returns>
        public static int SaveSetupFile(string datafile, StationObject station)
        {
            // Das Setup wurde nun ersetzt. Nun wird überprüft,
            // ob das Setup mit den im Header angegebenen Kanaelen
            // uebereinstimmt
            ushort lHash = 65535;
            string lSetupFile = SetupHelper.SetupFileName(station);

            // Setup aus LOG-File entnehmen
            if (!FileHelper.FileExists(datafile))             {
                // -14 means the data file does not exist, -91 means it has no lines, -92 means no
                // usable setup was found, and 0 means success.
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }

            // direkt versuchen, die Zeilen zu holen
            System.Collections.Generic.List<string> lines = FileHelper.ReadFileLines(datafile);

            // hier ist die Datei leer
            if ((lines.Count == 0))             {
                return ErrorConstants.ERR_DATA_NODATAFOUND;
            }

            // hier die Datei durchgehen
            System.Collections.Generic.List<string> setuplines = new System.Collections.Generic.List<string>();
            // Vorderster Teil der Datei aufsammeln
            foreach (string line in lines)
            {
                // es kommen die ersten Zeilen der Datei, das Unterschreiten
                // legt den Abbruch fest
                if (!DataFileHelper.IsSetupLine(line))                 {
                    break;
                }

                // Jetzt ist es eine reine Setup-Zeile
                if ((line.StartsWith("HSG;")))                 {
                    // der Hash des Setups
                    lHash = SetupHelper.SetupHashFromLine(line);
                }
                setuplines.Add(line); // Die Datei hier nun komplett zusammenstellen
            }

            // Saving needs both setup lines and an HSG line whose hash is not 65535. A data file
            // without a hash line returns -92 and leaves the setup file and station untouched.
            if ((setuplines.Count > 0 && lHash != 65535))             {
                // die Setup-Datei speichern, das Schluesselwort "SIG;"
                // einmal anhaengen
                string lSignLine = "SIG;";
                // SIG; is always appended as the last line, after all collected setup lines, and
                // goes into both written files.
                setuplines.Add(lSignLine);
                FileHelper.CreateLines(lSetupFile, setuplines);

                // auch einmal als temporaere Datei realisieren
                FileHelper.CreateLines(DataFileHelper.SetupFileTempFileName(lSetupFile, lHash), setuplines);

                // Nun wird in der Datei auch der Hash gespeichert
                // fuer den Header muss der station-WERT leicht geändert
                // werden, dieser Wert soll als " Modifiziert" kommen,
                // damit man feststellt, das Setupdadteien von einer
                // zur anderen Station kopiert wurden
                // der Wert ist für den Download-Process wichtig
                bool lSave = station.Modified;
                // Modified is restored after the hash is set so that taking over the downloaded
                // hash is not recorded as a station change.
                station.DataSetupHash = lHash;
                station.Modified = lSave;
                // die Station muss gespeichert werden
                StationsListObject.Instance.SaveDataPart(station);

                return 0;
            }
            return ErrorConstants.ERR_DATA_INVALIDSETUP;
        }
    }
}
