/*
 * Converts between the text lines of a MelvatoXF file and the in-memory model: a channel
 * dictionary keyed by file column and a list of DataLine rows. CheckMelvatoXF classifies the lines
 * before they are opened. OpenMelvatoXF clears both collections, builds the channel table from the
 * setup file and then from the file's own CHN lines, and fills the rows and channel points from
 * the D; and A; lines. SaveMelvatoXF writes the table back, followed by one D; line per row,
 * padded to the highest channel column. ChannelOfLine parses one CHN line and is shared by the
 * check and the load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Data.Helper.File;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Data.Helper.DataChannels
{
    /// <summary>
    /// Reads and writes the channels and lines of a MelvatoXF data file (line grammar in
    /// DataFileHelper).
    /// </summary>
    public static class DataChannelHelper
    {
        #region Public Methods

        /// <summary>
        /// 	Prüft die Zeilen einer MelvatoXF-Datei
        /// </summary>
        /// <returns>
        /// 	0 mit Kanaltabelle, -96 wenn nur die Kanaltabelle fehlt (sie steht dann in der
        /// 	Setup-Datei der Station), -17 für eine leere Datei, -13 für ein anderes Format
        /// </returns>
        public static int CheckMelvatoXF(this List<string> lines)
        {
            // A null list and an empty list both give the same empty-file code.
            if ((lines == null) || (lines.Count == 0))
            {
                return ErrorConstants.ERR_FILE_EMPTY;
            }
            bool hasdata = false;
            // The first valid CHN line decides the result even if it comes after data lines. A CHN
            // line whose position is 0 or does not parse as a byte does not count as a table.
            foreach (string line in lines)
            {
                if (ChannelOfLine(line) != null)
                {
                    return ErrorConstants.ERR_OK;
                }
                if (DataFileHelper.IsDataLine(line))
                {
                    hasdata = true;
                }
            }
            // A file with only D; or A; lines gives ERR_DATA_MISSINGSETUP, so the caller can take
            // the table from the station's setup file. Lines that are neither valid CHN lines nor
            // data lines give ERR_FILE_UNKNOWN_FORMAT.
            if (hasdata)
            {
                return ErrorConstants.ERR_DATA_MISSINGSETUP;
            }
            return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
        }

        /// <summary>
        /// 	Füllt Kanäle und Zeilen aus den Zeilen einer MelvatoXF-Datei; die Kanaltabelle
        /// 	kommt aus der Setup-Datei, wenn eine angegeben ist, sonst aus der Datei selbst
        /// </summary>
        public static void OpenMelvatoXF(this SortedDictionary<byte, DataChannel> channels, List<DataLine> datalines, List<string> lines, string setupfile = null)
        {
            // The caller's collections are reused. They are emptied first, so nothing from a
            // previously opened file remains.
            channels.Clear();
            datalines.Clear();

            // The setup file is read first, so CHN lines in the file itself override the label and
            // unit at the same position.
            if (!String.IsNullOrEmpty(setupfile))
            {
                AddChannels(channels, FileHelper.ReadFileLines(setupfile));
            }
            AddChannels(channels, lines);

            foreach (string line in lines)
            {
                if (!DataFileHelper.IsDataLine(line))
                {
                    continue;
                }
                // LineFields drops the "D" or "A" key, so fields[0] is the time text and fields[n]
                // is the value for column n.
                string[] fields = DataFileHelper.LineFields(line);
                if (fields.Length < 1)
                {
                    continue;
                }
                // A record whose time does not match DATETIME_FORMAT is skipped as a whole, values
                // included.
                DateTime datetime = DataFileHelper.StringToDateTime(fields[0].Trim());
                if (datetime == DateTime.MinValue)
                {
                    continue;
                }
                // Only D; lines count as synchronous. A; lines still add values and points but
                // leave HasSynchron as it is.
                bool synchron = line.StartsWith(DataFileHelper.LINE_DATA);

                // Records with the same time (a synchronous and an asynchronous one) share one line.
                DataLine dataline = DataLineHelper.FindLine(datalines, datetime);
                if (dataline == null)
                {
                    dataline = new DataLine();
                    dataline.Add(datetime);
                    datalines.Add(dataline);
                }
                // The byte.MaxValue bound keeps the cast to byte from wrapping; without it, field
                // 256 would become position 0, the time column.
                for (int i = 1; (i < fields.Length) && (i <= byte.MaxValue); i++)
                {
                    double value;
                    // Empty or non-numeric fields are skipped, which leaves null in the row and no
                    // point in the channel. The invariant culture makes '.' the decimal separator.
                    if (!Double.TryParse(fields[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        continue;
                    }
                    byte position = (byte)i;
                    dataline.AddValue(position, value);
                    // A new channel is created only when neither the Position scan nor the key
                    // finds one. If the key exists but that channel's Position was changed, the
                    // value is stored in the row only, through the null check below.
                    DataChannel channel = ChannelOfPosition(channels, position);
                    if ((channel == null) && !channels.ContainsKey(position))
                    {
                        // A value in a column the table does not name still gets a channel.
                        channel = new DataChannel { Position = position, Label = position.ToString() };
                        channels.Add(position, channel);
                    }
                    if (channel == null)
                    {
                        continue;
                    }
                    // The indexer overwrites the point, so when a D; and an A; record share a time
                    // and a column, the later one in the file wins.
                    channel.Points[datetime] = value;
                    if (synchron)
                    {
                        channel.HasSynchron = true;
                    }
                }
            }
        }

        /// <summary>
        /// 	Zeilen einer MelvatoXF-Datei: die Kanaltabelle, dann eine Datenzeile je Zeile
        /// </summary>
        public static List<string> SaveMelvatoXF(this SortedDictionary<byte, DataChannel> channels, List<DataLine> datalines)
        {
            List<string> lines = new List<string>();
            // lastposition tracks the highest channel position, so that every written row has at
            // least as many columns as the table.
            byte lastposition = 0;
            foreach (var pair in channels)
            {
                DataChannel channel = pair.Value;
                lines.Add(DataFileHelper.LINE_CHANNEL + channel.Position.ToString(CultureInfo.InvariantCulture) + DataFileHelper.SEPARATOR +
                    channel.Label + DataFileHelper.SEPARATOR + channel.Unit);
                if (channel.Position > lastposition)
                {
                    lastposition = channel.Position;
                }
            }
            foreach (DataLine dataline in datalines)
            {
                // Rows without a DateTime in element 0 are left out of the file.
                if ((dataline.Count < 1) || !(dataline[0] is DateTime))
                {
                    continue;
                }
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Every row is written with the synchronous key D;, whatever record it was read
                // from.
                builder.Append(DataFileHelper.LINE_DATA);
                builder.Append(DataFileHelper.DateTimeToString((DateTime)dataline[0]));
                // Example: with lastposition 3 and a row of Count 2 (time and column 1), count is
                // 4. Fields 1 to 3 are written, giving "D;<time>;<v1>;;". A row longer than the
                // table keeps its extra columns.
                int count = Math.Max(lastposition + 1, dataline.Count);
                for (int i = 1; i < count; i++)
                {
                    builder.Append(DataFileHelper.SEPARATOR);
                    if ((i < dataline.Count) && (dataline[i] is double))
                    {
                        // The "R" round-trip format with the invariant culture reads back to the
                        // same double in OpenMelvatoXF.
                        builder.Append(((double)dataline[i]).ToString("R", CultureInfo.InvariantCulture));
                    }
                }
                lines.Add(builder.ToString());
            }
            return lines;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 	Kanal aus einer Zeile "CHN;&lt;position&gt;;&lt;label&gt;;&lt;unit&gt;", sonst null
        /// </summary>
        private static DataChannel ChannelOfLine(string line)
        {
            if ((line == null) || !line.StartsWith(DataFileHelper.LINE_CHANNEL))
            {
                return null;
            }
            string[] fields = DataFileHelper.LineFields(line);
            byte position;
            // The position must parse as a byte and must be nonzero, because column 0 holds the
            // time, so "0" and "300" are both rejected.
            if ((fields.Length < 1) || !byte.TryParse(fields[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out position) || (position == 0))
            {
                return null;
            }
            // Label and unit are optional and default to empty; they are taken as they stand,
            // without trimming.
            return new DataChannel
            {
                Position = position,
                Label = fields.Length > 1 ? fields[1] : "",
                Unit = fields.Length > 2 ? fields[2] : ""
            };
        }

        private static void AddChannels(SortedDictionary<byte, DataChannel> channels, List<string> lines)
        {
            foreach (string line in lines)
            {
                DataChannel channel = ChannelOfLine(line);
                if (channel == null)
                {
                    continue;
                }
                // A later table (a setup change in the file) renames the channel at that position.
                if (channels.ContainsKey(channel.Position))
                {
                    // The existing channel object is kept, together with its points, and only its
                    // label and unit change.
                    channels[channel.Position].Label = channel.Label;
                    channels[channel.Position].Unit = channel.Unit;
                }
                else
                {
                    channels.Add(channel.Position, channel);
                }
            }
        }

        /// <summary>
        /// The scan matches the Position property rather than the dictionary key and returns the
        /// first match in key order.
        /// </summary>
        private static DataChannel ChannelOfPosition(SortedDictionary<byte, DataChannel> channels, byte position)
        {
            foreach (var pair in channels)
            {
                if (pair.Value.Position == position)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        #endregion
    }
}
