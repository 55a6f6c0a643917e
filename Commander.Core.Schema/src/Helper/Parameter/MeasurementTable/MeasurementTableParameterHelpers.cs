/*
 * Converts each measurement-table setting between the byte written to the logger and the enum the
 * editor works with, using paired encode and decode overloads. Function and DecimalPlaces use
 * fixed tables. SensorType, SensorMeasurement and SensorMeasurementTypeComboItems branch on the
 * schema's DeviceTypeID, SoftwareVersionID and SystemID, and on how many sensor numbers
 * MeasurementTableHelpers.SensorNumberList returns for a sensor list. String decoders turn text
 * into a byte through ValueHelper.StrToByte with 0xff as the fallback, then pass it to the byte
 * decoder that takes the schema. The option builder hands out the same bytes the SensorMeasurement
 * encoder writes, and every member is static with no state kept between calls.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
    /// <summary>
    /// Converts measurement-table settings between the byte codes stored on the logger and the enum
    /// options shown to the user. The encode overloads take an enum and return a byte. The decode
    /// overloads take a byte or string code and return an enum. Results can depend on the schema's
    /// DeviceTypeID, SoftwareVersionID, SystemID and installed sensor lists.
    /// </summary>
    public class MeasurementTableParameterHelpers
    {
        /// <summary>
        /// Function
        /// </summary>
        public static Byte Function(MeasurementTableParameterFunctions function, SchemaObject schema)
        {
            // Codes run from 0x01 to 0x0b in enum order, so this encoder never produces 0x00.
            switch (function)
            {
                // Any enum value without its own case is written as Off.
                default:
                case MeasurementTableParameterFunctions.Off: return 0x00 + 0x01;
                case MeasurementTableParameterFunctions.Actual: return 0x00 + 0x02;
                case MeasurementTableParameterFunctions.MeanValue: return 0x00 + 0x03;
                case MeasurementTableParameterFunctions.Minimum: return 0x00 + 0x04;
                case MeasurementTableParameterFunctions.Maximum: return 0x00 + 0x05;
                case MeasurementTableParameterFunctions.Sum: return 0x00 + 0x06;
                case MeasurementTableParameterFunctions.Intensity: return 0x00 + 0x07;
                case MeasurementTableParameterFunctions.Difference: return 0x00 + 0x08;
                case MeasurementTableParameterFunctions.Custom1: return 0x00 + 0x09;
                case MeasurementTableParameterFunctions.Custom2: return 0x00 + 0x0a;
                // Unknown has its own code 0x0b, so it survives an encode and decode round trip,
                // whereas an enum value caught by default comes back as Off.
                case MeasurementTableParameterFunctions.Unknown: return 0x00 + 0x0b;
            }
        }
        /// <summary>
        /// The device type is accepted but not used, so every model shares one code table. Codes
        /// 0x00 and 0x0c to 0xff read back as Off.
        /// </summary>
        public static MeasurementTableParameterFunctions Function(Byte id, Byte devicetypeid)
        {
            // Each code from 0x01 to 0x0b returns the enum that the encoder turned into that code.
            // So encoding a value with its own case and decoding the byte gives the same value
            // back.
            switch (id)
            {
                // Off is also the result for 0xff, the fallback used by the string overload.
                default:
                case 0x00 + 0x01: return MeasurementTableParameterFunctions.Off;
                case 0x00 + 0x02: return MeasurementTableParameterFunctions.Actual;
                case 0x00 + 0x03: return MeasurementTableParameterFunctions.MeanValue;
                case 0x00 + 0x04: return MeasurementTableParameterFunctions.Minimum;
                case 0x00 + 0x05: return MeasurementTableParameterFunctions.Maximum;
                case 0x00 + 0x06: return MeasurementTableParameterFunctions.Sum;
                case 0x00 + 0x07: return MeasurementTableParameterFunctions.Intensity;
                case 0x00 + 0x08: return MeasurementTableParameterFunctions.Difference;
                case 0x00 + 0x09: return MeasurementTableParameterFunctions.Custom1;
                case 0x00 + 0x0a: return MeasurementTableParameterFunctions.Custom2;
                case 0x00 + 0x0b: return MeasurementTableParameterFunctions.Unknown;
            }
        }
        /// <summary>
        /// Only DeviceTypeID is read from the schema, and the byte overload ignores it.
        /// </summary>
        public static MeasurementTableParameterFunctions Function(Byte id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.Function(id, schema.DeviceTypeID);
        }
        /// <summary>
        /// 0xff is passed to StrToByte as the fallback. It is outside the code range 0x01 to 0x0b,
        /// so such input decodes as Off.
        /// </summary>
        public static MeasurementTableParameterFunctions Function(String id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.Function(ValueHelper.StrToByte(id, 0xff), schema);
        }

        /// <summary>
        /// DecimalPlaces
        /// </summary>
        public static Byte DecimalPlaces(MeasurementTableParameterDecimalPlaces decimalplacestype, SchemaObject schema)
        {
            // None sits at 0x06 after the five explicit precisions, with Source and Unknown
            // following at 0x07 and 0x08, so each precision code equals its digit count.
            switch (decimalplacestype)
            {
                // Example: DP3 is written as 0x03, and the byte decoder reads 0x03 back as DP3.
                case MeasurementTableParameterDecimalPlaces.DP1: return 0x00 + 0x01;
                case MeasurementTableParameterDecimalPlaces.DP2: return 0x00 + 0x02;
                case MeasurementTableParameterDecimalPlaces.DP3: return 0x00 + 0x03;
                case MeasurementTableParameterDecimalPlaces.DP4: return 0x00 + 0x04;
                case MeasurementTableParameterDecimalPlaces.DP5: return 0x00 + 0x05;
                // The default label is placed on None rather than last, so values not listed here
                // encode to 0x06.
                default:
                case MeasurementTableParameterDecimalPlaces.None: return 0x00 + 0x06;
                case MeasurementTableParameterDecimalPlaces.Source: return 0x00 + 0x07;
                case MeasurementTableParameterDecimalPlaces.Unknown: return 0x00 + 0x08;
            }
        }
        /// <summary>
        /// The device type is not used. 0x00 and codes above 0x08, including the 0xff fallback from
        /// the string overload, decode as None.
        /// </summary>
        public static MeasurementTableParameterDecimalPlaces DecimalPlaces(Byte id, Byte devicetypeid)
        {
            // The table mirrors the encoder case for case, so all eight codes from 0x01 to 0x08
            // come back as the enum that produced them.
            switch (id)
            {
                case 0x00 + 0x01: return MeasurementTableParameterDecimalPlaces.DP1;
                case 0x00 + 0x02: return MeasurementTableParameterDecimalPlaces.DP2;
                case 0x00 + 0x03: return MeasurementTableParameterDecimalPlaces.DP3;
                case 0x00 + 0x04: return MeasurementTableParameterDecimalPlaces.DP4;
                case 0x00 + 0x05: return MeasurementTableParameterDecimalPlaces.DP5;
                default:
                case 0x00 + 0x06: return MeasurementTableParameterDecimalPlaces.None;
                case 0x00 + 0x07: return MeasurementTableParameterDecimalPlaces.Source;
                case 0x00 + 0x08: return MeasurementTableParameterDecimalPlaces.Unknown;
            }
        }
        /// <summary>
        /// Only DeviceTypeID is read from the schema, and the byte overload ignores it.
        /// </summary>
        public static MeasurementTableParameterDecimalPlaces DecimalPlaces(Byte id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.DecimalPlaces(id, schema.DeviceTypeID);
        }
        /// <summary>
        /// 0xff matches no decimal-places code, so text that does not convert reads back as None.
        /// </summary>
        public static MeasurementTableParameterDecimalPlaces DecimalPlaces(String id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.DecimalPlaces(ValueHelper.StrToByte(id, 0xff), schema);
        }
    
        /// <summary>
        /// SensorType
        /// </summary>
        public static Byte SensorType(MeasurementTableParameterSensorTypes sensortype, SchemaObject schema)
        {
            // The twelve cases listed here share eleven codes, 0x01 to 0x0b, with 0x0a used twice.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN: return 0x00 + 0x01;
                case MeasurementTableParameterSensorTypes.WIND: return 0x00 + 0x02;
                case MeasurementTableParameterSensorTypes.COUNT: return 0x00 + 0x03;
                case MeasurementTableParameterSensorTypes.SDI12: return 0x00 + 0x04;
                case MeasurementTableParameterSensorTypes.SBP: return 0x00 + 0x05;
                case MeasurementTableParameterSensorTypes.MIO: return 0x00 + 0x06;
                case MeasurementTableParameterSensorTypes.SYS: return 0x00 + 0x07;
                // RECYC and RECYCM, which the function-type overload below can force, are written
                // as 0x08 and 0x09.
                case MeasurementTableParameterSensorTypes.RECYC: return 0x00 + 0x08;
                case MeasurementTableParameterSensorTypes.RECYCM: return 0x00 + 0x09;
                case MeasurementTableParameterSensorTypes.GPS: return 0x00 + 0x0a;
                // GPS and EXT both encode to 0x0a. Which one the code is read back as depends on
                // the model and firmware in the SensorType decode overload, not on this value.
                case MeasurementTableParameterSensorTypes.EXT: return 0x00 + 0x0a;
                // Unknown is 0x0b for every device type, and the decoder maps 0x0b back to Unknown
                // without looking at device or firmware.
                case MeasurementTableParameterSensorTypes.Unknown: return 0x00 + 0x0b;
                // A sensor type with no case here encodes as AIN (0x01), the same code as AIN
                // itself, so the round trip turns it into AIN.
                default: return 0x00 + 0x01;
            }
        }
        /// <summary>
        /// The firmware version only matters for code 0x0a. Every other code maps the same way for
        /// all models. 0x00 and anything above 0x0b fall to AIN, just as an unlisted sensor type
        /// encodes to 0x01.
        /// </summary>
        public static MeasurementTableParameterSensorTypes SensorType(Byte id, Byte devicetypeid, UInt16 softwareversionid)
        {
            switch (id)
            {
                case 0x00 + 0x01: return MeasurementTableParameterSensorTypes.AIN;
                case 0x00 + 0x02: return MeasurementTableParameterSensorTypes.WIND;
                case 0x00 + 0x03: return MeasurementTableParameterSensorTypes.COUNT;
                case 0x00 + 0x04: return MeasurementTableParameterSensorTypes.SDI12;
                case 0x00 + 0x05: return MeasurementTableParameterSensorTypes.SBP;
                case 0x00 + 0x06: return MeasurementTableParameterSensorTypes.MIO;
                case 0x00 + 0x07: return MeasurementTableParameterSensorTypes.SYS;
                case 0x00 + 0x08: return MeasurementTableParameterSensorTypes.RECYC;
                case 0x00 + 0x09: return MeasurementTableParameterSensorTypes.RECYCM;
                // Example: with devicetypeid DEV_BYTE_MRL7, firmware 13000 reads 0x0a as GPS,
                // while firmware 13400 reads the same byte as EXT.
                case 0x00 + 0x0a:
                    // 0x40 + 0x01 is 0x41, so this is the same model and firmware test as the GPS
                    // branches further down. Code 0x0a is shared by GPS and EXT on the encode
                    // side. It decodes to GPS only for model 0x41 below firmware 13400, and to EXT
                    // for every other model or firmware. If that threshold moves, the GPS checks
                    // in SensorMeasurement and SensorMeasurementTypeComboItems must move with it.
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MRL7 && softwareversionid < 13400)
                        return MeasurementTableParameterSensorTypes.GPS;
                    else
                        return MeasurementTableParameterSensorTypes.EXT;
                case 0x00 + 0x0b: return MeasurementTableParameterSensorTypes.Unknown;
                // Unknown codes, including 0xff from a string that does not convert, read back as
                // AIN.
                default: return MeasurementTableParameterSensorTypes.AIN;
            }
        }
        /// <summary>
        /// Uses the schema's device type and firmware, so code 0x0a is resolved the same way as in
        /// the byte overload.
        /// </summary>
        public static MeasurementTableParameterSensorTypes SensorType(Byte id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.SensorType(id, schema.DeviceTypeID, schema.SoftwareVersionID);
        }
        /// <summary>
        /// The text goes through StrToByte, then the schema overload, then the device-and-firmware
        /// overload. So a 0x0a given as text is resolved with the schema's DeviceTypeID and
        /// SoftwareVersionID, just like a byte.
        /// </summary>
        public static MeasurementTableParameterSensorTypes SensorType(String id, SchemaObject schema)
        {
            // 0xff is passed as the fallback to StrToByte. It matches no sensor-type code, so a
            // string that does not convert ends up as AIN.
            return MeasurementTableParameterHelpers.SensorType(ValueHelper.StrToByte(id, 0xff), schema);
        }
        /// <summary>
        /// Lets the function type of a table row override the sensor type. Copy, both lookup tables
        /// and LimitStatus force RECYC. The arithmetic and combining functions (Addition to
        /// Exponential) force RECYCM. Every other function type returns the given sensor type
        /// unchanged.
        /// </summary>
        public static MeasurementTableParameterSensorTypes SensorType(MeasurementTableParameterSensorTypes sensortype, MeasurementTableFunctionTypes functiontype, SchemaObject schema)
        {
            // The schema argument is not read. Only functiontype decides whether sensortype is
            // replaced.
            switch (functiontype)
            {
                case MeasurementTableFunctionTypes.Copy:
                case MeasurementTableFunctionTypes.LookupTableA:
                case MeasurementTableFunctionTypes.LookupTableB:
                case MeasurementTableFunctionTypes.LimitStatus:
                    // sensortype is an enum passed by value, so reassigning it changes only the
                    // value returned, not the caller's variable.
                    sensortype = MeasurementTableParameterSensorTypes.RECYC;
                    break;

                case MeasurementTableFunctionTypes.Addition:
                case MeasurementTableFunctionTypes.Subtraction:
                case MeasurementTableFunctionTypes.Multiplication:
                case MeasurementTableFunctionTypes.Division:
                case MeasurementTableFunctionTypes.MaxMin:
                case MeasurementTableFunctionTypes.Power:
                case MeasurementTableFunctionTypes.Exponential:
                    sensortype = MeasurementTableParameterSensorTypes.RECYCM;
                    break;
            }
            // Example: AIN with Addition returns RECYCM, and AIN with a function type not listed
            // above returns AIN.
            return sensortype;
        }

        /// <summary>
        /// SensorMeasurement
        /// </summary>
        /// <param name="sensormeasurementtype"></param>
        /// <param name="sensortype"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static Byte SensorMeasurement(MeasurementTableParameterSensorMeasurements sensormeasurementtype, MeasurementTableParameterSensorTypes sensortype, SchemaObject schema)
        {
            // Each sensor-type branch assigns count from its own list just before use, so at most
            // one sensor number list is fetched per call.
            Int32 count;
            // Each branch encodes a 1-based position inside the sensor type. A position is written
            // only when the installed count exceeds its zero-based index. Otherwise most branches
            // return the code just past their table.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    {
                        // List 0x01 holds the analog sensors. Only its Count is used here, so the
                        // position alone is encoded, not the sensor number.
                        count = MeasurementTableHelpers.SensorNumberList(schema, 0x01).Count;
                        switch (schema.DeviceTypeID)
                        {
                            case DeviceConstants.DEV_BYTE_MRL6:
                            case DeviceConstants.DEV_BYTE_MRL7:
                            case DeviceConstants.DEV_BYTE_MRL8:
                                // A measurement from another table, such as WindSpeed or
                                // Analog5Type, matches no case here and is written as 0x05.
                                switch (sensormeasurementtype)
                                {
                                    case MeasurementTableParameterSensorMeasurements.Analog1:
                                        // Example: with 3 analog sensors, Analog3N encodes to 0x03
                                        // and Analog4D falls through to 0x05.
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog2:
                                        if (count > 1) return 0x02;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog3N:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog4D:
                                        if (count > 3) return 0x04;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        // Unknown shares 0x05 with an unfilled position. The
                                        // position decoder reads 0x05 as None either way, because
                                        // it has no case 5 for these device types.
                                        return 0x05;
                                }
                                return 0x05;

                            // DEV_BYTE_MAE lists eight analog positions, so its overflow and
                            // Unknown code is 0x09 rather than 0x05.
                            case DeviceConstants.DEV_BYTE_MAE:
                                switch (sensormeasurementtype)
                                {
                                    // Example: with five analog sensors, Analog5Type gives 0x05
                                    // because 5 > 4 holds, and Analog6Type gives 0x09 because 5 >
                                    // 5 fails.
                                    case MeasurementTableParameterSensorMeasurements.Analog1Type:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog2Type:
                                        if (count > 1) return 0x02;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog3Type:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog4Type:
                                        if (count > 3) return 0x04;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog5Type:
                                        if (count > 4) return 0x05;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog6Type:
                                        if (count > 5) return 0x06;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog7Type:
                                        if (count > 6) return 0x07;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Analog8Type:
                                        if (count > 7) return 0x08;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x09;
                                }
                                // Also reached by the four-position measurements such as Analog1,
                                // which DEV_BYTE_MAE does not list.
                                return 0x09;
                        }
                        // A device type other than 0x40 to 0x43 leaves the analog branch here and
                        // gets the schema default instead of a fixed code.
                        break;
                    }

                case MeasurementTableParameterSensorTypes.WIND:
                    {
                        // Wind has no per-model table, and every model uses the same two
                        // positions.
                        count = MeasurementTableHelpers.SensorNumberList(schema, 0x02).Count;
                        switch (sensormeasurementtype)
                        {
                            case MeasurementTableParameterSensorMeasurements.WindSpeed:
                                // Example: with one wind sensor installed, WindSpeed is written as
                                // 0x01, but WindDirection fails 1 > 1 and is written as 0x03.
                                if (count > 0) return 0x01;
                                break;
                            case MeasurementTableParameterSensorMeasurements.WindDirection:
                                if (count > 1) return 0x02;
                                break;
                            case MeasurementTableParameterSensorMeasurements.Unknown:
                                return 0x03;
                        }
                        // 0x03 is the first code after WindDirection. It is given to Unknown, to
                        // measurements that do not belong to wind, and to a position with no
                        // installed sensor.
                        return 0x03;
                    }

                case MeasurementTableParameterSensorTypes.SYS:
                    {
                        // List 0x07 holds the system sensors. Its Count limits which positions can
                        // be encoded, in the same way as for analog.
                        count = MeasurementTableHelpers.SensorNumberList(schema, 0x07).Count;
                        // There are three system tables. DEV_BYTE_MRL6 and DEV_BYTE_MRL7 share
                        // seventeen positions, DEV_BYTE_MAE has nine, and DEV_BYTE_MRL8 has
                        // fifteen, with two measurements sharing the last code.
                        switch (schema.DeviceTypeID)
                        {
                            case DeviceConstants.DEV_BYTE_MRL6:
                            case DeviceConstants.DEV_BYTE_MRL7:
                                switch (sensormeasurementtype)
                                {
                                    // Example: with eight system sensors, SystemBatV passes 8 > 7
                                    // and is written as 0x08, while SystemSup5V fails 8 > 8 and is
                                    // written as 0x12.
                                    case MeasurementTableParameterSensorMeasurements.SystemKeyA:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemKeyB:
                                        if (count > 1) return 0x02;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemManual:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                                        if (count > 3) return 0x04;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                                        if (count > 4) return 0x05;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemLight:
                                        if (count > 5) return 0x06;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSupV:
                                        if (count > 6) return 0x07;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemBatV:
                                        if (count > 7) return 0x08;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSup5V:
                                        if (count > 8) return 0x09;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemCSQ:
                                        if (count > 9) return 0x0a;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemException:
                                        if (count > 10) return 0x0b;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemServer1:
                                        if (count > 11) return 0x0c;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemServer2:
                                        if (count > 12) return 0x0d;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemServer3:
                                        if (count > 13) return 0x0e;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSwitch:
                                        if (count > 14) return 0x0f;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemMessage:
                                        if (count > 15) return 0x10;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSDFree:
                                        if (count > 16) return 0x11;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x12;
                                }
                                // On 0x40 and 0x41, 0x12 follows SystemSDFree (0x11) and is used
                                // for Unknown and for anything that does not fit.
                                return 0x12;

                            case DeviceConstants.DEV_BYTE_MAE:
                                switch (sensormeasurementtype)
                                {
                                    // Positions follow this device type's own order, so
                                    // SystemExceptionA is 0x03 here but 0x04 on DEV_BYTE_MRL6,
                                    // DEV_BYTE_MRL7 and DEV_BYTE_MRL8.
                                    case MeasurementTableParameterSensorMeasurements.SystemStatusA:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemStatusB:
                                        if (count > 1) return 0x02;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                                        if (count > 3) return 0x04;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemHB:
                                        if (count > 4) return 0x05;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSupV:
                                        if (count > 5) return 0x06;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.System12V14V:
                                        if (count > 6) return 0x07;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.System5V:
                                        if (count > 7) return 0x08;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.System2_5V:
                                        if (count > 8) return 0x09;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x0a;

                                    // Any measurement outside the 0x42 system table maps straight
                                    // to 0x0a, the code after System2_5V.
                                    default: 
                                        return 0x0a;
                                }
                                // Reached only when a listed measurement lacks an installed
                                // sensor. Example: System5V with seven system sensors fails 7 > 7.
                                return 0x0a;

                            // DEV_BYTE_MRL8 matches DEV_BYTE_MRL6 and DEV_BYTE_MRL7 up to
                            // SystemModemException at 0x0b and differs after that.
                            case DeviceConstants.DEV_BYTE_MRL8:
                                switch (sensormeasurementtype)
                                {
                                    case MeasurementTableParameterSensorMeasurements.SystemKeyA:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemKeyB:
                                        if (count > 1) return 0x02;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemManual:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                                        if (count > 3) return 0x04;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                                        if (count > 4) return 0x05;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemLight:
                                        if (count > 5) return 0x06;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSupV:
                                        if (count > 6) return 0x07;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemBatV:
                                        if (count > 7) return 0x08;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSup5V:
                                        if (count > 8) return 0x09;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemCSQ:
                                        if (count > 9) return 0x0a;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemModemException:
                                        if (count > 10) return 0x0b;
                                        break;
                                    // Model 0x43 has a single SystemModemServer at 0x0c where 0x40
                                    // and 0x41 have three. The codes for SystemSwitch and later
                                    // are therefore two lower than on those models.
                                    case MeasurementTableParameterSensorMeasurements.SystemModemServer:
                                        if (count > 11) return 0x0c;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemSwitch:
                                        if (count > 12) return 0x0d;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemMessage:
                                        if (count > 13) return 0x0e;
                                        break;
                                    // SystemSDFree and SystemHB share code 0x0f on model 0x43. The
                                    // decode side picks one of them by firmware version 11200.
                                    case MeasurementTableParameterSensorMeasurements.SystemSDFree:
                                        if (count > 14) return 0x0f;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.SystemHB:
                                        // Neither case reads SoftwareVersionID. With fifteen or
                                        // more system sensors, both SystemSDFree and SystemHB are
                                        // written as 0x0f on any firmware.
                                        if (count > 14) return 0x0f;
                                        break;
                                    // On 0x43 Unknown encodes to 0x10, while other measurements
                                    // not in the table, and positions past the installed count,
                                    // encode to 0x12.
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x10;
                                    default: 
                                        return 0x12;
                                }
                                // Reached when a listed measurement lacks its sensor. Example:
                                // SystemSwitch with twelve system sensors fails 12 > 12 and
                                // becomes 0x12.
                                return 0x12;
                        }
                        // Reached only for device types without a system table, which get the
                        // schema default below.
                        break;
                    }

                case MeasurementTableParameterSensorTypes.COUNT:
                    {
                        // List 0x03 holds the counter sensors.
                        count = MeasurementTableHelpers.SensorNumberList(schema, 0x03).Count;
                        switch (schema.DeviceTypeID)
                        {
                            // DEV_BYTE_MRL6 has one counter position, so every other counter
                            // measurement, including Counter2, is written as 0x02.
                            case DeviceConstants.DEV_BYTE_MRL6:
                                switch (sensormeasurementtype)
                                {
                                    case MeasurementTableParameterSensorMeasurements.Counter1:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x02;
                                }
                                return 0x02;

                            // Three counter positions. A measurement with no case here, or an
                            // unfilled position, becomes 0x04.
                            case DeviceConstants.DEV_BYTE_MRL7:
                            case DeviceConstants.DEV_BYTE_MRL8:
                                switch (sensormeasurementtype)
                                {
                                    case MeasurementTableParameterSensorMeasurements.Counter1:
                                        if (count > 0) return 0x01;
                                        break;
                                    // Counter2 and Counter2a share code 0x02. The decoder chooses
                                    // between them by SystemID.
                                    case MeasurementTableParameterSensorMeasurements.Counter2:
                                    case MeasurementTableParameterSensorMeasurements.Counter2a:
                                        if (count > 1) return 0x02;
                                        break;
                                    // Example: with two counter sensors, Counter2a passes 2 > 1
                                    // and gives 0x02, while Counter2ab fails 2 > 2 and gives 0x04.
                                    case MeasurementTableParameterSensorMeasurements.Counter2ab:
                                        if (count > 2) return 0x03;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x04;
                                }
                                return 0x04;

                            // DEV_BYTE_MAE uses the single measurement Counter rather than
                            // Counter1, so Counter1 passed for this device type is written as
                            // 0x02.
                            case DeviceConstants.DEV_BYTE_MAE:
                                switch (sensormeasurementtype)
                                {
                                    case MeasurementTableParameterSensorMeasurements.Counter:
                                        if (count > 0) return 0x01;
                                        break;
                                    case MeasurementTableParameterSensorMeasurements.Unknown:
                                        return 0x02;
                                }
                                return 0x02;
                        }
                        // Device types without a counter table leave here and get the schema
                        // default.
                        break;
                    }

                // GPS is encoded only for model 0x41 below firmware 13400. Otherwise it leaves
                // through the break and gets the schema default.
                case MeasurementTableParameterSensorTypes.GPS:
                    {
                        if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 && schema.SoftwareVersionID < 13400)
                        {
                            // List 0x0b holds the GPS sensors. Its Count limits the four GPS
                            // positions.
                            count = MeasurementTableHelpers.SensorNumberList(schema, 0x0b).Count;
                            // Example: with two GPS sensors, GPSLongitude passes 2 > 1 and gives
                            // 0x02, while GPSAltitude fails 2 > 2 and gives 0x05.
                            switch (sensormeasurementtype)
                            {
                                case MeasurementTableParameterSensorMeasurements.GPSLatitude:
                                    if (count > 0) return 0x01;
                                    break;
                                case MeasurementTableParameterSensorMeasurements.GPSLongitude:
                                    if (count > 1) return 0x02;
                                    break;
                                case MeasurementTableParameterSensorMeasurements.GPSAltitude:
                                    if (count > 2) return 0x03;
                                    break;
                                case MeasurementTableParameterSensorMeasurements.GPSSatellites:
                                    if (count > 3) return 0x04;
                                    break;
                                case MeasurementTableParameterSensorMeasurements.Unknown:
                                    return 0x05;
                            }
                            return 0x05;
                        }
                        break;
                    }
            }
            // This is reached for sensor types without a table here (SDI12, SBP, MIO, RECYC,
            // RECYCM, EXT, Unknown), for unlisted device types, and for GPS outside model 0x41
            // below firmware 13400. It assumes schema.Parameter.MeasurementTableList is set.
            return schema.Parameter.MeasurementTableList.DefaultSensorMeasurement;
        }
        /// <summary>
        /// Decodes a raw sensor number, as opposed to a 1-based position. The sensor number lists
        /// in the schema say which sensor type a number belongs to and at which offset.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements SensorMeasurement(Byte id, SchemaObject schema)
        {
            // sensors and count are reassigned for each block, so each block's range and count
            // tests use only that block's own list.
            Int32 count;
            List<Byte> sensors;
            // The sensor blocks are tried in a fixed order: analog, wind, system, counter, then
            // GPS. The first block whose number range holds the id wins. A block that does not
            // match falls through to the next one, and if none match the result is None.
            switch (schema.DeviceTypeID)
            {
                // Only the analog block is chosen by device type here. Device types not listed
                // skip analog and start with the wind block.
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x01);
                    count = sensors.Count;
                    // Sensor numbers are treated as one consecutive block. The first entry is the
                    // base and the offset id - sensors[0] picks the measurement. Example: analog
                    // sensors [10, 11, 12, 13] and id 12 give offset 2, which is Analog3N. The
                    // range test keeps the offset from going negative, and the Count test keeps it
                    // inside the list. An empty list skips the block, so sensors[count - 1] is
                    // never read on an empty list.
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.Analog1;
                                case 1: return MeasurementTableParameterSensorMeasurements.Analog2;
                                case 2: return MeasurementTableParameterSensorMeasurements.Analog3N;
                                case 3: return MeasurementTableParameterSensorMeasurements.Analog4D;
                            }
                    // With more than four analog sensor numbers, offsets 4 and up pass the range
                    // tests but match no case, so the search goes on to the wind block.
                    break;

                // DEV_BYTE_MAE maps up to eight analog offsets to its own Analog1Type to
                // Analog8Type measurements.
                case DeviceConstants.DEV_BYTE_MAE:
                    sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x01);
                    count = sensors.Count;
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.Analog1Type;
                                case 1: return MeasurementTableParameterSensorMeasurements.Analog2Type;
                                case 2: return MeasurementTableParameterSensorMeasurements.Analog3Type;
                                case 3: return MeasurementTableParameterSensorMeasurements.Analog4Type;
                                case 4: return MeasurementTableParameterSensorMeasurements.Analog5Type;
                                case 5: return MeasurementTableParameterSensorMeasurements.Analog6Type;
                                case 6: return MeasurementTableParameterSensorMeasurements.Analog7Type;
                                case 7: return MeasurementTableParameterSensorMeasurements.Analog8Type;
                            }
                    break;
            }
            // Wind is checked for every model, with no device switch. Offset 0 is WindSpeed and
            // offset 1 is WindDirection. Any other offset inside the range leaves the switch and
            // falls on to the system block.
            sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x02);
            count = sensors.Count;
            if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                if (count > id - sensors[0])
                    switch (id - sensors[0])
                    {
                        // Example: wind sensors [20, 21] and id 21 give offset 1, which is
                        // WindDirection.
                        case 0: return MeasurementTableParameterSensorMeasurements.WindSpeed;
                        case 1: return MeasurementTableParameterSensorMeasurements.WindDirection;
                    }
            // The system block is read once, and each model then maps the offset with its own
            // table. Model 0x42 has nine entries and a different order from 0x40, 0x41 and 0x43.
            sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x07);
            count = sensors.Count;
            // All device cases share the same system list. Only the offset table differs.
            switch (schema.DeviceTypeID)
            {
                // Seventeen offsets, 0 to 16. Offset 11 starts the three modem-server entries that
                // DEV_BYTE_MRL8 replaces with one.
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.SystemKeyA;
                                case 1: return MeasurementTableParameterSensorMeasurements.SystemKeyB;
                                case 2: return MeasurementTableParameterSensorMeasurements.SystemManual;
                                case 3: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                case 4: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                case 5: return MeasurementTableParameterSensorMeasurements.SystemLight;
                                case 6: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                case 7: return MeasurementTableParameterSensorMeasurements.SystemBatV;
                                case 8: return MeasurementTableParameterSensorMeasurements.SystemSup5V;
                                case 9: return MeasurementTableParameterSensorMeasurements.SystemModemCSQ;
                                case 10: return MeasurementTableParameterSensorMeasurements.SystemModemException;
                                case 11: return MeasurementTableParameterSensorMeasurements.SystemModemServer1;
                                case 12: return MeasurementTableParameterSensorMeasurements.SystemModemServer2;
                                case 13: return MeasurementTableParameterSensorMeasurements.SystemModemServer3;
                                case 14: return MeasurementTableParameterSensorMeasurements.SystemSwitch;
                                case 15: return MeasurementTableParameterSensorMeasurements.SystemMessage;
                                case 16: return MeasurementTableParameterSensorMeasurements.SystemSDFree;
                            }
                    // Offsets 17 and up, or an id outside the range, fall through to the counter
                    // block.
                    break;

                // Nine offsets, 0 to 8. Offset 2 is SystemExceptionA here, one lower than in the
                // other two tables.
                case DeviceConstants.DEV_BYTE_MAE:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.SystemStatusA;
                                case 1: return MeasurementTableParameterSensorMeasurements.SystemStatusB;
                                case 2: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                case 3: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                case 4: return MeasurementTableParameterSensorMeasurements.SystemHB;
                                case 5: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                case 6: return MeasurementTableParameterSensorMeasurements.System12V14V;
                                case 7: return MeasurementTableParameterSensorMeasurements.System5V;
                                case 8: return MeasurementTableParameterSensorMeasurements.System2_5V;
                            }
                    break;

                // Offsets 0 to 10 match DEV_BYTE_MRL6 and DEV_BYTE_MRL7. From offset 11 the single
                // SystemModemServer moves SystemSwitch to 12 and SystemMessage to 13.
                case DeviceConstants.DEV_BYTE_MRL8:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.SystemKeyA;
                                case 1: return MeasurementTableParameterSensorMeasurements.SystemKeyB;
                                case 2: return MeasurementTableParameterSensorMeasurements.SystemManual;
                                case 3: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                case 4: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                case 5: return MeasurementTableParameterSensorMeasurements.SystemLight;
                                case 6: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                case 7: return MeasurementTableParameterSensorMeasurements.SystemBatV;
                                case 8: return MeasurementTableParameterSensorMeasurements.SystemSup5V;
                                case 9: return MeasurementTableParameterSensorMeasurements.SystemModemCSQ;
                                case 10: return MeasurementTableParameterSensorMeasurements.SystemModemException;
                                case 11: return MeasurementTableParameterSensorMeasurements.SystemModemServer;
                                case 12: return MeasurementTableParameterSensorMeasurements.SystemSwitch;
                                case 13: return MeasurementTableParameterSensorMeasurements.SystemMessage;
                                case 14:
                                    // On model 0x43 the fifteenth system sensor (offset 14)
                                    // changes meaning with firmware. Below 11200 it decodes as
                                    // SystemSDFree, and from 11200 on as SystemHB. Both encode to
                                    // 0x0f, so the firmware version is the only thing that tells
                                    // them apart.
                                    if (schema.SoftwareVersionID < 11200)
                                        return MeasurementTableParameterSensorMeasurements.SystemSDFree;
                                    else
                                        return MeasurementTableParameterSensorMeasurements.SystemHB;
                            }
                    // Device types without a system table skip this step entirely.
                    break;
            }
            // Counters are mapped per model. 0x40 and 0x42 know only offset 0. 0x41 and 0x43 know
            // offsets 0 to 2.
            sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x03);
            count = sensors.Count;
            switch (schema.DeviceTypeID)
            {
                // DEV_BYTE_MRL6 accepts only offset 0. An id at a later counter offset returns
                // nothing here and goes on to the GPS block.
                case DeviceConstants.DEV_BYTE_MRL6:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            if (id - sensors[0] == 0)
                                return MeasurementTableParameterSensorMeasurements.Counter1;
                    break;

                // Example: counter sensors [5, 6, 7] and id 7 give offset 2, which is Counter2ab.
                // Id 6 gives Counter2 or Counter2a depending on SystemID.
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            switch (id - sensors[0])
                            {
                                case 0: return MeasurementTableParameterSensorMeasurements.Counter1;
                                case 1:
                                    // For 0x41 and 0x43 the second counter decodes as Counter2
                                    // when SystemID is at most 40000 and as Counter2a above that.
                                    // Both encode to 0x02.
                                    if (schema.SystemID <= 40000)
                                        return MeasurementTableParameterSensorMeasurements.Counter2;
                                    else
                                        return MeasurementTableParameterSensorMeasurements.Counter2a;
                                case 2: return MeasurementTableParameterSensorMeasurements.Counter2ab;
                            }
                    break;

                // DEV_BYTE_MAE also accepts only offset 0 and returns Counter rather than
                // Counter1.
                case DeviceConstants.DEV_BYTE_MAE:
                    if (sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                        if (count > id - sensors[0])
                            if (id - sensors[0] == 0)
                                return MeasurementTableParameterSensorMeasurements.Counter;
                    break;
            }
            // The GPS list is fetched for every device type. The DeviceTypeID test in the
            // condition below decides whether it is used.
            sensors = MeasurementTableHelpers.SensorNumberList(schema, 0x0b);
            count = sensors.Count;
            // GPS sensor numbers (list 0x0b) are only considered on model 0x41. This check, unlike
            // the GPS sensor-type branches, does not test the firmware version.
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 && sensors.Count > 0 && id >= sensors[0] && id <= sensors[count - 1])
                if (count > id - sensors[0])
                    switch (id - sensors[0])
                    {
                        // Example: GPS sensors [40, 41, 42, 43] and id 42 give offset 2, which is
                        // GPSAltitude.
                        case 0: return MeasurementTableParameterSensorMeasurements.GPSLatitude;
                        case 1: return MeasurementTableParameterSensorMeasurements.GPSLongitude;
                        case 2: return MeasurementTableParameterSensorMeasurements.GPSAltitude;
                        case 3: return MeasurementTableParameterSensorMeasurements.GPSSatellites;
                    }
            // None is returned when the id lies outside every block, when the device type is
            // unknown, or when the block lists are empty. 0xff from a string that does not convert
            // also ends here unless some block's range reaches 255.
            return MeasurementTableParameterSensorMeasurements.None;
        }
        /// <summary>
        /// 0xff is passed as the fallback, so a string that does not convert decodes as None unless
        /// a sensor block covers 255.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements SensorMeasurement(String id, SchemaObject schema)
        {
            return MeasurementTableParameterHelpers.SensorMeasurement(ValueHelper.StrToByte(id, 0xff), schema);
        }
        /// <summary>
        /// This overload decodes a 1-based position inside a known sensor type rather than a raw
        /// sensor number. It also checks that the installed sensors reach that position. The result
        /// is None for a position past the installed count or for a sensor type without a mapping.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements SensorMeasurement(Byte id, MeasurementTableParameterSensorTypes sensortype, SchemaObject schema)
        {
            Int32 count;
            // id is a 1-based position here. count > id - 1 holds when at least id sensors of the
            // type are installed, and each device table then names that position.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    count = MeasurementTableHelpers.SensorNumberList(schema, 0x01).Count;
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            // id is a Byte and is widened to Int32, so id 0 gives count > -1. That
                            // is true, but there is no case 0, so the result falls to None.
                            // Example: with 2 analog sensors, id 3 fails because 2 > 2 is false.
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.Analog1;
                                    case 2: return MeasurementTableParameterSensorMeasurements.Analog2;
                                    case 3: return MeasurementTableParameterSensorMeasurements.Analog3N;
                                    case 4: return MeasurementTableParameterSensorMeasurements.Analog4D;
                                }
                            break;

                        case DeviceConstants.DEV_BYTE_MAE:
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.Analog1Type;
                                    case 2: return MeasurementTableParameterSensorMeasurements.Analog2Type;
                                    case 3: return MeasurementTableParameterSensorMeasurements.Analog3Type;
                                    case 4: return MeasurementTableParameterSensorMeasurements.Analog4Type;
                                    case 5: return MeasurementTableParameterSensorMeasurements.Analog5Type;
                                    case 6: return MeasurementTableParameterSensorMeasurements.Analog6Type;
                                    case 7: return MeasurementTableParameterSensorMeasurements.Analog7Type;
                                    case 8: return MeasurementTableParameterSensorMeasurements.Analog8Type;
                                }
                            break;
                    }
                    // Device types without an analog table end here and return None.
                    break;

                case MeasurementTableParameterSensorTypes.WIND:
                    count = MeasurementTableHelpers.SensorNumberList(schema, 0x02).Count;
                    // Example: with one wind sensor, id 1 gives WindSpeed, while id 2 fails 1 > 1
                    // and returns None.
                    if (count > id - 1)
                        switch (id)
                        {
                            case 1: return MeasurementTableParameterSensorMeasurements.WindSpeed;
                            case 2: return MeasurementTableParameterSensorMeasurements.WindDirection;
                        }
                    break;

                case MeasurementTableParameterSensorTypes.SYS:
                    count = MeasurementTableHelpers.SensorNumberList(schema, 0x07).Count;
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                        case DeviceConstants.DEV_BYTE_MRL7:
                            // Example: with seventeen system sensors, id 17 passes 17 > 16 and
                            // returns SystemSDFree. With sixteen sensors it returns None.
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.SystemKeyA;
                                    case 2: return MeasurementTableParameterSensorMeasurements.SystemKeyB;
                                    case 3: return MeasurementTableParameterSensorMeasurements.SystemManual;
                                    case 4: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                    case 5: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                    case 6: return MeasurementTableParameterSensorMeasurements.SystemLight;
                                    case 7: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                    case 8: return MeasurementTableParameterSensorMeasurements.SystemBatV;
                                    case 9: return MeasurementTableParameterSensorMeasurements.SystemSup5V;
                                    case 10: return MeasurementTableParameterSensorMeasurements.SystemModemCSQ;
                                    case 11: return MeasurementTableParameterSensorMeasurements.SystemModemException;
                                    case 12: return MeasurementTableParameterSensorMeasurements.SystemModemServer1;
                                    case 13: return MeasurementTableParameterSensorMeasurements.SystemModemServer2;
                                    case 14: return MeasurementTableParameterSensorMeasurements.SystemModemServer3;
                                    case 15: return MeasurementTableParameterSensorMeasurements.SystemSwitch;
                                    case 16: return MeasurementTableParameterSensorMeasurements.SystemMessage;
                                    case 17: return MeasurementTableParameterSensorMeasurements.SystemSDFree;
                                }
                            break;

                        case DeviceConstants.DEV_BYTE_MAE:
                            // Positions here follow DEV_BYTE_MAE's own order, so id 3 is
                            // SystemExceptionA rather than SystemManual.
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.SystemStatusA;
                                    case 2: return MeasurementTableParameterSensorMeasurements.SystemStatusB;
                                    case 3: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                    case 4: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                    case 5: return MeasurementTableParameterSensorMeasurements.SystemHB;
                                    case 6: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                    case 7: return MeasurementTableParameterSensorMeasurements.System12V14V;
                                    case 8: return MeasurementTableParameterSensorMeasurements.System5V;
                                    case 9: return MeasurementTableParameterSensorMeasurements.System2_5V;
                                }
                            break;

                        case DeviceConstants.DEV_BYTE_MRL8:
                            // Ids 1 to 11 match DEV_BYTE_MRL6 and DEV_BYTE_MRL7. Id 12 is the
                            // single SystemModemServer, so SystemSwitch and SystemMessage are 13
                            // and 14.
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.SystemKeyA;
                                    case 2: return MeasurementTableParameterSensorMeasurements.SystemKeyB;
                                    case 3: return MeasurementTableParameterSensorMeasurements.SystemManual;
                                    case 4: return MeasurementTableParameterSensorMeasurements.SystemExceptionA;
                                    case 5: return MeasurementTableParameterSensorMeasurements.SystemExceptionB;
                                    case 6: return MeasurementTableParameterSensorMeasurements.SystemLight;
                                    case 7: return MeasurementTableParameterSensorMeasurements.SystemSupV;
                                    case 8: return MeasurementTableParameterSensorMeasurements.SystemBatV;
                                    case 9: return MeasurementTableParameterSensorMeasurements.SystemSup5V;
                                    case 10: return MeasurementTableParameterSensorMeasurements.SystemModemCSQ;
                                    case 11: return MeasurementTableParameterSensorMeasurements.SystemModemException;
                                    case 12: return MeasurementTableParameterSensorMeasurements.SystemModemServer;
                                    case 13: return MeasurementTableParameterSensorMeasurements.SystemSwitch;
                                    case 14: return MeasurementTableParameterSensorMeasurements.SystemMessage;
                                    case 15:
                                        // Same firmware split as the range-based overload. On
                                        // 0x43, id 15 is SystemSDFree below firmware 11200 and
                                        // SystemHB from 11200 on.
                                        if (schema.SoftwareVersionID < 11200)
                                            return MeasurementTableParameterSensorMeasurements.SystemSDFree;
                                        else
                                            return MeasurementTableParameterSensorMeasurements.SystemHB;
                                }
                            break;
                    }
                    break;

                case MeasurementTableParameterSensorTypes.COUNT:
                    count = MeasurementTableHelpers.SensorNumberList(schema, 0x03).Count;
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                            // For model 0x40 only position 1 is a counter. When no counter sensors
                            // are installed (count 0), any id still returns Counter1. When sensors
                            // are installed but the id lies past them, the result falls to None.
                            if (count > id - 1)
                            {
                                // Example: with three counter sensors, id 2 passes 3 > 1 but is
                                // not 1, so it falls through to None. With no counter sensors, id
                                // 2 fails 0 > 1, reaches the count == 0 test and returns Counter1.
                                if (id == 1)
                                    return MeasurementTableParameterSensorMeasurements.Counter1;
                            }
                            else if (count == 0)
                                return MeasurementTableParameterSensorMeasurements.Counter1;
                            break;

                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            // Example: with two counter sensors, id 3 fails 2 > 2 and returns
                            // None, while id 1 gives Counter1.
                            if (count > id - 1)
                                switch (id)
                                {
                                    case 1: return MeasurementTableParameterSensorMeasurements.Counter1;
                                    case 2:
                                        // Unlike the range-based overload, this check repeats the
                                        // device test. Model 0x43 therefore always gets Counter2a
                                        // for position 2, and only 0x41 with SystemID at most
                                        // 40000 gets Counter2.
                                        if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 && schema.SystemID <= 40000)
                                            return MeasurementTableParameterSensorMeasurements.Counter2;
                                        else
                                            return MeasurementTableParameterSensorMeasurements.Counter2a;
                                    case 3: return MeasurementTableParameterSensorMeasurements.Counter2ab;
                                }
                            break;

                        case DeviceConstants.DEV_BYTE_MAE:
                            // Model 0x42 has a single counter, so only position 1 maps, and only
                            // if at least one counter sensor is installed.
                            if (count > id - 1 && id == 1)
                                return MeasurementTableParameterSensorMeasurements.Counter;
                            break;
                    }
                    break;

                case MeasurementTableParameterSensorTypes.GPS:
                    // GPS positions are only decoded for model 0x41 below firmware 13400, which is
                    // the same condition that makes code 0x0a decode to GPS. Any other model or
                    // firmware gives None.
                    if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 && schema.SoftwareVersionID < 13400)
                    {
                        count = MeasurementTableHelpers.SensorNumberList(schema, 0x0b).Count;
                        // Each case tests the count itself instead of count > id - 1, with the
                        // same effect: id n needs at least n GPS sensors. Ids 0 and above 4 give
                        // None.
                        switch (id)
                        {
                            case 1:
                                if (count > 0) return MeasurementTableParameterSensorMeasurements.GPSLatitude;
                                break;
                            case 2:
                                if (count > 1) return MeasurementTableParameterSensorMeasurements.GPSLongitude;
                                break;
                            case 3:
                                if (count > 2) return MeasurementTableParameterSensorMeasurements.GPSAltitude;
                                break;
                            case 4:
                                if (count > 3) return MeasurementTableParameterSensorMeasurements.GPSSatellites;
                                break;
                        }
                    }
                    break;
            }
            // None covers positions past the installed count, ids with no case, device types
            // without a table, and sensor types such as SDI12, SBP, MIO, RECYC, RECYCM, EXT and
            // Unknown.
            return MeasurementTableParameterSensorMeasurements.None;
        }
        /// <summary>
        /// This overload takes only a device type. It does no sensor-count or firmware check, so it
        /// can name measurements the schema does not have. SYS and GPS are not handled here and
        /// always give None.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements SensorMeasurement(Byte id, MeasurementTableParameterSensorTypes sensortype, Byte devicetypeid)
        {
            // Only the position and the device type decide the result here. Example: id 2 with
            // WIND always gives WindDirection, even when no wind sensor is installed.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    switch (devicetypeid)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            switch (id)
                            {
                                case 1: return MeasurementTableParameterSensorMeasurements.Analog1;
                                case 2: return MeasurementTableParameterSensorMeasurements.Analog2;
                                case 3: return MeasurementTableParameterSensorMeasurements.Analog3N;
                                case 4: return MeasurementTableParameterSensorMeasurements.Analog4D;
                            }
                            // Ids 0 and above 4 for these device types end with None, as do ids 0
                            // and above 8 for DEV_BYTE_MAE.
                            break;

                        case DeviceConstants.DEV_BYTE_MAE:
                            switch (id)
                            {
                                case 1: return MeasurementTableParameterSensorMeasurements.Analog1Type;
                                case 2: return MeasurementTableParameterSensorMeasurements.Analog2Type;
                                case 3: return MeasurementTableParameterSensorMeasurements.Analog3Type;
                                case 4: return MeasurementTableParameterSensorMeasurements.Analog4Type;
                                case 5: return MeasurementTableParameterSensorMeasurements.Analog5Type;
                                case 6: return MeasurementTableParameterSensorMeasurements.Analog6Type;
                                case 7: return MeasurementTableParameterSensorMeasurements.Analog7Type;
                                case 8: return MeasurementTableParameterSensorMeasurements.Analog8Type;
                            }
                            break;
                    }
                    break;

                // Wind positions are the same on every device type, so devicetypeid is not read in
                // this branch.
                case MeasurementTableParameterSensorTypes.WIND:
                    switch (id)
                    {
                        case 1: return MeasurementTableParameterSensorMeasurements.WindSpeed;
                        case 2: return MeasurementTableParameterSensorMeasurements.WindDirection;
                    }
                    break;

                case MeasurementTableParameterSensorTypes.COUNT:
                    switch (devicetypeid)
                    {
                        // Model 0x40 has only one counter, so the id is ignored.
                        case DeviceConstants.DEV_BYTE_MRL6:
                            return MeasurementTableParameterSensorMeasurements.Counter1;

                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            switch (id)
                            {
                                case 1: return MeasurementTableParameterSensorMeasurements.Counter1;
                                // Without a SystemID to look at, the second counter is always
                                // reported as Counter2a, never Counter2.
                                case 2: return MeasurementTableParameterSensorMeasurements.Counter2a;
                                case 3: return MeasurementTableParameterSensorMeasurements.Counter2ab;
                                // Positions past 3, and 0, fall back to Counter1 rather than None.
                                default: return MeasurementTableParameterSensorMeasurements.Counter1;
                            }

                        case DeviceConstants.DEV_BYTE_MAE:
                            // Model 0x42 has only one counter, so the id is ignored.
                            return MeasurementTableParameterSensorMeasurements.Counter;
                    }
                    // Reached only when devicetypeid has no counter case, and the result is then
                    // None.
                    break;
            }
            // None also covers SYS, GPS, EXT and the other sensor types without a branch here.
            return MeasurementTableParameterSensorMeasurements.None;
        }
        /// <summary>
        /// Builds the options for the measurement selection box. Each entry pairs the same code the
        /// encoder writes with the label taken from the given base dictionary. A measurement is
        /// only offered when the base dictionary holds a label for it. A null base dictionary gives
        /// an empty result, never null. Installed sensor counts are not checked here.
        /// </summary>
        public static Dictionary<MeasurementTableParameterSensorMeasurements, Tuple<Byte, String>> SensorMeasurementTypeComboItems(MeasurementTableParameterSensorTypes sensortype, Dictionary<MeasurementTableParameterSensorMeasurements, String> basesensormeasurementtypecomboitems, SchemaObject schema)
        {
            // A new dictionary is built on every call, so the caller can change it without
            // affecting later calls.
            Dictionary<MeasurementTableParameterSensorMeasurements, Tuple<Byte, String>> sensormeasurementtypecomboitems = new Dictionary<MeasurementTableParameterSensorMeasurements, Tuple<Byte, String>>();
            // With a null base dictionary the switch is skipped, and the result is an empty
            // dictionary, not an exception.
            if (basesensormeasurementtypecomboitems != null)
            {
                // Sensor types without a case here, such as SDI12 or EXT, and device types without
                // a table, get an empty dictionary.
                switch (sensortype)
                {
                    // Each model branch adds its own keys once, so Add never meets a duplicate key
                    // within a single call.
                    case MeasurementTableParameterSensorTypes.AIN:
                        switch (schema.DeviceTypeID)
                        {
                            case DeviceConstants.DEV_BYTE_MRL6:
                            case DeviceConstants.DEV_BYTE_MRL7:
                            case DeviceConstants.DEV_BYTE_MRL8:
                                // Codes here must match SensorMeasurement's encoding, or a chosen
                                // option is written with a code that reads back as a different
                                // measurement.
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog1))
                                {
                                    // Example: if the base dictionary holds labels only for
                                    // Analog1 and Analog3N, the result has two entries, Analog1
                                    // with 0x01 and Analog3N with 0x03.
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog1, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog1]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog2))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog2, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog2]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog3N))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog3N, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog3N]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog4D))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog4D, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog4D]));
                                }
                                break;

                            // DEV_BYTE_MAE offers up to eight analog options with codes 0x01 to
                            // 0x08, matching its eight encoder positions.
                            case DeviceConstants.DEV_BYTE_MAE:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog1Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog1Type, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog1Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog2Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog2Type, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog2Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog3Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog3Type, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog3Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog4Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog4Type, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog4Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog5Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog5Type, new Tuple<Byte, String>(0x05, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog5Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog6Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog6Type, new Tuple<Byte, String>(0x06, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog6Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog7Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog7Type, new Tuple<Byte, String>(0x07, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog7Type]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Analog8Type))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Analog8Type, new Tuple<Byte, String>(0x08, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Analog8Type]));
                                }
                                break;
                        }
                        break;

                    // Wind options do not depend on the device type, matching the encoder, which
                    // has no device switch for wind.
                    case MeasurementTableParameterSensorTypes.WIND:
                        if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.WindSpeed))
                        {
                            sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.WindSpeed, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.WindSpeed]));
                        }
                        if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.WindDirection))
                        {
                            sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.WindDirection, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.WindDirection]));
                        }
                        break;

                    // Counter2 is never offered for 0x41 and 0x43. Only Counter2a is listed, at
                    // code 0x02, which the encoder shares with Counter2.
                    case MeasurementTableParameterSensorTypes.COUNT:
                        switch (schema.DeviceTypeID)
                        {
                            // DEV_BYTE_MRL6 offers only Counter1, as its encoder has a single
                            // counter position.
                            case DeviceConstants.DEV_BYTE_MRL6:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter1))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter1, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Counter1]));
                                }
                                break;

                            // At most three counter options appear here: Counter1 at 0x01,
                            // Counter2a at 0x02 and Counter2ab at 0x03.
                            case DeviceConstants.DEV_BYTE_MRL7:
                            case DeviceConstants.DEV_BYTE_MRL8:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter1))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter1, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Counter1]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter2a))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter2a, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Counter2a]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter2ab))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter2ab, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Counter2ab]));
                                }
                                break;

                            // DEV_BYTE_MAE offers the single Counter option at 0x01, the only
                            // counter position its encoder writes.
                            case DeviceConstants.DEV_BYTE_MAE:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.Counter]));
                                }
                                break;
                        }
                        break;

                    case MeasurementTableParameterSensorTypes.SYS:
                        switch (schema.DeviceTypeID)
                        {
                            // Up to seventeen options with codes 0x01 to 0x11, in the same order
                            // as the encoder's table for these two device types.
                            case DeviceConstants.DEV_BYTE_MRL6:
                            case DeviceConstants.DEV_BYTE_MRL7:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemKeyA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemKeyA, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemKeyA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemKeyB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemKeyB, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemKeyB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemManual))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemManual, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemManual]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, new Tuple<Byte, String>(0x05, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemLight))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemLight, new Tuple<Byte, String>(0x06, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemLight]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSupV))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSupV, new Tuple<Byte, String>(0x07, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSupV]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemBatV))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemBatV, new Tuple<Byte, String>(0x08, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemBatV]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSup5V))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSup5V, new Tuple<Byte, String>(0x09, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSup5V]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemCSQ))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, new Tuple<Byte, String>(0x0a, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemCSQ]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemException))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemException, new Tuple<Byte, String>(0x0b, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemException]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemServer1))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemServer1, new Tuple<Byte, String>(0x0c, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemServer1]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemServer2))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemServer2, new Tuple<Byte, String>(0x0d, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemServer2]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemServer3))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemServer3, new Tuple<Byte, String>(0x0e, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemServer3]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSwitch))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSwitch, new Tuple<Byte, String>(0x0f, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSwitch]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemMessage))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemMessage, new Tuple<Byte, String>(0x10, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemMessage]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSDFree))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSDFree, new Tuple<Byte, String>(0x11, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSDFree]));
                                }
                                break;

                            // Nine options in DEV_BYTE_MAE's own order, so SystemExceptionA is
                            // offered at 0x03 here but at 0x04 for the other device types.
                            case DeviceConstants.DEV_BYTE_MAE:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemStatusA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemStatusA, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemStatusA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemStatusB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemStatusB, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemStatusB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemHB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemHB, new Tuple<Byte, String>(0x05, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemHB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSupV))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSupV, new Tuple<Byte, String>(0x06, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSupV]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.System12V14V))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.System12V14V, new Tuple<Byte, String>(0x07, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.System12V14V]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.System5V))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.System5V, new Tuple<Byte, String>(0x08, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.System5V]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.System2_5V))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.System2_5V, new Tuple<Byte, String>(0x09, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.System2_5V]));
                                }
                                break;

                            // Codes up to SystemModemException at 0x0b are the same as for
                            // DEV_BYTE_MRL6 and DEV_BYTE_MRL7.
                            case DeviceConstants.DEV_BYTE_MRL8:
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemKeyA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemKeyA, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemKeyA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemKeyB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemKeyB, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemKeyB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemManual))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemManual, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemManual]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionA))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionA, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionA]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemExceptionB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemExceptionB, new Tuple<Byte, String>(0x05, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemExceptionB]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemLight))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemLight, new Tuple<Byte, String>(0x06, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemLight]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSupV))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSupV, new Tuple<Byte, String>(0x07, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSupV]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemBatV))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemBatV, new Tuple<Byte, String>(0x08, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemBatV]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSup5V))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSup5V, new Tuple<Byte, String>(0x09, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSup5V]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemCSQ))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemCSQ, new Tuple<Byte, String>(0x0a, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemCSQ]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemException))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemException, new Tuple<Byte, String>(0x0b, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemException]));
                                }
                                // Model 0x43 has one modem-server entry at 0x0c, so the later
                                // codes are two lower than in the 0x40 and 0x41 list.
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemModemServer))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemModemServer, new Tuple<Byte, String>(0x0c, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemModemServer]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSwitch))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSwitch, new Tuple<Byte, String>(0x0d, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSwitch]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemMessage))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemMessage, new Tuple<Byte, String>(0x0e, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemMessage]));
                                }
                                // SystemSDFree and SystemHB both get code 0x0f here, as in the
                                // encoder. Each keeps its own dictionary key, so both can appear
                                // in the list with the same byte.
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemSDFree))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemSDFree, new Tuple<Byte, String>(0x0f, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemSDFree]));
                                }
                                if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.SystemHB))
                                {
                                    sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.SystemHB, new Tuple<Byte, String>(0x0f, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.SystemHB]));
                                }
                                break;
                        }
                        break;

                    // GPS options appear only for model 0x41 below firmware 13400, the same
                    // condition under which code 0x0a decodes to GPS. For any other model or
                    // firmware the GPS list is empty.
                    case MeasurementTableParameterSensorTypes.GPS:
                        if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 && schema.SoftwareVersionID < 13400)
                        {
                            if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.GPSLatitude))
                            {
                                sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.GPSLatitude, new Tuple<Byte, String>(0x01, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.GPSLatitude]));
                            }
                            if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.GPSLongitude))
                            {
                                sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.GPSLongitude, new Tuple<Byte, String>(0x02, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.GPSLongitude]));
                            }
                            if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.GPSAltitude))
                            {
                                sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.GPSAltitude, new Tuple<Byte, String>(0x03, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.GPSAltitude]));
                            }
                            if (basesensormeasurementtypecomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.GPSSatellites))
                            {
                                sensormeasurementtypecomboitems.Add(MeasurementTableParameterSensorMeasurements.GPSSatellites, new Tuple<Byte, String>(0x04, basesensormeasurementtypecomboitems[MeasurementTableParameterSensorMeasurements.GPSSatellites]));
                            }
                        }
                        break;
                }
            }
            // Options come out in the order they were added. The UI relies on Dictionary keeping
            // that order while no entries are removed.
            return sensormeasurementtypecomboitems;
        }
   }
}
