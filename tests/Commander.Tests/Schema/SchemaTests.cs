/*
 * Tests loading and saving of device schema XML files, the parameter objects and files built from
 * a schema, the setup assistant steps, unit helpers and the sensor calculation tool. Most tests
 * write a small radar schema built by RadarSchema and Item to a new temporary folder and load it
 * with XmlSchemaLoad. They then check the values the loader derives, such as the hexadecimal
 * device ID read as 32 and the parameter index names the loader gives to the menu addresses. Tests
 * that need parameter groups run inside InCommanderSession, which switches the global program
 * session and always switches it back. The global connection mode is restored in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Schema.Helper;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Calculation;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SetupAssistant;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.SetupAssistant.StepItems;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Visibility;
using Xunit;

namespace Commander.Tests.Schema
{
    /// <summary>
    /// Device schemas (MelvatoSchema XML) loaded into a schema object and saved back, and the
    /// radar aux parameter object reading and writing the schema's values.
    /// </summary>
    [Collection("StationsList")]
    public class SchemaTests
    {
        /// <summary>
        /// A radar sensor (device type 0x20) with a menu holding the aux input's mean value number
        /// (address 93), warm-up time (77) and 2.5 V input span (long block 520 + 4).
        /// </summary>
        private static XElement RadarSchema()
        {
            // Root element, Info, Device block (ID "20", setup "1.02.03", config 1, class Sensor)
            // and one menu with three items.
            return new XElement("MelvatoSchema",
                new XElement("Info", new XElement("System", "3.1")),
                new XElement("Device",
                    new XElement("System", "3.1"),
                    new XElement("ID", "20"),
                    new XElement("Setup", "1.02.03"),
                    new XElement("Config", new XAttribute("Number", "1"), new XAttribute("ID", "1")),
                    new XElement("Language", new XAttribute("Number", "2"), new XAttribute("ID", "1")),
                    new XElement("Device", "RQ-30"),
                    new XElement("Class", "Sensor")),
                new XElement("Menu", new XAttribute("ID", "m"), new XAttribute("Type", "08"), new XAttribute("Attribute", "00"), new XAttribute("Address", "0000"),
                    new XElement("Label", new XElement("Language", "Main"), new XElement("Language", "Haupt")),
                    new XElement("Items",
                        Item("a", "00", "005D", "Mean values", "Mittelwerte", "1", "60"),
                        Item("w", "00", "004D", "Warm-up time", "Aufwärmzeit", "0", "600"),
                        Item("s", "01", "020C", "Input span", "Eingangsspanne", "0", "100"))));
        }

        /// <summary>
        /// Each item has attribute "00", an empty unit and reference "FFFF". The assertions show
        /// type "00" loading as an integer item and "01" as a float item.
        /// </summary>
        private static XElement Item(string id, string type, string address, string label, string germanlabel, string min, string max)
        {
            return new XElement("Item", new XAttribute("ID", id), new XAttribute("Type", type), new XAttribute("Attribute", "00"), new XAttribute("Address", address),
                new XElement("Label", new XElement("Language", label), new XElement("Language", germanlabel)),
                new XElement("Prop", new XElement("Unit", ""), new XElement("Min", min), new XElement("Max", max), new XElement("Reference", "FFFF")));
        }

        /// <summary>
        /// A new GUID-named folder for each call, so tests never read each other's files. The
        /// folders are not deleted.
        /// </summary>
        private static string TempFolder()
        {
            string folder = Path.Combine(StationsTestEnvironment.Root, "Schema_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string WriteSchema(string folder, XElement root)
        {
            string file = Path.Combine(folder, "schema.xmlc");
            // Save overwrites an existing file of the same name.
            new XDocument(root).Save(file);
            return file;
        }

        /// <summary>Runs the test in the Commander session, where the parameter groups are built.</summary>
        private static void InCommanderSession(Action test)
        {
            // Reading Config first sets up the stations test environment before the session is
            // changed.
            ConfigObject config = StationsTestEnvironment.Config;
            ProgramSession old = config.ProgramSession;
            try
            {
                config.ProgramSession = ProgramSession.Commander;
                test();
            }
            finally
            {
                // Restored in finally, so a failing test leaves the global session as it was.
                config.ProgramSession = old;
            }
        }

        [Fact]
        public void SchemaFileIsLoadedIntoTheSelectedSchemaAndSavedBack()
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                SchemaObject schema = SchemaListObject.Instance.SelectedSchema;

                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, RadarSchema()), schema));

                // The device ID "20" is read as hexadecimal: 0x20 = 32.
                Assert.Equal(32, schema.DeviceTypeID);
                // The dotted setup "1.02.03" is expected to be read as 10203.
                Assert.Equal(10203, schema.SetupID);
                Assert.Equal("RQ-30", schema.Device);
                var items = schema.MainMenu.SchemaItems;
                // The items keep the order they have in the XML.
                Assert.Equal(new[] { "a", "w", "s" }, items.Select(i => i.ID));
                Assert.IsType<SchemaItemFloat>(items[2]);
                // the addresses are named for the radar's parameter objects
                Assert.Equal("generic-analog-in-mean-value-number", items[0].Index);
                Assert.Equal("rq-analog-in-2.5v-input-span", items[2].Index);
                Assert.Equal("Mean values", items[0].Label);

                string saved = Path.Combine(folder, "saved.xmlc");
                // The save is checked by loading the saved file into a new SchemaObject, not just
                // by its return code.
                Assert.Equal(0, XmlSchemaSave.SaveSchemaXmlFile(saved, schema));

                var again = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(saved, again));
                Assert.Equal(schema.DeviceTypeID, again.DeviceTypeID);
                Assert.Equal(schema.SetupID, again.SetupID);
                Assert.Equal(schema.DeviceClass, again.DeviceClass);
                var loadeditems = again.MainMenu.SchemaItems;
                // ID, address, index and label of each item are joined into one string, so one
                // comparison checks all four in order.
                Assert.Equal(items.Select(i => i.ID + i.Address + i.Index + i.Label), loadeditems.Select(i => i.ID + i.Address + i.Index + i.Label));
                // Maximum stays the text "60" after the round trip.
                Assert.Equal("60", ((SchemaItemInteger)loadeditems[0]).Maximum);
            });
        }

        [Theory]
        [InlineData("NoSchema", -31)]
        [InlineData(null, -30)]
        public void UnreadableSchemaFileLeavesTheSchemaAsItWas(string root, int result)
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                var schema = new SchemaObject();
                // A valid schema is loaded first, so the test can show that the failed load leaves
                // it in place.
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, RadarSchema()), schema));

                string file = Path.Combine(folder, "other.xmlc");
                if (root != null)
                {
                    new XDocument(new XElement(root)).Save(file);
                }

                Assert.Equal(result, XmlSchemaLoad.LoadSchemaXmlFile(file, schema));
                // After the failed load the device type and the indexed menu item are still those
                // of the first file.
                Assert.Equal(32, schema.DeviceTypeID);
                Assert.NotNull(SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-analog-in-mean-value-number"));
            });
        }

        [Fact]
        public void RadarAuxSettingsAreReadFromAndWrittenToTheSchemaAndItsParameterFile()
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, RadarSchema()), schema));
                SchemaItem meanvalues = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-analog-in-mean-value-number");
                SchemaItem span = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-analog-in-2.5v-input-span");

                // values of the device
                meanvalues.Value = "12";
                span.Value = "2.5";
                // Copies the schema's item values into the radar parameter objects. Right after
                // this copy the aux object reports no change.
                schema.Parameter.UpdateValues(schema);
                Assert.Equal(12, schema.Parameter.RadarAux.MeanValueNumber);
                Assert.Equal(2.5, schema.Parameter.RadarAux.InputSpan);
                Assert.False(schema.Parameter.RadarAux.Modified);
                // the schema has no language item, so the language list stays empty
                Assert.Null(schema.Parameter.RadarCommon.SelectedLanguage.Value);

                // edited values: the schema's maximum (60) bounds the mean value number
                schema.Parameter.RadarAux.MeanValueNumber = 500;
                schema.Parameter.RadarAux.InputSpan = 1.25;
                Assert.True(schema.Parameter.RadarAux.Modified);
                // Writes the edited values back into the schema items; 500 is stored as "60", 1.25
                // as "1.25".
                schema.Parameter.RadarAux.UpdateSchema(schema);
                Assert.Equal("60", meanvalues.Value);
                Assert.Equal("1.25", span.Value);

                // the parameter file carries schema and values to another schema object
                string file = Path.Combine(folder, "radar.xmld");
                // The parameter file holds both the schema and its values, so a new SchemaObject
                // loads both from it.
                Assert.Equal(0, schema.SaveParamFile(file));
                var loaded = new SchemaObject();
                Assert.Equal(0, loaded.LoadParamFile(file));
                Assert.Equal(32, loaded.DeviceTypeID);
                // The stored value is the limited 60, not the edited 500.
                Assert.Equal(60, loaded.Parameter.RadarAux.MeanValueNumber);
                Assert.Equal(1.25, loaded.Parameter.RadarAux.InputSpan);
            });
        }

        [Theory]
        [InlineData(ConnectionMode.Connection, 0)]
        [InlineData(ConnectionMode.Station, -33)]
        public void InStationModeAParameterFileNeedsASelectedDevice(ConnectionMode mode, int result)
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, RadarSchema()), schema));
                string file = Path.Combine(folder, "radar.xmld");
                // The file is saved while the test's connection mode is not yet changed.
                Assert.Equal(0, XmlParamSave.SaveParamXmlFile(file, schema));

                ConnectionMode old = ConnectionObject.Instance.ConnectionMode;
                try
                {
                    ConnectionObject.Instance.ConnectionMode = mode;
                    // Loaded into a new SchemaObject with null and false. In Connection mode this
                    // gives 0; in Station mode, with no device selected, it gives -33.
                    Assert.Equal(result, XmlParamLoad.LoadParamXmlFile(file, new SchemaObject(), null, false));
                }
                finally
                {
                    ConnectionObject.Instance.ConnectionMode = old;
                }
            });
        }

        [Fact]
        public void ReloadingTheErrorListFromTheOldFormatFileKeepsTheSchemaValues()
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                // config 12: the new file name ends in K12, the old one in K0C
                XElement root = RadarSchema();
                // Config 12 decides the two file names compared below.
                root.Element("Device").Element("Config").SetAttributeValue("ID", "12");
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, root), schema));
                // Set before the error list is reloaded, so the test can show that the reload
                // keeps this value.
                SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-analog-in-mean-value-number").Value = "12";

                // only the old-format schema file holds the device's error texts
                root.Add(new XElement("ErrorList", new XElement("Item", new XAttribute("ID", "0001"),
                    new XElement("Label", new XElement("Language", "Sensor error"), new XElement("Language", "Sensorfehler")))));
                // The old-format file name; the assertion below makes sure no new-format file
                // exists, so the loader has to use the old name.
                string file = SchemaHelper.CreateSchemaFileName(schema, false);
                Assert.False(File.Exists(SchemaHelper.CreateSchemaFileName(schema, true)));
                // Saves the whole schema, now with an ErrorList, under the old-format name.
                new XDocument(root).Save(file);
                try
                {
                    Assert.Equal(0, XmlSchemaLoad.LoadErrorListXmlFile(schema));
                }
                finally
                {
                    // The file sits in a shared schema location, not in a temporary folder, so it
                    // is deleted right after the load.
                    File.Delete(file);
                }

                // Error ID "0001" is expected under key 1; Label(1) is expected to return the
                // first Language text.
                Assert.Equal("Sensor error", schema.ErrorList[1].Label(1));
                Assert.Equal("12", SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-analog-in-mean-value-number").Value);
            });
        }

        [Fact]
        public void SetupOfARadarWithADischargeTableHasTheDischargeTableStep()
        {
            InCommanderSession(() =>
            {
                // config 2 of device type 0x20 has a discharge table
                XElement root = RadarSchema();
                // Config "2" is the only change to the radar schema.
                root.Element("Device").Element("Config").SetAttributeValue("ID", "2");
                string file = WriteSchema(TempFolder(), root);
                var schema = new SchemaObject();
                var baseschema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(file, schema));
                // The same file is loaded twice, so the schema and its base are equal but separate
                // objects.
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(file, baseschema));
                // Both dictionaries are keyed by the same Guid, so the step list pairs the schema
                // with its base.
                baseschema.ID = schema.ID;

                var steps = new SetupAssistantStepListObject(new Dictionary<Guid, SchemaObject> { { schema.ID, schema } },
                    new Dictionary<Guid, SchemaObject> { { baseschema.ID, baseschema } }, SetupAssistantModes.Setup);
                try
                {
                    Assert.True(steps.ContainsStep(SetupAssistantSteps.RadarDischargeTable));
                }
                finally
                {
                    // Disposed in finally, also when the assertion fails.
                    steps.Dispose();
                }
            });
        }

        [Fact]
        public void ShowMeasurementsOpensTheMeasurementsPanelOfTheMessagesStep()
        {
            InCommanderSession(() =>
            {
                // a logger (device type 0x41, MRL-7) has the messages and modem groups
                XElement root = RadarSchema();
                // The device ID becomes 0x41; the rest of the schema stays the radar's.
                root.Element("Device").Element("ID").Value = "41";
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(TempFolder(), root), schema));
                // The same schema object is passed as both arguments.
                var step = new SetupAssistantStepLoggerMessagesItem(schema, schema);

                // Each Execute switches the panel: the first makes it visible, the second
                // collapses it again.
                step.ShowMeasurementsCommand.Execute();
                Assert.Equal(VisibilityModes.Visible, step.MeasurementsVisibilityMode);
                step.ShowMeasurementsCommand.Execute();
                Assert.Equal(VisibilityModes.Collapsed, step.MeasurementsVisibilityMode);
            });
        }

        [Theory]
        [InlineData(UnitTypes.UnitTypeVelocity_m_per_s, MeasurementTableTimeBaseTypes.Second)]
        [InlineData(UnitTypes.UnitTypeVelocity_km_per_h, MeasurementTableTimeBaseTypes.Hour)]
        [InlineData(UnitTypes.UnitTypeVelocity_mph, MeasurementTableTimeBaseTypes.Hour)]
        public void VelocityUnitsGiveTheTimeBaseOfTheirDenominator(UnitTypes unit, MeasurementTableTimeBaseTypes timebase)
        {
            // m/s gives a time base of seconds, km/h and mph give hours.
            Assert.Equal(timebase, MeasurementTableHelpers.TimeBaseTypeOfUnitType(unit));
        }

        [Theory]
        [InlineData(UnitTypes.Discharge_m3_per_s, UnitTypes.VolumeM3)]
        [InlineData(UnitTypes.Discharge_m3_per_h, UnitTypes.VolumeM3)]
        [InlineData(UnitTypes.Discharge_l_per_s, UnitTypes.VolumeL)]
        [InlineData(UnitTypes.Discharge_l_per_min, UnitTypes.VolumeL)]
        [InlineData(UnitTypes.DISCHARGE_GALLON_US_PER_HOUR, UnitTypes.VolumeUsGal)]
        [InlineData(UnitTypes.DISCHARGE_GALLON_US_PER_DAY, UnitTypes.VolumeUsGal)]
        public void DischargeUnitsGiveTheVolumeUnitOfTheirNumerator(UnitTypes unit, UnitTypes volume)
        {
            // The volume unit comes from the numerator, whatever the time base: m³/s and m³/h both
            // give m³, l/s and l/min give litres.
            Assert.Equal(volume, MeasurementTableHelpers.VolumeUnitTypeOfDischargeUnitType(unit));
        }

        [Fact]
        public void CommandsStayDisabledWhileAnyValueIsStillModified()
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                XElement root = RadarSchema();
                // Adds a command item (type "10") with address 0000 and no Prop element.
                root.Element("Menu").Element("Items").Add(new XElement("Item", new XAttribute("ID", "c"), new XAttribute("Type", "10"), new XAttribute("Attribute", "00"), new XAttribute("Address", "0000"),
                    new XElement("Label", new XElement("Language", "Reset"), new XElement("Language", "Reset"))));
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, root), schema));
                var items = schema.MainMenu.SchemaItems;
                // Single also checks that the schema has exactly one command item.
                SchemaItem command = items.Single(i => i is SchemaItemCommand);
                Assert.True(command.Enabled);

                // Setting a value marks its item as modified; with any item modified the command
                // is disabled.
                items[0].Value = "12";
                items[1].Value = "30";
                Assert.False(command.Enabled);

                // the device confirms one value; the other is still unsaved
                items[1].Modified = false;
                // One item that is still modified is enough to keep the command disabled.
                Assert.False(command.Enabled);

                items[0].Modified = false;
                // Once no item is modified, the command is enabled again.
                Assert.True(command.Enabled);
            });
        }

        [Fact]
        public void TextThatIsNoNumberLeavesTheMinimumInADecimalEntry()
        {
            InCommanderSession(() =>
            {
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(TempFolder(), RadarSchema()), schema));
                SchemaItem span = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-analog-in-2.5v-input-span");

                span.Value = "2.5";
                // Text that is no number does not keep the earlier "2.5"; the item falls back to
                // its minimum "0".
                span.Value = "abc";

                Assert.Equal("0", span.Value);
            });
        }

        [Fact]
        public void OutputCodesOfADeviceOutsideTheLoggerFamilyAreTheDefaults()
        {
            InCommanderSession(() =>
            {
                string folder = TempFolder();
                var schema = new SchemaObject();
                Assert.Equal(0, XmlSchemaLoad.LoadSchemaXmlFile(WriteSchema(folder, RadarSchema()), schema));

                // Device type 0x20 is outside the logger family, so the default codes are
                // expected: 1 for measurement output Off and 2 for information AuxValues.
                Assert.Equal(1, InputSettingsParameterHelpers.OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput.Off, schema));
                Assert.Equal(2, InputSettingsParameterHelpers.OutputInformation(OutputSettingsParameterInformation.AuxValues, schema));
            });
        }

        /// <summary>A calculation of the sensor calculation tool, without a database sensor.</summary>
        private static SensorDatabaseCalculationObject Calculation(SensorDatabaseCalculationTypes type)
        {
            // the sensor list reads its folder from the registered environment
            _ = StationsTestEnvironment.Root;
            // The input gets an empty SchemaObject, so no database sensor and no loaded schema are
            // involved.
            return new SensorDatabaseCalculationObject(new SensorDatabaseInputAnalogObject(new SchemaObject()) { CalculationType = type });
        }

        [Fact]
        public void CurrentCalculationMapsFourToTwentyMilliampereOntoItsOutputs()
        {
            SensorDatabaseCalculationObject calculation = Calculation(SensorDatabaseCalculationTypes.Current);

            // Three points at 4, 10 and 20 mA.
            Assert.Equal(new[] { 4.0, 10.0, 20.0 }, calculation.Points.Select(p => p.Input));
            // Outputs are linear over 4 to 20 mA: at 10 mA the output is (10 − 4) / (20 − 4) × 100
            // = 37.5.
            Assert.Equal(new[] { 0.0, 37.5, 100.0 }, calculation.Points.Select(p => p.Output));
        }

        [Fact]
        public void MultiplierCalculationWithoutPointsCanBeOpened()
        {
            SensorDatabaseCalculationObject calculation = Calculation(SensorDatabaseCalculationTypes.VoltageMult);

            // A multiplier calculation has no points, and its range is NaN instead of an error.
            Assert.Empty(calculation.Points);
            Assert.True(double.IsNaN(calculation.Range));
        }

        [Fact]
        public void BusProtocolRangesOfASensorFileLimitTheBusMeasurements()
        {
            // A local function, so the Analog and the bus protocol sections each get their own
            // copy of the same table.
            XElement Table() => new XElement("Measurements", new XElement("MRL-7",
                new XElement("Measurement", new XAttribute("ID", "1"), new XAttribute("Name", "Level"), new XAttribute("Unit", "m"),
                    new XElement("Param", new XAttribute("Name", "generic-measurement-table-unit"), "m"))));
            string file = Path.Combine(TempFolder(), "sensor.xml");
            // Measurement ranges are given only in the MelvatoBusProtocol section: MRL-7,
            // measurement 1, from 2 to 8.
            new XDocument(new XElement("SensorDatabase", new XElement("Sensor", new XAttribute("ID", "900"),
                new XElement("Analog", Table()),
                new XElement("MelvatoBusProtocol", Table(),
                    new XElement("MeasurementRanges", new XElement("MRL-7",
                        new XElement("Measurement", new XAttribute("ID", "1"), new XAttribute("Unit", "m"), new XAttribute("Min", "2"), new XAttribute("Max", "8")))))))).Save(file);

            SensorDatabaseObject sensor = SensorDatabaseHelper.LoadSensor(file);

            // SBP reads the bus protocol ranges for MRL-7 measurement 1.
            Assert.Equal(2, sensor.MeasurementMinimum(MeasurementTableParameterSensorTypes.SBP, DeviceTypes.MRL_7, 1));
            Assert.Equal(8, sensor.MeasurementMaximum(MeasurementTableParameterSensorTypes.SBP, DeviceTypes.MRL_7, 1));
            // the analog measurement keeps the default limits
            Assert.Equal(0, sensor.MeasurementMinimum(MeasurementTableParameterSensorTypes.AIN, DeviceTypes.MRL_7, 1));
            Assert.Equal(100, sensor.MeasurementMaximum(MeasurementTableParameterSensorTypes.AIN, DeviceTypes.MRL_7, 1));
        }
    }
}
