/*
 * Parses a line-based schema text into a SchemaObject, and decodes value, default and status
 * replies against the schema it built. LoadSchemaTxt appends lines together and cuts a statement
 * at each ":=". It then dispatches on the leading marker: "*" and "<" fill device and status
 * fields, "&" the error texts, "/" the parameter list that builds the item tree, and markers
 * containing "?" add texts and limits to items already in that tree. Order matters: LanguageCount
 * from the "*" block decides how every item payload is split, and a "?" block only finds items
 * that an earlier "/" block created.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Commander.Core.Communication.Helpers.Schema
{
    /// <summary>
    /// Holds no state of its own: every parser writes into the SchemaObject, item or list it is
    /// given, or returns its result.
    /// </summary>
    public class SchemaTextHelper
    {
        #region #### Schemadatei im Text-Format ####
        /// <summary>
        /// Returns ErrorConstants.ERR_FILE_NOT_FOUND without touching the schema when the file is
        /// absent. Otherwise it returns what LoadSchemaTxt returns: 0 after the whole file was
        /// read, or 99 if any step threw.
        /// </summary>
        public static int LoadSchemaTxtFile(string filename, SchemaObject schema)
        {
            if (!FileHelper.FileExists(filename))
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            // The schema is reset and refilled only on this path, inside LoadSchemaTxt.
            return (LoadSchemaTxt(filename, schema));
        }

        private static int LoadSchemaTxt(string filename, SchemaObject schema)
        {
            StreamReader textfile;
            // block carries text across lines. Each line is appended with no separator between
            // them, so a statement may span several lines. Only what follows the last processed
            // ":=" stays in block, and text after the final ":=" of the file is never processed.
            string line, block = "";
            string command;

            //Schemadatei einlesen
            try
            {
                // The reset happens before the first line is read, and statements are then applied
                // one by one. A throw part-way returns 99 with the earlier statements already
                // applied to the schema.
                schema.Clear();

                using (textfile = new StreamReader(FileHelper.OpenRead(filename)))
                {
                    while ((line = textfile.ReadLine()) != null)
                    {
                        block += line;
                        // A ":=" ends a statement, but only the first ":=" in block is handled per
                        // line. A line holding two terminators leaves the second statement waiting
                        // in block until a later line that contains ":=" is read.
                        if (line.Contains(":="))
                        {
                            // Example: block `* data:=rest` gives command `* data` and leaves
                            // `rest` in block for the next statement.
                            command = block.Substring(0, block.IndexOf(":="));
                            block = block.Remove(0, block.IndexOf(":=") + ":=".Length);

                            command = command.Trim();
                            // The marker is the text up to the first space, and the payload is the
                            // rest, trimmed. Example: `abc? ! "x"` gives marker `abc?` and payload
                            // `! "x"`. A command with no space makes IndexOf return -1, Substring
                            // throws, and the whole load ends with 99.
                            line = command.Substring(0, command.IndexOf(" "));
                            command = command.Remove(0, line.Length);
                            command = command.Trim();

                            // The first four markers must match exactly. The item marker matches
                            // any token that contains "?". Any other marker is ignored and its
                            // statement dropped.
                            if (line == "*")
                            {
                                // Sets LanguageCount among other fields, which every item reader
                                // uses to count its segments, so this statement has to precede the
                                // "?" statements.
                                TxtBlockDeviceInfo(command, schema);
                            }
                            else if (line == "<")
                            {
                                TxtBlockStatusInfo(command, schema);
                            }
                            else if (line == "&")
                            {
                                TxtBlockErrorList(command, schema);
                            }
                            else if (line == "/")
                            {
                                // Creates the items that later "?" statements look up by path, so
                                // it has to precede them.
                                TxtBlockParameterList(command, schema);
                            }
                            else if (line.Contains("?"))
                            {
                                // The whole marker, "?" included, goes in as the first argument;
                                // TxtBlockItem cuts the path from it itself. The return value is
                                // not checked, so an unknown path does not stop the load.
                                TxtBlockItem(line, command, schema);
                            }
                        }
                    }
                    textfile.Dispose();
                }

                return 0;
            }
            catch
            {
                // Any exception reaching this point yields 99. That includes reading errors, the
                // marker split, and block parsers that do not catch their own errors, such as the
                // device and status readers.
                return 99;
            }
        }


        /// <summary>
        /// Reads eight header fields from one trimmed payload through ProtocolParameter lookups,
        /// three as bytes and the rest as strings. It returns true unless a lookup throws, and such
        /// an exception propagates to LoadSchemaTxt.
        /// </summary>
        public static bool TxtBlockDeviceInfo(string block, SchemaObject schema)
        {
            block = block.Trim();
            schema.SystemVersion = ProtocolParameter.ParameterString(ProtocolParameters.OperatingSystem, block);
            schema.DeviceType = ProtocolParameter.ParameterString(ProtocolParameters.DeviceType, block);
            schema.Setup = ProtocolParameter.ParameterString(ProtocolParameters.SetupVersion, block);
            // ConfigCount, LanguageID and LanguageCount below are read as bytes as well.
            // LanguageCount is the value the item readers compare their segment index against.
            schema.ConfigID = ProtocolParameter.ParameterByte(ProtocolParameters.ConfigID, block);
            schema.ConfigCount = ProtocolParameter.ParameterByte(ProtocolParameters.ConfigCount, block);
            schema.LanguageID = ProtocolParameter.ParameterByte(ProtocolParameters.LanguageID, block);
            schema.LanguageCount = ProtocolParameter.ParameterByte(ProtocolParameters.LanguageCount, block);
            schema.IDCrc = ProtocolParameter.ParameterString(ProtocolParameters.EpromCrc, block);

            return true;
        }

        /// <summary>
        /// Same pattern as the device header: eight status fields, two of them bytes, are taken
        /// from the trimmed payload. Nothing set here is read again by the parsers in this class.
        /// It returns true unless a lookup throws.
        /// </summary>
        public static bool TxtBlockStatusInfo(string block, SchemaObject schema)
        {
            block = block.Trim();
            schema.SoftwareVersion = ProtocolParameter.ParameterString(ProtocolParameters.SoftwareVersion, block);
            schema.HardwareVersion = ProtocolParameter.ParameterString(ProtocolParameters.HardwareVersion, block);
            schema.SerialNumber = ProtocolParameter.ParameterString(ProtocolParameters.SerialNumber, block);
            schema.OverlayNumber = ProtocolParameter.ParameterByte(ProtocolParameters.OverlayNumber, block);
            schema.ErrorCode = ProtocolParameter.ParameterString(ProtocolParameters.ErrorCode, block);
            schema.ConnectionPort = ProtocolParameter.ParameterByte(ProtocolParameters.ConnectionPort, block);
            schema.Device = ProtocolParameter.ParameterString(ProtocolParameters.DeviceLabel, block);
            schema.DeviceClassID = ProtocolParameter.ParameterString(ProtocolParameters.DeviceClass, block);

            return true;
        }

        /// <summary>
        /// Decodes a value reply. Segments are split at "|" with quotes not considered, and each
        /// may start with an error flag `&amp;0x....` and an optional cause part `:0x....`,
        /// followed by `path=value`. Values go to the matching schema items and error flags are
        /// ORed together. Exceptions are swallowed, so segments before the failing one stay applied
        /// and the flags collected so far are returned.
        /// </summary>
        public static Tuple<ushort, ushort> TxtBlockValue(string block, SchemaObject schema, Helpers.CommandList.ErrorCommandList errorcommandlist)
        {
            ObservableCollection<string> values;
            ushort errorwarningflag = 0x00;      //Eventuelle Alarm- und Stöhrmeldung
            ushort causeactionflag = 0x00;       //Eventuelle Ursache- und Abhilfe
            try
            {
                // With quote balancing off, a "|" inside a value always splits it.
                values = SplitBlock(block, "|", false);

                //Fehlerflag
                foreach (string item in values)
                {
                    // Only leading whitespace is removed, so trailing spaces stay part of the
                    // value written below.
                    string currentItem = item.TrimStart();
                    if (currentItem.StartsWith("&0x"))
                    {
                        // The six characters after "&" are read as the flag and then seven
                        // characters are removed. Example: `&0x0004:0x0002P=5` ORs in the word
                        // parsed from `0x0004`, leaves `:0x0002P=5`, and the cause part is dropped
                        // next, leaving `P=5`. A segment shorter than seven characters throws here
                        // and ends the loop.
                        errorwarningflag |= ValueHelper.HexStrToWord(currentItem.Substring("&".Length, 6), 0);
                        currentItem = currentItem.Remove(0, "&".Length + 6);
                        // The list receives the original segment, flag text included, not the
                        // stripped remainder.
                        if (errorcommandlist != null) errorcommandlist.AddItem(item);
                        if (currentItem.StartsWith(":0x"))
                            currentItem = currentItem.Remove(0, ":".Length + 6);
                    }

                    // A segment without "=" contributes only its flag.
                    if (currentItem.Contains("="))
                    {
                        string tmpPath, tmpValue;
                        SchemaItem valueitem;

                        // The path is everything before the first "=" and the value everything
                        // after it, so further "=" characters stay in the value: `P=a=b` writes
                        // "a=b" to item P.
                        tmpPath = currentItem.Substring(0, currentItem.IndexOf("="));
                        tmpValue = currentItem.Substring((currentItem.IndexOf("=") + "=".Length));
                        valueitem = SchemaHelper.ItemOfPath(schema.MainMenu as SchemaItem, tmpPath);
                        // Unknown paths are skipped silently. A found item gets the new Value and
                        // has Modified cleared.
                        if (valueitem != null)
                        {
                            valueitem.Value = tmpValue;
                            valueitem.Modified = false;
                        }
                    }
                }
            }
            catch
            {
                //Fehler unterdrücken
            }

            return new Tuple<ushort, ushort>(errorwarningflag, causeactionflag);
        }

        /// <summary>
        /// Uses the same segment grammar as TxtBlockValue, but writes ValueDefault and returns only
        /// the ORed error flag. Segments are trimmed at both ends here. Exceptions are swallowed,
        /// as in TxtBlockValue.
        /// </summary>
        public static ushort TxtBlockValueDefault(string block, SchemaObject schema, Helpers.CommandList.ErrorCommandList errorcommandlist)
        {
            ObservableCollection<string> values;
            ushort errorwarningflag = 0x00;      //Eventuelle Alarm- und Stöhrmeldung
            try
            {
                // Split at "|" with no quote balancing, as in TxtBlockValue.
                values = SplitBlock(block, "|", false);

                //Fehlerflag
                foreach (string item in values)
                {
                    string currentItem = item.Trim();
                    if (currentItem.StartsWith("&0x"))
                    {
                        // Same seven-character flag layout as TxtBlockValue; a shorter segment
                        // throws and ends the loop.
                        errorwarningflag |= ValueHelper.HexStrToWord(currentItem.Substring("&".Length, 6), 0);
                        currentItem = currentItem.Remove(0, "&".Length + 6);
                        // Here the list receives what remains after the flag is removed, and the
                        // cause part is still attached.
                        if (errorcommandlist != null) errorcommandlist.AddItem(currentItem);
                        if (currentItem.StartsWith(":0x"))
                            currentItem = currentItem.Remove(0, ":".Length + 6);
                    }

                    if (currentItem.Contains("="))
                    {
                        string tmpPath, tmpValue;
                        SchemaItem valueitem;

                        tmpPath = currentItem.Substring(0, currentItem.IndexOf("="));
                        tmpValue = currentItem.Substring((currentItem.IndexOf("=") + "=".Length));
                        // The item is looked up first to learn whether the path names a table cell
                        // or a plain item.
                        valueitem = SchemaHelper.ItemOfPath(schema.MainMenu as SchemaItem, tmpPath);
                        if (valueitem != null)
                        {
                            // For a table item the path is reduced by cutting the two characters
                            // just before the last one. Example: `AB01C` becomes `ABC`, and the
                            // item at that path receives the default. If the reduced path is
                            // unknown, nothing is written.
                            if (valueitem.IsTableItem)
                            {
                                tmpPath = tmpPath.Remove(tmpPath.Length - 3, 2);
                                valueitem = SchemaHelper.ItemOfPath(schema.MainMenu as SchemaItem, tmpPath);
                            }
                            if (valueitem != null)
                            {
                                valueitem.ValueDefault = tmpValue;
                            }
                        }
                    }
                }
            }
            catch
            {
                //Fehler unterdrücken
            }

            return errorwarningflag;
        }

        /// <summary>
        /// Returns true only when three things hold. The path before "&gt;" must name a COMMAND
        /// item, that item's Command must equal testmode, and the text after the first "M:" must
        /// parse to the same byte. An unknown path, another item type, a different Command, or a
        /// missing "M:" yields false.
        /// </summary>
        public static bool TxtBlockCheckCommand(string block, byte testmode, SchemaObject schema)
        {
            block = block.Trim();
            if (block.Contains(">"))
            {
                string tmpPath;
                SchemaItem valueitem;

                // The path ends at the first ">"; a block without ">" is rejected before any
                // lookup.
                tmpPath = block.Substring(0, block.IndexOf(">"));
                valueitem = SchemaHelper.ItemOfPath(schema.MainMenu as SchemaItem, tmpPath);
                if (valueitem == null)
                    return false;
                else if (valueitem.ItemType == ProtocolItemTypes.COMMAND)
                {
                    if ((valueitem as SchemaItemCommand).Command != testmode)
                        return false;
                }
                else
                    return false;

                // Everything after the first "M:" goes to HexStrToByte, including any trailing
                // text, and that result is compared with testmode.
                tmpPath = "M:";
                if (block.Contains(tmpPath))
                {
                    block = block.Remove(0, block.IndexOf(tmpPath) + tmpPath.Length);
                    if (testmode == ValueHelper.HexStrToByte(block))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads error texts per code and language. An entry starting with a hex code opens that
        /// code and stores its text as language 1. Each following entry without a code adds the
        /// next language to the same code. Example: `!0x0012 "A" ! "B"` stores language 1 "A" and
        /// language 2 "B" under code 0x0012.
        /// </summary>
        public static bool TxtBlockErrorList(string block, SchemaObject schema)
        {
            // Texts that appear before the first coded entry are filed under the code parsed from
            // this preset, which is built from 0xFFFF.
            string errcode = ValueHelper.WordToHexStr(0xFFFF, true);
            byte language = 0x01;
            try
            {
                // Both handshake constants are removed wherever they occur before splitting, so
                // they never end up inside codes or texts.
                block = block.Replace(ProtocolConstants.HANDSHAKE_XON, "");
                block = block.Replace(ProtocolConstants.HANDSHAKE_XOFF, "");
                block = block.Trim();

                // Split at "!" with quote balancing, so a "!" inside a quoted text stays in that
                // text.
                foreach (string item in SplitBlock(block, "!", true))
                {
                    // Each entry has its own try, so a malformed entry is skipped and the rest of
                    // the list still loads. Only a failure outside the loop returns false.
                    try
                    {
                        string fehler, tmpErrCode = item.Trim();
                        if (tmpErrCode.StartsWith("!"))
                            tmpErrCode = tmpErrCode.Remove(0, 1);
                        tmpErrCode = tmpErrCode.Trim();
                        // A leading "0x" is what tells a coded entry from a further language text.
                        if (tmpErrCode.StartsWith("0x"))
                        {
                            language = 1;
                            // The code ends at the first space. An entry with no space is taken as
                            // a bare code and stored with an empty text.
                            if (tmpErrCode.Contains(" "))
                            {
                                errcode = tmpErrCode.Substring(0, tmpErrCode.IndexOf(" "));
                            }
                            else
                                errcode = tmpErrCode.Trim();
                            tmpErrCode = tmpErrCode.Remove(0, errcode.Length);
                            tmpErrCode = tmpErrCode.Trim();
                            // Quotes are removed only when the text both starts and ends with one:
                            // the first character and the last quote are cut. Example: `"a "b""`
                            // becomes `a "b"`.
                            if (tmpErrCode.StartsWith("\"") && tmpErrCode.EndsWith("\""))
                            {
                                tmpErrCode = tmpErrCode.Remove(0, "\"".Length);
                                tmpErrCode = tmpErrCode.Remove(tmpErrCode.LastIndexOf("\""), "\"".Length);
                            }
                            schema.ErrorList.AddLanguage(ValueHelper.HexStrToWord(errcode, 0xFFFF), language, tmpErrCode.Trim());
                        }
                        else
                        {
                            // language is a byte counted from 1 per code, and only the next coded
                            // entry resets it.
                            language++;
                            if (tmpErrCode.StartsWith("\"") && tmpErrCode.EndsWith("\""))
                            {
                                tmpErrCode = tmpErrCode.Remove(0, "\"".Length);
                                tmpErrCode = tmpErrCode.Remove(tmpErrCode.LastIndexOf("\""), "\"".Length);
                            }
                            schema.ErrorList.AddLanguage(ValueHelper.HexStrToWord(errcode, 0xFFFF), language, tmpErrCode.Trim());
                        }
                    }
                    catch
                    {
                        //FEhler unterdrücken
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Feeds each entry to TxtBlockParameterListItem in order. The split at "!" has no quote
        /// balancing. The first entry that reports false stops the list and returns false, and
        /// items added before it stay in the tree. Entries that are only skipped report true.
        /// </summary>
        public static bool TxtBlockParameterList(string block, SchemaObject schema)
        {
            try
            {
                block = block.Replace(ProtocolConstants.HANDSHAKE_XON, "");
                block = block.Replace(ProtocolConstants.HANDSHAKE_XOFF, "");
                block = block.Trim();

                // Quote balancing is off here, so a "!" anywhere in a line starts a new entry.
                foreach (string item in SplitBlock(block, "!", false))
                {
                    if (!TxtBlockParameterListItem(item.Trim(), schema))
                        return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses one entry of the form `type attribute address path...`, with fields separated by
        /// single spaces, and inserts a new item under its parent. It returns true when the item is
        /// added, filtered out by attribute, already present, or missing a parent. It returns false
        /// for fewer than three fields, a type read as 0xFF, a rejected empty path, a parent under
        /// which no item is added, or an exception.
        /// </summary>
        private static bool TxtBlockParameterListItem(string block, SchemaObject schema)
        {
            ObservableCollection<string> values;
            byte type, attribute;
            ushort address;
            string path, tmppath;
            SchemaItem item, newitem;
            try
            {
                // The leading "!" is removed here because SplitBlock in TxtBlockParameterList only
                // drops one at the very start of the whole list.
                if (block.StartsWith("!"))
                    block = block.Remove(0, 1);

                // Splitting on single spaces keeps empty fields, so a double space shifts every
                // later field by one position.
                values = SplitBlock(block, " ", false);
                if (values.Count < 3)
                    return false;

                // A type that reads as 0xFF stops the whole list with false.
                type = ValueHelper.HexStrToByte(values[0], 0xFF);
                if (type == 0xFF)
                    return false;

                // The attribute is not range-checked; it is judged only by
                // CheckAttributeMaintenance below.
                attribute = ValueHelper.HexStrToByte(values[1], 0xFF);

                // Entries whose attribute fails CheckAttributeMaintenance are left out, and
                // returning true keeps the rest of the list loading.
                if (!SchemaHelper.CheckAttributeMaintenance(attribute))
                    return true;

                // The address is stored as parsed, with no check here.
                address = ValueHelper.HexStrToWord(values[2], 0xFFFF);
                path = "";

                // The path is the fourth field cut before the first "/", or else before the first
                // ">", or else before an "=" that is not at index 0; otherwise the whole field is
                // used. Example: `AB3/x` and `AB3=1` both yield `AB3`. Fields after the fourth are
                // not read.
                if (values.Count > 3)
                {
                    if (values[3].Contains("/"))
                    {
                        path = values[3].Substring(0, values[3].IndexOf("/"));
                    }
                    else if (values[3].Contains(">"))
                    {
                        path = values[3].Substring(0, values[3].IndexOf(">"));
                    }
                    else if (values[3].IndexOf("=") > 0)
                        path = values[3].Substring(0, values[3].IndexOf("="));
                    else
                        path = values[3];
                }


                // An empty path is accepted only for type 0x08 while schema.MainMenu is null, and
                // it creates the main menu. Every lookup below starts from schema.MainMenu. An
                // empty path in any other case returns false and stops the list.
                if (path.Length == 0)
                {
                    if ((schema.MainMenu == null) && (type == 0x08))
                    {
                        SchemaItemMain mainmenu = new SchemaItemMain(schema)
                        {
                            ItemType = type,
                            ID = path,
                            Attribute = attribute,
                            Address = address
                        };
                        // The main menu goes into SchemaItems, while every other item is attached
                        // to its parent further down.
                        schema.SchemaItems.Add(mainmenu);
                        return true;

                    }
                    else
                        return false;
                }

                //Übergeordnetes Element Suchen
                tmppath = SchemaHelper.ParentPathOfPath(path);
                item = SchemaHelper.ItemOfPath(schema.MainMenu, tmppath);
                // If the parent is not found and the last two characters of its path parse as an
                // int, one more level is stripped and the lookup retried. This lets an entry under
                // a numbered level attach to the level above it.
                if ((item == null) && (tmppath.Length > 1) && int.TryParse(tmppath.Substring((tmppath.Length - 2), 2), out _))
                {
                    tmppath = SchemaHelper.ParentPathOfPath(tmppath);
                    item = SchemaHelper.ItemOfPath(schema.MainMenu, tmppath);
                }
                // A parent that still cannot be found skips the entry with true, so an entry with
                // no parent in the tree never stops the list.
                if (item == null)
                    return true;

                //Neues Element erstellen
                newitem = SchemaHelper.ItemOfPath(schema.MainMenu, path);
                if (newitem != null)
                    return true;

                // Under a table the entry becomes a column, and its type picks the column class. A
                // type with no case here leaves newitem null and adds nothing in this branch.
                if (item is SchemaItemTable)
                {
                    switch (type)
                    {
                        case ProtocolItemTypes.INTEGER:
                        case ProtocolItemTypes.INTEGER_REF:
                        case ProtocolItemTypes.MEM_CONF:
                            {
                                newitem = new SchemaColumnItemInteger(schema);
                                break;
                            }
                        case ProtocolItemTypes.FLOAT:
                        case ProtocolItemTypes.FLOAT_REF:
                        case ProtocolItemTypes.FLOAT_EXT:
                            {
                                newitem = new SchemaColumnItemFloat(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_SHORT:
                        case ProtocolItemTypes.COMBO_LONG:
                        case ProtocolItemTypes.COMBO_FLOAT:
                        case ProtocolItemTypes.COMBO_FLOAT_EXT:
                        case ProtocolItemTypes.IDENT_MOD:
                        case ProtocolItemTypes.IDENT_CHK:
                        case ProtocolItemTypes.IDENT_REM:
                            {
                                newitem = new SchemaColumnItemCombo(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_INTEGER:
                            {
                                newitem = new SchemaColumnItemIntegerCombo(schema);
                                break;
                            }
                        case ProtocolItemTypes.TEXT:
                        case ProtocolItemTypes.PASSWORD:
                            {
                                newitem = new SchemaColumnItemText(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMMAND:
                            {
                                newitem = new SchemaColumnItemCommand(schema);
                                break;
                            }
                        case ProtocolItemTypes.TIME:
                        case ProtocolItemTypes.TIME_DIFF:
                            {
                                newitem = new SchemaColumnItemTime(schema);
                                break;
                            }
                        case ProtocolItemTypes.DATE:
                            {
                                newitem = new SchemaColumnItemDate(schema);
                                break;
                            }
                        case ProtocolItemTypes.CHECKGROUP:
                            {
                                newitem = new SchemaColumnItemCheckBoxGroup(schema);
                                break;
                            }
                    }
                    if (newitem != null)
                    {
                        newitem.ItemType = type;
                        // A column keeps only the last character of its path as ID, and its Path
                        // is the parent's Path plus that ID. Example: table Path `AB` and path
                        // `AB01C` give ID `C` and Path `ABC`, so any part between table and column
                        // is dropped from the stored path.
                        newitem.ID = path.Remove(0, path.Length - 1);
                        newitem.Path = item.Path + newitem.ID;
                        newitem.Attribute = attribute;
                        newitem.Address = address;
                        (item as SchemaItemTable).AddColumn(newitem as SchemaColumnItem, schema);

                        return true;
                    }
                }
                // Under a menu every type yields an item, because unknown types become
                // SchemaItemInfo through the default case.
                if (item is SchemaItemMenu)
                {
                    switch (type)
                    {
                        case ProtocolItemTypes.MAIN_MENU:
                            {
                                newitem = new SchemaItemMenu(schema);
                                break;
                            }
                        case ProtocolItemTypes.INTEGER:
                        case ProtocolItemTypes.INTEGER_REF:
                        case ProtocolItemTypes.MEM_CONF:
                            {
                                newitem = new SchemaItemInteger(schema);
                                break;
                            }
                        case ProtocolItemTypes.FLOAT:
                        case ProtocolItemTypes.FLOAT_REF:
                        case ProtocolItemTypes.FLOAT_EXT:
                            {
                                newitem = new SchemaItemFloat(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_SHORT:
                        case ProtocolItemTypes.COMBO_LONG:
                        case ProtocolItemTypes.COMBO_FLOAT:
                        case ProtocolItemTypes.COMBO_FLOAT_EXT:
                        case ProtocolItemTypes.IDENT_MOD:
                        case ProtocolItemTypes.IDENT_CHK:
                        case ProtocolItemTypes.IDENT_REM:
                            {
                                newitem = new SchemaItemCombo(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_INTEGER:
                            {
                                newitem = new SchemaItemIntegerCombo(schema);
                                break;
                            }
                        case ProtocolItemTypes.TABLE_INFO_1:
                        case ProtocolItemTypes.TABLE_INFO_2:
                        case ProtocolItemTypes.TABLE_INFO_3:
                        case ProtocolItemTypes.TABLE_INFO_4:
                            {
                                newitem = new SchemaItemTable(schema);
                                break;
                            }
                        case ProtocolItemTypes.COMMAND:
                            {
                                newitem = new SchemaItemCommand(schema);
                                break;
                            }
                        case ProtocolItemTypes.TEXT:
                        case ProtocolItemTypes.PASSWORD:
                            {
                                // Text and password items are the only ones built with
                                // schema.SystemID as an extra argument.
                                newitem = new SchemaItemText(schema, schema.SystemID);
                                break;
                            }
                        case ProtocolItemTypes.TIME:
                        case ProtocolItemTypes.TIME_DIFF:
                            {
                                newitem = new SchemaItemTime(schema);
                                break;
                            }
                        case ProtocolItemTypes.DATE:
                            {
                                newitem = new SchemaItemDate(schema);
                                break;
                            }
                        case ProtocolItemTypes.CHECKGROUP:
                            {
                                newitem = new SchemaItemCheckBoxGroup(schema);
                                break;
                            }
                        default:
                            {
                                newitem = new SchemaItemInfo(schema);
                                break;
                            }
                    }

                    if (newitem != null)
                    {
                        newitem.ItemType = type;
                        // The ID is the path with the parent's Path cut from its front, and the
                        // full path is kept as Path. Example: parent `AB` and path `AB3` give ID
                        // `3` and Path `AB3`.
                        newitem.ID = path.Remove(0, item.Path.Length);
                        newitem.Path = path;
                        newitem.Attribute = attribute;
                        newitem.Address = address;
                        (item as SchemaItemMenu).AddItem(newitem);
                        return true;
                    }
                }
            }
            catch
            {
                //Fehler unterdrücken
            }

            return false;
        }

        /// <summary>
        /// Fills an existing item from a "?" statement. The path is the marker up to "?", and the
        /// item's stored ItemType, not anything in the text, chooses the reader. It returns false
        /// when the path is unknown, when a column's table is not found, or on an exception. Reader
        /// return values are not checked.
        /// </summary>
        public static bool TxtBlockItem(string command, string block, SchemaObject schema)
        {
            // The handshake constants are removed from the payload before any segment positions
            // are counted.
            block = block.Replace(ProtocolConstants.HANDSHAKE_XON, "");
            block = block.Replace(ProtocolConstants.HANDSHAKE_XOFF, "");
            block = block.Trim();

            try
            {
                command = command.Substring(0, command.IndexOf("?"));
                // Lookups only find items created by an earlier "/" statement, so a "?" statement
                // for an unlisted path returns false without changing anything.
                SchemaItem item = SchemaHelper.ItemOfPath(schema.MainMenu, command);
                if (item == null)
                    return false;

                //Spalten
                if (item is SchemaColumnItem)
                {
                    // Columns are tested first and use the column reader classes, even though
                    // their ItemType values overlap with those of ordinary items.
                    switch (item.ItemType)
                    {
                        case ProtocolItemTypes.INTEGER:
                        case ProtocolItemTypes.INTEGER_REF:
                        case ProtocolItemTypes.MEM_CONF:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemInteger(block, (item as SchemaColumnItemInteger), schema);
                                break;
                            }
                        case ProtocolItemTypes.FLOAT:
                        case ProtocolItemTypes.FLOAT_REF:
                        case ProtocolItemTypes.FLOAT_EXT:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemFloat(block, (item as SchemaColumnItemFloat), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_SHORT:
                        case ProtocolItemTypes.COMBO_LONG:
                        case ProtocolItemTypes.COMBO_FLOAT:
                        case ProtocolItemTypes.COMBO_FLOAT_EXT:
                        case ProtocolItemTypes.IDENT_MOD:
                        case ProtocolItemTypes.IDENT_CHK:
                        case ProtocolItemTypes.IDENT_REM:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemCombo(block, (item as SchemaColumnItemCombo), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_INTEGER:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemIntegerCombo(block, (item as SchemaColumnItemIntegerCombo), schema);
                                break;
                            }
                        case ProtocolItemTypes.TEXT:
                        case ProtocolItemTypes.PASSWORD:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemText(block, (item as SchemaColumnItemText), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMMAND:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemCommand(block, (item as SchemaColumnItemCommand), schema);
                                break;
                            }
                        case ProtocolItemTypes.TIME:
                        case ProtocolItemTypes.TIME_DIFF:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemTime(block, (item as SchemaColumnItemTime), schema);
                                break;
                            }
                        case ProtocolItemTypes.DATE:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemDate(block, (item as SchemaColumnItemDate), schema);
                                break;
                            }
                        case ProtocolItemTypes.CHECKGROUP:
                            /*Parameter*/
                            {
                                ReadTxtBlockColumnItemCheckBoxGroup(block, (item as SchemaColumnItemCheckBoxGroup), schema);
                                break;
                            }
                    }
                    // Modified is cleared on the column before it is handed to its table again.
                    item.Modified = false;
                    // The table path is the column Path minus its last character. This matches how
                    // TxtBlockParameterListItem builds a column Path from the table Path plus a
                    // one-character ID.
                    SchemaItem tableitem = SchemaHelper.ItemOfPath(schema.MainMenu, item.Path.Substring(0, item.Path.Length - 1));
                    if (tableitem is SchemaItemTable)
                    {
                        (tableitem as SchemaItemTable).AddColumn(item as SchemaColumnItem, schema);
                        tableitem.Modified = false;
                        return true;
                    }

                    // A column whose parent is not a table was still read and had Modified
                    // cleared, but the result is false.
                    return false;
                }
                else if (item != null)
                {
                    switch (item.ItemType)
                    {
                        case ProtocolItemTypes.MAIN_MENU:
                            /*Hauptmenü*/
                            {
                                ReadTxtBlockItemMenu(block, (item as SchemaItemMenu), schema);
                                break;
                            }
                        case ProtocolItemTypes.INTEGER:
                        case ProtocolItemTypes.INTEGER_REF:
                        case ProtocolItemTypes.MEM_CONF:
                            /*Parameter*/
                            {
                                ReadTxtBlockItemInteger(block, (item as SchemaItemInteger), schema);
                                break;
                            }
                        case ProtocolItemTypes.FLOAT:
                        case ProtocolItemTypes.FLOAT_REF:
                        case ProtocolItemTypes.FLOAT_EXT:
                            /*Parameter*/
                            {
                                ReadTxtBlockItemFloat(block, (item as SchemaItemFloat), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_SHORT:
                        case ProtocolItemTypes.COMBO_LONG:
                        case ProtocolItemTypes.COMBO_FLOAT:
                        case ProtocolItemTypes.COMBO_FLOAT_EXT:
                        case ProtocolItemTypes.IDENT_MOD:
                        case ProtocolItemTypes.IDENT_CHK:
                        case ProtocolItemTypes.IDENT_REM:
                            /*Parameter*/
                            {
                                ReadTxtBlockItemCombo(block, (item as SchemaItemCombo), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMBO_INTEGER:
                            /*Parameter*/
                            {
                                ReadTxtBlockItemIntegerCombo(block, (item as SchemaItemIntegerCombo), schema);
                                break;
                            }
                        case ProtocolItemTypes.TABLE_INFO_1:
                        case ProtocolItemTypes.TABLE_INFO_2:
                        case ProtocolItemTypes.TABLE_INFO_3:
                        case ProtocolItemTypes.TABLE_INFO_4:
                            /*Tabelle*/
                            {
                                ReadTxtBlockItemTable(block, (item as SchemaItemTable), schema);
                                break;
                            }
                        case ProtocolItemTypes.COMMAND:
                            /*Steuerbefehl*/
                            {
                                ReadTxtBlockItemCommand(block, (item as SchemaItemCommand), schema);
                                break;
                            }
                        case ProtocolItemTypes.TEXT:
                        case ProtocolItemTypes.PASSWORD:
                            /*Text*/
                            {
                                ReadTxtBlockItemText(block, (item as SchemaItemText), schema);
                                break;
                            }
                        case ProtocolItemTypes.TIME:
                        case ProtocolItemTypes.TIME_DIFF:
                            /*Paramter*/
                            {
                                ReadTxtBlockItemTime(block, (item as SchemaItemTime), schema);
                                break;
                            }
                        case ProtocolItemTypes.DATE:
                            /*Paramter*/
                            {
                                ReadTxtBlockItemDate(block, (item as SchemaItemDate), schema);
                                break;
                            }
                        case ProtocolItemTypes.CHECKGROUP:
                            /*Paramter*/
                            {
                                ReadTxtBlockItemCheckBoxGroup(block, (item as SchemaItemCheckBoxGroup), schema);
                                break;
                            }
                        // Types with no case here, including those that became SchemaItemInfo in
                        // the parameter list, read only their language texts.
                        default:
                            {
                                ReadTxtBlockItemInfo(block, (item as SchemaItemInfo), schema);
                                break;
                            }
                    }
                    // Modified is cleared after reading, whichever reader ran.
                    item.Modified = false;
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the language texts at the start of an item payload. The first character is dropped
        /// and the rest is cut at "!" into at most LanguageCount segments. Each segment is trimmed
        /// and loses its first and last character before AddLanguage with numbers 1, 2 and so on.
        /// Example with LanguageCount 2: `! "A" ! "B" ! 10` stores 1 "A" and 2 "B".
        /// </summary>
        private static bool ReadTxtBlockItemBase(string block, SchemaItem item, SchemaObject schema)
        {
            string tmpLanguage;
            byte i, lng = 0;

            // The caller's string is not changed, so every type reader calling this starts again
            // from the full payload and counts its segments from index 0.
            block = block.Remove(0, 1);
            block = block.Trim();

            // With LanguageCount 0 no texts are read. A segment shorter than two characters after
            // trimming makes Remove throw, and TxtBlockItem then returns false.
            for (i = 0; block.Length > 0 && i < schema.LanguageCount; i++)
            {
                if (block.Contains("!"))
                {
                    tmpLanguage = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpLanguage = block;
                    block = "";
                }

                lng++;
                tmpLanguage = tmpLanguage.Trim();
                // The first and last characters are removed as quotes without checking that they
                // are quotes.
                tmpLanguage = tmpLanguage.Remove(0, 1);
                tmpLanguage = tmpLanguage.Remove((tmpLanguage.Length - 1), 1);

                item.AddLanguage(lng, tmpLanguage);
            }

            return true;
        }

        private static bool ReadTxtBlockItemMenu(string block, SchemaItemMenu item, SchemaObject schema)
        {
            return ReadTxtBlockItemBase(block, item, schema);
        }

        /// <summary>
        /// Segment positions are relative to LanguageCount, called n here. Indices below n are the
        /// texts already read, n is skipped, n+1 is the minimum, n+2 the maximum, n+3 the quoted
        /// unit, and any later segment starting with "0x" sets Reference, the last one winning.
        /// Example n=2: `! "A" ! "B" ! x ! 0 ! 100 ! "s" ! 0x0010` gives minimum 0, maximum 100 and
        /// unit s.
        /// </summary>
        private static bool ReadTxtBlockItemInteger(string block, SchemaItemInteger item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                // Indices below n also pass this test, but none of the branches below matches
                // them, so they are ignored.
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 3)
                    {
                        // The unit loses its first and last characters as quotes. A unit segment
                        // shorter than two characters throws, and TxtBlockItem returns false.
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        item.Unit = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 3)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            // Each later hex segment overwrites Reference, so only the last one is
                            // kept.
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same layout as the integer reader: n+1 minimum, n+2 maximum, n+3 quoted unit, and later
        /// "0x" segments as Reference. The limits are kept as the raw trimmed text.
        /// </summary>
        private static bool ReadTxtBlockItemFloat(string block, SchemaItemFloat item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 3)
                    {
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        item.Unit = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 3)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// After the texts, only segment n+1 is used. If it contains both "L" and "=", the text
        /// after the first "=" becomes MaxLength, so `L=20` gives "20". For these menu text items
        /// any later segment is ignored.
        /// </summary>
        private static bool ReadTxtBlockItemText(string block, SchemaItemText item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == (schema.LanguageCount + 1))
                    {
                        if (tmpValue.Contains("L") && tmpValue.Contains("="))
                        {
                            tmpValue = tmpValue.Remove(0, tmpValue.IndexOf("=") + "=".Length);
                            tmpValue = tmpValue.Trim();
                            item.MaxLength = tmpValue;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Segments after index n are checked in this order. An "=" at index 2 or later starts a
        /// combo entry, and a quoted segment adds the next language to the current entry. Index n+1
        /// is the count of reference pairs, and the next that-many segments are hex pairs. Anything
        /// else is a decimal multiplier for the current entry. Because the first two checks win,
        /// the count and reference segments must contain neither "=" nor a quote.
        /// </summary>
        private static bool ReadTxtBlockItemCombo(string block, SchemaItemCombo item, SchemaObject schema)
        {
            string tmpValue, comboitemkey = "";
            byte i, lng = 1, resCnt = 0;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                // Only indices above n reach the parsing below; the texts and segment n are
                // skipped.
                if (i != schema.LanguageCount && i > schema.LanguageCount)
                {
                    int tmpPos;
                    tmpPos = tmpValue.IndexOf("=");
                    // Example: `01="A"` gives key 1 with language 1 text A, and a following `"B"`
                    // adds language 2 text B to key 1.
                    if (tmpPos > 1)
                    {
                        comboitemkey = tmpValue.Substring(0, tmpPos);
                        comboitemkey = comboitemkey.Trim();

                        // comboitemkey is assigned before this test, so a key equal to the item's
                        // own Path becomes the current key even though it is not stored itself.
                        if (comboitemkey != item.Path)
                        {
                            lng = 1;
                            tmpValue = tmpValue.Remove(0, tmpPos + 1);
                            tmpValue = tmpValue.Trim();
                            tmpValue = tmpValue.Remove(0, 1);
                            tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                            try
                            {
                                // Convert.ToByte needs a decimal key from 0 to 255. Any other key
                                // throws here, and that entry is dropped silently.
                                item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                    else if (tmpValue.Contains("\""))
                    {
                        tmpValue = tmpValue.Trim();
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        try
                        {
                            // lng is only reset by a new key, so the k-th quoted segment after a
                            // key becomes language k+1.
                            lng++;
                            item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i == schema.LanguageCount + 1)
                    {
                        tmpValue = tmpValue.Trim();
                        try
                        {
                            // resCnt stays 0 if this segment is not a byte, and then no segment is
                            // read as a reference pair.
                            resCnt = Convert.ToByte(tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i < schema.LanguageCount + 2 + resCnt)
                    {
                        // A reference pair is `hex,hex`, for example `0x0010,0x0020`. A segment
                        // without a comma is ignored but still uses up one of the resCnt
                        // positions.
                        string[] reference = tmpValue.Split(',');
                        if (reference.Length > 1)
                        {
                            item.ReferenceItems.AddReference(ValueHelper.HexStrToWord(reference[0], 0xFFFF), ValueHelper.HexStrToWord(reference[1], 0xFFFF));
                        }
                    }
                    else
                    {
                        // The multiplier belongs to the most recent key. With no key yet,
                        // Convert.ToByte of the empty key throws and the value is dropped.
                        if (!tmpValue.Contains("="))
                        {
                            try
                            {
                                double value = ValueHelper.DecimalStringToFloat(tmpValue);
                                item.ComboItems.AddMult(Convert.ToByte(comboitemkey), value);
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Layout after the texts: n+1 is the reference, n+2 the count of configuration lines, and
        /// the next that-many segments each hold five comma-separated decimal bytes. After those
        /// come combo entries and their further language texts, handled as in the combo reader but
        /// with no multiplier branch.
        /// </summary>
        private static bool ReadTxtBlockItemIntegerCombo(string block, SchemaItemIntegerCombo item, SchemaObject schema)
        {
            string tmpValue, comboitemkey = "";
            byte i, lng = 1, resCnt = 0;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        // The reference is parsed without requiring a "0x" prefix.
                        item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        tmpValue = tmpValue.Trim();
                        try
                        {
                            resCnt = Convert.ToByte(tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i < schema.LanguageCount + 3 + resCnt)
                    {
                        string[] reference = tmpValue.Split(',');
                        // A configuration needs at least five fields, and extra fields are
                        // ignored. A field that is not a decimal byte throws outside any try here,
                        // which ends the item read, and TxtBlockItem returns false.
                        if (reference.Length > 4)
                        {
                            item.AddConfiguration(Convert.ToByte(reference[0]), Convert.ToByte(reference[1]), Convert.ToByte(reference[2]), Convert.ToByte(reference[3]), Convert.ToByte(reference[4]));
                        }
                    }
                    else
                    {
                        int tmpPos;
                        tmpPos = tmpValue.IndexOf("=");
                        if (tmpPos > 1)
                        {
                            comboitemkey = tmpValue.Substring(0, tmpPos);
                            comboitemkey = comboitemkey.Trim();

                            if (comboitemkey != item.Path)
                            {
                                lng = 1;
                                tmpValue = tmpValue.Remove(0, tmpPos + 1);
                                tmpValue = tmpValue.Trim();
                                tmpValue = tmpValue.Remove(0, 1);
                                tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                                try
                                {
                                    item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                                }
                                catch
                                {
                                    //Nichts
                                }
                            }
                        }
                        else if (tmpValue.Contains("\""))
                        {
                            tmpValue = tmpValue.Trim();
                            tmpValue = tmpValue.Remove(0, 1);
                            tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                            try
                            {
                                lng++;
                                item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Segment n+1 is the command byte when it starts with "0x". Segment n+2 is a reference
        /// when it starts with "0x" and is otherwise kept as the WaitTime text. Later hex segments
        /// overwrite Reference, so a command with a wait time carries its reference at n+3 or
        /// later.
        /// </summary>
        private static bool ReadTxtBlockItemCommand(string block, SchemaItemCommand item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == (schema.LanguageCount + 1))
                    {
                        // A non-hex segment at n+1 leaves Command unchanged, and
                        // TxtBlockCheckCommand compares against that value.
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Command = ValueHelper.HexStrToByte(tmpValue, 0xFF);
                        }
                    }
                    else if (i == (schema.LanguageCount + 2))
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                        else
                            item.WaitTime = tmpValue;
                    }
                    else if (i > (schema.LanguageCount + 2))
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Like the integer reader without a unit: n+1 minimum and n+2 maximum as raw text, and
        /// references from n+3 on, the last one winning.
        /// </summary>
        private static bool ReadTxtBlockItemTime(string block, SchemaItemTime item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 2)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same positions as the time reader: n+1 minimum, n+2 maximum, and later hex segments as
        /// Reference.
        /// </summary>
        private static bool ReadTxtBlockItemDate(string block, SchemaItemDate item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 2)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// n+1 is the reference, and every other segment except n goes to the checkbox branch. That
        /// includes the language texts below n, which carry no key and are kept only if a checkbox
        /// with key 0xFF exists. A `key="text"` segment creates its box the first time and stores
        /// language 1, and following quoted segments add languages 2, 3 and so on to the same box.
        /// </summary>
        private static bool ReadTxtBlockItemCheckBoxGroup(string block, SchemaItemCheckBoxGroup item, SchemaObject schema)
        {
            string tmpValue;
            byte i, checkBoxItem = 0xFF, lng = 1;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        // The reference is parsed without requiring a "0x" prefix.
                        item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                    }
                    else
                    {
                        int tmpPos;
                        tmpPos = tmpValue.IndexOf("=");
                        if (tmpPos > 1)
                        {
                            string comboitemkey = tmpValue.Substring(0, tmpPos);
                            comboitemkey = comboitemkey.Trim();
                            if (comboitemkey != item.Path)
                            {
                                try
                                {
                                    // A key that is not a decimal byte throws inside the try and
                                    // leaves checkBoxItem at the previous box. Quoted texts that
                                    // follow then go to that earlier box.
                                    checkBoxItem = Convert.ToByte(comboitemkey);
                                    if (!item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                    {
                                        SchemaCheckBoxGroupItem checkboxitem = new SchemaCheckBoxGroupItem(schema);
                                        item.AddCheckBox(checkBoxItem, checkboxitem);
                                    }

                                    // The new box is looked up again after AddCheckBox, so text is
                                    // stored only if the add made the key visible in
                                    // BaseCheckBoxItems.
                                    if (item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                    {
                                        lng = 1;
                                        tmpValue = tmpValue.Remove(0, tmpPos + 1);
                                        tmpValue = tmpValue.Trim();
                                        tmpValue = tmpValue.Remove(0, 1);
                                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                                        item.BaseCheckBoxItems[checkBoxItem].AddLanguage(lng, tmpValue);
                                    }
                                }
                                catch
                                {
                                    //Nichts
                                }
                            }
                        }
                        else if (tmpValue.Contains("\""))
                        {
                            tmpValue = tmpValue.Trim();
                            tmpValue = tmpValue.Remove(0, 1);
                            tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                            try
                            {
                                lng++;
                                // Before the first keyed segment checkBoxItem is 0xFF, so quoted
                                // texts are stored only if a box with that key exists.
                                if (item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                    item.BaseCheckBoxItems[checkBoxItem].AddLanguage(lng, tmpValue);
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Info items carry only their language texts.
        /// </summary>
        private static bool ReadTxtBlockItemInfo(string block, SchemaItemInfo item, SchemaObject schema)
        {
            return ReadTxtBlockItemBase(block, item, schema);
        }

        /// <summary>
        /// Positions: n is the row count (1 if it is not an int), n+1 is ignored, n+2 is the
        /// reference or 0xFFFF, and n+3 is the technics row count, also stored as its maximum (0 if
        /// it is not an int). n+4 is the technics reference, n+5 the dynamic-rows reference, and
        /// after that come the dynamic row values. Indices below n match no branch here because the
        /// base reader handles the texts.
        /// </summary>
        private static bool ReadTxtBlockItemTable(string block, SchemaItemTable item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                // Unlike the other readers, segment n is used here, as the row count.
                if (i == schema.LanguageCount)
                {
                    try
                    {
                        item.RowCount = Convert.ToInt32(tmpValue);
                    }
                    catch
                    {
                        item.RowCount = 1;
                    }
                }
                else if (i == schema.LanguageCount + 1)
                {
                    //Nix
                }
                else if (i == schema.LanguageCount + 2)
                {
                    if (tmpValue.StartsWith("0x"))
                    {
                        // A segment without "0x" sets Reference to 0xFFFF explicitly, so an
                        // earlier value is not kept.
                        item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                    }
                    else
                        item.Reference = 0xFFFF;
                }
                else if (i == schema.LanguageCount + 3)
                {
                    try
                    {
                        // Both counts get the same number here; n+4 then decides which one
                        // TechnicsRows keeps.
                        item.TechnicsRows = Convert.ToInt32(tmpValue);
                        item.TechnicsRowsMax = Convert.ToInt32(tmpValue);
                    }
                    catch
                    {
                        item.TechnicsRows = 0;
                        item.TechnicsRowsMax = 0;
                    }
                }
                else if (i == schema.LanguageCount + 4)
                {
                    if (tmpValue.StartsWith("0x"))
                    {
                        item.TechnicsReference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        // A technics reference other than 0xFFFF sets TechnicsRows to 0. Without
                        // one, TechnicsRows is set to the maximum read at n+3. Example: `4` at n+3
                        // and a hex reference at n+4 give TechnicsRowsMax 4 and TechnicsRows 0,
                        // while `-` at n+4 gives 4 rows and reference 0xFFFF.
                        if (item.TechnicsReference != 0xFFFF)
                            item.TechnicsRows = 0;
                    }
                    else
                    {
                        item.TechnicsReference = 0xFFFF;
                        item.TechnicsRows = item.TechnicsRowsMax;
                    }
                }
                else if (i == schema.LanguageCount + 5)
                {
                    // A non-hex segment at n+5 breaks out of the loop, so dynamic row values are
                    // read only after a dynamic-rows reference.
                    if (tmpValue.StartsWith("0x"))
                    {
                        item.DynamicRowsReference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                    }
                    else
                        break;
                }
                else if (i > schema.LanguageCount + 5)
                {
                    try
                    {
                        // Values are keyed 1, 2, 3 and so on in order of appearance. A non-integer
                        // segment is skipped without using up a key.
                        item.DynamicRowsItems.Add((byte)(item.DynamicRowsItems.Count + 1), Convert.ToInt32(tmpValue));
                    }
                    catch
                    {
                        //Nchts
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Column counterpart of the integer reader with the same positions: n+1 minimum, n+2
        /// maximum, n+3 quoted unit, and later hex segments as Reference.
        /// </summary>
        private static bool ReadTxtBlockColumnItemInteger(string block, SchemaColumnItemInteger item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 3)
                    {
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        item.Unit = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 3)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Column counterpart of the float reader: n+1 minimum, n+2 maximum, n+3 quoted unit, and
        /// later hex segments as Reference.
        /// </summary>
        private static bool ReadTxtBlockColumnItemFloat(string block, SchemaColumnItemFloat item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 3)
                    {
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        item.Unit = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 3)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Follows the same order of checks as the menu combo reader, with two differences. A key
        /// is skipped when it ends with the column's ID rather than when it equals the Path. There
        /// is also no multiplier branch, so segments past the reference pairs that are neither
        /// keyed nor quoted are ignored.
        /// </summary>
        private static bool ReadTxtBlockColumnItemCombo(string block, SchemaColumnItemCombo item, SchemaObject schema)
        {
            string tmpValue, comboitemkey = "";
            byte i, lng = 1, resCnt = 0;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + 1));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount && i > schema.LanguageCount)
                {
                    int tmpPos;
                    tmpPos = tmpValue.IndexOf("=");
                    if (tmpPos > 1)
                    {
                        comboitemkey = tmpValue.Substring(0, tmpPos);
                        comboitemkey = comboitemkey.Trim();
                        // Columns store a one-character ID, so any key whose last character equals
                        // that ID is skipped, yet it still becomes the current key for quoted
                        // texts that follow.
                        if (!comboitemkey.EndsWith(item.ID))
                        {
                            lng = 1;
                            tmpValue = tmpValue.Remove(0, tmpPos + 1);
                            tmpValue = tmpValue.Trim();
                            tmpValue = tmpValue.Remove(0, 1);
                            tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                            try
                            {
                                item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                    else if (tmpValue.Contains("\""))
                    {
                        tmpValue = tmpValue.Trim();
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        try
                        {
                            lng++;
                            item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i == schema.LanguageCount + 1)
                    {
                        tmpValue = tmpValue.Trim();
                        try
                        {
                            resCnt = Convert.ToByte(tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i < schema.LanguageCount + 2 + resCnt)
                    {
                        string[] reference = tmpValue.Split(',');
                        if (reference.Length > 1)
                        {
                            item.ReferenceItems.AddReference(ValueHelper.HexStrToWord(reference[0], 0xFFFF), ValueHelper.HexStrToWord(reference[1], 0xFFFF));
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same layout as the menu integer combo reader: n+1 reference, n+2 configuration count,
        /// then five-byte configurations and combo entries. Keys ending with the column ID are
        /// skipped instead of keys equal to the Path.
        /// </summary>
        private static bool ReadTxtBlockColumnItemIntegerCombo(string block, SchemaColumnItemIntegerCombo item, SchemaObject schema)
        {
            string tmpValue, comboitemkey = "";
            byte i, lng = 1, resCnt = 0;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        // The reference is parsed without requiring a "0x" prefix.
                        item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        tmpValue = tmpValue.Trim();
                        try
                        {
                            resCnt = Convert.ToByte(tmpValue);
                        }
                        catch
                        {
                            //Nichts
                        }
                    }
                    else if (i < schema.LanguageCount + 3 + resCnt)
                    {
                        string[] reference = tmpValue.Split(',');
                        if (reference.Length > 4)
                        {
                            item.AddConfiguration(Convert.ToByte(reference[0]), Convert.ToByte(reference[1]), Convert.ToByte(reference[2]), Convert.ToByte(reference[3]), Convert.ToByte(reference[4]));
                        }
                    }
                    else
                    {
                        int tmpPos;
                        tmpPos = tmpValue.IndexOf("=");
                        if (tmpPos > 1)
                        {
                            comboitemkey = tmpValue.Substring(0, tmpPos);
                            comboitemkey = comboitemkey.Trim();
                            // As in the column combo reader, the skip test compares against the
                            // one-character ID.
                            if (!comboitemkey.EndsWith(item.ID))
                            {
                                lng = 1;
                                tmpValue = tmpValue.Remove(0, tmpPos + 1);
                                tmpValue = tmpValue.Trim();
                                tmpValue = tmpValue.Remove(0, 1);
                                tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                                try
                                {
                                    item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                                }
                                catch
                                {
                                    //;Nichts
                                }
                            }
                        }
                        else if (tmpValue.Contains("\""))
                        {
                            tmpValue = tmpValue.Trim();
                            tmpValue = tmpValue.Remove(0, 1);
                            tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                            try
                            {
                                lng++;
                                item.ComboItems.AddLanguage(Convert.ToByte(comboitemkey), lng, tmpValue);
                            }
                            catch
                            {
                                //;Nichts
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// As in the menu text reader, n+1 gives MaxLength from a segment holding "L" and "=".
        /// Columns additionally take a hex Reference from n+2.
        /// </summary>
        private static bool ReadTxtBlockColumnItemText(string block, SchemaColumnItemText item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        if (tmpValue.Contains("L") && tmpValue.Contains("="))
                        {
                            tmpValue = tmpValue.Remove(0, tmpValue.IndexOf("=") + "=".Length);
                            tmpValue = tmpValue.Trim();
                            item.MaxLength = tmpValue;
                        }
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        // Only segment n+2 is read as a reference; later segments are ignored for
                        // text columns.
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same positions as the menu command reader: n+1 command byte, n+2 reference or wait time,
        /// and later hex segments as Reference.
        /// </summary>
        private static bool ReadTxtBlockColumnItemCommand(string block, SchemaColumnItemCommand item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == (schema.LanguageCount + 1))
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Command = ValueHelper.HexStrToByte(tmpValue, 0xFF);
                        }
                    }
                    else if (i == (schema.LanguageCount + 2))
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                        else
                            item.WaitTime = tmpValue;
                    }
                    else if (i > (schema.LanguageCount + 2))
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same positions as the time reader: n+1 minimum, n+2 maximum, and hex references from n+3
        /// on.
        /// </summary>
        private static bool ReadTxtBlockColumnItemTime(string block, SchemaColumnItemTime item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 2)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same positions as the date reader: n+1 minimum, n+2 maximum, and hex references from n+3
        /// on.
        /// </summary>
        private static bool ReadTxtBlockColumnItemDate(string block, SchemaColumnItemDate item, SchemaObject schema)
        {
            string tmpValue;
            byte i;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                if (i != schema.LanguageCount)
                {
                    if (i == schema.LanguageCount + 1)
                    {
                        item.Minimum = tmpValue;
                    }
                    else if (i == schema.LanguageCount + 2)
                    {
                        item.Maximum = tmpValue;
                    }
                    else if (i > schema.LanguageCount + 2)
                    {
                        if (tmpValue.StartsWith("0x"))
                        {
                            item.Reference = ValueHelper.HexStrToWord(tmpValue, 0xFFFF);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the menu version, there is no reference segment, and every index up to n is
        /// skipped. Every segment after n is therefore either a `key="text"` entry or a further
        /// quoted language for the current box.
        /// </summary>
        private static bool ReadTxtBlockColumnItemCheckBoxGroup(string block, SchemaColumnItemCheckBoxGroup item, SchemaObject schema)
        {
            string tmpValue;
            byte i, checkBoxItem = 0xFF, lng = 1;

            ReadTxtBlockItemBase(block, item, schema);

            block = block.Remove(0, 1);
            block = block.Trim();

            for (i = 0; block.Length > 0; i++)
            {
                if (block.Contains("!"))
                {
                    tmpValue = block.Substring(0, block.IndexOf("!"));
                    block = block.Remove(0, (block.IndexOf("!") + "!".Length));
                }
                else
                {
                    tmpValue = block;
                    block = "";
                }
                tmpValue = tmpValue.Trim();
                // Skipping indices up to n keeps the language texts away from the checkbox with
                // key 0xFF.
                if (i != schema.LanguageCount && i > schema.LanguageCount)
                {
                    int tmpPos;
                    tmpPos = tmpValue.IndexOf("=");
                    if (tmpPos > 1)
                    {
                        string comboitemkey = tmpValue.Substring(0, tmpPos);
                        comboitemkey = comboitemkey.Trim();
                        if (comboitemkey != item.Path)
                        {
                            try
                            {
                                checkBoxItem = Convert.ToByte(comboitemkey);
                                if (!item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                {
                                    SchemaCheckBoxGroupItem checkboxitem = new SchemaCheckBoxGroupItem(schema);
                                    item.AddCheckBox(checkBoxItem, checkboxitem);
                                }

                                if (item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                {
                                    lng = 1;
                                    tmpValue = tmpValue.Remove(0, tmpPos + 1);
                                    tmpValue = tmpValue.Trim();
                                    tmpValue = tmpValue.Remove(0, 1);
                                    tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                                    item.BaseCheckBoxItems[checkBoxItem].AddLanguage(lng, tmpValue);
                                }
                            }
                            catch
                            {
                                //Nichts
                            }
                        }
                    }
                    else if (tmpValue.Contains("\""))
                    {
                        tmpValue = tmpValue.Trim();
                        tmpValue = tmpValue.Remove(0, 1);
                        tmpValue = tmpValue.Remove((tmpValue.Length - 1), 1);
                        try
                        {
                            lng++;
                            if (item.BaseCheckBoxItems.ContainsKey(checkBoxItem))
                                item.BaseCheckBoxItems[checkBoxItem].AddLanguage(lng, tmpValue);
                        }
                        catch
                        {
                            //;Nichts
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Drops one leading separator and then cuts block at every separator, keeping empty pieces
        /// between adjacent separators. With ignorequotation true, a piece is emitted only once it
        /// holds an even number of quote characters; otherwise the separator is put back and the
        /// next piece is appended. Example with "!": `!0x01 "A!B" ! "C"` gives `0x01 "A!B" ` and `
        /// "C"`.
        /// </summary>
        private static ObservableCollection<string> SplitBlock(string block, string separator, bool ignorequotation)
        {
            ObservableCollection<string> values = new ObservableCollection<string>();
            string tmpItem = "";

            block = block.Trim();
            // Only one leading separator is removed, so `!!a` yields an empty first piece.
            if (block.StartsWith(separator))
                block = block.Remove(0, separator.Length);

            while (block.Length > 0)
            {
                //Endpostion bestimmen
                if (block.Contains(separator))
                {
                    // Pieces are not trimmed here, so callers trim them themselves.
                    tmpItem += block.Substring(0, block.IndexOf(separator));
                    block = block.Remove(0, (block.IndexOf(separator) + separator.Length));
                }
                else
                {
                    tmpItem += block;
                    block = "";
                }

                if (!ignorequotation)
                {
                    values.Add(tmpItem);
                    tmpItem = "";
                }
                else
                {
                    // If the text ends while quotes are still unbalanced, the collected piece is
                    // never added to the result.
                    if (CheckQuotation(tmpItem))
                    {
                        values.Add(tmpItem);
                        tmpItem = "";
                    }
                    else
                    {
                        // The separator is restored so the text inside the quotes is reassembled
                        // exactly.
                        tmpItem += separator;
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Returns true when line holds an even number of quote characters. Each call removes the
        /// outermost pair and checks what lies between them. Example: `"x""y"` reduces to `x""y`,
        /// then to an empty string, and gives true; `a"b"c"d` reduces to `b"c` and gives false.
        /// </summary>
        private static bool CheckQuotation(string line)
        {
            if (line.Contains("\""))
            {
                // A single quote has equal first and last index, so an odd count ends in this
                // false.
                if ((line.IndexOf("\"") != line.LastIndexOf("\"")))
                {
                    return CheckQuotation(line.Substring((line.IndexOf("\"") + 1), (line.LastIndexOf("\"") - line.IndexOf("\"") - 1)));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads `&amp;0x....[:0x....]` from a command reply. The six characters after "&amp;" give
        /// the error flag and the six after the first ":" give the cause flag; any other block
        /// gives (0, 0). A block starting with "&amp;0x" but shorter than seven characters throws
        /// to the caller.
        /// </summary>
        public static Tuple<ushort, ushort> CheckCommandError(string block)
        {
            ushort errorwarningflag = 0x00;      //Status Parameter
            ushort causeactionflag = 0x00;               //Status Parameter

            block = block.Trim();
            if (block.StartsWith("&0x"))
            {
                errorwarningflag |= ValueHelper.HexStrToWord(block.Substring("&".Length, 6), 0);
                // The cause is read at the first ":" in the block, whatever comes before it.
                if (block.Contains(":0x"))
                    causeactionflag = ValueHelper.HexStrToWord(block.Substring(block.IndexOf(":") + ":".Length, 6), 0);
            }

            return new Tuple<ushort, ushort>(errorwarningflag, causeactionflag);
        }

        #endregion
    }
}
