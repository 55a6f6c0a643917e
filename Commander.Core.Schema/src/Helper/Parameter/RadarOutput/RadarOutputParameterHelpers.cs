/*
 * Translates radar output enum settings to and from the byte codes stored for a device, with
 * string overloads that first parse the text to a byte. The limit-trigger codes depend on the
 * schema: an RXFW4 device with ConfigID 5 or 7 uses a shorter four-code table, and every other
 * schema uses a seven-code table. Encoding and decoding must therefore be given the same schema
 * for a value to round-trip. Enum values outside a table and unknown bytes fall back to Off or
 * Discharge.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using Commander.Core.Schema.Models;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarOutput
{
    public static class RadarOutputParameterHelpers
    {
        /// <summary>
        /// Encodes a limit trigger as its byte code, choosing the table from the schema. Example:
        /// Level gives 2 on an RXFW4 with ConfigID 5, but 4 on any other schema.
        /// </summary>
        public static byte DigitalOutputLimitTrigger( this RadarOutputParameterDigitalOutputLimitTrigger digitaloutputlimittrigger, SchemaObject schema )
        {
            if ( schema.DeviceTypeID == DeviceConstants.DEV_BYTE_RXFW4 )
            {
                switch ( schema.ConfigID )
                {
                    // Only these two configurations use the short table; any other ConfigID on an
                    // RXFW4 falls out of this switch and reaches the general table below.
                    case 5:
                    case 7:
                    {
                        switch ( digitaloutputlimittrigger )
                        {
                            case RadarOutputParameterDigitalOutputLimitTrigger.Off:
                                return 1;
                            case RadarOutputParameterDigitalOutputLimitTrigger.Level:
                                return 2;
                            case RadarOutputParameterDigitalOutputLimitTrigger.Velocity:
                                return 3;
                            case RadarOutputParameterDigitalOutputLimitTrigger.Unknown:
                                return 4;
                            default:
                                // Triggers the short table lacks, such as Discharge,
                                // MultiPointDischarge or Aux, are encoded as Off, giving 1; the
                                // recursive call ends at once because Off is a listed case.
                                return DigitalOutputLimitTrigger( RadarOutputParameterDigitalOutputLimitTrigger.Off, schema );
                        }
                    }
                }
            }
            // Codes after Off are shifted relative to the short table, so a byte written under one
            // schema decodes to a different trigger under the other.
            switch ( digitaloutputlimittrigger )
            {
                case RadarOutputParameterDigitalOutputLimitTrigger.Off:
                    return 1;
                case RadarOutputParameterDigitalOutputLimitTrigger.Discharge:
                    return 2;
                case RadarOutputParameterDigitalOutputLimitTrigger.MultiPointDischarge:
                    return 3;
                case RadarOutputParameterDigitalOutputLimitTrigger.Level:
                    return 4;
                case RadarOutputParameterDigitalOutputLimitTrigger.Velocity:
                    return 5;
                case RadarOutputParameterDigitalOutputLimitTrigger.Aux:
                    return 6;
                case RadarOutputParameterDigitalOutputLimitTrigger.Unknown:
                    return 7;
                default:
                    // An enum value outside the listed ones, such as an undefined integer cast to
                    // the enum, encodes as Off, giving 1.
                    return DigitalOutputLimitTrigger( RadarOutputParameterDigitalOutputLimitTrigger.Off, schema );
            }
        }

        /// <summary>
        /// Decodes a stored byte with the same schema choice as the encoder, so it inverts that
        /// method for each listed trigger. Example: byte 4 decodes to Unknown on an RXFW4 with
        /// ConfigID 5 or 7, and to Level elsewhere.
        /// </summary>
        public static RadarOutputParameterDigitalOutputLimitTrigger DigitalOutputLimitTrigger( this byte id, SchemaObject schema )
        {
            if ( schema.DeviceTypeID == DeviceConstants.DEV_BYTE_RXFW4 )
            {
                switch ( schema.ConfigID )
                {
                    case 5:
                    case 7:
                    {
                        switch ( id )
                        {
                            case 1:
                                return RadarOutputParameterDigitalOutputLimitTrigger.Off;
                            case 2:
                                return RadarOutputParameterDigitalOutputLimitTrigger.Level;
                            case 3:
                                return RadarOutputParameterDigitalOutputLimitTrigger.Velocity;
                            case 4:
                                return RadarOutputParameterDigitalOutputLimitTrigger.Unknown;
                            // Bytes 0 and 5 to 255 have no meaning in the short table and decode
                            // as Off.
                            default:
                                return RadarOutputParameterDigitalOutputLimitTrigger.Off;
                        }
                    }
                }
            }
            switch ( id )
            {
                case 1:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Off;
                case 2:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Discharge;
                case 3:
                    return RadarOutputParameterDigitalOutputLimitTrigger.MultiPointDischarge;
                case 4:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Level;
                case 5:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Velocity;
                case 6:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Aux;
                case 7:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Unknown;
                // Bytes 0 and 8 to 255 decode as Off, so this method always returns one of the
                // named triggers.
                default:
                    return RadarOutputParameterDigitalOutputLimitTrigger.Off;
            }
        }

        /// <summary>
        /// Passes 255 as the fallback to StrToByte; 255 matches no case in either table, so that
        /// fallback decodes as Off.
        /// </summary>
        public static RadarOutputParameterDigitalOutputLimitTrigger DigitalOutputLimitTrigger( this string id, SchemaObject schema )
        {
            return DigitalOutputLimitTrigger( (ValueHelper.StrToByte( id, (byte) 255 )), schema );
        }

        /// <summary>
        /// Encodes the analog output quantity; unlike the limit trigger, its table is the same for
        /// every schema.
        /// </summary>
        public static byte AnalogOutputOutputValue( this RadarOutputParameterAnalogOutputOutputValue analogoutputoutputvalue, SchemaObject schema )
        {
            byte devicetypeid = schema.DeviceTypeID;
            switch ( analogoutputoutputvalue )
            {
                case RadarOutputParameterAnalogOutputOutputValue.Discharge:
                    return 1;
                case RadarOutputParameterAnalogOutputOutputValue.Velocity:
                    return 2;
                case RadarOutputParameterAnalogOutputOutputValue.Unknown:
                    return 3;
                default:
                    // Unlisted enum values encode as Discharge, giving 1.
                    return AnalogOutputOutputValue( RadarOutputParameterAnalogOutputOutputValue.Discharge, schema );
            }
        }

        /// <summary>
        /// Inverse of the encoder above: bytes 1 to 3 map back to their values, and every other
        /// byte, including 0, decodes as Discharge, the same value set as
        /// ANALOGOUTPUTOUTPUTVALUE_DEFAULT.
        /// </summary>
        public static RadarOutputParameterAnalogOutputOutputValue AnalogOutputOutputValue( this byte id, SchemaObject schema )
        {
            byte devicetypeid = schema.DeviceTypeID;
            switch ( id )
            {
                case 1:
                    return RadarOutputParameterAnalogOutputOutputValue.Discharge;
                case 2:
                    return RadarOutputParameterAnalogOutputOutputValue.Velocity;
                case 3:
                    return RadarOutputParameterAnalogOutputOutputValue.Unknown;
                default:
                    return RadarOutputParameterAnalogOutputOutputValue.Discharge;
            }
        }

        /// <summary>
        /// Text that StrToByte turns into the fallback 255 decodes as Discharge.
        /// </summary>
        public static RadarOutputParameterAnalogOutputOutputValue AnalogOutputOutputValue( this string id, SchemaObject schema )
        {
            return AnalogOutputOutputValue( ( ValueHelper.StrToByte( id, (byte) 255 ) ), schema );
        }
    }
}
