/*
 * Holds TQ protocol parameters as a map from a one-byte parameter ID to its protocol string, and
 * converts values in both directions. The Add overloads taking a key plus a string, uint or double
 * encode an application value into the text sent to the device: they trim, truncate, hex-encode,
 * convert units or scale it. Add(String, TQMeasurementModes) does the reverse: it takes a received
 * "KKvalue" text, splits it with ParseParam and decodes the value back into base units. IDs that
 * an overload's switch does not list are dropped without error, so each switch is the list of IDs
 * supported in that direction. Dummy entries share the same dictionary under 255 minus the real
 * key, which for the IDs defined in TQProtocolConstants never equals a real ID.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;

namespace Commander.Core.Protocol.Models.TQ
{
    public class TQParametersList
    {
        /// <summary>
        /// Holds one entry per ID. Every path that uses Dictionary.Add throws ArgumentException if
        /// the key is already present. Add(String, ...) avoids this because ParseParam refuses a
        /// key that is already stored.
        /// </summary>
        private readonly Dictionary<Byte, String> _parameters = new Dictionary<byte, string>();

        /// <summary>
        /// Returns the live dictionary, not a copy. Entries added or changed through it skip every
        /// encoding rule of the Add overloads.
        /// </summary>
        public Dictionary<Byte, String> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// A key that is absent raises KeyNotFoundException from the dictionary, so callers check
        /// ContainsKey first.
        /// </summary>
        public string this[byte key]
        {
            get
            {
                return Parameters[key];
            }
        }

        public Int32 Count
        {
            get
            {
                return _parameters.Count;
            }
        }

        public bool ContainsKey(byte key)
        {
            return Parameters.ContainsKey(key);
        }

        /// <summary>
        /// Stores an empty string with no per-key encoding; adding the same key twice throws.
        /// </summary>
        public void Add(byte key)
        {
            _parameters.Add(key, string.Empty);
        }

        /// <summary>
        /// Encodes a text value for sending. The sensor IDs, calculation type and most of the
        /// additional IDs (146–154) listed first are stored exactly as given. The five station and
        /// measurement text IDs are trimmed, cut to their limit and hex-encoded. Any other ID
        /// returns without storing anything.
        /// </summary>
        public void Add(byte key, string value)
        {
            switch (key)
            {
                //Normal strings
                case (TQProtocolConstants.PARAM_ID_SENSOR_LABEL):
                case (TQProtocolConstants.PARAM_ID_SENSOR_DEVICEADDRESS):
                case (TQProtocolConstants.PARAM_ID_SENSOR_FLUORESCENCETYPE):
                case (TQProtocolConstants.PARAM_ID_SENSOR_RADIOCHANNEL):
                    {
                        _parameters.Add(key, value);
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_CALCULATIONTYPE):
                    {
                        _parameters.Add(key, value);
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_ADD_BLUETOOTHADDRESS):
                case (TQProtocolConstants.PARAM_ID_ADD_CREATETIME):
                case (TQProtocolConstants.PARAM_ID_ADD_TQMEASUREMENTMODE):
                        {
                            _parameters.Add(key, value);
                            break;
                        }
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_SITE):
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_FOLDER):
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_PICTURE):
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_COMMENT):
                        {
                            _parameters.Add(key, value);
                            break;
                        }
                default:
                    {
                        String parValue = value;
                        // This inner switch applies the per-ID length limit. Its default returns
                        // early, so an unsupported ID never reaches the hex encoding or the
                        // dictionary.
                        switch (key)
                        {
                            // Example: a station ID of "  RIVER-GAUGE-STATION-07 " trims to 22
                            // characters and is cut to the first 16, "RIVER-GAUGE-STAT".
                            case (TQProtocolConstants.PARAM_ID_STATION_STATIONID): { parValue = parValue.Trim(); if (parValue.Length > TQProtocolConstants.PARAM_MAXLENGTH_STATIONID) { parValue = parValue.Substring(0, TQProtocolConstants.PARAM_MAXLENGTH_STATIONID); } break; }
                            // Location, water, operators and input site use the same trim-then-cut
                            // rule, each with a limit of 40 characters.
                            case (TQProtocolConstants.PARAM_ID_STATION_LOCATION): { parValue = parValue.Trim(); if (parValue.Length > TQProtocolConstants.PARAM_MAXLENGTH_LOCATION) { parValue = parValue.Substring(0, TQProtocolConstants.PARAM_MAXLENGTH_LOCATION); } break; }
                            case (TQProtocolConstants.PARAM_ID_STATION_WATER): { parValue = parValue.Trim(); if (parValue.Length > TQProtocolConstants.PARAM_MAXLENGTH_WATER) { parValue = parValue.Substring(0, TQProtocolConstants.PARAM_MAXLENGTH_WATER); } break; }
                            case (TQProtocolConstants.PARAM_ID_MEASUREMENT_OPERATORS): { parValue = parValue.Trim(); if (parValue.Length > TQProtocolConstants.PARAM_MAXLENGTH_OPERATORS) { parValue = parValue.Substring(0, TQProtocolConstants.PARAM_MAXLENGTH_OPERATORS); } break; }
                            case (TQProtocolConstants.PARAM_ID_MEASUREMENT_INPUTSITE): { parValue = parValue.Trim(); if (parValue.Length > TQProtocolConstants.PARAM_MAXLENGTH_INPUTSITE) { parValue = parValue.Substring(0, TQProtocolConstants.PARAM_MAXLENGTH_INPUTSITE); } break; }
                            default:
                                {
                                    return;
                                }
                        }
                        // Trimming and truncation work on the plain text before encoding, so each
                        // limit counts characters of the text, not characters of the hex result.
                        String parValueInHex = EncodingHelper.UTF8ToHexString(parValue);
                        _parameters.Add(key, parValueInHex);
                        break;
                    }
            }
        }

        /// <summary>
        /// Encodes only the calibration ID and the sensor device ID, through
        /// ValueHelper.UIntToHexStr(value, false); any other ID is ignored and nothing is stored.
        /// </summary>
        public void Add(byte key, uint value)
        {
            switch (key)
            {
                case (TQProtocolConstants.PARAM_ID_CALIBRATION_CALIBRATIONID):
                case (TQProtocolConstants.PARAM_ID_SENSOR_DEVICEID):
                    {
                        String parValueStr = ValueHelper.UIntToHexStr(value, false);
                        _parameters.Add(key, parValueStr);
                        break;
                    }
            }
        }

        /// <summary>
        /// Encodes numeric parameters for sending; IDs not listed reach the default branch and
        /// store nothing.
        /// </summary>
        public void Add(byte key, double value)
        {
            switch (key)
            {
                // Latitude and longitude are stored as ValueHelper.FloatToString text, with no
                // unit conversion or scaling.
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_LATITUDE):
                case (TQProtocolConstants.PARAM_ID_ADD_STATION_LONGITUDE):
                        {
                            String parValueStr = ValueHelper.FloatToString(value);
                            _parameters.Add(key, parValueStr);
                            break;
                        }
                // Dissolution distance is sent as "value|unit". The value is converted out of the
                // base unit into cm or ft according to the configured unit system, multiplied by
                // PARAM_MULT_DISSOLUTIONDISTANCE (1) and rounded to an integer. The unit is the
                // byte code of UT_SI_CM or UT_IMP_FT.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_DISSOLUTIONDISTANCE):
                    {
                        Double parValue = value;
                        String parValueStr = "";
                        String parUnitStr = "";

                        // The unit system is read from the configuration singleton at call time,
                        // so the same double can encode differently under different settings. If
                        // the system is neither SI nor IMPERIAL, the value stays in base units and
                        // the unit part stays empty.
                        switch (UnitTypesHelper.UnitSystem(ConfigObject.Instance.UnitTypeTQDistanceDissolution))
                        {
                            case (Melvato.Core.Common.Helpers.Unit.Constants.UnitSystems.SI):
                                {
                                    // A NaN value skips the conversion and reaches the NaN check
                                    // below unchanged.
                                    if (!Double.IsNaN(parValue)) { parValue = UnitTQDistanceDissolutionList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_cm); parValue = parValue * TQProtocolConstants.PARAM_MULT_DISSOLUTIONDISTANCE; }
                                    parUnitStr = ValueHelper.ByteToString((byte)Constants.UnitTypes.UT_SI_CM, "");
                                    break;
                                }
                            case (Melvato.Core.Common.Helpers.Unit.Constants.UnitSystems.IMPERIAL):
                                {
                                    if (!Double.IsNaN(parValue)) { parValue = UnitTQDistanceDissolutionList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_ft); parValue = parValue * TQProtocolConstants.PARAM_MULT_DISSOLUTIONDISTANCE; }
                                    parUnitStr = ValueHelper.ByteToString((byte)Constants.UnitTypes.UT_IMP_FT, "");
                                    break;
                                }
                        }

                        // A NaN value leaves the number part empty, and a rounded number longer
                        // than 10 characters is blanked. In both cases the entry is still written,
                        // as "|" followed by the unit code.
                        if (!Double.IsNaN(parValue))
                        {
                            // Math.Round without a mode rounds halves to even, so 12.5 becomes 12
                            // and 13.5 becomes 14.
                            parValueStr = ValueHelper.IntToString((Int32)Math.Round(parValue, 0), "");
                            if (parValueStr.Length > TQProtocolConstants.PARAM_MAXLENGTH_DISSOLUTIONDISTANCE) { parValueStr = ""; }
                        }
                        _parameters.Add(key, parValueStr + "|" + parUnitStr);
                        break;
                    }
                // Water level uses the same "value|unit" shape, but it converts with the level
                // unit list and multiplies by PARAM_MULT_WATERLEVEL (1000) before rounding. For
                // example, 12.3456 cm becomes 12345.6, rounds to 12346 and is stored as "12346|"
                // plus the cm code.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_WATERLEVEL):
                    {
                        Double parValue = value;
                        String parValueStr = "";
                        String parUnitStr = "";

                        // The unit system here is read from the UnitTypeTQDistanceDissolution
                        // setting, the same setting the dissolution distance case reads.
                        switch (UnitTypesHelper.UnitSystem(ConfigObject.Instance.UnitTypeTQDistanceDissolution))
                        {
                            case (Melvato.Core.Common.Helpers.Unit.Constants.UnitSystems.SI):
                                {
                                    if (!Double.IsNaN(parValue)) { parValue = UnitTQDistanceLevelList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_cm); parValue = parValue * TQProtocolConstants.PARAM_MULT_WATERLEVEL; }
                                    parUnitStr = ValueHelper.ByteToString((byte)Constants.UnitTypes.UT_SI_CM, "");
                                    break;
                                }
                            case (Melvato.Core.Common.Helpers.Unit.Constants.UnitSystems.IMPERIAL):
                                {
                                    if (!Double.IsNaN(parValue)) { parValue = UnitTQDistanceLevelList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_ft); parValue = parValue * TQProtocolConstants.PARAM_MULT_WATERLEVEL; }
                                    parUnitStr = ValueHelper.ByteToString((byte)Constants.UnitTypes.UT_IMP_FT, "");
                                    break;
                                }
                        }

                        if (!Double.IsNaN(parValue))
                        {
                            parValueStr = ValueHelper.IntToString((Int32)Math.Round(parValue, 0), "");
                            // A rounded number longer than 10 characters is blanked here as well,
                            // while the unit part is kept.
                            if (parValueStr.Length > TQProtocolConstants.PARAM_MAXLENGTH_DISSOLUTIONDISTANCE) { parValueStr = ""; }
                        }
                        _parameters.Add(key, parValueStr + "|" + parUnitStr);
                        break;
                    }
                // Both volumes are encoded by TQProtocolHelpers.EncodeCalibrationVolume and stored
                // exactly as it returns them.
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_INITIALVOLUME):
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONVOLUME):
                    {
                        String parValueStr = TQProtocolHelpers.EncodeCalibrationVolume(value);
                        _parameters.Add(key, parValueStr);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Encodes parameters whose conversion depends on the sensor's measurement mode. For a mode
        /// other than Conductivity or Fluorescence, or for a NaN value, the string stays empty, but
        /// the tracer amount and coefficient entries are still written.
        /// </summary>
        public void Add(byte key, double value, TQMeasurementModes tqmeasurementmode)
        {
            Double parValue = value;
            String parValueStr = String.Empty;

            switch (key)
            {
                // The tracer amount is converted from the base unit into grams with the mass list
                // for the current mode, then rounded, halves to even, to a whole number.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_TRACERAMOUNT):
                    {
                        if (!Double.IsNaN(parValue))
                        {
                            switch (tqmeasurementmode)
                            {
                                case (TQMeasurementModes.Conductivity):
                                    {
                                        parValue = UnitTQMassConductivityList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Mass_g);
                                        parValueStr = Convert.ToString((Int32)Math.Round(parValue, 0));
                                        break;
                                    }
                                case (TQMeasurementModes.Fluorescence):
                                    {
                                        parValue = UnitTQMassFluorescenceList.Instance.ValueFromBaseAsFloat(parValue, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.UnitTypeTQMassFluorescence_g);
                                        parValueStr = Convert.ToString((Int32)Math.Round(parValue, 0));
                                        break;
                                    }
                            }

                            // A result longer than PARAM_MAXLENGTH_TRACERAMOUNT (10 characters) is
                            // replaced by an empty string, not truncated.
                            if (parValueStr.Length > TQProtocolConstants.PARAM_MAXLENGTH_TRACERAMOUNT) { parValueStr = ""; }
                        }
                        _parameters.Add(key, parValueStr);
                        break;
                    }
                // Only the fractional part of the coefficient is sent. The value is converted out
                // of the concentration list's base and into the conductivity or voltage base, and
                // its integer part is dropped. The fraction is then printed with 6 decimals and
                // its first two characters are removed.
                case (TQProtocolConstants.PARAM_ID_CALIBRATION_COEFFICIENT):
                    {
                        if (!Double.IsNaN(parValue))
                        {
                            switch (tqmeasurementmode)
                            {
                                case (TQMeasurementModes.Conductivity):
                                    {
                                        parValue = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(parValue);
                                        parValue = UnitConductivityList.Instance.ValueToBaseAsFloat(parValue);
                                        // Example: 2.1415926 becomes 0.1415926, which prints as
                                        // "0.141593" and leaves "141593" after the first two
                                        // characters are removed.
                                        parValue = parValue - Math.Truncate(parValue);
                                        parValueStr = ValueHelper.FloatToString(parValue, TQProtocolConstants.PARAM_DECIMALS_COEFFICIENT, false);
                                        parValueStr = parValueStr.Remove(0, 2);
                                        break;
                                    }
                                case (TQMeasurementModes.Fluorescence):
                                    {
                                        parValue = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(parValue);
                                        parValue = UnitVoltageList.Instance.ValueToBaseAsFloat(parValue);
                                        parValue = parValue - Math.Truncate(parValue);
                                        parValueStr = ValueHelper.FloatToString(parValue, TQProtocolConstants.PARAM_DECIMALS_COEFFICIENT, false);
                                        parValueStr = parValueStr.Remove(0, 2);
                                        break;
                                    }
                            }

                            // Any result other than exactly 6 characters is blanked instead of
                            // sent. For example, a negative fraction printed as "-0.141593" leaves
                            // 7 characters and is blanked.
                            if (parValueStr.Length != TQProtocolConstants.PARAM_LENGTH_COEFFICIENT) { parValueStr = ""; }
                        }
                        _parameters.Add(key, parValueStr);
                        break;
                    }
                // Encoding of the addition concentration is left to
                // TQProtocolHelpers.EncodeCalibrationConcetration, with the mode passed through.
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONCONCENTRATION):
                    {
                        parValueStr = TQProtocolHelpers.EncodeCalibrationConcetration(value, tqmeasurementmode);
                        _parameters.Add(key, parValueStr);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Decodes one received "KKvalue" parameter into its stored form. Nothing happens when
        /// ParseParam refuses the text (shorter than 2 characters or key already present), and IDs
        /// without a case are dropped.
        /// </summary>
        public void Add(String param, TQMeasurementModes tqmeasurementmode)
        {
            Byte parKey;
            String parValue;
            if (ParseParam(param, out parKey, out parValue) == false) { return; }
            switch (parKey)
            {
                // Only the label is right-trimmed; its leading spaces are kept.
                case (TQProtocolConstants.PARAM_ID_SENSOR_LABEL):
                    {
                        _parameters[parKey] = parValue.TrimEnd();
                        break;
                    }
                // The raw sensor fields, device ID, calibration ID and calculation type are stored
                // exactly as received.
                case (TQProtocolConstants.PARAM_ID_SENSOR_DEVICEADDRESS):
                case (TQProtocolConstants.PARAM_ID_SENSOR_FLUORESCENCETYPE):
                case (TQProtocolConstants.PARAM_ID_SENSOR_RADIOCHANNEL):
                        {
                            _parameters[parKey] = parValue;
                            break;
                        }
                case (TQProtocolConstants.PARAM_ID_SENSOR_DEVICEID):
                        {
                            _parameters[parKey] = parValue;
                            break;
                        }
                // These are the same IDs that Add(byte, string) hex-encodes when sending; here
                // they are passed through TQProtocolHelpers.DecodeParameter.
                case (TQProtocolConstants.PARAM_ID_STATION_STATIONID):
                case (TQProtocolConstants.PARAM_ID_STATION_LOCATION):
                case (TQProtocolConstants.PARAM_ID_STATION_WATER):
                    {
                        String parValueStr = TQProtocolHelpers.DecodeParameter(parValue); 
                        _parameters[parKey] = parValueStr;
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_OPERATORS):
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_INPUTSITE):
                    {
                        String parValueStr = TQProtocolHelpers.DecodeParameter(parValue);
                        _parameters[parKey] = parValueStr;
                        break;
                    }
                // StringToInt falls back to Int32.MinValue, which serves as the failure marker.
                // Text that does not parse, or a mode other than the two known ones, leaves NaN,
                // and then no entry is added at all.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_TRACERAMOUNT):
                    {
                        Int32 parValueInt = ValueHelper.StringToInt(parValue, Int32.MinValue);
                        Double parValueDouble = Double.NaN;
                        if (parValueInt > Int32.MinValue)
                        {
                            switch (tqmeasurementmode)
                            {
                                case (TQMeasurementModes.Conductivity):
                                    {
                                        // The whole number of grams is converted back into the
                                        // base unit, reversing the encode path.
                                        parValueDouble = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Mass_g);
                                        break;
                                    }
                                case (TQMeasurementModes.Fluorescence):
                                    {
                                        parValueDouble = UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.UnitTypeTQMassFluorescence_g);
                                        break;
                                    }
                            }
                        }
                        if (!Double.IsNaN(parValueDouble))
                        {
                            String parValueStr = ValueHelper.FloatToString(parValueDouble);
                            _parameters.Add(parKey, parValueStr);
                        }
                        break;
                    }
                // Expects "value|unit"; text with fewer than two parts returns without storing
                // anything. A number of 0 is taken as 0 whatever the unit; any other number is
                // converted according to the unit code.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_DISSOLUTIONDISTANCE):
                    {
                        String[] parSplit = parValue.Split(new String[] { "|" }, StringSplitOptions.None);
                        if (parSplit.Length < 2) { return; }
                        Int32 parValueInt = ValueHelper.StringToInt(parSplit[0], Int32.MinValue);
                        Double parValueDouble = Double.NaN;
                        if (parValueInt == 0)
                        {
                            parValueDouble = 0;
                        }
                        else if (parValueInt > Int32.MinValue)
                        {
                            // An unknown unit code or a number that does not parse leaves NaN.
                            // Unlike the tracer amount case, that NaN is still stored, as
                            // FloatToString(NaN).
                            switch (ValueHelper.StrToByte(parSplit[1]))
                            {
                                case ((Byte)Constants.UnitTypes.UT_SI_CM):
                                    {
                                        parValueDouble = UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_cm);
                                        // Dividing by the multiplier undoes the scaling applied
                                        // when encoding; for dissolution distance the multiplier
                                        // is 1.
                                        parValueDouble = parValueDouble / TQProtocolConstants.PARAM_MULT_DISSOLUTIONDISTANCE;
                                        break;
                                    }
                                case ((Byte)Constants.UnitTypes.UT_IMP_FT):
                                    {
                                        parValueDouble = UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_ft);
                                        parValueDouble = parValueDouble / TQProtocolConstants.PARAM_MULT_DISSOLUTIONDISTANCE;
                                        break;
                                    }
                            }
                        }
                        String parValueStr = ValueHelper.FloatToString(parValueDouble);
                        _parameters.Add(parKey, parValueStr);
                        break;
                    }
                // Water level reverses its encoding. For example, "12346|" plus the cm code
                // converts 12346 cm to base and divides by 1000, which gives the base value of
                // 12.346 cm when the unit conversion is linear.
                case (TQProtocolConstants.PARAM_ID_MEASUREMENT_WATERLEVEL):
                    {
                        String[] parSplit = parValue.Split(new String[] { "|" }, StringSplitOptions.None);
                        if (parSplit.Length < 2) { return; }
                        Int32 parValueInt = ValueHelper.StringToInt(parSplit[0], Int32.MinValue);
                        Double parValueDouble = Double.NaN;
                        if (parValueInt == 0)
                        {
                            parValueDouble = 0;
                        }
                        else if (parValueInt > Int32.MinValue)
                        {
                            switch (ValueHelper.StrToByte(parSplit[1]))
                            {
                                case ((Byte)Constants.UnitTypes.UT_SI_CM):
                                    {
                                        parValueDouble = UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_cm);
                                        parValueDouble = parValueDouble / TQProtocolConstants.PARAM_MULT_WATERLEVEL;
                                        break;
                                    }
                                case ((Byte)Constants.UnitTypes.UT_IMP_FT):
                                    {
                                        parValueDouble = UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(parValueInt, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Distance_ft);
                                        parValueDouble = parValueDouble / TQProtocolConstants.PARAM_MULT_WATERLEVEL;
                                        break;
                                    }
                            }
                        }
                        String parValueStr = ValueHelper.FloatToString(parValueDouble);
                        _parameters.Add(parKey, parValueStr);
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_CALIBRATION_CALIBRATIONID):
                        {
                            _parameters[parKey] = parValue;
                            break;
                        }
                // The received digits are only the fractional part, so "141593" becomes "0.141593"
                // before parsing. The value is then converted through the concentration and
                // conductivity or voltage lists in the reverse order of the encode path. Text that
                // does not parse, or an unknown mode, leaves the entry absent.
                case (TQProtocolConstants.PARAM_ID_CALIBRATION_COEFFICIENT):
                    {
                        String parValueInt = "0." + parValue;
                        Double parValueDouble = ValueHelper.DecimalStringToFloat(parValueInt);
                        if (!Double.IsNaN(parValueDouble))
                        {
                            switch (tqmeasurementmode)
                            {
                                case (TQMeasurementModes.Conductivity):
                                    {
                                        parValueDouble = UnitTQConcentrationConductivityList.Instance.ValueToBaseAsFloat(parValueDouble);
                                        parValueDouble = UnitConductivityList.Instance.ValueFromBaseAsFloat(parValueDouble);
                                        parValueInt = ValueHelper.FloatToString(parValueDouble);
                                        _parameters[parKey] = parValueInt;
                                        break;
                                    }
                                case (TQMeasurementModes.Fluorescence):
                                    {
                                        parValueDouble = UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(parValueDouble);
                                        parValueDouble = UnitVoltageList.Instance.ValueFromBaseAsFloat(parValueDouble);
                                        parValueInt = ValueHelper.FloatToString(parValueDouble);
                                        _parameters[parKey] = parValueInt;
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                // Volumes and the addition concentration are decoded by TQProtocolHelpers and
                // stored as FloatToString text; a NaN result stores nothing.
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_INITIALVOLUME):
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONVOLUME):
                    {
                        Double parValueDouble = TQProtocolHelpers.DecodeCalibrationVolume(parValue);
                        if (Double.IsNaN(parValueDouble)) { break; }
                        String parValueStr = ValueHelper.FloatToString(parValueDouble);
                        _parameters.Add(parKey, parValueStr);
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONCONCENTRATION):
                    {
                        Double parValueDouble = TQProtocolHelpers.DecodeCalibrationConcentration(parValue, tqmeasurementmode);
                        if (Double.IsNaN(parValueDouble)) { break; }
                        String parValueStr = ValueHelper.FloatToString(parValueDouble);
                        _parameters.Add(parKey, parValueStr);
                        break;
                    }
                case (TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_CALCULATIONTYPE):
                    {
                        _parameters[parKey] = parValue;
                        break;
                    }
            }
        }

        /// <summary>
        /// Splits received text into a two-character key prefix, read by ValueHelper.StrToByte, and
        /// the rest as the value; "02ABC" gives key 2 and value "ABC". Both out values are set
        /// before each return. On text shorter than 2 characters the caller gets key 255 and an
        /// empty value; on a duplicate key it gets the parsed key and value together with false.
        /// </summary>
        public bool ParseParam(String param, out Byte key, out String value)
        {
            key = Byte.MaxValue;
            value = "";
            if (param.Length < 2) { return false; }
            key = ValueHelper.StrToByte(param.Substring(0, 2));
            value = param.Remove(0, 2);
            if (_parameters.ContainsKey(key) == true) { return false; } //Gleiche Parameter doppelt darf nicht hinzugefügt werden
            return true;
        }

        /// <summary>
        /// Removing a key that is absent does nothing.
        /// </summary>
        public void Remove(byte key)
        {
            if (_parameters.ContainsKey(key))
            {
                _parameters.Remove(key);
            }
        }

        /// <summary>
        /// Stores the value under the mirrored key, so it shares the dictionary without taking the
        /// real key's slot; for example, key 12 is stored as 243. Adding the same dummy key twice
        /// throws.
        /// </summary>
        public void AddDummy(byte key, string value)
        {
            _parameters.Add(KeyToDummyKey(key), value);
        }

        /// <summary>
        /// Checks only the mirrored key, so ContainsKey(key) and ContainsDummyKey(key) answer
        /// independently of each other.
        /// </summary>
        public bool ContainsDummyKey(byte key)
        {
            return Parameters.ContainsKey(KeyToDummyKey(key));
        }

        /// <summary>
        /// The mapping is its own inverse, so applying it twice returns the original key; key 0
        /// would map to 255.
        /// </summary>
        private byte KeyToDummyKey(byte key)
        {
            //The largest key is 254, the lowest Dummykey has the value 1
            return (byte)(Byte.MaxValue - key);
        }
    }
}
