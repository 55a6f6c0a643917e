using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
    /// TQ files as the program writes and reads them: a tracer XML file read for its summary, and a
    /// sensor calibration saved and found again through the calibration index.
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
            if (temp.GetValue(ConfigObject.Instance) == null)
            {
                temp.SetValue(ConfigObject.Instance, Path.Combine(StationsTestEnvironment.Root, "TempFolder"));
            }
            string folder = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // a tracer file without a station number
                string file = Path.Combine(folder, "trace.xml");
                Assert.Equal(0, TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Xml));
                string content = File.ReadAllText(file);

                new TQMeasurementInfoObject().Load(file);

                Assert.True(File.Exists(file));
                Assert.Equal(content, File.ReadAllText(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavedSensorCalibration_IsFoundThroughTheIndex()
        {
            var calibration = new TQSensorCalibrationObject { ID = Guid.NewGuid() };
            calibration.Station.StationID = "P007SC";
            calibration.Station.Location = "Weir";
            calibration.Sensor.SensorID = "S1";

            Assert.Equal(0, calibration.Save());
            var info = new TQSensorCalibrationInfoObject();
            Assert.Equal(0, info.Load(calibration.FileName));
            Assert.Equal(0, XmlTQSensorCalibrationInfos.XmlSaveInfos(new Dictionary<Guid, TQSensorCalibrationInfoObject> { { info.ID, info } }));
            var loaded = new Dictionary<Guid, TQSensorCalibrationInfoObject>();
            Assert.Equal(0, XmlTQSensorCalibrationInfos.XmlLoadInfos(loaded));

            Assert.Equal(calibration.FileName, loaded[calibration.ID].FileName);
        }
    }
}
