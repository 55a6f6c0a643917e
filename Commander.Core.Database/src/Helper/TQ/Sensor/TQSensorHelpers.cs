/*
 * Converts between a TQ sensor's identity fields and one dash-separated ID string, and maps module
 * types, connection types and request modes onto each other. SensorID builds the string from the
 * amplifier type, measurement mode, fluorescence mode and either the Bluetooth address or the
 * device ID. SetSensorID splits such a string and writes the parts straight into the info object's
 * backing fields, choosing the amplifier type from the length of the first part. Sensor finds a
 * matching entry in a sensor list. DefaultConnectionType feeds RequestMode, so a module and
 * amplifier type can be resolved to a request mode in one call.
 */
using System;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Helper.TQ.Sensor.Constants;

namespace Commander.Core.Database.Helper.TQ.Sensor
{
    public class TQSensorHelpers
    {
        /// <summary>
        /// The amplifier type picks the layout of the ID. An amplifier type that is neither classic
        /// nor V2 matches no case, and the result stays the empty string.
        /// </summary>
        public static string SensorID(TQSensorInfoObject sensorinfo)
        {
            string sensorid = string.Empty;
            switch (sensorinfo.AmplifierType)
            {
                case TQAmplifierTypes.TQAmpClassic:
                    {
                        // The first part is the address with colons removed and upper-cased, e.g.
                        // "a1:b2" becomes "A1B2". SetSensorID treats an ID as classic only when
                        // this part has the length ID_LENGTH_TQ_AMP_CLASSIC.
                        string id = sensorinfo.BluetoothAddress.Replace(":", "").ToUpper();
                        switch (sensorinfo.TQMeasurementMode)
                        {
                            case TQMeasurementModes.Conductivity:
                                {
                                    // A conductivity ID is the bare address, which SetSensorID
                                    // reads back as conductivity because there is no second part.
                                    sensorid = id;
                                    break;
                                }

                            case TQMeasurementModes.Fluorescence:
                                {
                                    switch (sensorinfo.FluorescenceMode)
                                    {
                                        case TQFluorescenceModes.Fluorescein:
                                            {
                                                // Example: address part "A1B2" with fluorescein and
                                                // serial number "42" gives "A1B2-F-42". SetSensorID
                                                // reads the letter as the fluorescence mode and the
                                                // third part as the serial number.
                                                sensorid = id + "-F-" + sensorinfo.SerialNumber;
                                                break;
                                            }

                                        case TQFluorescenceModes.Rhodamine:
                                            {
                                                sensorid = id + "-R-" + sensorinfo.SerialNumber;
                                                break;
                                            }

                                        default:
                                            {
                                                // Without a dye letter the serial number follows the
                                                // address directly. SetSensorID recognises this
                                                // two-part form because the second part is neither F
                                                // nor R, and stores that part as the serial number.
                                                sensorid = id + "-" + sensorinfo.SerialNumber;
                                                break;
                                            }
                                    }
                                    break;
                                }

                            default:
                                {
                                    // Every other measurement mode, None included, gets the bare
                                    // address, the same as conductivity.
                                    sensorid = id;
                                    break;
                                }
                        }
                        break;
                    }

                case TQAmplifierTypes.TQAmpV2:
                    {
                        // For MELVATO20 the ID starts with the device ID as hex. SetSensorID
                        // expects this part to be 8 characters long, and a shorter hex string
                        // would not be recognised when read back.
                        sensorid = ValueHelper.UIntToHexStr(sensorinfo.DeviceID);
                        // V2 IDs never carry a serial number, only an optional dye letter after
                        // the hex device ID. For fluorescence with neither fluorescein nor
                        // rhodamine, no suffix is added.
                        if (sensorinfo.TQMeasurementMode == TQMeasurementModes.Fluorescence)
                        {                        
                            switch (sensorinfo.FluorescenceMode)
                            {
                                case TQFluorescenceModes.Fluorescein:
                                    {
                                        sensorid += "-F";
                                        break;
                                    }

                                case TQFluorescenceModes.Rhodamine:
                                    {
                                        sensorid += "-R";
                                        break;
                                    }
                            }
                        }
                        break;
                    }
            }
            return sensorid;
        }

