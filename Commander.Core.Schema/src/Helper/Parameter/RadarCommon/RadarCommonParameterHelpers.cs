/*
 * Translates each radar parameter enumeration to and from its byte code through three overloads
 * per setting: enum to byte, byte to enum, and string to enum. The string overload converts the
 * text to a byte and then reuses the byte overload. Unrecognised values in either direction fall
 * back to a fixed value per setting. Only the measurement trigger mapping varies with the schema,
 * whose ConfigID selects between two code tables. The other overloads take the schema, but their
 * results depend only on the value passed.
 */
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarCommon
{
    public class RadarCommonParameterHelpers
    {
        /// <summary>
        /// For ConfigID 9 or 10 the table has three codes: Interval 1, Interface 2 and Unknown 3.
        /// Otherwise it has four, with TriggerInput at 2, which moves Interface to 3 and Unknown to
        /// 4. A code must therefore be read back under the same kind of ConfigID, because code 2
        /// means Interface in one table and TriggerInput in the other.
        /// </summary>
        public static byte MeasurementTrigger(RadarCommonParameterMeasurementTrigger measurementtrigger, SchemaObject schema)
        {
            byte ConfigID = schema.ConfigID;

            // Byte subtraction is done in int, so ConfigID - 9 ranges from -9 to 246. Casting to
            // uint turns the negatives into huge values, so the test is true only for ConfigID 9
            // or 10. For example, 10 gives 1 (true), while 8 gives -1, which becomes 4294967295
            // (false).
            if ((uint)(ConfigID - 9) <= 1u)
            {
                switch (measurementtrigger)
                {
                    case RadarCommonParameterMeasurementTrigger.Interval:
                        return 1;
                    case RadarCommonParameterMeasurementTrigger.Interface:
                        return 2;
                    case RadarCommonParameterMeasurementTrigger.Unknown:
                        return 3;
                    // Any other value, including TriggerInput, is written as Interval's code 1.
                    // The recursive call matches the Interval case directly, so it recurses at
                    // most once.
                    default:
                        return MeasurementTrigger(RadarCommonParameterMeasurementTrigger.Interval, schema);
                }
            }
            else
            {
                switch (measurementtrigger)
                {
                    case RadarCommonParameterMeasurementTrigger.Interval:
                        return 1;
                    case RadarCommonParameterMeasurementTrigger.TriggerInput:
                        return 2;
                    case RadarCommonParameterMeasurementTrigger.Interface:
                        return 3;
                    case RadarCommonParameterMeasurementTrigger.Unknown:
                        return 4;
                    // Values outside the four listed ones are written as 1, the code for Interval.
                    default:
                        return MeasurementTrigger(RadarCommonParameterMeasurementTrigger.Interval, schema);
                }
            }
        }

        public static RadarCommonParameterMeasurementTrigger MeasurementTrigger(byte id, SchemaObject schema)
        {
            byte ConfigID = schema.ConfigID;

            // Uses the same ConfigID 9-or-10 test as the writing overload, so both directions pick
            // matching tables.
            if ((uint)(ConfigID - 9) <= 1u)
            {
                switch (id)
                {
                    case 1:
                        return RadarCommonParameterMeasurementTrigger.Interval;
                    case 2:
                        return RadarCommonParameterMeasurementTrigger.Interface;
                    case 3:
                        return RadarCommonParameterMeasurementTrigger.Unknown;
                    // Codes 0 and 4 to 255 all read as Interval in this table.
                    default:
                        return RadarCommonParameterMeasurementTrigger.Interval;
                }
            }
            else
            {
                switch (id)
                {
                    case 1:
                        return RadarCommonParameterMeasurementTrigger.Interval;
                    case 2:
                        return RadarCommonParameterMeasurementTrigger.TriggerInput;
                    case 3:
                        return RadarCommonParameterMeasurementTrigger.Interface;
                    case 4:
                        return RadarCommonParameterMeasurementTrigger.Unknown;
                    // Codes 0 and 5 to 255 read as Interval.
                    default:
                        return RadarCommonParameterMeasurementTrigger.Interval;
                }
            }
        }

        public static RadarCommonParameterMeasurementTrigger MeasurementTrigger(string id, SchemaObject schema)
        {
            // The conversion is given 255 as its second argument. 255 matches no case in either
            // table, so if the conversion yields it, the result is Interval.
            return MeasurementTrigger(ValueHelper.StrToByte(id, 255), schema);
        }

        public static byte ChannelType(RadarCommonParameterChannelType channeltype, SchemaObject schema)
        {
            switch (channeltype)
            {
                case RadarCommonParameterChannelType.Open:
                    return 1;
                case RadarCommonParameterChannelType.Covered:
                    return 2;
                case RadarCommonParameterChannelType.Unknown:
                    return 3;
                default:
                    // Enum values other than Open, Covered and Unknown are written as Open's code
                    // 1. The recursion ends after one call.
                    return ChannelType(RadarCommonParameterChannelType.Open, schema);
            }
        }

        public static RadarCommonParameterChannelType ChannelType(byte id, SchemaObject schema)
        {
            // The value read here is discarded; the mapping below depends on id alone.
            _ = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarCommonParameterChannelType.Open;
                case 2:
                    return RadarCommonParameterChannelType.Covered;
                case 3:
                    return RadarCommonParameterChannelType.Unknown;
                default:
                    return RadarCommonParameterChannelType.Open;
            }
        }

        public static RadarCommonParameterChannelType ChannelType(string id, SchemaObject schema)
        {
            // As with the trigger, a 255 from the conversion falls to the default case and gives
            // Open.
            return ChannelType(ValueHelper.StrToByte(id, 255), schema);
        }

        public static byte ResetBehavior(RadarCommonParameterResetBehavior resetbehavior, SchemaObject schema)
        {
            switch (resetbehavior)
            {
                case RadarCommonParameterResetBehavior.HardReset:
                    return 1;
                case RadarCommonParameterResetBehavior.SoftReset:
                    return 2;
                case RadarCommonParameterResetBehavior.Unknown:
                    return 3;
                default:
                    // Unlisted enum values are written as HardReset's code 1, matching
                    // RESETBEHAVIOR_DEFAULT.
                    return ResetBehavior(RadarCommonParameterResetBehavior.HardReset, schema);
            }
        }

        public static RadarCommonParameterResetBehavior ResetBehavior(byte id, SchemaObject schema)
        {
            // As in ChannelType, the value read here is unused.
            _ = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarCommonParameterResetBehavior.HardReset;
                case 2:
                    return RadarCommonParameterResetBehavior.SoftReset;
                case 3:
                    return RadarCommonParameterResetBehavior.Unknown;
                default:
                    return RadarCommonParameterResetBehavior.HardReset;
            }
        }

        public static RadarCommonParameterResetBehavior ResetBehavior(string id, SchemaObject schema)
        {
            // A 255 from the conversion reads as HardReset.
            return ResetBehavior(ValueHelper.StrToByte(id, 255), schema);
        }

        public static byte SleepMode(RadarCommonParameterSleepMode sleepmode, SchemaObject schema)
        {
            switch (sleepmode)
            {
                case RadarCommonParameterSleepMode.ModbusFast:
                    return 1;
                case RadarCommonParameterSleepMode.ModbusSlow:
                    return 2;
                case RadarCommonParameterSleepMode.Standard:
                    return 3;
                case RadarCommonParameterSleepMode.Unknown:
                    return 4;
                default:
                    // Unlike the other settings, this fallback is not code 1. Unlisted values
                    // become Standard, code 3, matching SLEEPMODE_DEFAULT.
                    return SleepMode(RadarCommonParameterSleepMode.Standard, schema);
            }
        }

        public static RadarCommonParameterSleepMode SleepMode(byte id, SchemaObject schema)
        {
            _ = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarCommonParameterSleepMode.ModbusFast;
                case 2:
                    return RadarCommonParameterSleepMode.ModbusSlow;
                case 3:
                    return RadarCommonParameterSleepMode.Standard;
                case 4:
                    return RadarCommonParameterSleepMode.Unknown;
                default:
                    // Codes 0 and 5 to 255 read as Standard, the same fallback used when writing.
                    return RadarCommonParameterSleepMode.Standard;
            }
        }

        public static RadarCommonParameterSleepMode SleepMode(string id, SchemaObject schema)
        {
            // A 255 from the conversion reads as Standard.
            return SleepMode(ValueHelper.StrToByte(id, 255), schema);
        }

        public static byte InclinationMeasurement(RadarCommonParameterInclinationMeasurement inclinationmeasurement, SchemaObject schema)
        {
            switch (inclinationmeasurement)
            {
                case RadarCommonParameterInclinationMeasurement.FirstMeasurement:
                    return 1;
                case RadarCommonParameterInclinationMeasurement.EveryMeasurement:
                    return 2;
                case RadarCommonParameterInclinationMeasurement.Unknown:
                    return 3;
                default:
                    // Unlisted enum values are written as FirstMeasurement's code 1, matching
                    // INCLINATIONMEASUREMENT_DEFAULT.
                    return InclinationMeasurement(RadarCommonParameterInclinationMeasurement.FirstMeasurement, schema);
            }
        }

        public static RadarCommonParameterInclinationMeasurement InclinationMeasurement(byte id, SchemaObject schema)
        {
            _ = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarCommonParameterInclinationMeasurement.FirstMeasurement;
                case 2:
                    return RadarCommonParameterInclinationMeasurement.EveryMeasurement;
                case 3:
                    return RadarCommonParameterInclinationMeasurement.Unknown;
                default:
                    // Codes 0 and 4 to 255 read as FirstMeasurement.
                    return RadarCommonParameterInclinationMeasurement.FirstMeasurement;
            }
        }

        public static RadarCommonParameterInclinationMeasurement InclinationMeasurement(string id, SchemaObject schema)
        {
            // A 255 from the conversion reads as FirstMeasurement.
            return InclinationMeasurement(ValueHelper.StrToByte(id, 255), schema);
        }
    }
}
