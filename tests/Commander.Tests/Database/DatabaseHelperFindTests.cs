/*
 * Exercises the TQ file helpers on real files in the system temp folder. Tracer measurements built
 * by TQTestMeasurement are written as XML through TQMeasurementAsyncHelper.OutputMeasurementAsync
 * and then read back, whole or as a summary. A sensor calibration is saved, its info is loaded
 * from the saved file, and that info goes through the calibration index. The failure cases put a
 * directory where a file must go, or leave a calibration step unmeasured, and then check the
 * returned code and what is left on disk. The tracer-file tests each make a GUID-named path and
 * delete it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// TQ files as the program writes and reads them: a tracer XML file read for its summary, written
    /// and read back, and a sensor calibration saved and found again through the calibration index.
    /// </summary>
    [Collection("DatabaseTQ")]
    public class DatabaseHelperFindTests : TQSessionTest
    {
        [Fact]
        public void TracerFileReadForItsSummary_IsKept()
        {
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0);
            // the TQ session's start gives the configuration its temp folder; the test one has none
            FieldInfo temp = typeof(ConfigObject).GetField("_tempdirectory", BindingFlags.Instance | BindingFlags.NonPublic);
            // The field is private, so it is set through reflection. It is set only when empty, so
            // a temp folder already given by an earlier TQ session start is kept.
            if (temp.GetValue(ConfigObject.Instance) == null)
            {
                temp.SetValue(ConfigObject.Instance, Path.Combine(StationsTestEnvironment.Root, "TempFolder"));
            }
            // A fresh GUID-named folder on each run keeps files left from earlier runs away from
            // this one.
            string folder = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // a tracer file without a station number
                string file = Path.Combine(folder, "trace.xml");
                // 0 is the success code. The file must exist before its text is captured for the
                // comparison after the load.
                Assert.Equal(0, TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Xml));
                string content = File.ReadAllText(file);

                // Loading the summary is the step under test. It must neither remove nor rewrite
                // the file, which the next two asserts check against the text read before.
                new TQMeasurementInfoObject().Load(file);

                Assert.True(File.Exists(file));
                Assert.Equal(content, File.ReadAllText(file));
            }
            finally
            {
                // The recursive delete removes the written file with its folder, even when an
                // assert has failed.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavedSensorCalibration_IsFoundThroughTheIndex()
        {
            // A fresh ID on each run gives this calibration its own key in the index dictionary.
            var calibration = new TQSensorCalibrationObject { ID = Guid.NewGuid() };
            calibration.Station.StationID = "P007SC";
            calibration.Station.Location = "Weir";
            calibration.Sensor.SensorID = "S1";

            // Save must succeed first, because FileName, which the info object and then the index
            // use, is the saved file's path.
            Assert.Equal(0, calibration.Save());
            var info = new TQSensorCalibrationInfoObject();
            Assert.Equal(0, info.Load(calibration.FileName));
            // The index is written from a one-entry dictionary keyed by the info's ID and read
            // back into an empty dictionary. The lookup by the calibration's ID throws if the
            // entry was lost, and the assert checks that it names the same file.
            Assert.Equal(0, XmlTQSensorCalibrationInfos.XmlSaveInfos(new Dictionary<Guid, TQSensorCalibrationInfoObject> { { info.ID, info } }));
            var loaded = new Dictionary<Guid, TQSensorCalibrationInfoObject>();
            Assert.Equal(0, XmlTQSensorCalibrationInfos.XmlLoadInfos(loaded));

            Assert.Equal(calibration.FileName, loaded[calibration.ID].FileName);
        }

        [Fact]
        public void SensorCalibrationThatCannotBeWritten_StaysModified()
        {
            var calibration = new TQSensorCalibrationObject { ID = Guid.NewGuid() };
            calibration.Station.StationID = "P007SC";
            calibration.Station.Location = "Weir";
            calibration.Sensor.SensorID = "S2";
            // The first save creates the file and fixes FileName. A directory then replaces the
            // file at that path, so the second save has to fail.
            Assert.Equal(0, calibration.Save());
            // a folder where the file goes: the file cannot be written
            File.Delete(calibration.FileName);
            Directory.CreateDirectory(calibration.FileName);
            try
            {
                // The flag is set by hand, so the test can see that a failed save leaves it set.
                calibration.Modified = true;

                // Any nonzero code counts as failure, and afterwards the calibration must still
                // count as modified.
                Assert.NotEqual(0, calibration.Save());
                Assert.True(calibration.Modified);
            }
            finally
            {
                // The directory created in place of the file is empty, so a plain delete is
                // enough.
                Directory.Delete(calibration.FileName);
            }
        }

        [Fact]
        public void TracerFileThatCannotBeWritten_IsReportedAsFailed()
        {
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0);
            // a folder where the file goes
            string file = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N") + ".xml");
            // A directory at the .xml path makes the write fail, and the helper must report this
            // with -10, not 0.
            Directory.CreateDirectory(file);
            try
            {
                Assert.Equal(-10, TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Xml));
            }
            finally
            {
                Directory.Delete(file);
            }
        }

        [Fact]
        public void TracerFileWithAnUnmeasuredCalibrationPoint_IsNotReportedAsWritten()
        {
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0);
            // a calibration step added, its concentration and value not yet measured
            measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList["S1"].AddVolume(0.001);
            string file = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // Any nonzero code passes, but no file may be left at the path.
                Assert.NotEqual(0, TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Xml));
                Assert.False(File.Exists(file));
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this cleanup is harmless when
                // no file was written.
                File.Delete(file);
            }
        }

        [Fact]
        public void TracerFile_KeepsTheSensorsAfterOneWithoutReadings()
        {
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0, 100.0);
            // Only S1 loses its readings; the other sensors keep theirs.
            measurement.TimeSeries["S1"].BaseMeasurementValues.Clear();
            string file = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Assert.Equal(0, TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Xml));

                // The file must hold two TRACERPLOT elements, and the second must still carry 61
                // records. This shows the sensor without readings did not cut off the ones after
                // it.
                var plots = XDocument.Load(file).Descendants("TRACERPLOT").ToList();
                Assert.Equal(2, plots.Count);
                Assert.Equal(61, plots[1].Element("SERIES").Elements("RECORD").Count());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        // 500 mV, as the series' millivolts are read in volts
        [InlineData("Fluor", 0.5)]
        // no tracer type: read as salt, 500 uS/cm
        [InlineData("", 0.0005)]
        public void TracerFile_ReadsItsCalibrationPointsInBaseUnits(string tracertype, double value)
        {
            string file = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N") + ".xml");
            // The XML has a single sensor, S1, with one CALCPOINT whose VALUE is 500. Only
            // TRACERTYPE differs between the two cases, and it decides the scale applied on
            // loading.
            File.WriteAllText(file,
                "<BIBERTRACE VERSION=\"0.9.2\"><TRACERGAUGING TSTAMP=\"2024-05-01 10:00\" TRACERTYPE=\"" + tracertype + "\" CAL_VOLUME=\"1000\" CAL_ADDVOLUME=\"1\" CAL_CONCENTRATION=\"1\">"
                + "<TRACERPLOT><SENSOR NUMBER=\"S1\" /><CALIBRATION><CALCPOINT VOLUME=\"1001\" CONCENTRATION=\"0.001\" VALUE=\"500\" TEMPERATURE=\"12\" /></CALIBRATION>"
                + "<SERIES><RECORD SECOND=\"0\" VALUE=\"20\" /><RECORD SECOND=\"1\" VALUE=\"30\" /></SERIES></TRACERPLOT></TRACERGAUGING></BIBERTRACE>");
            try
            {
                var measurement = new TQMeasurementObject();
                Assert.Equal(0, measurement.Load(file));

                var calibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList["S1"];
                // Traced: Fluor gives 500 × 0.001 = 0.5, and the empty type gives 500 × 0.000001 =
                // 0.0005. The comparison uses 9 decimal places, so the small salt value is still
                // checked exactly.
                Assert.Equal(value, calibration.Values[0], 9);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
