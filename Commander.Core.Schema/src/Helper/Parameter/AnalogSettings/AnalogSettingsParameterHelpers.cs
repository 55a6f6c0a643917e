/*
 * Translates analog input settings between enum values and the one-byte codes used to store them,
 * and converts a holdback time between a number and its stored text form. Most settings have three
 * overloads: one encodes an enum to a byte, one decodes a byte to an enum, and a string overload
 * parses the text to a byte and hands it to the byte decoder. The encode and decode tables are
 * chosen by the schema's DeviceTypeID, though most settings use one table for every device. Codes
 * start at 0x01 in every table. Unmatched input falls back to a fixed value in each direction
 * instead of throwing. No state is kept, so calls can be made in any order.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Helper.Parameter.AnalogSettings
{
    /// <summary>
    /// Only static members and no fields, so nothing here depends on instance state or on earlier
    /// calls.
    /// </summary>
    public class AnalogSettingsParameterHelpers
    {
        #region "SensorSupplies"

        /// <summary>
        /// Encodes a sensor supply setting. Two tables exist: one for DEV_BYTE_MRL6 that splits
        /// each mode by voltage, and one shared by every other device. The schema is dereferenced
        /// without a null check, so a null schema throws NullReferenceException.
        /// </summary>
        public static Byte SensorSupply(AnalogSettingsParameterSensorSupplies sensorsupply, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                // In the MRL6 table, the plain Switched and AlwaysOn members have no entry, so
                // they land in the default branch and encode as 0x01. For example, Switched on
                // MRL6 gives 0x01, not 0x02.
                case DeviceConstants.DEV_BYTE_MRL6:
                    switch (sensorsupply)
                    {
                        case AnalogSettingsParameterSensorSupplies.Off:
                            return 0x01;
                        case AnalogSettingsParameterSensorSupplies.Switched_5V:
                            return 0x02;
                        case AnalogSettingsParameterSensorSupplies.Switched_12V:
                            return 0x03;
                        case AnalogSettingsParameterSensorSupplies.AlwaysOn_5V:
                            return 0x04;
                        case AnalogSettingsParameterSensorSupplies.AlwaysOn_12V:
                            return 0x05;
                        case AnalogSettingsParameterSensorSupplies.Unknown:
                            return 0x06;
                        default:
                            // The recursive call passes Off, which matches its own case on the
                            // next call, so the recursion stops after one level and the result is
                            // 0x01.
                            return AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema);
                    }
                // Listing the three named devices next to default does not change behaviour. Any
                // DeviceTypeID other than MRL6, known or not, uses this four-entry table.
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    // The voltage-specific members such as Switched_5V have no case here, so on
                    // these devices they fall to the default branch and encode as Off (0x01).
                    switch (sensorsupply)
                    {
                        case AnalogSettingsParameterSensorSupplies.Off:
                            return 0x01;
                        case AnalogSettingsParameterSensorSupplies.Switched:
                            return 0x02;
                        case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                            return 0x03;
                        case AnalogSettingsParameterSensorSupplies.Unknown:
                            return 0x04;
                        default:
                            return AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes a sensor supply byte and mirrors the encoder table by table, so for a member
        /// that has a case on that device, encode followed by decode gives the same member back.
        /// For example, on MRL6 0x05 decodes to AlwaysOn_12V, but on any other device 0x05 is
        /// outside the table and decodes to Off.
        /// </summary>
        public static AnalogSettingsParameterSensorSupplies SensorSupply(Byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterSensorSupplies.Off;
                        case 0x02:
                            return AnalogSettingsParameterSensorSupplies.Switched_5V;
                        case 0x03:
                            return AnalogSettingsParameterSensorSupplies.Switched_12V;
                        case 0x04:
                            return AnalogSettingsParameterSensorSupplies.AlwaysOn_5V;
                        case 0x05:
                            return AnalogSettingsParameterSensorSupplies.AlwaysOn_12V;
                        case 0x06:
                            return AnalogSettingsParameterSensorSupplies.Unknown;
                        // Any byte outside 0x01 to 0x06, including 0x00 and 0xFF, decodes to Off.
                        default:
                            return AnalogSettingsParameterSensorSupplies.Off;
                    }
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterSensorSupplies.Off;
                        case 0x02:
                            return AnalogSettingsParameterSensorSupplies.Switched;
                        case 0x03:
                            return AnalogSettingsParameterSensorSupplies.AlwaysOn;
                        case 0x04:
                            return AnalogSettingsParameterSensorSupplies.Unknown;
                        // Any byte outside 0x01 to 0x04 decodes to Off.
                        default:
                            return AnalogSettingsParameterSensorSupplies.Off;
                    }
            }
        }

        /// <summary>
        /// Converts the text with ValueHelper.StrToByte, passing 255 as its second argument, then
        /// decodes the byte. No table here contains 0xFF, so a 255 result always decodes to Off,
        /// whatever the device.
        /// </summary>
        public static AnalogSettingsParameterSensorSupplies SensorSupply(String id, SchemaObject schema)
        {
            return SensorSupply(ValueHelper.StrToByte(id, 255), schema);
        }

        #endregion

        #region "ExtendedSupplies"

        /// <summary>
        /// Encodes an extended supply setting. DEV_BYTE_MAE has its own three-entry table, and
        /// every other DeviceTypeID, including unlisted ones, uses the five-entry table below.
        /// </summary>
        public static Byte ExtendedSupply(AnalogSettingsParameterExtendedSupplies extendedsupply, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    // Members that only exist in the MAE table, such as U12V and U14V, fall to the
                    // default branch here and encode as Off (0x01).
                    switch (extendedsupply)
                    {
                        case AnalogSettingsParameterExtendedSupplies.Off:
                            return 0x01;
                        case AnalogSettingsParameterExtendedSupplies.U2_5V:
                            return 0x02;
                        case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                            return 0x03;
                        case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA:
                            return 0x04;
                        case AnalogSettingsParameterExtendedSupplies.Unknown:
                            return 0x05;
                        default:
                            // Recursing with Off ends on the next call with 0x01.
                            return AnalogSettingsParameterHelpers.ExtendedSupply(AnalogSettingsParameterExtendedSupplies.Off, schema);
                    }
                // The MAE table reuses codes 0x01 to 0x03 for different members. The same byte
                // therefore means U12V on MAE but Off on the other devices, so the schema's device
                // type must match the device the byte belongs to.
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (extendedsupply)
                    {
                        case AnalogSettingsParameterExtendedSupplies.U12V:
                            return 0x01;
                        case AnalogSettingsParameterExtendedSupplies.U14V:
                            return 0x02;
                        case AnalogSettingsParameterExtendedSupplies.Unknown:
                            return 0x03;
                        default:
                            // For MAE the fallback is U12V, so Off or U2_5V encode as 0x01 on this
                            // device.
                            return AnalogSettingsParameterHelpers.ExtendedSupply(AnalogSettingsParameterExtendedSupplies.U12V, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an extended supply byte. Unlike the encoder, only the three named MRL devices
        /// use the five-entry table here. A DeviceTypeID matching none of the cases returns Off for
        /// every byte.
        /// </summary>
        public static AnalogSettingsParameterExtendedSupplies ExtendedSupply(Byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterExtendedSupplies.Off;
                        case 0x02:
                            return AnalogSettingsParameterExtendedSupplies.U2_5V;
                        case 0x03:
                            return AnalogSettingsParameterExtendedSupplies.I0_5mA;
                        case 0x04:
                            return AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA;
                        case 0x05:
                            return AnalogSettingsParameterExtendedSupplies.Unknown;
                        default:
                            // Bytes outside 0x01 to 0x05 decode to Off.
                            return AnalogSettingsParameterExtendedSupplies.Off;
                    }
                // Bytes outside 0x01 to 0x03 decode to U12V, which is also the member the MAE
                // encoder falls back to.
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterExtendedSupplies.U12V;
                        case 0x02:
                            return AnalogSettingsParameterExtendedSupplies.U14V;
                        case 0x03:
                            return AnalogSettingsParameterExtendedSupplies.Unknown;
                        default:
                            return AnalogSettingsParameterExtendedSupplies.U12V;
                    }
                // An unlisted device type skips both tables. For example, 0x02 gives Off here,
                // while the MRL table would give U2_5V.
                default:
                    return AnalogSettingsParameterExtendedSupplies.Off;
            }
        }

        /// <summary>
        /// Parses the text with StrToByte using 255 as the second argument. 0xFF matches no case in
        /// any table, so it yields Off, or U12V on MAE.
        /// </summary>
        public static AnalogSettingsParameterExtendedSupplies ExtendedSupply(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.ExtendedSupply(ValueHelper.StrToByte(id, 255), schema);
        }

        #endregion

        #region "SwitchUsages"

        /// <summary>
        /// Encodes a switch usage setting with a single table for every device type. Unmatched enum
        /// values encode as Off (0x01).
        /// </summary>
        public static Byte SwitchUsage(AnalogSettingsParameterSwitchUsages switchusage, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (switchusage)
                    {
                        case AnalogSettingsParameterSwitchUsages.Off:
                            return 0x01;
                        case AnalogSettingsParameterSwitchUsages.Switch1:
                            return 0x02;
                        case AnalogSettingsParameterSwitchUsages.Switch2:
                            return 0x03;
                        case AnalogSettingsParameterSwitchUsages.Switch3:
                            return 0x04;
                        case AnalogSettingsParameterSwitchUsages.Unknown:
                            return 0x05;
                        default:
                            // Recursing with Off ends on the next call with 0x01.
                            return AnalogSettingsParameterHelpers.SwitchUsage(AnalogSettingsParameterSwitchUsages.Off, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes a switch usage byte. 0x01 to 0x05 map back to the members the encoder produced
        /// them from, and any other byte decodes to Off.
        /// </summary>
        public static AnalogSettingsParameterSwitchUsages SwitchUsage(Byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterSwitchUsages.Off;
                        case 0x02:
                            return AnalogSettingsParameterSwitchUsages.Switch1;
                        case 0x03:
                            return AnalogSettingsParameterSwitchUsages.Switch2;
                        case 0x04:
                            return AnalogSettingsParameterSwitchUsages.Switch3;
                        case 0x05:
                            return AnalogSettingsParameterSwitchUsages.Unknown;
                        default:
                            return AnalogSettingsParameterSwitchUsages.Off;
                    }
            }
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to Off, since 0xFF is outside the table.
        /// </summary>
        public static AnalogSettingsParameterSwitchUsages SwitchUsage(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.SwitchUsage(ValueHelper.StrToByte(id, 255), schema);
        }

        #endregion

        #region ADCRates

        /// <summary>
        /// Encodes an ADC rate with one table for every device type. Codes rise from 0x01 for
        /// Frequency_2Hz to 0x08 for Frequency_250Hz, then 0x09 for Unknown.
        /// </summary>
        public static Byte ADCRate(AnalogSettingsParameterADCRates adcrate, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (adcrate)
                    {
                        case AnalogSettingsParameterADCRates.Frequency_2Hz:
                            return 0x01;
                        case AnalogSettingsParameterADCRates.Frequency_3Hz:
                            return 0x02;
                        case AnalogSettingsParameterADCRates.Frequency_5Hz:
                            return 0x03;
                        case AnalogSettingsParameterADCRates.Frequency_8Hz:
                            return 0x04;
                        case AnalogSettingsParameterADCRates.Frequency_25Hz:
                            return 0x05;
                        case AnalogSettingsParameterADCRates.Frequency_62Hz:
                            return 0x06;
                        case AnalogSettingsParameterADCRates.Frequency_125Hz:
                            return 0x07;
                        case AnalogSettingsParameterADCRates.Frequency_250Hz:
                            return 0x08;
                        case AnalogSettingsParameterADCRates.Unknown:
                            return 0x09;
                        default:
                            // The fallback here is Frequency_62Hz rather than the first entry, so
                            // an unmatched enum value encodes as 0x06.
                            return AnalogSettingsParameterHelpers.ADCRate(AnalogSettingsParameterADCRates.Frequency_62Hz, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an ADC rate byte. Bytes outside 0x01 to 0x09, such as 0x00 or 0xFF, give
        /// Frequency_62Hz, the same member the encoder falls back to.
        /// </summary>
        public static AnalogSettingsParameterADCRates ADCRate(Byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterADCRates.Frequency_2Hz;
                        case 0x02:
                            return AnalogSettingsParameterADCRates.Frequency_3Hz;
                        case 0x03:
                            return AnalogSettingsParameterADCRates.Frequency_5Hz;
                        case 0x04:
                            return AnalogSettingsParameterADCRates.Frequency_8Hz;
                        case 0x05:
                            return AnalogSettingsParameterADCRates.Frequency_25Hz;
                        case 0x06:
                            return AnalogSettingsParameterADCRates.Frequency_62Hz;
                        case 0x07:
                            return AnalogSettingsParameterADCRates.Frequency_125Hz;
                        case 0x08:
                            return AnalogSettingsParameterADCRates.Frequency_250Hz;
                        case 0x09:
                            return AnalogSettingsParameterADCRates.Unknown;
                        default:
                            return AnalogSettingsParameterADCRates.Frequency_62Hz;
                    }
            }
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to Frequency_62Hz.
        /// </summary>
        public static AnalogSettingsParameterADCRates ADCRate(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.ADCRate(ValueHelper.StrToByte(id, 255), schema);
        }
        #endregion

        #region "ADCFilters"

        /// <summary>
        /// Encodes an ADC filter setting with one table for every device type. Unmatched enum
        /// values encode as Off (0x01).
        /// </summary>
        public static Byte ADCFilter(AnalogSettingsParameterADCFilters adcfilter, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (adcfilter)
                    {
                        case AnalogSettingsParameterADCFilters.Off:
                            return 0x01;
                        case AnalogSettingsParameterADCFilters.MinimumOf3:
                            return 0x02;
                        case AnalogSettingsParameterADCFilters.MediumOf3:
                            return 0x03;
                        case AnalogSettingsParameterADCFilters.MeanOf3:
                            return 0x04;
                        case AnalogSettingsParameterADCFilters.Unknown:
                            return 0x05;
                        default:
                            // Recursing with Off ends on the next call with 0x01.
                            return AnalogSettingsParameterHelpers.ADCFilter(AnalogSettingsParameterADCFilters.Off, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an ADC filter byte. 0x01 to 0x05 round-trip with the encoder, and any other byte
        /// gives Off.
        /// </summary>
        public static AnalogSettingsParameterADCFilters ADCFilter(Byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterADCFilters.Off;
                        case 0x02:
                            return AnalogSettingsParameterADCFilters.MinimumOf3;
                        case 0x03:
                            return AnalogSettingsParameterADCFilters.MediumOf3;
                        case 0x04:
                            return AnalogSettingsParameterADCFilters.MeanOf3;
                        case 0x05:
                            return AnalogSettingsParameterADCFilters.Unknown;
                        default:
                            return AnalogSettingsParameterADCFilters.Off;
                    }
            }
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to Off.
        /// </summary>
        public static AnalogSettingsParameterADCFilters ADCFilter(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.ADCFilter(ValueHelper.StrToByte(id, 255), schema);
        }

        #endregion

        #region "AnalogTypes"

        /// <summary>
        /// Encodes an An3N type. AnalogSettingsParameterAnalogTypes is shared by three separate
        /// tables (An3NType, An4DType and AnalogType), and each assigns its own codes. For example,
        /// NTC is 0x02 here but 0x0B in AnalogType, so the encoder and decoder must come from the
        /// same family.
        /// </summary>
        public static Byte An3NType(AnalogSettingsParameterAnalogTypes an3ntype, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (an3ntype)
                    {
                        case AnalogSettingsParameterAnalogTypes.U2_5V:
                            return 0x01;
                        case AnalogSettingsParameterAnalogTypes.NTC:
                            return 0x02;
                        case AnalogSettingsParameterAnalogTypes.Rgt2k:
                            return 0x03;
                        case AnalogSettingsParameterAnalogTypes.Unknown:
                            return 0x04;
                        default:
                            // Members that belong only to the other tables, such as PT1000, land
                            // here and encode as U2_5V (0x01).
                            return AnalogSettingsParameterHelpers.An3NType(AnalogSettingsParameterAnalogTypes.U2_5V, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an An3N type from a raw device type byte, so callers that have no SchemaObject
        /// can use it. Every device shares one table, and any byte outside 0x01 to 0x04 gives
        /// U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An3NType(Byte id, Byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                        case 0x02:
                            return AnalogSettingsParameterAnalogTypes.NTC;
                        case 0x03:
                            return AnalogSettingsParameterAnalogTypes.Rgt2k;
                        case 0x04:
                            return AnalogSettingsParameterAnalogTypes.Unknown;
                        default:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                    }
            }
        }

        /// <summary>
        /// When schema is null, a new SchemaObject is created so that its DeviceTypeID can be read
        /// without throwing. Every device maps to the same table anyway, so that default device
        /// type cannot change the result.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An3NType(Byte id, SchemaObject schema)
        {
            if (schema is null)
            {
                schema = new SchemaObject();
            }

            return AnalogSettingsParameterHelpers.An3NType(id, schema.DeviceTypeID);
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An3NType(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.An3NType(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes an An4D type with its own table over the shared enum. PT1000 is 0x05 here but
        /// 0x0A in AnalogType, and NTC has no entry, so it encodes as U2_5V (0x01).
        /// </summary>
        public static Byte An4DType(AnalogSettingsParameterAnalogTypes an4dtype, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (an4dtype)
                    {
                        case AnalogSettingsParameterAnalogTypes.U2_5V:
                            return 0x01;
                        case AnalogSettingsParameterAnalogTypes.U0_3V:
                            return 0x02;
                        case AnalogSettingsParameterAnalogTypes.Rgt1k2:
                            return 0x03;
                        case AnalogSettingsParameterAnalogTypes.Rlt1k2:
                            return 0x04;
                        case AnalogSettingsParameterAnalogTypes.PT1000:
                            return 0x05;
                        case AnalogSettingsParameterAnalogTypes.Unknown:
                            return 0x06;
                        default:
                            return AnalogSettingsParameterHelpers.An4DType(AnalogSettingsParameterAnalogTypes.U2_5V, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes an An4D type from a raw device type byte. 0x01 to 0x06 map back to the encoder's
        /// members, and any other byte gives U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An4DType(Byte id, Byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                        case 0x02:
                            return AnalogSettingsParameterAnalogTypes.U0_3V;
                        case 0x03:
                            return AnalogSettingsParameterAnalogTypes.Rgt1k2;
                        case 0x04:
                            return AnalogSettingsParameterAnalogTypes.Rlt1k2;
                        case 0x05:
                            return AnalogSettingsParameterAnalogTypes.PT1000;
                        case 0x06:
                            return AnalogSettingsParameterAnalogTypes.Unknown;
                        default:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                    }
            }
        }

        /// <summary>
        /// A null schema is replaced by a new SchemaObject before its DeviceTypeID is passed on.
        /// The single shared table makes the device type irrelevant to the result.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An4DType(Byte id, SchemaObject schema)
        {
            if (schema is null)
            {
                schema = new SchemaObject();
            }

            return AnalogSettingsParameterHelpers.An4DType(id, schema.DeviceTypeID);
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes An4DType(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.An4DType(ValueHelper.StrToByte(id, 255), schema);
        }

        /// <summary>
        /// Encodes a general analog type using the largest of the three tables, with codes 0x01 to
        /// 0x0E. U0_3V, Rgt2k and the other members used only by the An3N and An4D tables have no
        /// case here, so they encode as U2_5V (0x01).
        /// </summary>
        public static Byte AnalogType(AnalogSettingsParameterAnalogTypes analogtype, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (analogtype)
                    {
                        case AnalogSettingsParameterAnalogTypes.U2_5V:
                            return 0x01;
                        case AnalogSettingsParameterAnalogTypes.DiffU2_5V:
                            return 0x02;
                        case AnalogSettingsParameterAnalogTypes.DiffU1_25V:
                            return 0x03;
                        case AnalogSettingsParameterAnalogTypes.DiffU0_311V:
                            return 0x04;
                        case AnalogSettingsParameterAnalogTypes.DiffU0_032V:
                            return 0x05;
                        case AnalogSettingsParameterAnalogTypes.Rlt100k:
                            return 0x06;
                        case AnalogSettingsParameterAnalogTypes.Rlt3k:
                            return 0x07;
                        case AnalogSettingsParameterAnalogTypes.Rlt0k3:
                            return 0x08;
                        case AnalogSettingsParameterAnalogTypes.I4to20mA:
                            return 0x09;
                        case AnalogSettingsParameterAnalogTypes.PT1000:
                            return 0x0A;
                        case AnalogSettingsParameterAnalogTypes.NTC:
                            return 0x0B;
                        case AnalogSettingsParameterAnalogTypes.AD592:
                            return 0x0C;
                        case AnalogSettingsParameterAnalogTypes.PT100:
                            return 0x0D;
                        case AnalogSettingsParameterAnalogTypes.Unknown:
                            return 0x0E;
                        default:
                            // Recursing with U2_5V ends on the next call with 0x01.
                            return AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema);
                    }
            }
        }

        /// <summary>
        /// Decodes a general analog type from a raw device type byte. For example, 0x0B gives NTC,
        /// while the same byte in the An3N table would fall back to U2_5V. Any byte outside 0x01 to
        /// 0x0E gives U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes AnalogType(Byte id, Byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                default:
                    switch (id)
                    {
                        case 0x01:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                        case 0x02:
                            return AnalogSettingsParameterAnalogTypes.DiffU2_5V;
                        case 0x03:
                            return AnalogSettingsParameterAnalogTypes.DiffU1_25V;
                        case 0x04:
                            return AnalogSettingsParameterAnalogTypes.DiffU0_311V;
                        case 0x05:
                            return AnalogSettingsParameterAnalogTypes.DiffU0_032V;
                        case 0x06:
                            return AnalogSettingsParameterAnalogTypes.Rlt100k;
                        case 0x07:
                            return AnalogSettingsParameterAnalogTypes.Rlt3k;
                        case 0x08:
                            return AnalogSettingsParameterAnalogTypes.Rlt0k3;
                        case 0x09:
                            return AnalogSettingsParameterAnalogTypes.I4to20mA;
                        case 0x0A:
                            return AnalogSettingsParameterAnalogTypes.PT1000;
                        case 0x0B:
                            return AnalogSettingsParameterAnalogTypes.NTC;
                        case 0x0C:
                            return AnalogSettingsParameterAnalogTypes.AD592;
                        case 0x0D:
                            return AnalogSettingsParameterAnalogTypes.PT100;
                        case 0x0E:
                            return AnalogSettingsParameterAnalogTypes.Unknown;
                        default:
                            return AnalogSettingsParameterAnalogTypes.U2_5V;
                    }
            }
        }

        /// <summary>
        /// A null schema is replaced by a new SchemaObject, so this overload accepts null while the
        /// encoder above does not.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes AnalogType(Byte id, SchemaObject schema)
        {
            if (schema is null)
            {
                schema = new SchemaObject();
            }

            return AnalogSettingsParameterHelpers.AnalogType(id, schema.DeviceTypeID);
        }

        /// <summary>
        /// Text that StrToByte turns into 255 decodes to U2_5V.
        /// </summary>
        public static AnalogSettingsParameterAnalogTypes AnalogType(String id, SchemaObject schema)
        {
            return AnalogSettingsParameterHelpers.AnalogType(ValueHelper.StrToByte(id, 255), schema);
        }
        #endregion

        #region "HoldbackTime"

        /// <summary>
        /// Reads a holdback time from its stored text. For the four listed devices, a negative
        /// stored number holds tenths and is turned back into a positive value. Positive numbers
        /// and all other device types are returned as parsed.
        /// </summary>
        public static Double HoldbackTime(String value, Double def, SchemaObject schema)
        {
            // The parsed value comes from ValueHelper.DecimalStringToFloat, with def passed as its
            // second argument.
            Double val = ValueHelper.DecimalStringToFloat(value, def);
            // This switch has no default branch, so a device type not listed leaves val exactly as
            // parsed.
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    if (val < 0)
                    {
                        // Reverses the negative tenths encoding written by the other HoldbackTime
                        // overload. For example, "-15" becomes 1.5 and "-11" becomes 1.1, while
                        // "3" stays 3.
                        val = -val / 10;
                    }
                    break;
            }
            return val;
        }

        /// <summary>
        /// Writes a holdback time as text. On the four listed devices, values above 1.5 are stored
        /// as whole numbers rounded up, and values up to 1.5 are stored as negative tenths rounded
        /// up. Other device types write the value through FloatToString without that encoding.
        /// </summary>
        public static String HoldbackTime(Double value, Double def, SchemaObject schema)
        {
            // Holds the integer that is written for the listed devices. The default branch never
            // uses it.
            Int32 val;
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    // 1.5 itself takes the tenths branch, which keeps one decimal place for small
                    // values. Larger values lose their fraction, so 2.3 is written as 3 and reads
                    // back as 3.
                    if (value > 1.5)
                    {
                        val = (Int32)Math.Ceiling(value);
                    }
                    else
                    {
                        // Rounding to six places before Ceiling removes binary floating-point
                        // error from the multiplication. For example, 1.1 * 10 gives
                        // 11.000000000000002 as a double, which would round up to 12. With the
                        // rounding it stays 11, so the method writes -11, which reads back as 1.1.
                        // Likewise 0.73 becomes 7.3, rounds up to 8, and is written as -8.
                        val = (Int32)(-Math.Ceiling(Math.Round(value * 10, 6)));
                    }
                    // The encoded integer is formatted by ValueHelper.IntToString, which is given
                    // def converted to a string as its second argument.
                    return ValueHelper.IntToString(val, def.ToString());
                default:
                    // Device types other than the four listed are written without whole-number or
                    // tenths encoding, matching the parse overload, which leaves them unchanged.
                    return ValueHelper.FloatToString(value);
            }
        }

        #endregion
    }
}
