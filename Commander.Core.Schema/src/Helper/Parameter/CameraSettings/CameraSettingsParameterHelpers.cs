/*
 * Translates between the three camera settings enums and the byte codes stored in schema item
 * values, with one method per direction and a string overload that parses a byte first. For enum
 * to byte, any enum value not in the switch falls back to the Off or None code, which is 1. For
 * byte to enum, any code outside the listed ones becomes Off or None. A round trip keeps the
 * value: Switch2 becomes 3, the text "3" is parsed back to 3, and 3 becomes Switch2 again. The
 * overloads that read schema.DeviceTypeID require a non-null schema.
 */
using Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;


namespace Commander.Core.Schema.Helper.Parameter.CameraSettings
{
    public class CameraSettingsParameterHelpers
    {
        #region CameraSettingsParameterSwitch

        /// <summary>
        /// Off is 1, Switch1 is 2, Switch2 is 3, Switch3 is 4 and Unknown is 5. This overload never
        /// reads schema, and the default branch returns the Off case without recursing any further.
        /// </summary>
        public static byte Switch(CameraSettingsParameterSwitch switchtype, SchemaObject schema)
        {
            // switch verwaltet alle geraetetypen
            switch (switchtype)
            {
                case CameraSettingsParameterSwitch.Off:
                    return (byte)1;
                case CameraSettingsParameterSwitch.Switch1:
                    return (byte)2;
                case CameraSettingsParameterSwitch.Switch2:
                    return (byte)3;
                case CameraSettingsParameterSwitch.Switch3:
                    return (byte)4;
                case CameraSettingsParameterSwitch.Unknown:
                    return (byte)5;
                default:
                    return Switch(CameraSettingsParameterSwitch.Off, schema);
            }
        }

        public static CameraSettingsParameterSwitch Switch(byte id, SchemaObject schema)
        {
            // The value is read and discarded. Its only effect is that a null schema throws here.
            _ = schema.DeviceTypeID;
            switch (id)
            {
                case (byte)1:
                    return CameraSettingsParameterSwitch.Off;
                case (byte)2:
                    return CameraSettingsParameterSwitch.Switch1;
                case (byte)3:
                    return CameraSettingsParameterSwitch.Switch2;
                case (byte)4:
                    return CameraSettingsParameterSwitch.Switch3;
                case (byte)5:
                    return CameraSettingsParameterSwitch.Unknown;
                default:
                    return CameraSettingsParameterSwitch.Off;
            }
        }

        public static CameraSettingsParameterSwitch Switch(string id, SchemaObject schema)
        {
            // The fallback 0xff is not among the cases, so a string that falls back to it maps to
            // Off.
            return CameraSettingsParameterHelpers.Switch(ValueHelper.StrToByte(id, 0xff), schema);
        }

        #endregion

        #region CameraSettingsParameterQuantity

        /// <summary>
        /// None is 1, Quantity1 is 2, Quantity2 is 3 and Unknown is 4. Unlike Switch(enum), this
        /// overload reads schema, so it needs a non-null schema.
        /// </summary>
        public static byte Quantity(CameraSettingsParameterQuantity quantity, SchemaObject schema)
        {
            // quantity verwaltet alle geraetetypen
            _ = schema.DeviceTypeID;
            switch (quantity)
            {
                case CameraSettingsParameterQuantity.None:
                    return (byte)1;
                case CameraSettingsParameterQuantity.Quantity1:
                    return (byte)2;
                case CameraSettingsParameterQuantity.Quantity2:
                    return (byte)3;
                case CameraSettingsParameterQuantity.Unknown:
                    return (byte)4;
                default:
                    return Quantity(CameraSettingsParameterQuantity.None, schema);
            }
        }

        /// <summary>
        /// Codes 1 to 4 are the reverse of the mapping above, and any other byte, such as 0 or
        /// 0xff, becomes None.
        /// </summary>
        public static CameraSettingsParameterQuantity Quantity(byte id, SchemaObject schema)
        {
            _ = schema.DeviceTypeID;
            switch (id)
            {
                case (byte)1:
                    return CameraSettingsParameterQuantity.None;
                case (byte)2:
                    return CameraSettingsParameterQuantity.Quantity1;
                case (byte)3:
                    return CameraSettingsParameterQuantity.Quantity2;
                case (byte)4:
                    return CameraSettingsParameterQuantity.Unknown;
                default:
                    return CameraSettingsParameterQuantity.None;
            }
        }

        public static CameraSettingsParameterQuantity Quantity(string id, SchemaObject schema)
        {
            // A string that gives the 0xff fallback maps to None.
            return CameraSettingsParameterHelpers.Quantity(ValueHelper.StrToByte(id, 0xff), schema);
        }


        #endregion

        #region CameraSettingsParameterNightShutDown

        /// <summary>
        /// Off is 1, On is 2 and Unknown is 3. This overload does not read schema.
        /// </summary>
        public static byte NightShutDown(CameraSettingsParameterNightShutDown functiontype, SchemaObject schema)
        {
            // nightshutdown verwaltet alle geraetetypen
            switch (functiontype)
            {
                case CameraSettingsParameterNightShutDown.Off:
                    return (byte)1;
                case CameraSettingsParameterNightShutDown.On:
                    return (byte)2;
                case CameraSettingsParameterNightShutDown.Unknown:
                    return (byte)3;
                default:
                    return NightShutDown(CameraSettingsParameterNightShutDown.Off, schema);
            }
        }

        /// <summary>
        /// Codes 1 to 3 map back to Off, On and Unknown, and any other byte becomes Off.
        /// </summary>
        public static CameraSettingsParameterNightShutDown NightShutDown(byte id, SchemaObject schema)
        {
            _ = schema.DeviceTypeID;
            switch (id)
            {
                case (byte)1:
                    return CameraSettingsParameterNightShutDown.Off;
                case (byte)2:
                    return CameraSettingsParameterNightShutDown.On;
                case (byte)3:
                    return CameraSettingsParameterNightShutDown.Unknown;
                default:
                    return CameraSettingsParameterNightShutDown.Off;
            }
        }

        public static CameraSettingsParameterNightShutDown NightShutDown(string id, SchemaObject schema)
        {
            // A string that gives the 0xff fallback maps to Off.
            return CameraSettingsParameterHelpers.NightShutDown(ValueHelper.StrToByte(id, 0xff), schema);
        }


        #endregion
    }
}
