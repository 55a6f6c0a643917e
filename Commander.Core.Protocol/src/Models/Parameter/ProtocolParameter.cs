    /*
     * Pulls typed values out of a text response in which each field is a short tag such as "K:"
     * followed by its value, with fields separated by spaces. ParameterID turns a
     * ProtocolParameters member into its tag. Each Parameter* method finds the first occurrence of
     * that tag, drops the response up to and including it, cuts the rest at the next space (or
     * slash), and converts what is left. Nothing is kept between calls, and reassigning response
     * inside a method never changes the caller's string. Each return type has its own not-found
     * value: Byte.MaxValue, UInt16.MaxValue, an empty string, Int32.MinValue or a caller default,
     * and DateTime.MinValue.
     */
    namespace Commander.Core.Protocol.Models.Parameter {
        using System;
        using Commander.Core.Protocol.Models.Constants;
        using Melvato.Core.Common.Helpers.Values;

        public static class ProtocolParameter {
            /// <summary>
            /// Tags are case-sensitive, so "O:" for OperatingSystem and "o:" for OverlayNumber are
            /// different fields. ConfigID with ConfigCount, and LanguageID with LanguageCount,
            /// share a tag because they read the two halves of one "a/b" value. Members not listed
            /// map to the empty string, which ParameterByte, ParameterWord, ParameterString and
            /// ParameterInt check first and answer with their not-found value.
            /// </summary>
            private static String ParameterID(ProtocolParameters parameter) {
                switch (parameter) {
                    case ProtocolParameters.OperatingSystem:
                        return "O:";
                    case ProtocolParameters.DeviceType:
                        return "T:";
                    case ProtocolParameters.SetupVersion:
                        return "S:";
                    case ProtocolParameters.ConfigID:
                    case ProtocolParameters.ConfigCount:
                        return "K:";
                    case ProtocolParameters.LanguageID:
                    case ProtocolParameters.LanguageCount:
                        return "L:";
                    case ProtocolParameters.EpromCrc:
                        return "C:";
                    case ProtocolParameters.SoftwareVersion:
                        return "V:";
                    case ProtocolParameters.HardwareVersion:
                        return "h:";
                    case ProtocolParameters.SerialNumber:
                        return "N:";
                    case ProtocolParameters.OverlayNumber:
                        return "o:";
                    case ProtocolParameters.ErrorCode:
                        return "E:";
                    case ProtocolParameters.ConnectionPort:
                        return "P:";
                    case ProtocolParameters.DeviceLabel:
                        return "t:";
                    case ProtocolParameters.DeviceClass:
                        return "s:";
                    case ProtocolParameters.BitPattern:
                        return "B:";
                    case ProtocolParameters.Recovery:
                        return "R:";
                    case ProtocolParameters.PushPull:
                        return "U:";
                    case ProtocolParameters.StationNumber:
                        return "I:";
                    case ProtocolParameters.MelvatoID:
                        return "i:";
                    case ProtocolParameters.SetupHash:
                        return "H:";
                    case ProtocolParameters.RingBufferSize:
                        return "R:";
                    case ProtocolParameters.DateTime:
                        return "D:";
                    case ProtocolParameters.DataPointer:
                        return "p:";
                    case ProtocolParameters.DataPointerNumber:
                        return "f:";
                    case ProtocolParameters.DataPointerEnd:
                        return "e:";
                    case ProtocolParameters.DataGapMessage:
                        return "g:";
                    case ProtocolParameters.DataPointerReparameterization:
                        return "r:";
                    default:
                        return "";
                }
            }

            /// <summary>
            /// Gives Byte.MaxValue for a null or empty response, an untagged parameter, a missing
            /// tag, or a parameter with no case below. Only the eight parameters in the switch are
            /// read as bytes, and ConnectionPort uses 0 instead of Byte.MaxValue.
            /// </summary>
            public static Byte ParameterByte(ProtocolParameters parameter, String response) {
                Byte value = Byte.MaxValue;
                if (!String.IsNullOrEmpty(response)) {
                    // An exception thrown while cutting or converting, such as Convert.ToByte
                    // meeting text that is not a number or is above 255, lands in the empty catch,
                    // so the method returns whatever value held at that moment.
                    try {
                        String paraID = ParameterID(parameter);
                        if (paraID == "") {
                            return value;
                        }
                        switch (parameter) {
                            case ProtocolParameters.DeviceType:
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    // Passes Byte.MaxValue to ValueHelper.HexStrToByte as its
                                    // fallback, while the Convert.ToByte cases below rely on the
                                    // catch instead.
                                    value = ValueHelper.HexStrToByte(response, Byte.MaxValue);
                                }
                                break;
                            // Cuts only at the slash, not at a space, and keeps the part before
                            // it: for "K:3/5 L:1/2" the text after the tag is "3/5 L:1/2", and the
                            // value is 3.
                            case ProtocolParameters.ConfigID:
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains("/")) {
                                        response = response.Remove(response.IndexOf("/"));
                                    }
                                    value = Convert.ToByte(response);
                                }
                                break;
                            // Cuts at the space first so that a later field's slash is not used,
                            // then keeps what follows the slash: "K:3/5 L:1/2" gives "3/5" and
                            // then 5. Without a slash, IndexOf gives -1, Remove(0, 0) removes
                            // nothing, and the whole token is parsed.
                            case ProtocolParameters.ConfigCount:
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    response = response.Remove(0, response.IndexOf("/") + 1);
                                    value = Convert.ToByte(response);
                                }
                                break;
                            case ProtocolParameters.LanguageID:
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    // This case has no Contains check for the slash. If none
                                    // follows the tag, IndexOf returns -1, Remove throws, and the
                                    // catch leaves Byte.MaxValue.
                                    response = response.Remove(response.IndexOf("/"));
                                    value = Convert.ToByte(response);
                                }
                                break;
                            case ProtocolParameters.LanguageCount:
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    response = response.Remove(0, response.IndexOf("/") + 1);
                                    value = Convert.ToByte(response);
                                }
                                break;
                            case ProtocolParameters.HardwareVersion:
                                // Reads the token through ValueHelper.StrToByte with Byte.MaxValue
                                // as fallback, whereas OverlayNumber below goes through
                                // HexStrToByte.
                                value = Byte.MaxValue;
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    value = ValueHelper.StrToByte(response, Byte.MaxValue);
                                }
                                break;
                            case ProtocolParameters.OverlayNumber:
                                value = Byte.MaxValue;
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    value = ValueHelper.HexStrToByte(response, Byte.MaxValue);
                                }
                                break;
                            case ProtocolParameters.ConnectionPort:
                                // ConnectionPort alone reports 0 when the tag is missing or
                                // conversion fails, because the catch keeps this 0: "P:3" gives 3,
                                // while "P:300" overflows and gives 0.
                                value = 0;
                                if (response.Contains(paraID)) {
                                    response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                                    if (response.Contains(" ")) {
                                        response = response.Remove(response.IndexOf(" "));
                                    }
                                    value = Convert.ToByte(response);
                                }
                                break;
                            // Parameters that have a tag but no byte reading, such as
                            // SerialNumber, end here with Byte.MaxValue.
                            default:
                                return value;
                        }
                    } catch {
                    }
                }
                return value;
            }

            /// <summary>
            /// Has no try/catch, so an exception from the helpers reaches the caller. A missing
            /// response, tag or field gives UInt16.MaxValue.
            /// </summary>
            public static UInt16 ParameterWord(ProtocolParameters parameter, String response) {
                UInt16 value = UInt16.MaxValue;
                if (!String.IsNullOrEmpty(response)) {
                    String paraID = ParameterID(parameter);
                    if (paraID == "") {
                        return value;
                    }
                    if (response.Contains(paraID)) {
                        response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                        if (response.Contains(" ")) {
                            response = response.Remove(response.IndexOf(" "));
                        }
                        // The "0x" prefix alone picks the reader: such tokens go to
                        // ValueHelper.HexStrToWord, and every other token goes to
                        // ValueHelper.VersionStringToWord.
                        if (response.StartsWith("0x")) {
                            value = ValueHelper.HexStrToWord(response);
                        } else {
                            value = ValueHelper.VersionStringToWord(response);
                        }
                    }
                }
                return value;
            }

            /// <summary>
            /// Returns the raw token after the tag, cut at the first space, without conversion. An
            /// empty result means no response, tag or field, and it also comes back for a present
            /// but empty field, as in "S: N:7", where the text after the tag starts with a space.
            /// </summary>
            public static String ParameterString(ProtocolParameters parameter, String response) {
                String value = "";
                if (!String.IsNullOrEmpty(response)) {
                    String paraID = ParameterID(parameter);
                    if (paraID == "") {
                        return value;
                    }
                    if (response.Contains(paraID)) {
                        response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                        if (response.Contains(" ")) {
                            response = response.Remove(response.IndexOf(" "));
                        }
                        value = response;
                    }
                }
                return value;
            }

            /// <summary>
            /// Uses Int32.MinValue as the not-found value, so callers can test for it.
            /// </summary>
            public static Int32 ParameterInt(ProtocolParameters parameter, String response) {
                return ParameterInt(parameter, response, Int32.MinValue);
            }

            /// <summary>
            /// Returns defaultvalue when the response, tag or field is missing, and also hands it
            /// to ValueHelper.StringToInt as the fallback for the conversion.
            /// </summary>
            public static Int32 ParameterInt(ProtocolParameters parameter, String response, Int32 defaultvalue) {
                Int32 value = defaultvalue;
                if (!String.IsNullOrEmpty(response)) {
                    String paraID = ParameterID(parameter);
                    if (paraID == "") {
                        return value;
                    }
                    if (response.Contains(paraID)) {
                        response = response.Remove(0, response.IndexOf(paraID) + paraID.Length);
                        if (response.Contains(" ")) {
                            response = response.Remove(response.IndexOf(" "));
                        }
                        value = ValueHelper.StringToInt(response, defaultvalue);
                    }
                }
                return value;
            }

            /// <summary>
            /// Reads only ProtocolParameters.DateTime. Any other parameter, a null or empty
            /// response, or a response without "D:" gives DateTime.MinValue.
            /// </summary>
            public static DateTime ParameterDateTime(ProtocolParameters parameter, String response) {
                DateTime value = DateTime.MinValue;
                if (!String.IsNullOrEmpty(response)) {
                    String tmpResponse = response;
                    if (parameter == ProtocolParameters.DateTime) {
                        String paraID = ParameterID(parameter);
                        if (tmpResponse.Contains(paraID)) {
                            tmpResponse = tmpResponse.Remove(0, tmpResponse.IndexOf(paraID) + paraID.Length);
                            if (tmpResponse.Contains(" ")) {
                                tmpResponse = tmpResponse.Remove(tmpResponse.IndexOf(" "));
                            }
                            // Keeps the "D:" token and resets tmpResponse to the full response,
                            // because "Z:" must be searched from the start and not in the already
                            // shortened text.
                            String veryShortDate = tmpResponse;
                            tmpResponse = response;
                            paraID = "Z:";
                            if (tmpResponse.Contains(paraID)) {
                                tmpResponse = tmpResponse.Remove(0, tmpResponse.IndexOf(paraID) + paraID.Length);
                                if (tmpResponse.Contains(" ")) {
                                    tmpResponse = tmpResponse.Remove(tmpResponse.IndexOf(" "));
                                }
                                // Joins both tokens with one space, so "D:abc Z:def" becomes "abc
                                // def". Without "Z:", the "D:" token is converted alone.
                                veryShortDate = veryShortDate + " " + tmpResponse;
                            }
                            // Converts the joined text with the ValueHelper date conversion, using
                            // DateTime.MinValue as fallback.
                            value = Melvato.Core.Common.Helpers.Values.ValueHelper.MelvatoDateTimeToDateTime(veryShortDate, DateTime.MinValue);
                        }
                    }
                    return value;
                }
                return value;
            }
        }
    }