        /// <summary>
        /// Parses an ID made by SensorID back into the sensor info, writing the backing fields
        /// directly. The amplifier type comes only from the length of the first part: 8 means
        /// MELVATO20 and 12 means AMPLIFIER. With any other length the amplifier type already set
        /// on the object stays as it is.
        /// </summary>
        public static void SetSensorID(string sensorid, TQSensorInfoObject sensorinfo)
        {
            // The mode is reset first, so it stays None for an empty ID or for an amplifier type
            // that is neither classic nor V2. Only the non-empty branches below set it.
            sensorinfo._tqmeasurementmode = TQMeasurementModes.None;
            // Example: "A1B2-R-7" splits into "A1B2", "R" and "7". An empty ID gives one empty
            // part, so the length test that follows always passes, and a first part of length 0
            // leaves the amplifier type unchanged.
            string[] items = sensorid.Split("-".ToCharArray());
            if (items.Length > 0)
            {
                if (items[0].Length == TQSensorConstants.ID_LENGTH_TQ_AMP_V2)
                {
                    sensorinfo._amplifiertype = TQAmplifierTypes.TQAmpV2;
                }
                else if (items[0].Length == TQSensorConstants.ID_LENGTH_TQ_AMP_CLASSIC)
                {
                    sensorinfo._amplifiertype = TQAmplifierTypes.TQAmpClassic;
                }
            }
            switch (sensorinfo._amplifiertype)
            {
                case TQAmplifierTypes.TQAmpClassic:
                    {
                        // For an empty ID the classic branch only clears the Bluetooth address.
                        // Mode stays None and the fluorescence mode and serial number keep their
                        // previous values.
                        if (!(sensorid.Equals(string.Empty)))
                        {
                            // The address is stored in the ID form, without colons and
                            // upper-cased, not in the colon-separated form SensorID started from.
                            sensorinfo.BluetoothAddress = items[0];
                            sensorinfo._tqmeasurementmode = TQMeasurementModes.Conductivity;
                            if (items.Length > 1)
                            {
                                // Any second part marks the sensor as fluorescence, whatever that
                                // part contains.
                                sensorinfo._tqmeasurementmode = TQMeasurementModes.Fluorescence;
                                if (items[1].Equals("F", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.Fluorescein;
                                }
                                else if (items[1].Equals("R", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.Rhodamine;
                                }
                                else
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.None;
                                    if (items.Length == 2)
                                    {
                                        sensorinfo._serialnumber = items[1];
                                        // This break leaves the whole switch, so a two-part ID
                                        // such as "A1B2-42" ends here with serial "42" and
                                        // fluorescence mode None.
                                        break;
                                    }
                                }
                                // For "A1B2-F" with no third part, the serial number keeps
                                // whatever value the object already had.
                                if (items.Length > 2)
                                {
                                    sensorinfo._serialnumber = items[2];
                                }
                            }
                        }
                        else
                        {
                            sensorinfo.BluetoothAddress = sensorid;
                        }
                        break;
                    }

                case TQAmplifierTypes.TQAmpV2:
                    {
                        // An empty ID writes nothing in the V2 branch, so DeviceID and the
                        // fluorescence mode keep their previous values.
                        if (!(sensorid.Equals(string.Empty)))
                        {
                            // Reads back the hex part that SensorID wrote with UIntToHexStr. Any
                            // part after the dye letter is ignored, and the serial number is not
                            // touched.
                            sensorinfo.DeviceID = ValueHelper.HexStrToUInt(items[0]);
                            sensorinfo._tqmeasurementmode = TQMeasurementModes.Conductivity;
                            if (items.Length > 1)
                            {
                                sensorinfo._tqmeasurementmode = TQMeasurementModes.Fluorescence;
                                if (items[1].Equals("F", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.Fluorescein;
                                }
                                else if (items[1].Equals("R", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.Rhodamine;
                                }
                                else
                                {
                                    sensorinfo._fluorescencemode = TQFluorescenceModes.None;
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Linear scan that returns the first sensor with the same DeviceID and measurement mode,
        /// so with duplicates the earliest entry wins. The fluorescence type is compared only when
        /// the requested mode is Fluorescence, and it is ignored for conductivity. Returns null for
        /// an empty list or when nothing matches.
        /// </summary>
        public static TQSensorObject Sensor(TQSensorsListObject sensorslist, uint deviceid, TQMeasurementModes tqmeasurementmode, TQFluorescenceModes fluorescencetype)
        {
            foreach (TQSensorObject sensor in sensorslist.Sensors)
            {
                if (sensor.DeviceID.Equals(deviceid) && sensor.TQMeasurementMode.Equals(tqmeasurementmode))
                {
                    if ((tqmeasurementmode == TQMeasurementModes.Fluorescence) && !(sensor.FluorescenceMode.Equals(fluorescencetype)))
                    {
                        continue;
                    }
                    return sensor;
                }
            }
            return null;
        }

        public static TQConnectionTypes DefaultConnectionType(TQModuleTypes moduletype, TQAmplifierTypes amplifiertype)
        {
            switch (moduletype)
            {
                case TQModuleTypes.Bluetooth:
                    // Only Bluetooth depends on the amplifier: classic gives BluetoothClassic and
                    // V2 gives BluetoothLE. Any other amplifier type breaks out to the fallback
                    // below.
                    if (amplifiertype == TQAmplifierTypes.TQAmpClassic)
                    {
                        return TQConnectionTypes.BluetoothClassic;
                    }
                    else if (amplifiertype == TQAmplifierTypes.TQAmpV2)
                    {
                        return TQConnectionTypes.BluetoothLE;
                    }
                    break;
                case TQModuleTypes.Radio:
                    return TQConnectionTypes.Radio;
                case TQModuleTypes.USBOnly:
                    return TQConnectionTypes.USB;
            }
            // Fallback for module types not listed above, and for Bluetooth with an unknown
            // amplifier. A classic amplifier still gets BluetoothClassic, while anything else, V2
            // included, gets None.
            if (amplifiertype == TQAmplifierTypes.TQAmpClassic)
            {
                return TQConnectionTypes.BluetoothClassic;
            }
            return TQConnectionTypes.None;
        }

        /// <summary>
        /// Inverse of DefaultConnectionType for the known types. Both Bluetooth variants collapse
        /// to Bluetooth, so the amplifier distinction is lost. Unknown connection types give None.
        /// </summary>
        public static TQModuleTypes ModuleType(TQConnectionTypes connectiontype)
        {
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:
                    return TQModuleTypes.Bluetooth;
                case TQConnectionTypes.BluetoothLE:
                    return TQModuleTypes.Bluetooth;
                case TQConnectionTypes.Radio:
                    return TQModuleTypes.Radio;
                case TQConnectionTypes.USB:
                    return TQModuleTypes.USBOnly;
            }
            return TQModuleTypes.None;
        }

        public static TQRequestModes RequestMode(TQConnectionTypes connectiontype)
        {
            // Only Radio uses Parallel. Every other connection type, None and unknown values
            // included, gets Serial.
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:
                    return TQRequestModes.Serial;
                case TQConnectionTypes.BluetoothLE:
                    return TQRequestModes.Serial;
                case TQConnectionTypes.Radio:
                    return TQRequestModes.Parallel;
                case TQConnectionTypes.USB:
                    return TQRequestModes.Serial;
            }
            return TQRequestModes.Serial;
        }

        public static TQRequestModes RequestMode(TQModuleTypes moduletype, TQAmplifierTypes amplifiertype)
        {
            // Example: a Radio module with any amplifier resolves to Radio and then Parallel. A
            // Bluetooth module with TQAmpV2 resolves to BluetoothLE and then Serial.
            TQConnectionTypes connectiontype = DefaultConnectionType(moduletype, amplifiertype);
            return RequestMode(connectiontype);
        }
    }
}
