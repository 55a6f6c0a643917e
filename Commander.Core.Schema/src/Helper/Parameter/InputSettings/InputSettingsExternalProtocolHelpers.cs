/*
 * Turns a received hex string into per-byte display entries and marks each byte's role in a
 * configured external protocol frame. Both public update methods share one pipeline: reset every
 * entry and the values dictionary, find the start marker, find the stop marker at or after it, and
 * check the pair against the frame length. The payload is then cut into values, either by a table
 * of fixed positions or at a separator pattern. Each value is stored in ValuesDictionary under a
 * one-based number and parsed from its ASCII text; UpdateValuesListFromDevice merges
 * device-reported values into the same dictionary.
 */
using System.Collections.ObjectModel;

using Melvato.Core.Common.Helpers.Strings;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;


namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
    public class InputSettingsExternalProtocolHelpers
    {
        #region Methods

        /// <summary>
        /// Reads two hex digits per byte, so a trailing odd digit is dropped. The shown number is
        /// kept only for byte 1 and every fifth byte, so "414243" gives numbers "1", "", "" as a
        /// sparse ruler.
        /// </summary>
        public static ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> HexStringToProtocolList(string value)
        {
            ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> result = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();
            int fontsize = ConfigObject.Instance.FontSize;
            for (int a = 0; a < value.Length; a += 2)
            {
                if (a < value.Length - 1)
                {
                    string hex = value.Substring(a, 2);
                    char character = hex.HexCharacterToChar();
                    int number = (a / 2) + 1;
                    InputSettingsExternalProtocolProtocolPartObject item = new InputSettingsExternalProtocolProtocolPartObject(fontsize)
                    {
                        Number = number.ToString(),
                        Character = character,
                        ASCII = character.CharToASCII(),
                        Hex = hex,
                        Symbol = character.CharToSymbol(false),
                    };
                    if (number % 5 == 0)
                        item.Number = number.ToString();
                    else if (number == 1)
                        item.Number = number.ToString();
                    else
                        item.Number = string.Empty;
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Resets the role, payload position and value label of every byte and empties the parsed
        /// values; the bytes themselves are kept.
        /// </summary>
        public static void ClearProtocolAndValuesList(InputSettingsExternalProtocolObject externalprotocol)
        {
            foreach (var item in externalprotocol.ProtocolList)
            {
                item.InfoType = InputSettingsExternalProtocolInfoTypes.None;
                item.Position = string.Empty;
                item.Value = string.Empty;
            }
            externalprotocol.ValuesDictionary.Clear();
        }

        /// <summary>
        /// Positional mode. An empty list only clears the values. If the settings fail
        /// ProtocolValid, the bytes stay reset; a failed start/stop check returns after the markers
        /// are drawn, with no values.
        /// </summary>
        public static void UpdateProtocolListPosition(InputSettingsExternalProtocolObject externalprotocol)
        {
            if (externalprotocol.ProtocolList.Count < 1)
            {
                externalprotocol.ValuesDictionary.Clear();
                return;
            }
            ClearProtocolAndValuesList(externalprotocol);
            if (!ProtocolValid(externalprotocol))
                return;
            // Stays invalid when no start marker is configured; the later steps then anchor the
            // frame at its stop marker.
            int startpos = StringConstants.POSITION_INVALID;
            if (StartStringValid(externalprotocol))
                startpos = UpdateStart(externalprotocol, startpos);
            // Runs even without a stop marker configured; StartStopPositionValid decides whether a
            // missing hit matters.
            int stoppos = UpdateStop(externalprotocol, startpos);
            // Passing this check means at least one of startpos and stoppos is valid, which the
            // bounds in UpdatePositions and UpdateSeparators rely on.
            if (!StartStopPositionValid(startpos, stoppos, externalprotocol))
                return;
            UpdatePositions(externalprotocol, startpos, stoppos);
        }

        /// <summary>
        /// Separator mode: the same marker pipeline as UpdateProtocolListPosition, but the payload
        /// is split wherever SeparatorHex occurs.
        /// </summary>
        public static void UpdateProtocolListSeparator(InputSettingsExternalProtocolObject externalprotocol)
        {
            if (externalprotocol.ProtocolList.Count < 1)
            {
                externalprotocol.ValuesDictionary.Clear();
                return;
            }
            ClearProtocolAndValuesList(externalprotocol);
            if (!ProtocolValid(externalprotocol))
                return;
            int startpos = StringConstants.POSITION_INVALID;
            if (StartStringValid(externalprotocol))
                startpos = UpdateStart(externalprotocol, startpos);
            int stoppos = UpdateStop(externalprotocol, startpos);
            if (!StartStopPositionValid(startpos, stoppos, externalprotocol))
                return;
            UpdateSeparators(externalprotocol, startpos, stoppos);
        }

        /// <summary>
        /// Searches from initpos, or 0 if it is invalid, and labels bytes only on a hit. Bytes
        /// before the marker become OutOfRange, the marker becomes Start, and bytes from startpos +
        /// Length on become OutOfLength; the rest is payload numbered from 1. Example: startpos 2,
        /// a one-character start and Length 10 give OutOfRange at 0–1, Start at 2, positions 1–9 at
        /// 3–11 and OutOfLength from 12, so Length includes the start marker.
        /// </summary>
        private static int UpdateStart(InputSettingsExternalProtocolObject externalprotocol, int initpos)
        {
            if (!PositionValid(initpos))
                initpos = 0;
            int startpos = PositionOfHex(externalprotocol.ProtocolList, externalprotocol.StartHex, initpos, externalprotocol.ProtocolList.Count);
            if (PositionValid(startpos))
                for (int a = initpos; a < externalprotocol.ProtocolList.Count; a++)
                    if (a < startpos)
                    {
                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.OutOfRange;
                        externalprotocol.ProtocolList[a].Position = "";
                    }
                    else if (a < startpos + externalprotocol.StartASCII.Length)
                    {
                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Start;
                        externalprotocol.ProtocolList[a].Position = "";
                    }
                    else if (a >= startpos + externalprotocol.Length)
                    {
                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.OutOfLength;
                        externalprotocol.ProtocolList[a].Position = "";
                    }
                    else
                    {
                        int position = a - startpos - externalprotocol.StartASCII.Length + 1;
                        if (position % 5 == 0)
                            externalprotocol.ProtocolList[a].Position = position.ToString();
                        else if (position == 1)
                            externalprotocol.ProtocolList[a].Position = position.ToString();
                        else
                            externalprotocol.ProtocolList[a].Position = string.Empty;
                    }
            return startpos;
        }

        /// <summary>
        /// With a valid start, the stop search is moved to at or after startpos, and labelling
        /// begins there, so the payload numbered by UpdateStart keeps its numbers. Bytes after the
        /// stop marker are OutOfRange below startpos + Length and OutOfLength beyond it.
        /// </summary>
        private static int UpdateStop(InputSettingsExternalProtocolObject externalprotocol, int startpos)
        {
            int initpos = 0;
            int stoppos = PositionOfHex(externalprotocol.ProtocolList, externalprotocol.StopHex, 0, externalprotocol.ProtocolList.Count);
            if (PositionValid(startpos))
            {
                initpos = startpos;
                // If the first hit is before startpos, the search is repeated from startpos onward,
                // one byte further each time, until a hit at or after it is found or none is left.
                int searchpos = startpos;
                while ((PositionValid(stoppos)) && (stoppos < startpos))
                    stoppos = PositionOfHex(externalprotocol.ProtocolList, externalprotocol.StopHex, searchpos++, externalprotocol.ProtocolList.Count);
            }
            int position = 1;
            if (PositionValid(stoppos))
                for (int a = initpos; a < externalprotocol.ProtocolList.Count; a++)
                {
                    // Without a start, the frame is measured back from the stop. Example: stoppos
                    // 8, a one-character stop and Length 6 make 0–2 OutOfLength and number 3–7 as
                    // 1–5; index 8 is numbered too, but the branch below then marks it Stop and
                    // blanks its position.
                    if (!PositionValid(startpos))
                    {
                        if (a < stoppos + externalprotocol.StopASCII.Length - externalprotocol.Length)
                        {
                            externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.OutOfLength;
                            externalprotocol.ProtocolList[a].Position = "";
                        }
                        else if (a < stoppos + 1)
                        {
                            if (position % 5 == 0)
                                externalprotocol.ProtocolList[a].Position = position.ToString();
                            else if (position == 1)
                                externalprotocol.ProtocolList[a].Position = position.ToString();
                            else
                                externalprotocol.ProtocolList[a].Position = string.Empty;
                            position++;
                        }
                    }
                    if (a > stoppos - 1)
                    {
                        if (a < stoppos + externalprotocol.StopASCII.Length)
                        {
                            externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Stop;
                            externalprotocol.ProtocolList[a].Position = "";
                        }
                        else if (a < startpos + externalprotocol.Length)
                        {
                            externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.OutOfRange;
                            externalprotocol.ProtocolList[a].Position = "";
                        }
                        else
                        {
                            externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.OutOfLength;
                            externalprotocol.ProtocolList[a].Position = "";
                        }
                    }
                }
            return stoppos;
        }

        /// <summary>
        /// initpos is the first payload byte, either after the start marker or measured back from
        /// the stop and clamped at 0; maxpos is the exclusive end. A table item needs a positive
        /// Length and must fit before maxpos. Example: with initpos 3, Start 1 and Length 4 cover
        /// bytes 3–6, which needs maxpos of at least 7.
        /// </summary>
        private static void UpdatePositions(InputSettingsExternalProtocolObject externalprotocol, int startpos, int stoppos)
        {
            int initpos;
            if (PositionValid(startpos))
                initpos = startpos + externalprotocol.StartASCII.Length;
            else
            {
                initpos = stoppos + externalprotocol.StopASCII.Length - externalprotocol.Length;
                if (initpos < 0)
                    initpos = 0;
            }
            int maxpos;
            if (PositionValid(stoppos))
                maxpos = stoppos;
            else
                maxpos = System.Math.Min(startpos + externalprotocol.Length, externalprotocol.ProtocolList.Count);
            // Flips after each accepted item so neighbouring values alternate roles; skipped items
            // do not flip it.
            bool altvalue = false;
            foreach (var tableitem in externalprotocol.PositionTableItems)
                if (((tableitem.Length > 0)) && (((initpos - 1 + tableitem.Start + tableitem.Length) <= maxpos)))
                {
                    int index = initpos - 1 + tableitem.Start;
                    // The first byte carries the two-digit number Index + 1, so Index 0 shows
                    // "01".
                    externalprotocol.ProtocolList[index].Value = string.Format("{0:D2}", tableitem.Index + 1);
                    string ascii = string.Empty;
                    for (int a = index; a < (index + tableitem.Length); a++)
                        if (a < maxpos)
                        {
                            ascii += externalprotocol.ProtocolList[a].ASCII;
                            // A byte already claimed by an earlier item becomes DoubleValue, which
                            // shows overlapping definitions.
                            switch (externalprotocol.ProtocolList[a].InfoType)
                            {
                                case InputSettingsExternalProtocolInfoTypes.DoubleValue:
                                case InputSettingsExternalProtocolInfoTypes.Value:
                                case InputSettingsExternalProtocolInfoTypes.ValueAlternate:
                                    externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.DoubleValue;
                                    break;
                                default:
                                    if (altvalue)
                                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.ValueAlternate;
                                    else
                                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Value;
                                    break;
                            }
                        }
                    // Convert.ToByte throws OverflowException when Index + 1 lies outside 0–255;
                    // the key matches the label on the first byte.
                    byte selectorindex = System.Convert.ToByte(tableitem.Index + 1);
                    externalprotocol.ValuesDictionary.Add(selectorindex, new InputSettingsExternalProtocolValueObject()
                    {
                        Index = selectorindex,
                        ASCII = ascii,
                        Value = ascii.DecimalStringToFloat(),
                    });
                    altvalue = !altvalue;
                }
        }

        /// <summary>
        /// Uses the same initpos and maxpos as UpdatePositions and numbers the fields from 1.
        /// Example: payload bytes of 12;34;5 with ";" as the separator yield 1 = "12", 2 = "34" and
        /// 3 = "5". Adjacent separators still add an entry with empty text; only an empty trailing
        /// field is dropped.
        /// </summary>
        private static void UpdateSeparators(InputSettingsExternalProtocolObject externalprotocol, int startpos, int stoppos)
        {
            int initpos;
            if (PositionValid(startpos))
                initpos = startpos + externalprotocol.StartASCII.Length;
            else
            {
                initpos = stoppos + externalprotocol.StopASCII.Length - externalprotocol.Length;
                if (initpos < 0)
                    initpos = 0;
            }
            int maxpos;
            if (PositionValid(stoppos))
                maxpos = stoppos;
            else
                maxpos = System.Math.Min(startpos + externalprotocol.Length, externalprotocol.ProtocolList.Count);
            byte id = 1;
            string ascii = string.Empty;
            int separatorpos = PositionOfHex(externalprotocol.ProtocolList, externalprotocol.SeparatorHex, initpos, maxpos);
            while (PositionValid(separatorpos))
            {
                externalprotocol.ProtocolList[initpos].Value = string.Format("{0:D2}", id);
                for (int a = initpos; a < separatorpos; a++)
                {
                    externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Value;
                    ascii += externalprotocol.ProtocolList[a].ASCII;
                }
                externalprotocol.ValuesDictionary.Add(id, new InputSettingsExternalProtocolValueObject()
                {
                    Index = id,
                    ASCII = ascii,
                    Value = ascii.DecimalStringToFloat(),
                });
                id++;
                ascii = string.Empty;
                // PositionOfHex bounds only a hit's first byte, so a separator may run past
                // maxpos; this test keeps the labels at and after maxpos.
                for (int a = separatorpos; a < separatorpos + externalprotocol.SeparatorASCII.Length; a++)
                    if (a < maxpos)
                        externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Separator;
                initpos = separatorpos + externalprotocol.SeparatorASCII.Length;
                separatorpos = PositionOfHex(externalprotocol.ProtocolList, externalprotocol.SeparatorHex, initpos, maxpos);
            }
            for (int a = initpos; a < maxpos; a++)
            {
                externalprotocol.ProtocolList[initpos].Value = string.Format("{0:D2}", id);
                externalprotocol.ProtocolList[a].InfoType = InputSettingsExternalProtocolInfoTypes.Value;
                ascii += externalprotocol.ProtocolList[a].ASCII;
            }
            // A payload that ends on a separator leaves an empty tail, and no entry is added for
            // it.
            if (!string.IsNullOrEmpty(ascii))
                externalprotocol.ValuesDictionary.Add(id, new InputSettingsExternalProtocolValueObject()
                {
                    Index = id,
                    ASCII = ascii,
                    Value = ascii.DecimalStringToFloat(),
                });
        }

        private static bool StartStringValid(InputSettingsExternalProtocolObject externalprotocol)
        {
            if (externalprotocol.StartASCII.Length < 1)
                return false;
            return true;
        }

        private static bool StopStringValid(InputSettingsExternalProtocolObject externalprotocol)
        {
            if (externalprotocol.StopASCII.Length < 1)
                return false;
            return true;
        }

        /// <summary>
        /// A frame needs a positive Length and at least one marker to anchor it; whether a marker
        /// exists is judged by its ASCII length, while the searches use its hex form.
        /// </summary>
        private static bool ProtocolValid(InputSettingsExternalProtocolObject externalprotocol)
        {
            if (externalprotocol.Length < 1)
                return false;
            if ((!StartStringValid(externalprotocol)) && (!StopStringValid(externalprotocol)))
                return false;
            return true;
        }

        private static bool PositionValid(int position)
        {
            return position > StringConstants.POSITION_INVALID;
        }

        /// <summary>
        /// Fails when a configured marker was not found, when the stop lies past startpos + Length
        /// - 1, or when a start-less frame would begin before index 0. Examples: start 2 with
        /// Length 10 rejects a stop at 12; stoppos 3 with a one-character stop and Length 10 gives
        /// 3 + 1 - 10 = -6 and fails.
        /// </summary>
        private static bool StartStopPositionValid(int startpos, int stoppos, InputSettingsExternalProtocolObject externalprotocol)
        {
            if ((!PositionValid(startpos)) && (StartStringValid(externalprotocol)))
                return false;
            if ((!PositionValid(stoppos)) && (StopStringValid(externalprotocol)))
                return false;
            if ((PositionValid(startpos)) && (PositionValid(stoppos)) && (stoppos > (startpos + externalprotocol.Length - 1)))
                return false;
            if ((!PositionValid(startpos)) && ((stoppos + externalprotocol.StopASCII.Length - externalprotocol.Length) < 0))
                return false;
            return true;
        }

        /// <summary>
        /// Leading wildcards, two digits each, are stripped before the search and subtracted from
        /// the hit, so the result is where the whole pattern begins. Example: a wildcard followed
        /// by 0D, with 0D found at 5, returns 4. Only the first concrete byte is held below stop,
        /// wildcards further in match anything, and a pattern that runs past the list end fails.
        /// </summary>
        private static int PositionOfHex(ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> protocollist, string hex, int start, int stop)
        {
            var hexlist = hex.HexStringToHexList();
            int wildcountnish = 0;
            for (int a = 0; a < hexlist.Count; a++)
            {
                if (!hexlist[a].Equals(StringConstants.HEXSTRING_WILDCARD, System.StringComparison.OrdinalIgnoreCase))
                    break;
                wildcountnish++;
            }
            if (wildcountnish > 0)
                hexlist = hex.Remove(0, 2 * wildcountnish).HexStringToHexList();
            if (hexlist.Count > 0)
                for (int index = start; index < stop; index++)
                    if (protocollist[index].Hex.Equals(hexlist[0], System.StringComparison.OrdinalIgnoreCase))
                    {
                        bool result = true;
                        for (int hexindex = 1; hexindex < hexlist.Count; hexindex++)
                        {
                            if (index + hexindex >= protocollist.Count)
                            {
                                result = false;
                                break;
                            }
                            if ((!hexlist[hexindex].Equals(StringConstants.HEXSTRING_WILDCARD, System.StringComparison.OrdinalIgnoreCase)) && (!protocollist[index + hexindex].Hex.Equals(hexlist[hexindex], System.StringComparison.OrdinalIgnoreCase)))
                            {
                                result = false;
                                break;
                            }
                        }
                        if (result)
                            return index - wildcountnish;
                    }
            return StringConstants.POSITION_INVALID;
        }

        /// <summary>
        /// Each newline-separated line is split on STRING_BLANK into an index and a decimal value,
        /// and later parts are ignored. Lines with fewer than two parts, or whose index parses to
        /// 0, are skipped. For example, parts that parse to 3 and 12.5 set DeviceValue 12.5 on
        /// entry 3.
        /// </summary>
        public static void UpdateValuesListFromDevice(InputSettingsExternalProtocolObject externalprotocol, string data)
        {
            foreach (string valueitem in data.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var valueitemparts = valueitem.Split(new string[] { StringConstants.STRING_BLANK }, System.StringSplitOptions.RemoveEmptyEntries);
                if (valueitemparts.Length > 1)
                {
                    byte index = ValueHelper.StrToByte(valueitemparts[0]);
                    if (index > 0)
                    {
                        double value = valueitemparts[1].DecimalStringToFloat();
                        // A NaN value leaves the dictionary alone, yet the line still sets
                        // ValuesFromDevice.
                        if (!double.IsNaN(value))
                        {
                            // An entry missing from the payload is created with only Index and
                            // DeviceValue.
                            if (externalprotocol.ValuesDictionary.ContainsKey(index))
                                externalprotocol.ValuesDictionary[index].DeviceValue = value;
                            else
                                externalprotocol.ValuesDictionary.Add(index, new InputSettingsExternalProtocolValueObject()
                                {
                                    Index = index,
                                    DeviceValue = value,
                                });
                        }
                        externalprotocol.ValuesFromDevice = true;
                    }
                }
            }
        }

        #endregion
    }
}
