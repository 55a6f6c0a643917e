/*
 * Builds and parses the framed text messages exchanged with a TQ device. Requests are wrapped as
 * "!" + body + "|" + checksum + ";", and received bytes or strings are trimmed to one such frame
 * and checked against that checksum. CheckResponseFrame or CheckResponse isolates the frame.
 * CheckResponseContent then strips it, matches the reply's leading letter and device address
 * against the request, and updates the shared ProtocolTQObject's Address, Error, ErrorCode,
 * StatusCode and DelayMode. The remaining methods read fields from '|'-separated reply tokens by
 * fixed index, turning scaled integers into doubles, hex text into strings and codes into enums,
 * and convert calibration volume and concentration to and from their integer wire form.
 */
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Protocol.Models.TQ
{
	/// <summary>
	/// Helper class providing methods for TQ-Melvato protocol.
	/// </summary>
	public static class TQProtocolHelpers
	{
		#region Frame methods
		/// <summary>
		/// 'Adds a 'framing' to a request.
		/// </summary>
		/// <param name="request">Request string.</param>
		/// <returns>Adds a 'framing' to a request.</returns>
		public static string AddFrame(string request)
		{
			// Null or empty input returns null. Otherwise the frame is "!" + request + "|" +
			// checksum + ";", with the checksum computed over everything from "!" through the "|".
			// For request "s3" the result is "!s3|" followed by the checksum text and ";".
			// RemoveFrame later drops the first character and the last six to get "s3" back.
			string result = null;
			if (!string.IsNullOrEmpty(request))
			{
				result = "!";
				result += request;
				// A request already ending in "|" gets no second separator, so exactly one "|"
				// precedes the checksum.
				if (result.EndsWith("|") == false)
					result += "|";
				// The checksum covers the leading "!" and the trailing "|", which is what
				// CheckResponse and CheckResponseFrame recompute over all but the last five
				// characters.
				result += MelvatoProtocolCRC16.Calculate(result);
				result += ";";
			}
			return result;
		}

		/// <summary>
		/// Checks 'framing' of a response(received bytearray!).
		/// </summary>
		/// <param name="data">Response string(received bytearray!).</param>
		/// <returns></returns>
		public static string CheckResponseFrame(ProtocolTQObject protocol, byte[] data)
		{
			// Framing is found on the raw bytes before any text decoding. A null array and an
			// empty one both return null and leave protocol.Error untouched.
			if (data != null)
			{
				if (data.Length < 1)
					return null;

				// Only a stale ResponseProtocolWrong is cleared here; any other earlier error
				// stays set while the frame is checked.
				if (protocol.Error == ProtocolErrors.ResponseProtocolWrong)
					protocol.Error = ProtocolErrors.None;

				// Bytes before the first "!" are discarded, then repeated "!" at the start are
				// collapsed to one, so "xx!!!h3|..." becomes "!h3|...". With no "!" at all the
				// data is not a frame and ResponseNoFraming is set.
				if (ArrayOperation.Contains(data, "!"))
				{
					if (ArrayOperation.IndexOf(ref data, "!") != 0)
						data = ArrayOperation.Remove(ref data, 0, ArrayOperation.IndexOf(ref data, "!"));
					while (ArrayOperation.IndexOf(ref data, "!", 1) == 1)
						data = ArrayOperation.Remove(ref data, 1, 1);
				}
				else
				{
					protocol.Error = ProtocolErrors.ResponseNoFraming;
					return null;
				}

				// Everything after the first ";" is cut off, so trailing bytes or the start of a
				// following frame are ignored. A missing ";" means the frame is incomplete.
				if (ArrayOperation.Contains(data, ";"))
				{
					if (ArrayOperation.IndexOf(ref data, ";") + ";".Length < data.Length)
						data = ArrayOperation.Remove(ref data, ArrayOperation.IndexOf(ref data, ";") + ";".Length);
				}
				else
				{
					protocol.Error = ProtocolErrors.ResponseNoFraming;
					return null;
				}
				// The frame is decoded to text only after trimming. Five characters is the minimum
				// for four checksum characters plus ";", and it also guarantees the address
				// character read below exists.
				var response = CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);
				if (response.Length < 5)
				{
					protocol.Error = ProtocolErrors.ResponseNoFraming;
					return null;
				}

				// The four characters before ";" are parsed as a hex word and compared with the
				// checksum recomputed over the bytes before them, from "!" through the "|". A
				// mismatch rejects the frame with ResponseCRC16Invalid.
				var crc16 = ValueHelper.HexStrToWord(response.Substring(response.Length - 5, 4));
				if (crc16 != MelvatoProtocolCRC16.Calculate(ArrayOperation.Subarray(ref data, 0, data.Length - 5)))
				{
					protocol.Error = ProtocolErrors.ResponseCRC16Invalid;
					return null;
				}
				// The address is the character after "!" and the type letter, e.g. "3" in
				// "!h3|...". A device answering with "x" is rejected. A protocol still holding "x"
				// adopts the device's address. Any other difference sets
				// ResponseDeviceNumberWrong, but the response is still returned.
				var address = response.Substring(2, 1);

				if (address == "x")
				{
					protocol.Error = ProtocolErrors.ResponseDeviceNumberWrong;
					return null;
				}
				else if (protocol.Address == "x")
				{
					protocol.Address = address;
				}
				else if (protocol.Address != address)
				{
					protocol.Error = ProtocolErrors.ResponseDeviceNumberWrong;
				}
				return response;
			}
			return null;
		}

		/// <summary>
		/// Checks 'framing' of a response.
		/// </summary>
		/// <param name="line">Response string(received bytearray converted to string!).</param>
		/// <param name="checkcrc16">Validation of checksum</param>
		/// <returns></returns>
		public static string CheckResponse(string line, bool checkcrc16)
		{
			// line must not be null. Unlike CheckResponseFrame, this variant touches no protocol
			// state and reports every failure only as null. Text before the first "!" is dropped,
			// and a run of "!" is collapsed to one.
			if (line.Contains("!"))
			{
				if (line.IndexOf("!") > 0)
					line = line.Remove(0, line.IndexOf("!"));
				while (line.StartsWith("!!"))
					line = line.Remove(0, 1);
			}
			else
				return null;

			// The line is cut just after the first ";"; without a ";" it is rejected.
			if (line.Contains(";"))
			{
				if (line.IndexOf(";") < line.Length - 1)
					line = line.Remove(line.IndexOf(";") + 1);
			}
			else
				return null;

			// The CRC string is compared as text, so the hex case must match what
			// MelvatoProtocolCRC16.Calculate returns.
			if (checkcrc16 && (line.Length < 5 || !line.Substring(line.Length - 5, 4).Equals(MelvatoProtocolCRC16.Calculate(line.Substring(0, line.Length - 5)))))
				return null;
			return line;
		}

		/// <summary>
		/// 'Removes a 'framing' of a response.
		/// </summary>
		/// <param name="response">Response string.</param>
		/// <returns></returns>
		public static string RemoveFrame(string response)
		{
			// Assumes a frame as built by AddFrame. The first character ("!") and the last six
			// ("|", four checksum characters, ";") are removed, so "!h3|5|" + checksum + ";" gives
			// "h3|5". Null or empty input returns null, and a non-empty string shorter than seven
			// characters makes Remove throw.
			string result = null;
			if (!string.IsNullOrEmpty(response))
			{
				result = response;
				result = result.Remove(0, 1);
				result = result.Remove(result.Length - 6);
			}
			return result;
		}

		/// <summary>
		/// Checks TQ-Melvato content of a response.
		/// </summary>
		/// <param name="response">Response string(Frame included).</param>
		/// <param name="request">Request string(Frame included).</param>
		/// <returns>Checks TQ-Melvato content of a response.</returns>
		public static string CheckResponseContent(ProtocolTQObject protocol, string response, string request)
		{
			// A null response gives null with no error set. With no request to compare against,
			// the response is returned as it is, frame included. Otherwise both frames are removed
			// before their addresses are compared.
			if (response != null)
			{
				if (string.IsNullOrEmpty(request))
					return response;

				response = RemoveFrame(response);
				request = RemoveFrame(request);

				var responseaddress = TQProtocolHelpers.Address(response);
				var requestaddress = TQProtocolHelpers.Address(request);
				// Different addresses are accepted only when the request went to "x". In that case
				// the protocol adopts the response's address if it does not hold one yet. Any
				// other mismatch fails with ResponseDeviceNumberWrong.
				if (responseaddress != requestaddress)
				{
					if (requestaddress == "x")
					{
						if (protocol.Address == "x")
							protocol.Address = responseaddress;
					}
					else
					{
						protocol.Error = ProtocolErrors.ResponseDeviceNumberWrong;
						return null;
					}
				}

				// Maps the request's leading letter to the prefix the matching reply must start
				// with. Most prefixes append protocol.Address, which may have been adopted just
				// above, so request "s3" expects "h3". A request letter not listed fails with
				// ResponseUnknownError.
				string check;
				if (request.StartsWith("i"))
					check = "j";
				else if (request.StartsWith("b"))
				{
					check = "y";
					check += protocol.Address;
				}
				else if (request.StartsWith("s"))
				{
					check = "h";
					check += protocol.Address;
				}
				else if (request.StartsWith("q"))
				{
					check = "h";
					check += protocol.Address;
				}
				else if (request.StartsWith("p") || request.StartsWith("t"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("d"))
				{
					check = "y";
					check += protocol.Address;
				}
				else if (request.StartsWith("l"))
				{
					check = "?";
				}
				else if (request.StartsWith("n"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("m"))
				{
					check = "?";
				}
				else if (request.StartsWith("f") || request.StartsWith("r") || request.StartsWith("a"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("g"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("w"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("v"))
				{
					check = "u";
					check += protocol.Address;
				}
				else if (request.StartsWith("c"))
				{
					check = "k";
				}
				else if (request.StartsWith("z"))
				{
					check = "i";
				}
				else if (request.StartsWith("y"))
				{
					check = "o";
					check += protocol.Address;
				}
				else if (request.StartsWith("j"))
				{
					check = "g";
					check += protocol.Address;
				}
				else
				{
					protocol.Error = ProtocolErrors.ResponseUnknownError;
					return null;
				}

				// On a matching prefix the payload is trimmed by reply letter. "o" replies stay
				// whole and only their status code is stored. "j", "k" and "i" lose just their
				// letter, and "y" keeps everything. The rest lose the prefix plus one more
				// character, the "|", so "h3|a|b" becomes "a|b". DelayMode is then reset to None.
				if (response.StartsWith(check))
				{
					switch (check.Substring(0, 1))
					{
						case "o":
							protocol.StatusCode = StatusCodeOfResponse(response);
							break;
						case "j":
						case "k":
						case "i":
							response = response.Remove(0, check.Length);
							break;
						case "y":
						case "z":
							break;
						default:
							response = response.Remove(0, check.Length + 1);
							break;
					}
					protocol.DelayMode = ProtocolDelayModes.None;
					return response;
				}
				else if (response.StartsWith("y"))
				{
					// A "y" reply that failed the prefix match sets ResponseFromPushing, unless a
					// "b" request was sent; then null is returned with no error set.
					if (!request.StartsWith("b"))
						protocol.Error = ProtocolErrors.ResponseFromPushing;
				}
				else if (response.StartsWith("z") ||
					response.StartsWith("h"))
				{
					// z or h replies to f, r, a or g requests, and k or i replies to y requests
					// (below), switch DelayMode to Stream and are returned without trimming. The
					// same letters after any other request set ResponseFromPushing.
					if (request.StartsWith("f") ||
						request.StartsWith("r") ||
						request.StartsWith("a") ||
						request.StartsWith("g"))
					{
						protocol.DelayMode = ProtocolDelayModes.Stream;
						return response;
					}
					else
						protocol.Error = ProtocolErrors.ResponseFromPushing;
				}
				else if (response.StartsWith("k"))
				{
					if (request.StartsWith("y"))
					{
						protocol.DelayMode = ProtocolDelayModes.Stream;
						return response;
					}
					else
						protocol.Error = ProtocolErrors.ResponseFromPushing;
				}
				else if (response.StartsWith("i"))
				{
					if (request.StartsWith("y"))
					{
						protocol.DelayMode = ProtocolDelayModes.Stream;
						return response;
					}
					else
						protocol.Error = ProtocolErrors.ResponseFromPushing;
				}
				else if (response.StartsWith("e"))
				{
					// A device error reply stores DeviceError and the code from its second token.
					// Like every path that misses the prefix and is not a stream start, it ends in
					// null.
					protocol.Error = ProtocolErrors.DeviceError;
					protocol.ErrorCode = ErrorCodeOfResponse(response);
				}
				else if (response.StartsWith("o"))
					protocol.Error = ProtocolErrors.ResponseUnknownError;
				else
					protocol.Error = ProtocolErrors.ResponseUnknownError;
			}
			return null;
		}
		#endregion

		#region Response methods
		/// <summary>
		/// Gets value by 'type'.
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static TQMeasurementModes SensorTypeOfResponse(string values)
		{
			// Overloads that take one string split it on '|' and delegate to the token version; a
			// null string throws before delegating.
			return SensorTypeOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets value by 'type'.
		/// </summary>
		/// <param name="tokens"></param>
		/// <returns></returns>
		public static TQMeasurementModes SensorTypeOfResponse(string[] tokens)
		{
			// Info replies ("j" in the first token, at least four tokens) carry the sensor type in
			// token 1, and header replies ("h", more than five tokens) carry it in token 5. Codes
			// other than "1" and "2" give None.
			var result = TQMeasurementModes.None;
			if (tokens.Length >= 4 && tokens[0].Contains("j"))
			{
				try
				{
					result = SensorType(tokens[1]);
				}
				catch { }
			}
			else if (tokens.Length > 5 && tokens[0].Contains("h"))
			{
				try
				{
					result = SensorType(tokens[5]);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets value by 'type'.
		/// </summary>
		/// <param name="tokens"></param>
		/// <param name="sensortype"></param>
		/// <returns></returns>
		public static TQFluorescenceModes FluorescenceTypeOfResponse(string[] tokens, TQMeasurementModes sensortype)
		{
			// Only header replies with at least seven tokens carry the fluorescence type, in token
			// 6. It is read for the given sensor type, so a non-fluorescence sensor always gives
			// None.
			var result = TQFluorescenceModes.None;
			if (tokens.Length > 6 && tokens[0].Contains("h"))
			{
				try
				{
					result = FluorescenceType(tokens[6], sensortype);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets value by 'type'.
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static uint SensorMeasurementIDOfResponse(string values)
		{
			return SensorMeasurementIDOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets value by 'type'.
		/// </summary>
		/// <param name="tokens"></param>
		/// <returns></returns>
		public static uint SensorMeasurementIDOfResponse(string[] tokens)
		{
			// uint.MaxValue marks a missing header or an id in token 3 that fails to parse as hex.
			uint result = uint.MaxValue;
			if (tokens.Length >= 5 && tokens[0].Contains("h"))
			{
				result = ValueHelper.HexStrToUInt(tokens[3], uint.MaxValue);
			}
			return result;
		}

		/// <summary>
		/// Gets stationid.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static string StationIDOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// Header replies (h, at least five tokens) and calibration replies (k, at least ten
			// tokens) both keep the station id in token 4. It is decoded from hex to UTF-8 text
			// and stripped of the invalid-character marker. Other string types, or too few tokens,
			// give an empty string.
			var result = "";

			int index = -1;
			switch (stringtype)
			{
				case TQProtocolStringTypes.Header:
					if (tokens.Length >= 5 && tokens[0].Contains("h"))
						index = 4;
					break;
				case TQProtocolStringTypes.Calibration:
					if (tokens.Length >= 10 && tokens[0].Contains("k"))
						index = 4;
					break;
			}

			if (index > -1)
			{
				result = DecodeParameter(tokens[index]);
				result = ReplaceInvalidChars(result);
			}
			return result;
		}

		/// <summary>
		/// Gets data 'type'.
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <returns></returns>
		public static TQValuesTypes ValuesTypeOfResponse(string values)
		{
			return ValuesTypeOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets data 'type'.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <returns></returns>
		public static TQValuesTypes ValuesTypeOfResponse(string[] tokens)
		{
			// At least two tokens are required, so a bare reply letter with no '|' gives None.
			// Otherwise the first letter of token 0 decides the type.
			var result = TQValuesTypes.None;
			if (tokens.Length >= 2)
			{
				try
				{
					result = ValuesType(tokens[0]);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets address.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <returns></returns>
		public static string AddressOfResponse(string[] tokens)
		{
			// Returns the "x" or single-digit address taken from the second character of token 0.
			// Fewer than two tokens, or any other character, gives "".
			var result = "";
			if (tokens.Length >= 2)
			{
				result = Address(tokens[0]);
			}
			return result;
		}

		/// <summary>
		/// Gets timestamp.
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static DateTime TimeStampOfResponse(string values, TQProtocolStringTypes stringtype)
		{
			return TimeStampOfResponse(values.Split('|'), stringtype);
		}

		/// <summary>
		/// Gets timestamp.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static DateTime TimeStampOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// All three string types read the date from token 1 and the time from token 2, joined
			// and parsed as "yyyy-MM-dd|HH:mm:ss" in the invariant culture. They differ only in
			// the minimum token count: six for values, five otherwise. A parse failure or any
			// other string type returns TQProtocolConstants.INVALID_DATETIME.
			var result = TQProtocolConstants.INVALID_DATETIME;
			switch (stringtype)
			{
				case TQProtocolStringTypes.Value:
					if (tokens.Length >= 6)
					{
						try
						{
							result = DateTime.ParseExact(tokens[1] + '|' + tokens[2], "yyyy-MM-dd|HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None);
						}
						catch { }
					}
					break;
				case TQProtocolStringTypes.Header:
					if (tokens.Length >= 5)
					{
						try
						{
							result = DateTime.ParseExact(tokens[1] + '|' + tokens[2], "yyyy-MM-dd|HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None);
						}
						catch { }
					}
					break;
				case TQProtocolStringTypes.Calibration:
					if (tokens.Length >= 5)
					{
						try
						{
							result = DateTime.ParseExact(tokens[1] + '|' + tokens[2], "yyyy-MM-dd|HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None);
						}
						catch { }
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Gets value.
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double ValueOfResponse(string values, TQProtocolStringTypes stringtype)
		{
			return ValueOfResponse(values.Split('|'), stringtype);
		}

		/// <summary>
		/// Gets value.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double ValueOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// Value lines keep the measurement in token 3 and addition lines in token 2, scaled by
			// 10,000: "123456" gives 12.3456 and "-500" gives -0.05. Raw values of 99999997 or
			// more give NaN, as does a parse failure or an unsupported string type.
			double result = double.NaN;
			int index = -1;
			switch (stringtype)
			{
				case TQProtocolStringTypes.Value:
					if (tokens.Length >= 6)
					{
						index = 3;
					}
					break;
				case TQProtocolStringTypes.Addition:
					if (tokens.Length >= 4)
					{
						index = 2;
					}
					break;
			}

			if (index > -1)
			{
				try
				{
					result = int.Parse(tokens[index].Trim(), NumberStyles.AllowLeadingSign);
					if (result >= 99999997d)
						return double.NaN;
					result /= 10000d;
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets base value
		/// </summary>
		/// <param name="values"></param>
		/// <param name="tqmeasurementmode"></param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double BaseValueOfResponse(string values, TQMeasurementModes tqmeasurementmode, TQProtocolStringTypes stringtype)
		{
			return BaseValueOfResponse(values.Split('|'), tqmeasurementmode, stringtype);
		}

		/// <summary>
		/// Gets base value
		/// </summary>
		/// <param name="tokens"></param>
		/// <param name="tqmeasurementmode"></param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double BaseValueOfResponse(string[] tokens, TQMeasurementModes tqmeasurementmode, TQProtocolStringTypes stringtype)
		{
			// The scaled value is converted to the base unit, from µS/cm for conductivity or from
			// volts for fluorescence, and rounded to 10 or 8 decimals respectively. It becomes NaN
			// when it exceeds the configured maximum. Other measurement modes return the scaled
			// value unchanged.
			var result = ValueOfResponse(tokens, stringtype);
			if (!double.IsNaN(result))
			{
				switch (tqmeasurementmode)
				{
					case TQMeasurementModes.Conductivity:
						result = UnitConductivityList.Instance.ValueToBaseAsFloat(result, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.CONDUCTIVITY_US_PER_CM);
						result = Math.Round(result, 10);
						if (result > ConfigObject.Instance.MeasurementConductivityMaximum)
							result = double.NaN;
						break;
					case TQMeasurementModes.Fluorescence:
						result = UnitVoltageList.Instance.ValueToBaseAsFloat(result, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.UnitTypeVoltage_V);
						result = Math.Round(result, 8);
						if (result > ConfigObject.Instance.MeasurementFluorescenceMaximum)
							result = double.NaN;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets temperature in [°C].
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double TemperatureOfResponse(string values, TQProtocolStringTypes stringtype)
		{
			return TemperatureOfResponse(values.Split('|'), stringtype);
		}

		/// <summary>
		/// Gets temperature in [°C].
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double TemperatureOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// Value lines keep the temperature in token 4 and addition lines in token 3, as
			// hundredths of a degree: "2150" gives 21.5 and "-125" gives -1.25. Raw values of
			// 32765 or more, or of -9999 or less, give NaN.
			double result = double.NaN;
			int index = -1;
			switch (stringtype)
			{
				case TQProtocolStringTypes.Value:
					if (tokens.Length >= 6)
					{
						index = 4;
					}
					break;
				case TQProtocolStringTypes.Addition:
					if (tokens.Length >= 4)
					{
						index = 3;
					}
					break;
			}

			if (index > -1)
			{
				try
				{
					result = int.Parse(tokens[index].Trim(), NumberStyles.AllowLeadingSign);
					if (result >= 32765d || result <= -9999d)
						return double.NaN;
					result /= 100d;
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets base temperature.
		/// </summary>
		/// <param name="values"></param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double BaseTemperatureOfResponse(string values, TQProtocolStringTypes stringtype)
		{
			return BaseTemperatureOfResponse(values.Split('|'), stringtype);
		}

		/// <summary>
		/// Gets base temperature.
		/// </summary>
		/// <param name="tokens"></param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static double BaseTemperatureOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// The °C reading is converted to the base temperature unit and rounded to two
			// decimals; NaN passes through unconverted.
			var result = TemperatureOfResponse(tokens, stringtype);
			if (!double.IsNaN(result))
			{
				result = UnitTemperatureList.Instance.ValueToBaseAsFloat(result, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Celsius);
				result = Math.Round(result, 2);
			}
			return result;
		}

		/// <summary>
		/// Gets battery voltage in [V].
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <returns></returns>
		public static double BatteryOfResponse(string values)
		{
			return BatteryOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets battery voltage in [V].
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <returns></returns>
		public static double BatteryOfResponse(string[] tokens)
		{
			// Battery voltage is token 5, in millivolts, so "3700" gives 3.7. Raw values of 32765
			// or more give NaN. Only the token count is checked, not which kind of line the tokens
			// came from.
			var result = double.NaN;
			if (tokens.Length >= 6)
			{
				try
				{
					result = int.Parse(tokens[5]);
					if (result >= 32765d)
						return double.NaN;
					result /= 1000d;
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets addition number.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <param name="stringtype"></param>
		/// <returns></returns>
		public static int AdditionNumberOfResponse(string[] tokens, TQProtocolStringTypes stringtype)
		{
			// Only addition lines with at least four tokens carry the addition number, in token 1.
			// -1 means the number is absent or does not parse.
			int result = -1;
			int index = -1;
			if (stringtype == TQProtocolStringTypes.Addition)
			{
				if (tokens.Length >= 4)
				{
					index = 1;
				}
			}

			if (index > -1)
			{
				try
				{
					result = int.Parse(tokens[index].Trim(), NumberStyles.AllowLeadingSign);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets statuscode.
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <returns></returns>
		public static TQStatusCodes StatusCodeOfResponse(string values)
		{
			return StatusCodeOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets statuscode.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <returns></returns>
		public static TQStatusCodes StatusCodeOfResponse(string[] tokens)
		{
			// The status sits in token 1, and only its first two characters are converted to
			// TQStatusCodes. A token shorter than two characters, or a conversion that throws,
			// gives None.
			var result = TQStatusCodes.None;
			if (tokens.Length >= 2)
			{
				try
				{
					result = StatusCode(tokens[1]);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets errorcode.
		/// </summary>
		/// <param name="values">Values string.</param>
		/// <returns></returns>
		public static TQErrorCodes ErrorCodeOfResponse(string values)
		{
			return ErrorCodeOfResponse(values.Split('|'));
		}

		/// <summary>
		/// Gets errorcode.
		/// </summary>
		/// <param name="tokens">Values tokens.</param>
		/// <returns></returns>
		public static TQErrorCodes ErrorCodeOfResponse(string[] tokens)
		{
			// Uses the same layout as the status code: the first two characters of token 1 are
			// converted to TQErrorCodes, and None is returned on failure.
			var result = TQErrorCodes.None;
			if (tokens.Length >= 2)
			{
				try
				{
					result = ErrorCode(tokens[1]);
				}
				catch { }
			}
			return result;
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Replaces invalid chars of parameters.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ReplaceInvalidChars(string value)
		{
			// Removes every occurrence of TQProtocolConstants.FAILURE_INVALID_CHAR; value must not
			// be null.
			if (value.Contains(TQProtocolConstants.FAILURE_INVALID_CHAR))
			{
				value = value.Replace(TQProtocolConstants.FAILURE_INVALID_CHAR, "");
			}
			return value;
		}

		/// <summary>
		/// Gets sensortype from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQMeasurementModes SensorType(string value)
		{
			// Wire codes "1" and "2" are the only sensor types; anything else, including "0", is
			// None.
			switch (value)
			{
				case "1":
					return TQMeasurementModes.Conductivity;
				case "2":
					return TQMeasurementModes.Fluorescence;
				default:
					return TQMeasurementModes.None;
			}
		}

		/// <summary>
		/// Gets sensorstate from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQDeviceStatus DeviceStatus(string value)
		{
			// Codes "0" to "3" map to the device states, and an unknown code falls back to None,
			// just like "0".
			switch (value)
			{
				case "0":
					return TQDeviceStatus.None;
				case "2":
					return TQDeviceStatus.Pushing;
				case "1":
					return TQDeviceStatus.MeasurementQuiet;
				case "3":
					return TQDeviceStatus.MeasurementPushing;
				default:
					return TQDeviceStatus.None;
			}
		}

		/// <summary>
		/// Gets connection type from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQConnectionTypes ConnectionType(string value)
		{
			// Matching is case-sensitive, so "b" or "f" give None.
			switch (value)
			{
				case "B":
					return TQConnectionTypes.BluetoothClassic;
				case "F":
					return TQConnectionTypes.Radio;
				case "C":
					return TQConnectionTypes.USB;
				default:
					return TQConnectionTypes.None;
			}
		}

		/// <summary>
		/// Gets module type from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQModuleTypes ModuleType(string value)
		{
			// Unlike ConnectionType, a USB-only module is reported as "0" rather than "C".
			switch (value)
			{
				case "B":
					return TQModuleTypes.Bluetooth;
				case "F":
					return TQModuleTypes.Radio;
				case "0":
					return TQModuleTypes.USBOnly;
				default:
					return TQModuleTypes.None;
			}
		}

		/// <summary>
		/// Gets fluorescence type from response.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="sensortype"></param>
		/// <returns></returns>
		public static TQFluorescenceModes FluorescenceType(string value, TQMeasurementModes sensortype)
		{
			switch (sensortype)
			{
				case TQMeasurementModes.Fluorescence:
					switch (value)
					{
						case "0":
							return TQFluorescenceModes.None;
						case "1":
							return TQFluorescenceModes.Fluorescein;
						case "2":
							return TQFluorescenceModes.Rhodamine;
						default:
							return TQFluorescenceModes.None;
					}
				default:
					switch (value)
					{
						case "0":
							return TQFluorescenceModes.None;
						default:
							return TQFluorescenceModes.None;
					}
			}
		}

		/// <summary>
		/// Gets response fluorescence type.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="sensortype"></param>
		/// <returns></returns>
		public static string FluorescenceType(TQFluorescenceModes value, TQMeasurementModes sensortype)
		{
			// Inverse of the string overload above for fluorescence sensors; every other sensor
			// type, and any unlisted mode, encodes as "0".
			switch (sensortype)
			{
				case TQMeasurementModes.Fluorescence:
					switch (value)
					{
						case TQFluorescenceModes.None:
							return "0";
						case TQFluorescenceModes.Fluorescein:
							return "1";
						case TQFluorescenceModes.Rhodamine:
							return "2";
						default:
							return "0";
					}
				default:
					return "0";
			}
		}

		/// <summary>
		/// Gets response values type.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQValuesTypes ValuesType(string value)
		{
			// Only the first letter of the token decides the type, so "h3" and "h" both give
			// Header.
			switch (value.Length > 0 ? value.Substring(0, 1) : "")
			{
				case "z":
					return TQValuesTypes.Measurement;
				case "y":
					return TQValuesTypes.Pushing;
				case "h":
					return TQValuesTypes.Header;
				case "k":
					return TQValuesTypes.Calibration;
				case "i":
					return TQValuesTypes.Addition;
				case "j":
					return TQValuesTypes.Info;
				case "o":
					return TQValuesTypes.Ok;
				case "e":
					return TQValuesTypes.Error;
				default:
					return TQValuesTypes.None;
			}
		}

		/// <summary>
		/// Gets device address from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Address(string value)
		{
			// The address is the character right after the type letter, e.g. "3" from "h3|...".
			// Only "x" or a single decimal digit is accepted. Anything else, or a string shorter
			// than two characters, gives "".
			if (value.Length > 1)
			{
				var substring = value.Substring(1, 1);
				if (substring.Equals("x"))
					return substring;
				else if (byte.TryParse(substring, out byte dummy))
					return substring;
			}
			return "";
		}

		/// <summary>
		/// Gets statuscode from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQStatusCodes StatusCode(string value)
		{
			var result = TQStatusCodes.None;
			if (value.Length > 1)
			{
				try
				{
					result = ValueHelper.StringToEnum<TQStatusCodes>(value.Substring(0, 2));
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Gets errorcode from response.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TQErrorCodes ErrorCode(string value)
		{
			var result = TQErrorCodes.None;
			if (value.Length > 1)
			{
				try
				{
					result = ValueHelper.StringToEnum<TQErrorCodes>(value.Substring(0, 2));
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Encodes calibration volume.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string EncodeCalibrationVolume(double value)
		{
			var result = "";
			// The base volume is converted to mL and multiplied by 1000, so 2.5 mL becomes "2500".
			// A NaN input gives "", and so does a result longer than ten characters.
			var volume = UnitVolumeList.Instance.ValueFromBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
			volume *= 1000d;
			if (!double.IsNaN(volume))
			{
				result = ValueHelper.IntToString((int)Math.Round(volume, 0), "");
				if (result.Length > 10)
					result = "";
			}
			return result;
		}

		/// <summary>
		/// Encodes calibration concentration.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="tqmeasurementmode"></param>
		/// <returns></returns>
		public static string EncodeCalibrationConcetration(double value, TQMeasurementModes tqmeasurementmode)
		{
			// The base concentration is converted to g/L through the conductivity or fluorescence
			// unit list and sent in tenths, so 1.5 g/L becomes "15". Other measurement modes and
			// NaN give "", as does a result longer than ten characters.
			var result = "";
			var concentration = value;
			if (!double.IsNaN(concentration))
			{
				switch (tqmeasurementmode)
				{
					case TQMeasurementModes.Conductivity:
						concentration = UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(concentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
						concentration *= 10d;
						result = Convert.ToString((int)Math.Round(concentration, 0));
						break;
					case TQMeasurementModes.Fluorescence:
						concentration = UnitTQConcentrationAdditionFluorescenceList.Instance.ValueFromBaseAsFloat(concentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
						concentration *= 10d;
						result = Convert.ToString((int)Math.Round(concentration, 0));
						break;
				}
				if (result.Length > 10)
					result = "";
			}
			return result;
		}

		/// <summary>
		/// Decodes parameter.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string DecodeParameter(string value)
		{
			// Hex text is turned into bytes and read as UTF-8; StationIDOfResponse uses it for the
			// station id.
			return EncodingHelper.HexStringToUTF8(value);
		}

		/// <summary>
		/// Decodes calibration volume
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static double DecodeCalibrationVolume(string value)
		{
			// int.MinValue is the parse-failure sentinel, so text equal to int.MinValue also gives
			// NaN. The integer is read as mL, converted to the base unit and divided by 1000,
			// undoing EncodeCalibrationVolume: "2500" gives 2.5 mL in base units.
			var result = double.NaN;
			var volume = ValueHelper.StringToInt(value, int.MinValue);
			if (volume > int.MinValue)
			{
				result = UnitVolumeList.Instance.ValueToBaseAsFloat(volume, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
				result /= 1000d;
			}
			return result;
		}

		/// <summary>
		/// Decodes calibration concentration.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="tqmeasurementmode"></param>
		/// <returns></returns>
		public static double DecodeCalibrationConcentration(string value, TQMeasurementModes tqmeasurementmode)
		{
			// Inverse of EncodeCalibrationConcetration: the integer is taken as tenths of g/L, so
			// "15" gives 1.5 g/L in base units. Unknown modes and text that does not parse give
			// NaN.
			var result = double.NaN;
			var concentration = ValueHelper.StringToInt(value, int.MinValue);
			if (concentration > int.MinValue)
			{
				switch (tqmeasurementmode)
				{
					case TQMeasurementModes.Conductivity:
						result = UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(concentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
						result /= 10d;
						break;
					case TQMeasurementModes.Fluorescence:
						result = UnitTQConcentrationAdditionFluorescenceList.Instance.ValueToBaseAsFloat(concentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
						result /= 10d;
						break;
				}
			}
			return result;
		}
		#endregion
	}
}
