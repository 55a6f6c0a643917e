using Commander.Core.Base.Helpers.Error;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.DataTime;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Stations.Models;

using Melvato.Core.Common.Helpers.File;
using System;
using System.Collections.Generic;

namespace Commander.Core.Data.Helper.Append
{
    public class AppendHelper
    {

        #region public / interface

        #endregion public / interface

        #region internal

        /// <summary>
        /// Returns 0 on success, -14 when the data file is missing and -91 when it is empty or its
        /// first time cannot be read.
        /// </summary>
        internal static int Append(string datafile, string basearchivefile, StationObject station)
        {
            if (!FileHelper.FileExists(datafile))
            {
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }

            List<string> datafileLines = FileHelper.ReadFileLines(datafile);

            if (datafileLines.Count == 0)
            {
                return ErrorConstants.ERR_DATA_NODATAFOUND;
            }

            DateTime firstDateTime = DataTimeHelper.FirstDateTimeOfLines(datafileLines);
            DateTime lastDatetime = DataTimeHelper.LastDateTimeOfLines(datafileLines);

            if (firstDateTime == DateTime.MinValue)
            {
                return ErrorConstants.ERR_DATA_NODATAFOUND;
            }

            string currentArchivefilename = ArchiveHelper.ArchiveFileName(
                basearchivefile, firstDateTime, station.DataArchiveType);

            // When the first and last lines fall into the same archive file, no period change can
            // occur and the per-line split check is skipped.
            bool verifyNewDatafile = true;
            if (currentArchivefilename == ArchiveHelper.ArchiveFileName(
                basearchivefile, lastDatetime, station.DataArchiveType)
                )
            {
                verifyNewDatafile = false;
            }

            DateTime oldlastDateTime = DataTimeHelper.LastDateTimeOfFile(currentArchivefilename);

            bool verifynewArchiveFile = true;
            // A missing or empty archive has no last time, so every line is new and no filtering
            // is needed.
            if (oldlastDateTime == DateTime.MinValue)
            {
                verifynewArchiveFile = false;
            }


            SetupHelper.UpdateSetup(currentArchivefilename, station);

            List<string> datalines = new List<string>();

            DateTime lastDateTime = firstDateTime;
            DateTime tLastDateTime;

            foreach (string dataline in datafileLines)
            {
                if (DataFileHelper.IsDataLine(dataline))
                {
                    if (verifyNewDatafile | verifynewArchiveFile)
                    {
                        DateTime datetime = DataTimeHelper.DateTimeOfLine(dataline);

                        if (verifyNewDatafile)//change to new file and restart
                        {
                            // A period change flushes the collected lines to the current file
                            // before switching to the file of the new period.
                            if (ArchiveHelper.NewArchiveFile(
                                lastDateTime, datetime, station.DataArchiveType
                                ))
                            {
                                FileHelper.AppendLines(currentArchivefilename, datalines);
                                tLastDateTime = DataTimeHelper.LastDateTimeOfLines(datalines);
                                datalines.Clear();

                                lastDateTime = datetime;
                                currentArchivefilename = ArchiveHelper.ArchiveFileName(
                                    basearchivefile, lastDateTime, station.DataArchiveType);

                                // The new period file may already hold entries, so its last time
                                // is read again. Filtering is re-enabled only when it does.
                                oldlastDateTime = DataTimeHelper.LastDateTimeOfFile(currentArchivefilename);

                                // The setup is updated for each archive file that receives lines,
                                // including files opened on a period change.
                                SetupHelper.UpdateSetup(currentArchivefilename, station);

                                if (oldlastDateTime > DateTime.MinValue)
                                {
                                    verifynewArchiveFile = true;
                                }
                            }
                        }

                        if (verifynewArchiveFile)
                        {
                            // Only lines newer than the archive's last entry are taken. After the
                            // first one, filtering stops, so this relies on data lines being in
                            // ascending time order.
                            if (datetime.CompareTo(oldlastDateTime) > 0)
                            {
                                datalines.Add(dataline);
                                verifynewArchiveFile = false;
                            }
                        }
                        else
                        {
                            datalines.Add(dataline);
                        }
                    }
                    else
                    {
                        datalines.Add(dataline);
                    }
                }
            }

            FileHelper.AppendLines(currentArchivefilename, datalines);
            tLastDateTime = DataTimeHelper.LastDateTimeOfLines(datalines);

            // The station's data time is updated only when this last batch actually appended
            // lines.
            if (tLastDateTime > DateTime.MinValue)
            {
                // Setting the data time must not mark the station as modified, so the previous
                // flag is restored afterwards.
                bool modified = station.Modified;

                station.DataDateTime = tLastDateTime;
                station.DataDateTimeModified = false;

                station.Modified = modified;

                StationsListObject.Instance.SaveDataPart(station);
            }
            else
            {
                // When nothing was appended in the last batch, the station time is taken from the
                // archive instead.
                DataTimeHelper.LastDateTimeOfArchive(station);
            }

            return 0; //all OK
        }
    }
        #endregion internal
}
