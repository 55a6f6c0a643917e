/*
 * Exercises the data file layer with a small MelvatoXF text made of a station line, a setup hash,
 * a channel table, data and alarm records and a closing SIG line. Each temporary file goes into
 * its own new folder under the shared test root, so files from different tests cannot clash. The
 * main test opens the file into DataFileObject, checks the DataPlotModel series built from it,
 * saves a copy and reopens that copy. The other tests call the line helpers directly: channel
 * table check, setup hash, record times, station info, received streams and archive appending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Commander.Core.Data.Helper.DataChannels;
using Commander.Core.Data.Helper.DataTime;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Models;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Data
{
    /// <summary>
    /// Data files (MelvatoXF): read into channels, lines and plot series, saved back, and the line
    /// rules they rest on.
    /// </summary>
    [Collection("StationsList")]
    public class DataFileTests
    {
        /// <summary>
        /// Fields are separated by semicolons, with the record type first. Channel 1 gets 1.1 and
        /// 1.25 from the two D lines. Channel 2 gets only the 5 of the 10:00 record, because the
        /// second D line leaves its field empty. Channel 3 gets only the 1 of the A record.
        /// </summary>
        private static readonly string[] DataFile =
        {
            "STA;ST1;42;Pegel Au",
            "HSG;0x1A2B",
            "CHN;1;Level;m",
            "CHN;2;Temperature;C",
            "CHN;3;Alarm;",
            "D;2024-12-13 10:00:00;1.1;5",
            "D;2024-12-13 10:15:00;1.25;",
            "A;2024-12-13 10:20:00;;;1",
            "SIG;",
        };

        /// <summary>
        /// Each call makes a new GUID-named folder, so equal names never collide. With null lines
        /// only the path is returned and no file exists, which the save, receive and missing-file
        /// cases rely on.
        /// </summary>
        private static string TempFile(string name, IEnumerable<string> lines)
        {
            string folder = Path.Combine(StationsTestEnvironment.Root, "Data_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            if (lines != null)
            {
                File.WriteAllLines(file, lines);
            }
            return file;
        }

        [Fact]
        public void DataFileIsReadIntoChannelsLinesAndPlotSeriesAndSavedBack()
        {
            var config = StationsTestEnvironment.Config;
            // The name carries the station number and the zero-padded id of the STA line, ST1 and
            // 42.
            string file = TempFile("ST1-00000042.csv", DataFile);
            // DataFileObject and DataPlotModel are singletons, so the plot checks below see the
            // series built by this Open call.
            DataFileObject data = DataFileObject.Instance;

            // Zero is the success code, and the helpers tested below report failures as negative
            // codes.
            Assert.Equal(0, data.Open(file));

            Assert.Equal(3, data.DataChannelItems.Count);
            // DataChannelItems is keyed by channel number rather than list position, so [1] is the
            // channel of the first CHN line.
            DataChannel level = data.DataChannelItems[1];
            Assert.Equal("Level", level.Label);
            Assert.Equal("m", level.Unit);
            Assert.Equal(2, level.Points.Count);
            // Points are keyed by record time, and the 10:15 record gives Level 1.25.
            Assert.Equal(1.25, level.Points[new DateTime(2024, 12, 13, 10, 15, 0)]);
            // As asserted, Level, which has values in D records, has HasSynchron set. Channel 3,
            // whose only value comes from the A record, does not.
            Assert.True(level.HasSynchron);
            Assert.False(data.DataChannelItems[3].HasSynchron);
            // The A record also counts as a line, so two D records plus one A record make three
            // lines. Index 0 of a line is its time and index n is the value of channel n.
            Assert.Equal(3, data.DataLines.Count);
            Assert.Equal(new DateTime(2024, 12, 13, 10, 0, 0), data.DataLines[0][0]);
            Assert.Equal(5.0, data.DataLines[0][2]);

            // One plot series per channel; the first channel with values is shown.
            DataPlotModel plot = DataPlotModel.Instance;
            Assert.Equal(3, plot.LegendSeries.Count);
            // The series title joins label and unit as "label [unit]".
            Assert.Equal("Level [m]", plot.LegendSeries[1].Series.Title);
            Assert.Equal(2, plot.LegendSeries[1].Series.Points.Count);
            Assert.True(plot.LegendSeries[1].IsVisible);
            Assert.True(plot.LegendSeries[1].HasValues);
            Assert.False(plot.LegendSeries[2].IsVisible);
            // The channel holds the very same series object as the legend, not a copy of it.
            Assert.Same(plot.LegendSeries[1], level.LegendSeries);

            // Only a path is made here, and SaveFile creates the file itself.
            string copy = TempFile("copy.csv", null);
            Assert.Equal(0, data.SaveFile(copy));
            // Saving under a new path makes that path the current file name.
            Assert.Equal(copy, data.FileName);
            Assert.Equal(0, data.Open(copy));
            Assert.Equal("Temperature", data.DataChannelItems[2].Label);
            Assert.Equal(3, data.DataLines.Count);
            // The alarm value of channel 3 survives the save and reopen in the third line.
            Assert.Equal(1.0, data.DataLines[2][3]);
        }

        /// <summary>
        /// A channel table line alone passes. Data without a table gives -96, text of another
        /// format gives -13, and an empty list (the params case with no line) gives -17.
        /// </summary>
        [Theory]
        [InlineData(0, "CHN;1;Level;m")]
        [InlineData(-96, "D;2024-12-13 10:00:00;1.1")]
        [InlineData(-13, "no data file")]
        [InlineData(-17)]
        public void CheckMelvatoXFNeedsTheChannelTable(int expected, params string[] lines)
        {
            Assert.Equal(expected, new List<string>(lines).CheckMelvatoXF());
        }

        [Fact]
        public void DataWithoutChannelTableTakesTheTableOfTheSetupFile()
        {
            // The setup file's table names only channel 2, between its HSG and SIG lines.
            string setupfile = TempFile("setup.csv", new[] { "HSG;0x1A2B", "CHN;2;Flow;m3/s", "SIG;" });
            var channels = new SortedDictionary<byte, DataChannel>();
            var lines = new List<DataLine>();

            // The record's first value field is empty and the second holds 0.5, so the value lands
            // in channel 2 under the label taken from the setup file.
            channels.OpenMelvatoXF(lines, new List<string> { "D;2024-12-13 10:00:00;;0.5" }, setupfile);

            Assert.Single(channels);
            Assert.Equal("Flow", channels[2].Label);
            Assert.Equal(0.5, channels[2].Points[new DateTime(2024, 12, 13, 10, 0, 0)]);
        }

        /// <summary>
        /// Both a 0x hex value and a plain decimal value are read. An unreadable value, or a line
        /// that is not HSG, yields 0xFFFF, which is 65535.
        /// </summary>
        [Theory]
        [InlineData("HSG;0x1A2B", 0x1A2B)]
        [InlineData("HSG;123", 123)]
        [InlineData("HSG;xyz", 65535)]
        [InlineData("D;2024-12-13 10:00:00;1", 65535)]
        public void SetupHashFromLine(string line, int expected)
        {
            Assert.Equal((ushort)expected, SetupHelper.SetupHashFromLine(line));
        }

        [Fact]
        public void RecordTimesComeFromDataLinesOnly()
        {
            var lines = new List<string>(DataFile);

            // STA, HSG, CHN and SIG lines are skipped, and the A record at 10:20 counts as the
            // last record time.
            Assert.Equal(new DateTime(2024, 12, 13, 10, 0, 0), DataTimeHelper.FirstDateTimeOfLines(lines));
            Assert.Equal(new DateTime(2024, 12, 13, 10, 20, 0), DataTimeHelper.LastDateTimeOfLines(lines));
            Assert.Equal(new DateTime(2024, 12, 13, 10, 0, 0), DataTimeHelper.FirstDateTimeOfData("HSG;0x1A2B\r\nD;2024-12-13 10:00:00;1.1\r\n"));
            // Text without any data record and a file that does not exist both give
            // DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, DataTimeHelper.FirstDateTimeOfData("HSG;0x1A2B\r\nSIG;"));
            Assert.Equal(DateTime.MinValue, DataTimeHelper.LastDateTimeOfFile(TempFile("missing.csv", null)));
        }

        [Fact]
        public void StationInfoComesFromTheStationLine()
        {
            string stationnumber;
            uint sommerid;
            string label;

            // The STA fields give the station number, the id parsed as unsigned, and the label. A
            // file without an STA line returns false.
            Assert.True(DataFileHelper.StationInfoFromFile(TempFile("a.csv", DataFile), out stationnumber, out sommerid, out label));
            Assert.Equal("ST1", stationnumber);
            Assert.Equal(42u, sommerid);
            Assert.Equal("Pegel Au", label);
            Assert.False(DataFileHelper.StationInfoFromFile(TempFile("b.csv", new[] { "CHN;1;Level;m", "D;2024-12-13 10:00:00;1.1" }), out stationnumber, out sommerid, out label));
        }

        /// <summary>
        /// Without data records the call returns -17, yet both received lines are still written to
        /// the file.
        /// </summary>
        [Theory]
        [InlineData("HSG;0x1A2B\r\nCHN;1;Level;m\r\nD;2024-12-13 10:00:00;1.1\r\n", 0, 3)]
        [InlineData("HSG;0x1A2B\r\nCHN;1;Level;m\r\n", -17, 2)]
        public void ReceivedDataIsWrittenToTheFile(string received, int expected, int linecount)
        {
            string file = TempFile("received.csv", null);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(received)))
            {
                Assert.Equal(expected, DataFileHelper.ReceivedDataStreamToFile(stream, file));
            }
            Assert.Equal(linecount, File.ReadAllLines(file).Length);
        }

        [Fact]
        public void DownloadedDataIsAppendedToTheYearlyArchiveOnce()
        {
            var config = StationsTestEnvironment.Config;
            // With yearly archiving the records are split by their own year. The 2023 record and
            // the two 2024 records go to separate files, each headed by the HSG and CHN lines,
            // giving three and four lines.
            var station = new StationObject { Type = StationType.Logger, StationNumber = "AR01", MelvatoID = 7 };
            station.DataArchiveType = ArchiveTypes.Year;
            string file = TempFile("AR01-00000007.csv", new[]
            {
                "HSG;0x0101", "CHN;1;Level;m",
                "D;2023-12-31 23:45:00;1.0", "D;2024-01-01 00:00:00;1.5", "D;2024-01-01 00:15:00;1.7",
            });
            string folder = ArchiveHelper.ArchivePath(station);
            string year2023 = Path.Combine(folder, "AR01_Y2023.csv");
            string year2024 = Path.Combine(folder, "AR01_Y2024.csv");

            Assert.Equal(0, DataAppend.AppendData(file, station, 0x0101));

            Assert.Equal(new[] { "HSG;0x0101", "CHN;1;Level;m", "D;2023-12-31 23:45:00;1.0" }, File.ReadAllLines(year2023));
            Assert.Equal(4, File.ReadAllLines(year2024).Length);
            // Appending stores the setup hash and the newest record time on the station and writes
            // a setup file ending with SIG.
            Assert.Equal((ushort)0x0101, station.DataSetupHash);
            Assert.Equal(new DateTime(2024, 1, 1, 0, 15, 0), station.DataDateTime);
            Assert.Contains("SIG;", File.ReadAllLines(SetupHelper.SetupFileName(station)));

            // Records that the archive already holds are not appended again.
            Assert.Equal(0, DataAppend.AppendData(file, station, 0x0101));
            Assert.Equal(3, File.ReadAllLines(year2023).Length);
            Assert.Equal(4, File.ReadAllLines(year2024).Length);
        }

        [Fact]
        public void ImportOfDataFromAnUnknownStationIsRefused()
        {
            var config = StationsTestEnvironment.Config;
            // XX99 is not among the test configuration's stations, so the manual import returns
            // -90.
            string file = TempFile("XX99-00000001.csv", new[] { "STA;XX99;1;Unknown", "CHN;1;Level;m", "D;2024-12-13 10:00:00;1.1" });

            Assert.Equal((int)ErrorManager.StationNotExists, DataAppend.AppendManual(file));
            Assert.Equal(-90, (int)ErrorManager.StationNotExists);
        }
    }
}
