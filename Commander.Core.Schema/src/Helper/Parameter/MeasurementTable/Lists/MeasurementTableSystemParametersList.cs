/*
 * Builds a lookup from system measurement kinds to their display text for the device described by
 * a schema. Update clears the dictionary and counts the schema's sensor numbers of the system
 * sensor type. It then adds entries in a fixed per-device order, one entry for each counted input,
 * so the count acts as a cut-off into that ordered list. The device type selects one of three
 * lists, and any other device type leaves the dictionary empty. The constructor runs Update once,
 * and Update can be called again to rebuild the entries for another or changed schema.
 */
using Commander.Core.Base.Helpers.Device;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    /// <summary>
    /// Keys are system measurement enum values, and values are the strings the measurement
    /// converter returns for them.
    /// </summary>
    public class MeasurementTableSystemParametersList : Dictionary<MeasurementTableParameterSensorMeasurements, string>
    {

        /// <summary>
        /// Fills the dictionary at once, so a new instance is ready to use; the schema must not be
        /// null, because Update reads its device type.
        /// </summary>
        public MeasurementTableSystemParametersList(SchemaObject schema)
        {
            Update(schema);
        }

        #region --- Public methods ---

        /// <summary>
        /// Rebuilds all entries from the given schema; each key occurs at most once per device
        /// branch, so no duplicate-key exception arises after the Clear.
        /// </summary>
        public void Update(SchemaObject schema)
        {
            // Without this, a second call would throw on Add for keys already present from the
            // previous schema, and entries from another device type would remain.
            Clear();

            // One converter serves every entry and receives the enum value with the other three
            // arguments null; its result is cast to string, so a non-string result would throw.
            var converter = new MeasurementTableParameterSensorMeasurementValueConverter();
            // Number of system-type sensor inputs in the schema; zero gives an empty dictionary
            // for every device type, and each test below compares this count with the entry's
            // position in the device's list.
            var numberSensorInput = MeasurementTableHelpers.SensorNumberList(schema, MeasurementTableSensorTypeConstants.SENSORTYPE_SYS).Count;

            // No default branch: for any device type not listed here the dictionary stays empty
            // after the Clear.
            switch (schema.DeviceTypeID)
            {
                // Both device types share one list of up to 17 entries; each test "count > n" adds
                // the entry at position n, so the added entries always form a prefix of the list.
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                    // Example: a count of 3 adds KeyA, KeyB and Manual; a count of 17 or more adds
                    // all 17, and any inputs beyond that get no entry.
                    if (numberSensorInput > 0)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemKeyA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemKeyA, null, null, null));
                    }
                    if (numberSensorInput > 1)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemKeyB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemKeyB, null, null, null));
                    }
                    if (numberSensorInput > 2)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemManual, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemManual, null, null, null));
                    }
                    // The exception entries sit at positions 3 and 4 here, while the MAE list has
                    // them at positions 2 and 3.
                    if (numberSensorInput > 3)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionA, null, null, null));
                    }
                    if (numberSensorInput > 4)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionB, null, null, null));
                    }
                    if (numberSensorInput > 5)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemLight, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemLight, null, null, null));
                    }
                    if (numberSensorInput > 6)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSupV, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSupV, null, null, null));
                    }
                    if (numberSensorInput > 7)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemBatV, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemBatV, null, null, null));
                    }
                    if (numberSensorInput > 8)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSup5V, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSup5V, null, null, null));
                    }
                    // The modem entries start at position 9, so they appear only with ten or more
                    // system inputs.
                    if (numberSensorInput > 9)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, null, null, null));
                    }
                    if (numberSensorInput > 10)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemException, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemException, null, null, null));
                    }
                    // This list has three separate modem server entries, where the MRL8 list has a
                    // single one.
                    if (numberSensorInput > 11)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemServer1, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemServer1, null, null, null));
                    }
                    if (numberSensorInput > 12)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemServer2, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemServer2, null, null, null));
                    }
                    if (numberSensorInput > 13)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemServer3, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemServer3, null, null, null));
                    }
                    // Switch, Message and SDFree close this list at positions 14 to 16.
                    if (numberSensorInput > 14)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSwitch, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSwitch, null, null, null));
                    }
                    if (numberSensorInput > 15)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemMessage, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemMessage, null, null, null));
                    }
                    if (numberSensorInput > 16)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSDFree, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSDFree, null, null, null));
                    }
                    break;

                // This device type has its own list of up to nine entries, starting with two
                // status entries instead of the key and manual entries.
                case DeviceConstants.DEV_BYTE_MAE:
                    // Example: a count of 5 adds StatusA, StatusB, ExceptionA, ExceptionB and HB.
                    if (numberSensorInput > 0)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemStatusA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemStatusA, null, null, null));
                    }
                    if (numberSensorInput > 1)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemStatusB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemStatusB, null, null, null));
                    }
                    if (numberSensorInput > 2)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionA, null, null, null));
                    }
                    if (numberSensorInput > 3)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionB, null, null, null));
                    }
                    if (numberSensorInput > 4)
                    {
                        // HB sits at position 4 here, while in the MRL8 list it can appear only as
                        // the last entry.
                        Add(MeasurementTableParameterSensorMeasurements.SystemHB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemHB, null, null, null));
                    }
                    if (numberSensorInput > 5)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSupV, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSupV, null, null, null));
                    }
                    if (numberSensorInput > 6)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.System12V14V, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.System12V14V, null, null, null));
                    }
                    if (numberSensorInput > 7)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.System5V, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.System5V, null, null, null));
                    }
                    // Last entry of this list; nine or more inputs fill it completely.
                    if (numberSensorInput > 8)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.System2_5V, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.System2_5V, null, null, null));
                    }
                    break;

                // Follows the MRL6/MRL7 order for its first 11 entries, then has a single modem
                // server entry, so it holds at most 15 entries.
                case DeviceConstants.DEV_BYTE_MRL8:
                    if (numberSensorInput > 0)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemKeyA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemKeyA, null, null, null));
                    }
                    if (numberSensorInput > 1)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemKeyB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemKeyB, null, null, null));
                    }
                    if (numberSensorInput > 2)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemManual, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemManual, null, null, null));
                    }
                    if (numberSensorInput > 3)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionA, null, null, null));
                    }
                    if (numberSensorInput > 4)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemExceptionB, null, null, null));
                    }
                    if (numberSensorInput > 5)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemLight, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemLight, null, null, null));
                    }
                    if (numberSensorInput > 6)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSupV, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSupV, null, null, null));
                    }
                    if (numberSensorInput > 7)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemBatV, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemBatV, null, null, null));
                    }
                    if (numberSensorInput > 8)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSup5V, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSup5V, null, null, null));
                    }
                    if (numberSensorInput > 9)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, null, null, null));
                    }
                    if (numberSensorInput > 10)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemException, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemException, null, null, null));
                    }
                    if (numberSensorInput > 11)
                    {
                        // With only one server entry at position 11, Switch and Message come two
                        // places earlier than in the MRL6/MRL7 list.
                        Add(MeasurementTableParameterSensorMeasurements.SystemModemServer, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemModemServer, null, null, null));
                    }
                    if (numberSensorInput > 12)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemSwitch, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSwitch, null, null, null));
                    }
                    if (numberSensorInput > 13)
                    {
                        Add(MeasurementTableParameterSensorMeasurements.SystemMessage, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemMessage, null, null, null));
                    }
                    // The 15th entry depends on the schema's software version number, so the same
                    // count can yield different keys.
                    if (numberSensorInput > 14)
                    {
                        // Example: with 15 inputs, a version number of 11199 adds SDFree as the
                        // last entry, while 11200 or higher adds HB instead; the two never appear
                        // together.
                        if (schema.SoftwareVersionID < 11200)
                        {
                            Add(MeasurementTableParameterSensorMeasurements.SystemSDFree, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemSDFree, null, null, null));
                        }
                        else
                        {
                            // For this device type HB can be added only through this branch.
                            Add(MeasurementTableParameterSensorMeasurements.SystemHB, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.SystemHB, null, null, null));
                        }
                    }
                    break;
            }
        }

        #endregion

    }
}
