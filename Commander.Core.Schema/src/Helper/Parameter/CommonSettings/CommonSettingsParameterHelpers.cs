/*
 * Converts common-settings choices between their enum values and the byte codes stored for a
 * device, and back again. Each setting has three overloads: enum to byte, byte to enum, and string
 * to enum, which turns the string into a byte and then decodes it. The enum-to-byte and
 * byte-to-enum tables for a setting mirror each other, so a listed member that is encoded and then
 * decoded with the same schema comes back unchanged. The exception is measurement triggers on
 * device types with no table. The schema's DeviceTypeID selects the table. Only measurement
 * triggers differ by device. Input that matches no case falls back to the setting's default in
 * CommonSettingsConstants instead of throwing.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Profile;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.CommonSettings
{
    /// <summary>
    /// Stateless and static-only. Every method reads schema.DeviceTypeID first, so passing a null
    /// schema throws a NullReferenceException before any mapping happens.
    /// </summary>
    public class CommonSettingsParameterHelpers
    {
        #region Functions

        /// <summary>
        /// Encodes a measurement trigger for the device in schema. The same byte can mean different
        /// triggers on different devices: 4 is Unknown on the RX devices but All on MAE. So a
        /// stored byte must be decoded with a schema of the same device type.
        /// </summary>
        public static byte MeasurementTrigger(CommonSettingsParameterMeasurementTriggers measurementtrigger, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                // The three RX device types share one table, Interval 1 through Unknown 4, with no
                // code for All.
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    switch (measurementtrigger)
                    {
                        case CommonSettingsParameterMeasurementTriggers.Interval:
                            return 1;
                        case CommonSettingsParameterMeasurementTriggers.Trigger:
                            return 2;
                        case CommonSettingsParameterMeasurementTriggers.SDI12RS485:
                            return 3;
                        case CommonSettingsParameterMeasurementTriggers.Unknown:
                            return 4;
                        // Members with no case here, such as All on an RX device, are re-encoded
                        // as the default. All therefore becomes Interval and then 1. This
                        // recursion ends only because the default constant has a case above. If
                        // the default were set to an unhandled member, the call would recurse
                        // until the stack overflowed.
                        default:
                            return MeasurementTrigger(CommonSettingsConstants.MEASUREMENTTRIGGER_DEFAULT, schema);
                    }
                // The MAE table inserts All at 4 and moves Unknown up to 5. The default branch
                // uses the same recursion rule as the RX table.
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (measurementtrigger)
                    {
                        case CommonSettingsParameterMeasurementTriggers.Interval:
                            return 1;
                        case CommonSettingsParameterMeasurementTriggers.Trigger:
                            return 2;
                        case CommonSettingsParameterMeasurementTriggers.SDI12RS485:
                            return 3;
                        case CommonSettingsParameterMeasurementTriggers.All:
                            return 4;
                        case CommonSettingsParameterMeasurementTriggers.Unknown:
                            return 5;
                        default:
                            return MeasurementTrigger(CommonSettingsConstants.MEASUREMENTTRIGGER_DEFAULT, schema);
                    }
                // Any other device type gets 1 for every trigger, without looking at
                // measurementtrigger.
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Decodes a stored trigger byte using the table for the schema's device type. The tables
        /// must stay in step with the encoder above for round trips to hold.
        /// </summary>
        public static CommonSettingsParameterMeasurementTriggers MeasurementTrigger(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterMeasurementTriggers.Interval;
                        case 2:
                            return CommonSettingsParameterMeasurementTriggers.Trigger;
                        case 3:
                            return CommonSettingsParameterMeasurementTriggers.SDI12RS485;
                        case 4:
                            return CommonSettingsParameterMeasurementTriggers.Unknown;
                        // Bytes outside 1 to 4, for example 0 or 5, decode to the default trigger
                        // instead of failing.
                        default:
                            return CommonSettingsConstants.MEASUREMENTTRIGGER_DEFAULT;
                    }
                // On MAE, 4 decodes to All and 5 to Unknown. A byte of 6 or more, or 0, falls back
                // to the default.
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterMeasurementTriggers.Interval;
                        case 2:
                            return CommonSettingsParameterMeasurementTriggers.Trigger;
                        case 3:
                            return CommonSettingsParameterMeasurementTriggers.SDI12RS485;
                        case 4:
                            return CommonSettingsParameterMeasurementTriggers.All;
                        case 5:
                            return CommonSettingsParameterMeasurementTriggers.Unknown;
                        default:
                            return CommonSettingsConstants.MEASUREMENTTRIGGER_DEFAULT;
                    }
                // Unlisted device types decode every byte to Unknown. Encoding Interval gives 1 on
                // such a device, but decoding that 1 gives Unknown, not Interval.
                default:
                    return CommonSettingsParameterMeasurementTriggers.Unknown;
            }
        }
        /// <summary>
        /// Parses the string with StrToByte, passing 255 as the second argument, and decodes the
        /// result. 255 has no case in any table, so if it comes back the default or, on unlisted
        /// devices, Unknown is returned.
        /// </summary>
        public static CommonSettingsParameterMeasurementTriggers MeasurementTrigger(string id, SchemaObject schema)
        {
            return MeasurementTrigger(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes an on/off choice. The device switch has only a default branch, so every device
        /// type shares one table: Off 1, On 2, Unknown 3.
        /// </summary>
        public static byte OnOff(CommonSettingsParameterOnOff onoff, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (onoff)
                    {
                        case CommonSettingsParameterOnOff.Off:
                            return 1;
                        case CommonSettingsParameterOnOff.On:
                            return 2;
                        case CommonSettingsParameterOnOff.Unknown:
                            return 3;
                        default:
                            // Unlisted members are re-encoded as ONOFF_DEFAULT, which is Off,
                            // giving 1. This ends only while that constant has a case above.
                            return OnOff(CommonSettingsConstants.ONOFF_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an on/off byte with the mirror of the encoder's table. The schema does not
        /// change the result.
        /// </summary>
        public static CommonSettingsParameterOnOff OnOff(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterOnOff.Off;
                        case 2:
                            return CommonSettingsParameterOnOff.On;
                        case 3:
                            return CommonSettingsParameterOnOff.Unknown;
                        // Any byte other than 1, 2 or 3, for example 0 or 255, decodes to Off.
                        default:
                            return CommonSettingsConstants.ONOFF_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// A string that converts to 2 decodes to On. A byte with no case, including 255, decodes
        /// to Off.
        /// </summary>
        public static CommonSettingsParameterOnOff OnOff(string id, SchemaObject schema)
        {
            return OnOff(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes no/yes as No 1, Yes 2, Unknown 3, the same for every device. Unlisted members go
        /// through NOYES_DEFAULT, giving 1.
        /// </summary>
        public static byte NoYes(CommonSettingsParameterNoYes noyes, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (noyes)
                    {
                        case CommonSettingsParameterNoYes.No:
                            return 1;
                        case CommonSettingsParameterNoYes.Yes:
                            return 2;
                        case CommonSettingsParameterNoYes.Unknown:
                            return 3;
                        default:
                            return NoYes(CommonSettingsConstants.NOYES_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the mirror of the no/yes table. Any byte outside 1 to 3 becomes No.
        /// </summary>
        public static CommonSettingsParameterNoYes NoYes(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterNoYes.No;
                        case 2:
                            return CommonSettingsParameterNoYes.Yes;
                        case 3:
                            return CommonSettingsParameterNoYes.Unknown;
                        default:
                            return CommonSettingsConstants.NOYES_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// Converts the string to a byte with 255 as the second argument, then decodes it. 255 has
        /// no case, so it yields No.
        /// </summary>
        public static CommonSettingsParameterNoYes NoYes(string id, SchemaObject schema)
        {
            return NoYes(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes the supply mode as Switched 1, AlwaysOn 2, AlwaysOff 3, Unknown 4 on every
        /// device. Unlisted members are re-encoded through SUPPLY_DEFAULT, which is Switched,
        /// giving 1.
        /// </summary>
        public static byte Supply(CommonSettingsParameterSupply supply, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (supply)
                    {
                        case CommonSettingsParameterSupply.Switched:
                            return 1;
                        case CommonSettingsParameterSupply.AlwaysOn:
                            return 2;
                        case CommonSettingsParameterSupply.AlwaysOff:
                            return 3;
                        case CommonSettingsParameterSupply.Unknown:
                            return 4;
                        default:
                            return Supply(CommonSettingsConstants.SUPPLY_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the supply byte with the mirror table. Any byte outside 1 to 4 becomes Switched.
        /// </summary>
        public static CommonSettingsParameterSupply Supply(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterSupply.Switched;
                        case 2:
                            return CommonSettingsParameterSupply.AlwaysOn;
                        case 3:
                            return CommonSettingsParameterSupply.AlwaysOff;
                        case 4:
                            return CommonSettingsParameterSupply.Unknown;
                        default:
                            return CommonSettingsConstants.SUPPLY_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// String input is converted to a byte and decoded. A result of 255 has no case and becomes
        /// Switched.
        /// </summary>
        public static CommonSettingsParameterSupply Supply(string id, SchemaObject schema)
        {
            return Supply(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes the separator as Comma 1, Dot 2, Unknown 3 on every device. Unlisted members go
        /// through DECIMALSEPARATOR_DEFAULT, which is Dot, and so give 2 rather than 1.
        /// </summary>
        public static byte DecimalSeparator(CommonSettingsParameterDecimalSeparator decimalseparator, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (decimalseparator)
                    {
                        case CommonSettingsParameterDecimalSeparator.Comma:
                            return 1;
                        case CommonSettingsParameterDecimalSeparator.Dot:
                            return 2;
                        case CommonSettingsParameterDecimalSeparator.Unknown:
                            return 3;
                        default:
                            return DecimalSeparator(CommonSettingsConstants.DECIMALSEPARATOR_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the separator byte. For example, 0 matches no case and becomes Dot, which
        /// re-encodes as 2, so an out-of-range byte is normalised on a round trip.
        /// </summary>
        public static CommonSettingsParameterDecimalSeparator DecimalSeparator(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterDecimalSeparator.Comma;
                        case 2:
                            return CommonSettingsParameterDecimalSeparator.Dot;
                        case 3:
                            return CommonSettingsParameterDecimalSeparator.Unknown;
                        default:
                            return CommonSettingsConstants.DECIMALSEPARATOR_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// Converts the string to a byte, then decodes it. A byte of 255 falls back to Dot.
        /// </summary>
        public static CommonSettingsParameterDecimalSeparator DecimalSeparator(string id, SchemaObject schema)
        {
            return DecimalSeparator(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes exposure lock as Off 1, Display 2, DisplayData 3, Unknown 4 for every device.
        /// Unlisted members are re-encoded through EXPOSURELOCK_DEFAULT, giving 1.
        /// </summary>
        public static byte ExposureLock(CommonSettingsParameterExposureLock exposurelock, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (exposurelock)
                    {
                        case CommonSettingsParameterExposureLock.Off:
                            return 1;
                        case CommonSettingsParameterExposureLock.Display:
                            return 2;
                        case CommonSettingsParameterExposureLock.DisplayData:
                            return 3;
                        case CommonSettingsParameterExposureLock.Unknown:
                            return 4;
                        default:
                            return ExposureLock(CommonSettingsConstants.EXPOSURELOCK_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the exposure lock byte with the mirror table. Any byte outside 1 to 4 becomes
        /// Off.
        /// </summary>
        public static CommonSettingsParameterExposureLock ExposureLock(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterExposureLock.Off;
                        case 2:
                            return CommonSettingsParameterExposureLock.Display;
                        case 3:
                            return CommonSettingsParameterExposureLock.DisplayData;
                        case 4:
                            return CommonSettingsParameterExposureLock.Unknown;
                        default:
                            return CommonSettingsConstants.EXPOSURELOCK_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// Converts the string to a byte and decodes it. 255 has no case and yields Off.
        /// </summary>
        public static CommonSettingsParameterExposureLock ExposureLock(string id, SchemaObject schema)
        {
            return ExposureLock(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes contrast in rising order, Weak 1 to High 4, with Unknown at 5 on every device.
        /// Unlisted members go through LCDCONTRAST_DEFAULT, which is Low, giving 2.
        /// </summary>
        public static byte LCDContrast(CommonSettingsParameterLCDContrast lcdcontrast, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (lcdcontrast)
                    {
                        case CommonSettingsParameterLCDContrast.Weak:
                            return 1;
                        case CommonSettingsParameterLCDContrast.Low:
                            return 2;
                        case CommonSettingsParameterLCDContrast.Medium:
                            return 3;
                        case CommonSettingsParameterLCDContrast.High:
                            return 4;
                        case CommonSettingsParameterLCDContrast.Unknown:
                            return 5;
                        default:
                            return LCDContrast(CommonSettingsConstants.LCDCONTRAST_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the contrast byte. For example, 9 matches no case, decodes to Low, and
        /// re-encodes as 2.
        /// </summary>
        public static CommonSettingsParameterLCDContrast LCDContrast(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterLCDContrast.Weak;
                        case 2:
                            return CommonSettingsParameterLCDContrast.Low;
                        case 3:
                            return CommonSettingsParameterLCDContrast.Medium;
                        case 4:
                            return CommonSettingsParameterLCDContrast.High;
                        case 5:
                            return CommonSettingsParameterLCDContrast.Unknown;
                        default:
                            return CommonSettingsConstants.LCDCONTRAST_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// Converts the string to a byte, then decodes it. 255 has no case and yields Low.
        /// </summary>
        public static CommonSettingsParameterLCDContrast LCDContrast(string id, SchemaObject schema)
        {
            return LCDContrast(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes the reset choice as Off 1, S10 2, S30 3, Unknown 4 on every device. Unlisted
        /// members go through X20RESET_DEFAULT, which is Off, giving 1.
        /// </summary>
        public static byte X20Reset(CommonSettingsParameterReset x20reset, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (x20reset)
                    {
                        case CommonSettingsParameterReset.Off:
                            return 1;
                        case CommonSettingsParameterReset.S10:
                            return 2;
                        case CommonSettingsParameterReset.S30:
                            return 3;
                        case CommonSettingsParameterReset.Unknown:
                            return 4;
                        default:
                            return X20Reset(CommonSettingsConstants.X20RESET_DEFAULT, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes the reset byte with the mirror table. Any byte outside 1 to 4 becomes Off.
        /// </summary>
        public static CommonSettingsParameterReset X20Reset(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                default:
                    switch (id)
                    {
                        case 1:
                            return CommonSettingsParameterReset.Off;
                        case 2:
                            return CommonSettingsParameterReset.S10;
                        case 3:
                            return CommonSettingsParameterReset.S30;
                        case 4:
                            return CommonSettingsParameterReset.Unknown;
                        default:
                            return CommonSettingsConstants.X20RESET_DEFAULT;
                    }
            }
        }

        /// <summary>
        /// Converts the string to a byte and decodes it. A result of 255 matches no case and yields
        /// Off.
        /// </summary>
        public static CommonSettingsParameterReset X20Reset(string id, SchemaObject schema)
        {
            return X20Reset(ValueHelper.StrToByte(id, 255), schema);
        }

        #endregion
    }
}
