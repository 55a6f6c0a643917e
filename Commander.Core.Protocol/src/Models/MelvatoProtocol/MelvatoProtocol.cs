/*
 * Builds outgoing request frames and validates and unpacks the frames a device sends back. A
 * request is wrapped as '#', a message letter, a two-digit complexe key, a two-digit device
 * number, the body, '|', a CRC16 and ';'. A received buffer is first trimmed to one frame and
 * checked for CRC, address and result letter. Its body is then matched against the original
 * request to strip the echoed prefix. All results and failures are reported through the shared
 * ProtocolObject: Error, DelayMode, Data and possibly rewritten address fields, so callers must
 * inspect it after each null return. Payload bytes that arrive ahead of a frame are checked
 * against the frame's "c:" CRC and copied into Data, either once or accumulated over a streaming
 * sequence.
 */
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;
using System;
using System.Text;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.CustomEncoding;

namespace Commander.Core.Protocol.Models.MelvatoProtocol
{
    /// <summary>
    /// Stateless helpers; every piece of per-connection state lives in the ProtocolObject passed
    /// in.
    /// </summary>
    public static class MelvatoProtocol
    {
        /// <summary>
        /// Adds the protocol frame to the request.
        /// </summary>
        /// <param name="protocol">The protocol object.</param>
        /// <param name="request">The request.</param>
        /// <param name="message">The message type.</param>
        /// <returns>Request with protocol frame as string.</returns>
        public static string AddFrame(ProtocolObject protocol, string request, ProtocolMessages message)
        {
            // Null or empty requests yield null without touching protocol.Error, so callers cannot
            // tell them apart from a rejected frame by Error alone.
            string result = null;
            if (!String.IsNullOrEmpty(request))
            {
                // Header starts with '#' followed by one letter per message type; message types
                // without a case here get no letter.
                result = "#";
                switch (message)
                {
                    case ProtocolMessages.Identify: result += "I"; break;
                    // Read, write and temporary write must target one concrete device, so a
                    // complexe key or device number at or above the wildcard aborts with a
                    // specific error and null.
                    case ProtocolMessages.Read:
                        if (protocol.ComplexeKey >= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestComplexeKeyInvalid;
                            return null;
                        }
                        if (protocol.DeviceNumber >= ProtocolConstants.DEVICENUMBER_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestDeviceNumberInvalid;
                            return null;
                        };
                        result += "R";
                        break;

                    case ProtocolMessages.Write:
                        if (protocol.ComplexeKey >= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestComplexeKeyInvalid;
                            return null;
                        }
                        if (protocol.DeviceNumber >= ProtocolConstants.DEVICENUMBER_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestDeviceNumberInvalid;
                            return null;
                        };
                        result += "W";
                        break;

                    case ProtocolMessages.TemporaryWrite:
                        if (protocol.ComplexeKey >= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestComplexeKeyInvalid;
                            return null;
                        }
                        if (protocol.DeviceNumber >= ProtocolConstants.DEVICENUMBER_WILDCARD)
                        {
                            protocol.Error = ProtocolErrors.RequestDeviceNumberInvalid;
                            return null;
                        };
                        result += "T";
                        break;

                    case ProtocolMessages.Silent: result += "S"; break;
                }
                // Identify and Silent may be broadcast: any key above the wildcard is written as
                // the wildcard itself, so the field always holds a value no larger than the
                // wildcard.
                if (protocol.ComplexeKey <= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                {
                    result += protocol.ComplexeKey.ToString("D2");
                }
                else
                {
                    result += ProtocolConstants.COMPLEXEKEY_WILDCARD.ToString("D2");
                }
                // Same clamping for the device number, giving a six-character header such as "#I"
                // + key + device.
                if (protocol.DeviceNumber <= ProtocolConstants.DEVICENUMBER_WILDCARD)
                {
                    result += protocol.DeviceNumber.ToString("D2");
                }
                else
                {
                    result += ProtocolConstants.DEVICENUMBER_WILDCARD.ToString("D2");
                }
                result += request;
                // Guarantees exactly one '|' before the checksum; a request already ending in '|'
                // is not given a second one, keeping RemoveFrame's fixed six-character trailer
                // aligned.
                if (!result.EndsWith("|"))
                {
                    result += "|";
                }
                // The CRC covers everything built so far, header and trailing '|' included.
                result += MelvatoProtocolCRC16.Calculate(result);
                result += ";";
                // The length limit is checked on the complete frame, so a body that fits but
                // overflows once the header and CRC are added is still rejected with
                // RequestTooLong.
                if (result.Length > ProtocolConstants.MAXIMUM_REQUEST_LENGTH)
                {
                    protocol.Error = ProtocolErrors.RequestTooLong;
                    return null;
                }
            }
            return result;
        }
		
        /// <summary>
        /// Removes the protocol frame from the response.
        /// </summary>
        /// <param name="response">Raw response from a device.</param>
        /// <returns>Response without protocol frame as string.</returns>
        public static string RemoveFrame(string response)
        {
            // Strips the fixed six-character header ('#', letter, two key digits, two device
            // digits) and the six-character trailer ('|', four CRC characters, ';'). The same call
            // is used on both requests and responses, so both must follow that layout.
            string result = null;
            if (!String.IsNullOrEmpty(response))
            {
                result = response;
                result = result.Remove(0, 6);
                result = result.Remove(result.Length - 6);
            }
            return result;
        }
        
		/// <summary>
        /// Checks the response frame.
        /// </summary>
        /// <param name="protocol">The protocol object.</param>
        /// <param name="data">Byte array, response from a device.</param>
        /// <param name="message">The message type.</param>
        /// <returns>Response as string.</returns>
        public static string CheckResponseFrame(ProtocolObject protocol, byte[] data, ProtocolMessages message)
        {
            // Null data returns null without setting an error.
            if (data != null)
            {
                // min. response length: #Anncc|ooo;
                if (data.Length < 11)
                {
					// A buffer shorter than the 11-character minimum is treated as "not yet
					// complete" while a delayed or streaming exchange is active. It returns null
					// with no error so the caller can keep reading; otherwise it is a protocol
					// error.
					if (protocol.DelayMode == ProtocolDelayModes.Wait || protocol.DelayMode == ProtocolDelayModes.Stream || protocol.DelayMode == ProtocolDelayModes.Part)
					{
						// delayed mode
						return null;
					}
                    protocol.Error = ProtocolErrors.ResponseProtocolWrong;
                    return null;
                }
                // Clears a ResponseProtocolWrong left over from an earlier short read, now that
                // enough bytes have arrived; other errors are kept.
                if (protocol.Error == ProtocolErrors.ResponseProtocolWrong)
                {
                    protocol.Error = ProtocolErrors.None;
                }
                // Discards any bytes before the first '#', so the frame always starts at index 0
                // for the fixed-offset parsing below.
                if (ArrayOperation.Contains(data, "#"))
                {
                    if (ArrayOperation.IndexOf(ref data, "#") != 0)
                    {
                        data = ArrayOperation.Remove(ref data, 0, ArrayOperation.IndexOf(ref data, "#"));
                    }
                }
                else
                {
                    protocol.Error = ProtocolErrors.ResponseProtocolWrong;
                    return null;
                }
                // Cuts everything after the first ';', keeping exactly one frame even when several
                // are buffered. A missing ';' is tolerated in delayed modes just like a short
                // buffer.
                if (ArrayOperation.Contains(data, ";"))
                {
                    if (ArrayOperation.IndexOf(ref data, ";") + ";".Length < data.Length)
                    {
                        data = ArrayOperation.Remove(ref data, ArrayOperation.IndexOf(ref data, ";") + ";".Length);
                    }
                }
                else
                {
					if (protocol.DelayMode == ProtocolDelayModes.Wait || protocol.DelayMode == ProtocolDelayModes.Stream || protocol.DelayMode == ProtocolDelayModes.Part)
					{
						// delayed mode
						return null;
					}
                    protocol.Error = ProtocolErrors.ResponseProtocolWrong;
                    return null;
                }
                // The last five characters are four hex CRC digits and ';'. The CRC is recomputed
                // over all bytes before them, including the '|', and must equal the parsed value.
                string result = CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);

                // check CRC16
                if (ValueHelper.HexStrToWord(result.Substring(result.Length - 5, 4)) != MelvatoProtocolCRC16.Calculate(ArrayOperation.Subarray(ref data, 0, data.Length - 5)))
                {
                    protocol.Error = ProtocolErrors.ResponseCRC16Invalid;
                    return null;
                }

                // The first body character at index 6; frames whose body starts with "G" skip both
                // address checks below.
                string messageid = result.Substring(6, 1);
                if (messageid != "G")
                {
                    // Characters 2–3 are the key; unparsable text becomes 255. A key at or above
                    // the wildcard is never a valid response address.
                    byte responsecomplexekey = ValueHelper.StrToByte(result.Substring(2, 2), 255);
                    if (responsecomplexekey >= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                    {
                        protocol.Error = ProtocolErrors.ResponseComplexeKeyWrong;
                        return null;
                    }
                    // When a concrete key was requested, a different reply key is an error unless
                    // SwitchProtocolAddress is set, in which case the reply's key is adopted for
                    // later frames.
                    if (protocol.ComplexeKey < ProtocolConstants.COMPLEXEKEY_WILDCARD)
                    {
                        if (responsecomplexekey != protocol.ComplexeKey)
                        {
                            if (protocol.SwitchProtocolAddress)
                            {
                                protocol.ComplexeKey = responsecomplexekey;
                            }
                            else
                            {
                                protocol.Error = ProtocolErrors.ResponseComplexeKeyWrong;
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // A wildcard request learns the real key from the reply, so the next call
                        // addresses that device directly.
                        protocol.ComplexeKey = responsecomplexekey;
                    }
                }
                // Characters 4–5 are the device number, handled with the same rules as the key.
                if (messageid != "G")
                {
                    byte responsedevicenumber = ValueHelper.StrToByte(result.Substring(4, 2), 255);
                    if (responsedevicenumber >= ProtocolConstants.DEVICENUMBER_WILDCARD)
                    {
                        protocol.Error = ProtocolErrors.ResponseDeviceNumberWrong;
                        return null;
                    }
                    if (protocol.DeviceNumber < ProtocolConstants.DEVICENUMBER_WILDCARD)
                    {
                        if (responsedevicenumber != protocol.DeviceNumber)
                        {
                            if (protocol.SwitchProtocolAddress)
                            {
                                protocol.DeviceNumber = responsedevicenumber;
                            }
                            else
                            {
                                protocol.Error = ProtocolErrors.ResponseDeviceNumberWrong;
                                return null;
                            }
                        }
                    }
                    else
                    {
                        protocol.DeviceNumber = responsedevicenumber;
                    }
                }
                // Character 1 is the result letter. Request types accept "A", "p", "n" or "e";
                // Message expects "M". Other message types are not checked here.
                string messageresultid = result.Substring(1, 1);
                switch (message)
                {
                    case ProtocolMessages.Identify:
                    case ProtocolMessages.Read:
                    case ProtocolMessages.Write:
                    case ProtocolMessages.TemporaryWrite:
                        if (!(messageresultid == "A" || // response
                            messageresultid == "p" || // delayed response
                            messageresultid == "n" || // streaming response = no ack
                            messageresultid == "e")) // streaming schedule
                        {
                            protocol.Error = ProtocolErrors.ResponseMessageIDWrong;
                            return null;
                        }
                        break;
                    case ProtocolMessages.Message:
                        if (messageresultid != "M")
                        {
                            protocol.Error = ProtocolErrors.ResponseMessageIDWrong;
                            return null;
                        }
                        break;
                }
                return result;
            }
            return null;
        }
		
        /// <summary>
        /// Checks the response content.
        /// </summary>
        /// <param name="protocol">The protocol object.</param>
        /// <param name="response">Response as string.</param>
        /// <param name="request">Request as string.</param>
        /// <returns>The response as string.</returns>
        public static string CheckResponseContent(ProtocolObject protocol, string response, string request)
        {
            if (response != null)
            {
				// Without the original request there is nothing to match against, so the framed
				// response is returned unchanged.
				if (String.IsNullOrEmpty(request))
				{
					return response;
				}
                // The result letter is read before RemoveFrame drops it, because it later decides
                // the delay mode and the "<P" prefix.
                string messageresultid = response.Substring(1, 1);
                response = MelvatoProtocol.RemoveFrame(response);
                request = MelvatoProtocol.RemoveFrame(request);
                // Chooses the response prefix to strip by testing the unframed request's start.
                // More specific prefixes are tested before shorter ones that would also match:
                // "_ts" and "_to" come before "_t", and "<E", "<P", "<Q", "<B", "<S", "<A" before
                // plain "<".
                string responseprefix;
                // Ok* responses
                if (request.StartsWith("*"))
                {
                    responseprefix = "ok*";
                }
                else if (request.StartsWith("<E"))
                {
                    responseprefix = "<E";
                }
                else if (request.StartsWith("<P"))
                {
                    // For "<P", a delayed reply ("p") echoes "<P", while an immediate reply ("A")
                    // only starts with a space.
                    if (messageresultid == "p")
                    {
                        responseprefix = "<P";
                    }
                    else if (messageresultid == "A")
                    {
                        responseprefix = " ";
                    }
                    else
                    {
                        protocol.Error = ProtocolErrors.ResponseContentWrong;
                        return null;
                    }
                }                    
                else if (request.StartsWith("<Q"))
                {
                    responseprefix = "<Q";
                }
                else if (request.StartsWith("<B"))
                {
                    // The reply may carry a mode letter right after the echoed "<B". If it is s, d
                    // or b it becomes part of the prefix, so "<Bs..." is stripped as "<Bs". Any
                    // other following character leaves the prefix at "<B". The "<S" and "<A"
                    // branches repeat this.
                    var requestprefix = "<B";
                    if (response.Contains(requestprefix))
                    {
                        var mode = response.Substring(response.IndexOf(requestprefix) + requestprefix.Length, 1);
                        if (mode == "s" || mode == "d" || mode == "b")
                        {
                            responseprefix = requestprefix + mode;
                        }
                        else
                        {
                            responseprefix = requestprefix;
                        }
                    }
                    else
                    {
                        responseprefix = requestprefix;
                    }
                }
                else if (request.StartsWith("<S"))
                {
                    var requestprefix = "<S";
                    if (response.Contains(requestprefix))
                    {
                        var mode = response.Substring(response.IndexOf(requestprefix) + requestprefix.Length, 1);
                        if (mode == "s" || mode == "d" || mode == "b")
                        {
                            responseprefix = requestprefix + mode;
                        }
                        else
                        {
                            responseprefix = requestprefix;
                        }
                    }
                    else
                    {
                        responseprefix = requestprefix;
                    }
                }
                else if (request.StartsWith("<A"))
                {
                    var requestprefix = "<A";
                    if (response.Contains(requestprefix))
                    {
                        var mode = response.Substring(response.IndexOf(requestprefix) + requestprefix.Length, 1);
                        if (mode == "s" || mode == "d" || mode == "b")
                        {
                            responseprefix = requestprefix + mode;
                        }
                        else
                        {
                            responseprefix = requestprefix;
                        }
                    }
                    else
                    {
                        responseprefix = requestprefix;
                    }
                }
                else if (request.StartsWith("<"))
                {
                    responseprefix = " ";
                }
                // write responses
                else if (request.StartsWith("_bq"))
                {
                    responseprefix = "ok_bq";
                }
                else if (request.StartsWith("_ts"))
                {
                    responseprefix = "ok_ts";
                }
                else if (request.StartsWith("$mt"))
                {
                    responseprefix = "ok$mt";
                }
                else if (request.StartsWith("$pt"))
                {
                    responseprefix = "ok$pt";
                }
                else if (request.StartsWith("$st"))
                {
                    responseprefix = "ok$st";
                }
                else if (request.StartsWith("$sm"))
                {
                    responseprefix = "ok$sm";
                }
                else if (request.StartsWith("_hi"))
                {
                    responseprefix = "ok_hi";
                }
                else if (request.StartsWith("_to"))
                {
                    responseprefix = "ok_to";
                }
                else if (request.StartsWith("_t"))
                {
                    responseprefix = "ok_t";
                }
                // read responses
                else if (request.StartsWith("/"))
                {
                    responseprefix = "/";
                }
                else if (request.StartsWith("&"))
                {
                    responseprefix = "&?";
                }
                else if (request.StartsWith("_ss"))
                {
                    responseprefix = "ok_ss";
                }
                else
                {
                    // for commands: "ok_bq|0.125|vr0030=0.5",
                    if (request.Contains(":|"))
                    {
                        // The expected echo is the request text before the first ':'. These
                        // command branches return the whole response, prefix included, instead of
                        // falling through to the stripping below.
                        responseprefix = request.Substring(0, request.IndexOf(":"));
                        string _response = response;
                        if (_response.StartsWith("&0x"))
                        {
                            // A leading device-error code is skipped before comparing: "&" plus
                            // the six following characters, and then a ":0x" code of the same
                            // length if present. Only the copy is shortened.
                            _response = _response.Remove(0, "&".Length + 6);
                            if (_response.StartsWith(":0x"))
                            {
                                _response = _response.Remove(0, ":".Length + 6);
                            }
                        }
                        // response
                        if (_response.StartsWith(responseprefix))
                        {
                            // The reply must have as many '|'-separated fields as the request. For
                            // example, "cm01=100|vr0030=0.5" gives 2, so a reply splitting into 2
                            // fields passes and one with 1 or 3 fails with
                            // ResponseContentCommandCountWrong.
                            if (response.Split('|').Length == request.Split('|').Length)
                            {
                                return response;
                            }
                            protocol.Error = ProtocolErrors.ResponseContentCommandCountWrong;
                            return null;
                        }
                        else
                        {
                            protocol.Error = ProtocolErrors.ResponseContentWrong;
                            return null;
                        }
                    }
                    // for commands: "cm01=100, vr0030=0.5",
                    else if (request.Contains("="))
                    {
                        // Same handling as the ':|' branch, with the echo being the text before
                        // the first '='.
                        responseprefix = request.Substring(0, request.IndexOf("="));
                        string _response = response;
                        if (_response.StartsWith("&0x"))
                        {
                            _response = _response.Remove(0, "&".Length + 6);
                            if (_response.StartsWith(":0x"))
                            {
                                _response = _response.Remove(0, ":".Length + 6);
                            }
                        }
                        // response
                        if (_response.StartsWith(responseprefix))
                        {
                            if (response.Split('|').Length == request.Split('|').Length)
                            {
                                return response;
                            }
                            protocol.Error = ProtocolErrors.ResponseContentCommandCountWrong;
                            return null;
                        }
                        else
                        {
                            protocol.Error = ProtocolErrors.ResponseContentWrong;
                            return null;
                        }
                    }
                    // for test commands: ""ok_yq?:|0.125|vr0030=0.5",
                    else if (request.Contains("?"))
                    {
                        // For requests containing '?', the echo is everything up to and including
                        // the first '?'. This branch falls through to the common prefix check at
                        // the end.
                        responseprefix = request.Substring(0, request.IndexOf("?")) + "?";
                    }
                    else
                    {
                        // read commands: "cm01|vr0030|ss0012|se0122",
                        if (response.Contains("="))
                        {
                            // "cm01|vr0030|ss0012|se0122"
                            if (request.Contains("|"))
                            {
                                // Read replies echo the first requested name followed by '='. For
                                // request "cm01|vr0030", the prefix is "cm01=", and the reply
                                // "cm01=5|vr0030=0.5" passes the two-field count check.
                                responseprefix = request.Substring(0, request.IndexOf("|")) + "=";
                            }
                            // "cm01:"
                            else if (request.EndsWith(":"))
                            {
                                responseprefix = request.Substring(0, request.IndexOf(":")) + "=";
                            }
                            // "cm01"
                            else
                            {
                                responseprefix = request + "=";
                            }
                            // response
                            if (response.StartsWith(responseprefix))
                            {
                                if (response.Split('|').Length == request.Split('|').Length)
                                {
                                    return response;
                                }
                                protocol.Error = ProtocolErrors.ResponseContentCommandCountWrong;
                                return null;
                            }
                            else
                            {
                                protocol.Error = ProtocolErrors.ResponseContentWrong;
                                return null;
                            }
                        }
                        // element commands: "cm00"
                        else if (response.Contains(">"))
                        {
                            // Element replies must start with the full request text and are
                            // returned whole without a field count check.
                            responseprefix = request;
                            // response
                            if (response.StartsWith(responseprefix))
                            {
                                return response;
                            }
                            else
                            {
                                protocol.Error = ProtocolErrors.ResponseContentWrong;
                                return null;
                            }
                        }
                        // device error: "&0x20107211"
                        else if (response.Contains("&0x"))
                        {
                            // The device error code is returned as the result while Error is set
                            // to DeviceError, so callers must check Error even on a non-null
                            // return.
                            protocol.Error = ProtocolErrors.DeviceError;
                            return response;
                        }
                        else
                        {
                            protocol.Error = ProtocolErrors.ResponseUnknownError;
                            return null;
                        }
                    }
                }
                // response
                if (response.StartsWith(responseprefix))
                {
                    // Returns the text after the echoed prefix. Only "p", "n" and "e" change
                    // DelayMode; an "A" reply leaves it as it was.
                    response = response.Remove(0, responseprefix.Length);

                    if (messageresultid=="p")
                    {
                        protocol.DelayMode = ProtocolDelayModes.Wait;
                    }
                    else if (messageresultid == "n")
                    {
                        protocol.DelayMode = ProtocolDelayModes.Stream;
                    }
                    else if (messageresultid == "e")
                    {
                        // "e" switches to streaming for "<S" requests and to part-wise transfer
                        // for every other request.
                        if(request.Contains("<S"))
                        {
                            protocol.DelayMode = ProtocolDelayModes.Stream;
                        }
                        else
                        {
                            protocol.DelayMode = ProtocolDelayModes.Part;
                        }
                    }
                    return response;
                }
                // device error: "&0x20107211"
                else if (response.Contains("&0x"))
                {
                    // Drops everything before the first '&' so the returned text starts with the
                    // error code, and reports DeviceError alongside the returned text.
                    response = response.Remove(0, response.IndexOf("&"));
                    if (response.StartsWith(":0x"))
                    {
                        response = response.Remove(0, ":".Length + 6);
                    }
                    protocol.Error = ProtocolErrors.DeviceError;
                    return response;
                }
                // not available error: "naun"
                else if (response.StartsWith("na"))
                {
                    // The remaining cases only record an error and return null.
                    protocol.Error = ProtocolErrors.ResponseCommandNotAvailable;
                }
                // from streaming
                else if (response.Contains("c:") && response.Contains("p:"))
                {
                    protocol.Error = ProtocolErrors.ResponseFromStreaming;
                }
                else
                {
                    protocol.Error = ProtocolErrors.ResponseUnknownError;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the response data part.
        /// </summary>
        /// <param name="protocol">The protocol object.</param>
        /// <param name="response">Byte array, response from a device.</param>
        /// <param name="data">The data.</param>
        /// <param name="message">The message.</param>
        /// <returns>Response as string.</returns>
        public static string CheckDataPart(ProtocolObject protocol, byte[] response, byte[] data, ProtocolMessages message)
        {
            if (response != null)
            {
                // The marker is the header of a normal reply from the current address, e.g. "#A" +
                // key + device. Payload bytes in data precede this header.
                string markerstring = "#";
                markerstring += "A";
                markerstring += protocol.ComplexeKey.ToString("D2");
                markerstring += protocol.DeviceNumber.ToString("D2");
                if (ArrayOperation.Contains(response, markerstring))
                {
                    // The response is cut to start at the marker before the frame check. The key
                    // and device are already fixed in the marker, so the address rules there only
                    // confirm them. A failed check gives null from RemoveFrame and skips the
                    // payload handling.
                    string result = CheckResponseFrame(protocol, ArrayOperation.Remove(ref response, 0, ArrayOperation.IndexOf(ref response, markerstring)), message);
                    result = RemoveFrame(result);
                    if (result != null)
                    {
                        // remove: <CR><NEWLINE>#An##<RESPONSE>
                        if (ArrayOperation.IndexOf(ref data, ProtocolConstants.PROTOCOL_ID_CARRIAGERETURN) == 0)
                        {
                            data = ArrayOperation.Remove(ref data, 0, 1);
                        }
                        if (ArrayOperation.IndexOf(ref data, ProtocolConstants.PROTOCOL_ID_LINEFEED) == 0)
                        {
                            data = ArrayOperation.Remove(ref data, 0, 1);
                        }                        
                        // Strips a leading CR and then LF, and cuts data at the marker so only the
                        // payload before the reply frame remains.
                        data = ArrayOperation.Remove(ref data, ArrayOperation.IndexOf(ref data, markerstring));
                        if (data.Length > 0)
                        {
                            // separately check CRC16
                            if (result.Contains("c:")
                                && ValueHelper.HexStrToWord(result.Substring(result.IndexOf("c:") + "c:".Length + 2, 4)) != MelvatoProtocolCRC16.Calculate(ArrayOperation.Subarray(ref data, 0, data.Length)))
                            {
                                protocol.Error = ProtocolErrors.RetriggerCRC16Invalid;
                                return null;
                            }
                            // Replaces Data with the decoded payload. An empty payload leaves Data
                            // untouched while the frame result is still returned.
                            protocol.Data = CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);
                        }
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the response data streaming.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <param name="response">The response.</param>
        /// <param name="data">The data.</param>
        /// <param name="pointer">The pointer.</param>
        /// <param name="_crcerrors">The crcerrors.</param>
        /// <param name="message">The message.</param>
        /// <returns>Response as string.</returns>
        public static string CheckDataStreaming(ProtocolObject protocol, byte[] response, ref byte[] data, ref int pointer, ref int _crcerrors, ProtocolMessages message)
        {
            if (response != null)
            {
                // Once a CRC or pointer failure has been recorded, every later call returns null
                // until the caller resets Error.
                if (protocol.Error == ProtocolErrors.RetriggerCRC16Invalid)
                {
                    return null;
                }
                // "#n" marks a streaming chunk from the current address. The "#A" variant marks
                // the plain reply that ends the sequence. Replace touches only the single 'n',
                // since the rest of the marker is '#' and digits.
                string markerstartmessage = String.Format("{0}{1}{2:00}{3:00}", "#", "n", protocol.ComplexeKey, protocol.DeviceNumber);
                string markerjustframemessage = markerstartmessage.Replace("n", "A");
                string markermessage = "";
                bool markerstartmessagefound = false;
                bool markerjustframemessagefound = false;
                // A streaming marker is preferred when both appear in the buffer.
                if (ArrayOperation.Contains(response, markerstartmessage))
                {
                    markerstartmessagefound = true;
                    markermessage = markerstartmessage;
                }
                else if (ArrayOperation.Contains(response, markerjustframemessage))
                {
                    markerjustframemessagefound = true;
                    markermessage = markerjustframemessage;
                }
                if (markerstartmessagefound || markerjustframemessagefound)
                {
                    response = ArrayOperation.Remove(ref response, 0, ArrayOperation.IndexOf(ref response, markermessage));
                    string result = CheckResponseFrame(protocol, response, message);
                    result = RemoveFrame(result);
                    if (result != null)
                    {
                        // get pointer
                        int newpointer = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, result);
                        if (newpointer >= 0) // Parameter.pointer available
                        {
                            // ignore wrong reset of pointer
                            if (pointer >= 0)
                            {
                                // A negative stored pointer means no previous chunk, so the first
                                // pointer is accepted unchecked. After that, a jump larger than
                                // the maximum increase is treated like a corrupted chunk. For
                                // example, pointer 100 followed by 100 plus more than that limit
                                // aborts.
                                if (newpointer - pointer > ProtocolConstants.STREAMING_POINTER_MAX_INCREASE) // more data than payload
                                {
                                    protocol.Error = ProtocolErrors.RetriggerCRC16Invalid;
                                    return null;
                                }
                            }
                            // new pointer
                            pointer = newpointer;
                        }
                        // remove: <CR><NEWLINE>#An##<RESPONSE>
                        byte[] _data = data;
                        if (ArrayOperation.IndexOf(ref _data, ProtocolConstants.PROTOCOL_ID_CARRIAGERETURN) == 0)
                        {
                            _data = ArrayOperation.Remove(ref _data, 0, 1);
                        }
                        if (ArrayOperation.IndexOf(ref _data, ProtocolConstants.PROTOCOL_ID_LINEFEED) == 0)
                        {
                            _data = ArrayOperation.Remove(ref _data, 0, 1);
                        }
                        _data = ArrayOperation.Remove(ref _data, ArrayOperation.IndexOf(ref _data, markermessage));
                        if (_data.Length > 0)
                        {
                            // separately check CRC16
                            if (result.Contains("c:")
                                && ValueHelper.HexStrToWord(result.Substring(result.IndexOf("c:") + "c:".Length + 2, 4)) != MelvatoProtocolCRC16.Calculate(ArrayOperation.Subarray(ref _data, 0, _data.Length)))
                            {
                                // On a payload CRC mismatch, the failure count is raised and the
                                // frame is consumed from data so the next read starts after it.
                                // Returning RetriggerCRC16Invalid then blocks further calls, as
                                // checked at the top.
                                _crcerrors++; // absoluter Zähler
                                // abort loop on wrong crc
                                byte[] __response = ArrayOperation.Remove(ref response, ArrayOperation.IndexOf(ref response, ";") + ";".Length);
                                // __response is the frame up to and including its first ';'.
                                // Everything in data through the end of that frame is dropped.
                                if (ArrayOperation.Contains(data, __response))
                                {
                                    data = ArrayOperation.Remove(ref data, 0, ArrayOperation.IndexOf(ref data, __response) + __response.Length);
                                }
                                protocol.Error = ProtocolErrors.RetriggerCRC16Invalid;
                                return null;
                            }
                            // Streaming appends each chunk to Data, unlike CheckDataPart, which
                            // replaces it. Callers must clear Data before a new transfer.
                            protocol.Data += CustomEncoding.melvatoEncoding.GetString(_data, 0, _data.Length);
                        }
                        // A plain "#A" reply closes the stream, so DelayMode is reset and
                        // CheckResponseFrame stops tolerating incomplete buffers.
                        if (markerjustframemessagefound)
                        {
                            protocol.DelayMode = ProtocolDelayModes.None; // break delayed mode
                        }
                        // The processed frame is removed from data so repeated calls walk through
                        // buffered chunks one by one.
                        if (ArrayOperation.Contains(response, ";"))
                        {
                            byte[] __response = ArrayOperation.Remove(ref response, ArrayOperation.IndexOf(ref response, ";") + ";".Length);
                            if (ArrayOperation.Contains(data, __response))
                            {
                                data = ArrayOperation.Remove(ref data, 0, ArrayOperation.IndexOf(ref data, __response) + __response.Length);
                            }
                        }
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Floats to melvato protocol.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="decimalplaces">The decimalplaces.</param>
        /// <param name="decimalseparator">The decimalseparator.</param>
        /// <returns>String of float.</returns>
        public static string FloatToMelvatoProtocol(double value, int decimalplaces, string decimalseparator)
        {
            // NaN is sent as "0".
            string result = "0";
            if (!double.IsNaN(value))
            {
                // Convert.ToInt32 throws OverflowException outside the int range. The rounded
                // integer part sets how much room remains for decimals in the field.
                result = Convert.ToInt32(Math.Round(value)).ToString();
                // Ten or more characters are replaced by nine '9's, including negative values such
                // as -123456789, whose text is 10 characters.
                if (result.Length > 9)
                {
                    result = "";
                    for (int i = 0; i < 9; i++)
                    {
                        result += "9";
                    }
                    return result;
                }
                // negative values and values greater than max size
                if (result.Length >= 8)
                {
                    // With 8 or 9 characters of integer text, no room is left for decimals, and
                    // the rounded integer is returned.
                    return result;
                }
                // adapt melvato protocol decimalplaces on float.ToString
                if (decimalplaces > 8 - result.Length)
                {
                    // Integer text plus decimals is capped at 8 digits. For 12345.678 with 6
                    // requested decimals, "12346" has length 5, so 3 decimals are kept and the
                    // result is "12345.678".
                    decimalplaces = 8 - result.Length;
                }
                // The "F" format uses the current culture's decimal mark and no group separators.
                // Both '.' and ',' are then replaced so the caller's separator always appears.
                result = value.ToString("F" + decimalplaces.ToString());
                result = result.Replace(".", decimalseparator);
                result = result.Replace(",", decimalseparator);
            }
            return result;
        }

        /// <summary>
        /// Floats to melvato protocol.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The melvato protocol.</returns>
        public static string FloatStringToMelvatoProtocol(string value)
        {
            // Strings of up to nine characters pass through unchanged. Longer ones are reformatted
            // with up to 8 decimals, so "3.14159265358" becomes "3.1415927", nine characters.
            if (value.Length > 9)
            {
                return FloatStringToMelvatoProtocol(value, 8);
            }
            return value;
        }

        /// <summary>
        /// Floats to melvato protocol.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="decimalplaces">The decimalplaces.</param>
        /// <returns>The protocol as string.</returns>
        public static string FloatStringToMelvatoProtocol(string value, int decimalplaces)
        {
            string decimalseparator;
            // The separator found in the input is reused in the output. A string without '.' or
            // ',' is returned as is, whatever its length.
            if (value.Contains("."))
            {
                decimalseparator = ".";
            }
            else if (value.Contains(","))
            {
                decimalseparator = ",";
            }
            else
            {
                return value;
            }
            return FloatToMelvatoProtocol(ValueHelper.DecimalStringToFloat(value), decimalplaces, decimalseparator);
        }

        /// <summary>
        /// Gets the broadcast.
        /// </summary>
        /// <param name="request">The request as string.</param>
        /// <returns>True if request is broadcast, otherwise false.</returns>
        public static bool GetBroadcast(string request)
        {
            // Reads the key and device digits at the same offsets AddFrame writes them. Strings
            // shorter than the six-character header are never broadcasts.
            if(request != null && request.Length >= 6)
            {
                // A key or device field at or above its wildcard marks a broadcast. An unparsable
                // field falls back to 0 and does not count.
                if (ValueHelper.StrToByte(request.Substring(2, 2), 0) >= ProtocolConstants.COMPLEXEKEY_WILDCARD)
                {
                    return true;
                }
                if (ValueHelper.StrToByte(request.Substring(4, 2), 0) >= ProtocolConstants.DEVICENUMBER_WILDCARD)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
