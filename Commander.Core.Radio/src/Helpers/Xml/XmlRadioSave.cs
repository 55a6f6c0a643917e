/*
 * Builds or refreshes one XML description of radio modules from a folder of .rmd text files.
 * UpdateRadioFiles opens the XML file at the path from XmlFileName, or starts an empty document,
 * and stamps a Version block. It then hands each .rmd file to UpdateRadioFile, which finds the
 * device model, fills that model's Addresses, Params and Testmodes elements through
 * UpdateAddresses, UpdateParameter, UpdateParameterSpecial and UpdateTestMode, and finally stores
 * the document. Each parser rescans the same in-memory line list with its own flags, which section
 * headers switch on and off. Existing Param and Testmode elements are found by address or ID and
 * updated in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using MvvmCross;
using Commander.Core.Base.Services;
using Commander.Core.Radio.Converters;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Radio.Helpers.Constants;

namespace Commander.Core.Radio.Helpers.Xml
{
    /// <summary>
    /// Holds only static methods plus an empty constructor. The XML tree passes between the methods
    /// as element arguments, so no state is shared through fields.
    /// </summary>
    class XmlRadioSave
    {
        public XmlRadioSave()
        {
        }

        #region Methoden

        internal static void UpdateXmlFile()
        {
        }

        /// <summary>
        /// Takes the folder that holds the .rmd files. With an empty folder nothing is opened or
        /// saved. Otherwise the document is loaded or created, refreshed from every .rmd file, and
        /// stored once at the end.
        /// </summary>
        private static void UpdateRadioFiles(string path)
        {
            List<String> files = FileHelper.GetFilesIn(path).ToList();

            // The count covers every file in the folder, not only .rmd files. A folder holding
            // only other files still gets its Version block rewritten and the document saved.
            if (files.Count > 0)
            {
                string xmlfilename = XmlFileName();

                XDocument xdoc = null;

                if (FileHelper.FileExists(xmlfilename))
                {
                    xdoc = Melvato.Core.Common.Helpers.Xml.XmlHelper.OpenXmlFile(xmlfilename);
                }
                // A missing file, or a null result from OpenXmlFile, both lead to an empty
                // document, so the steps below always have a document to fill.
                if (xdoc == null)
                {
                    xdoc = new XDocument();
                }

                XElement xroot = xdoc.Root;
                // A document with no root, or with a root of another name, gets a fresh root
                // element added, and all device data goes below it.
                if (xroot == null || xroot.Name != "MelvatoRadio")
                {
                    xroot = new XElement("MelvatoRadio");
                    xdoc.Add(xroot);
                }

                // The UI environment comes from the MvvmCross IoC container, so IUIEnvironment
                // must be registered before this method runs.
                IUIEnvironment m_UIEnv = Mvx.IoCProvider.Resolve<IUIEnvironment>();

                // The Version block gets the time of writing, the writing assembly and the format
                // number; "1.2" is written with a point even where the culture uses a comma.
                XElement xversion = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xroot, "Version");
                Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xversion, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
                Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xversion, "Info", m_UIEnv.AssemblyName() + " " + m_UIEnv.AssemblyVersion());
                Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xversion, "Version", 1.2.ToString("0.0").Replace(",", "."));

                // Files are picked by extension alone, compared ordinally and ignoring case, so
                // both "x.rmd" and "X.RMD" are read. Other files are passed over.
                foreach (string file in files)
                {
                    if (String.Compare(Path.GetExtension(file), ".rmd", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Every file writes into the same root, so the files are merged in the
                        // order the folder listing returns them.
                        UpdateRadioFile(xroot, file);
                    }
                }

                // Any failure to save is swallowed, so the file on disk may stay at its previous
                // state without notice.
                try
                {
                    Melvato.Core.Common.Helpers.Xml.XmlHelper.StoreXmlFile(xdoc, xmlfilename);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads one .rmd file and merges it into the device element named after its model. The
        /// model decides which parameter addresses are read and whether they are read as lists or
        /// values. A file without a usable model line adds nothing.
        /// </summary>
        private static void UpdateRadioFile(XElement xroot, string file)
        {
            string devicemodel = null;

            // The whole file is read once, and the same list is passed to every parser below. Each
            // parser walks it again from the first line.
            List<String> lines = FileHelper.ReadFileLines(file);

            bool content = false;

            foreach (string line in lines)
            {
                // The model name is the first line after the device-model header; the file is
                // skipped when that line is empty or the header is missing.
                if (content)
                {
                    devicemodel = line.Trim();
                    break;
                }

                // StartsWith with an ordinary string is case-sensitive, so the header must begin
                // the line exactly, with no leading blanks.
                if (line.StartsWith(String.Format("[{0}]", "DEVICE_MODEL")))
                {
                    content = true;
                }
            }

            // Only a non-empty model string leads to any XML change for this file.
            if (!String.IsNullOrEmpty(devicemodel))
            {
                // Each model gets its own element named after the model string, so the model
                // string has to be a valid XML name.
                XElement xdevice = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xroot, devicemodel);

                XElement xaddresses = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xdevice, "Addresses");
                UpdateAddresses(xaddresses, lines);

                XElement xparams = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xdevice, "Params");
                // Addresses 0, 1 and 2 are read for every model, whatever its family: 0 as the
                // channel table, 1 as the power list and 2 as a plain list.
                UpdateParameter((byte)(0), RadioParamTypes.RFChannel, xparams, lines);
                UpdateParameter((byte)(1), RadioParamTypes.RFPower, xparams, lines);
                // Power classes are added only after address 0x01 has been parsed, because they
                // are attached to the Items that UpdateParameter made.
                UpdateParameterSpecial((byte)(1), RadioParamTypes.RFPower, xparams, devicemodel);
                UpdateParameter((byte)(2), RadioParamTypes.List, xparams, lines);
                // Which extra addresses are read, and as list or value, depends on the model
                // family; the same address, e.g. 48, is a value for the TM models but a list for
                // the RC232 models.
                switch (devicemodel)
                {
                    case "RC1740HP-RC232":
                    case "RC1780HP-RC232":
                    case "RC1190HP-RC232":
                    case "RC2500HP-RC232":
                        // Addresses 16 and 17 are read as lists only for the four RC232 models.
                        // Any other model string reaches the empty default.
                        UpdateParameter((byte)(16), RadioParamTypes.List, xparams, lines);
                        UpdateParameter((byte)(17), RadioParamTypes.List, xparams, lines);
                        break;

                    default:
                        break;
                }
                // Address 3 is read as a list only for the three TM models.
                if (devicemodel == "RC1190HP-TM" || devicemodel == "RC1740HP-TM" || devicemodel == "RC1780HP-TM")
                {
                    UpdateParameter((byte)(3), RadioParamTypes.List, xparams, lines);
                }
                // Address 14 uses the same three TM models as the check above.
                if (devicemodel == "RC1190HP-TM" || devicemodel == "RC1740HP-TM" || devicemodel == "RC1780HP-TM")
                {
                    UpdateParameter((byte)(14), RadioParamTypes.List, xparams, lines);
                }
                // Value and list addresses for the middle part of the register map, chosen per
                // model group. A model string outside these cases reads none of them.
                switch (devicemodel)
                {
                    case "RC1740HP-RC232":
                    case "RC1780HP-RC232":
                        // The RC1740HP and RC1780HP RC232 pair reads 20 as a list and 25, 26, 33
                        // and 40 as bounded values.
                        UpdateParameter((byte)(20), RadioParamTypes.List, xparams, lines);
                        UpdateParameter((byte)(25), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(26), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(33), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(40), RadioParamTypes.Value, xparams, lines);
                        break;
                    case "RC1190HP-TM":
                    case "RC1740HP-TM":
                    case "RC1780HP-TM":
                        // The three TM models read the eight addresses from 45 to 52 as bounded
                        // values.
                        UpdateParameter((byte)(45), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(46), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(47), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(48), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(49), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(50), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(51), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(52), RadioParamTypes.Value, xparams, lines);
                        break;
                    // The RC1190HP and RC2500HP RC232 pair reads 20 as a list, then every address
                    // from 25 to 36 and 40 as values. The calls are not in numeric order, but each
                    // call only touches its own address.
                    case "RC1190HP-RC232":
                    case "RC2500HP-RC232":
                        UpdateParameter((byte)(20), RadioParamTypes.List, xparams, lines);
                        UpdateParameter((byte)(25), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(27), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(29), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(31), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(26), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(28), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(30), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(32), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(33), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(34), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(35), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(36), RadioParamTypes.Value, xparams, lines);
                        UpdateParameter((byte)(40), RadioParamTypes.Value, xparams, lines);
                        break;
                    // A model not named in any case gets only addresses 0, 1 and 2, the power
                    // classes and the test modes.
                    default:
                        break;
                }
                // Each family closes with one more list: 48 for the RC232 models and 53 for the TM
                // models.
                switch (devicemodel)
                {
                    case "RC1740HP-RC232":
                    case "RC1780HP-RC232":
                    case "RC1190HP-RC232":
                    case "RC2500HP-RC232":
                        UpdateParameter((byte)(48), RadioParamTypes.List, xparams, lines);
                        break;
                    case "RC1190HP-TM":
                    case "RC1740HP-TM":
                    case "RC1780HP-TM":
                        UpdateParameter((byte)(53), RadioParamTypes.List, xparams, lines);
                        break;
                    default:
                        break;
                }

                // Test modes sit in their own child of the device element, beside Addresses and
                // Params.
                XElement xtestmodes = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xdevice, "Testmodes");

                // Test modes are numbered from 1 up to the count given in the file; a missing or
                // unreadable count gives 0 and reads no test modes.
                byte testmodenumber = TestModeNumber(lines);
                // With a count of 255 the byte counter would wrap and the loop would never end.
                for (byte testmodeID = 1; testmodeID <= testmodenumber; testmodeID++)
                {
                    // UpdateTestMode rescans the whole file for each ID, so the work grows with
                    // the test mode count times the number of lines.
                    UpdateTestMode(testmodeID, xtestmodes, lines);
                }
            }
        }

        /// <summary>
        /// Collects every hex address listed in the editable-cells section and rewrites the given
        /// element as one Address child per distinct value. Each child keeps the token exactly as
        /// the file spells it.
        /// </summary>
        private static void UpdateAddresses(XElement xroot, List<String> lines)
        {
            bool contents = false;

            // Keyed by the parsed byte, so two spellings that parse to the same value are stored
            // once.
            SortedDictionary<byte, string> stringaddresses = new SortedDictionary<byte, string>();
            
            foreach (string line in lines)
            {
                // Address lines are read only inside the editable-cells section, and comment lines
                // are skipped; every "0x" token on such a line is taken as one address.
                if (contents && !line.StartsWith("//") && line.Contains("0x"))
                {
                    // The split is on single spaces with empty entries dropped, so runs of spaces
                    // leave no blank tokens. A tab is not a separator, so tab-joined text stays
                    // one token.
                    string[] addresses = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string address in addresses)
                    {
                        // Only a token that itself begins with "//" is skipped. Tokens after it on
                        // the same line are still checked.
                        if (!address.StartsWith("//"))
                        {
                            // 255 doubles as the parse-failure marker, so address 0xFF is never
                            // recorded. Duplicates keep their first spelling.
                            byte value = ValueHelper.HexStrToByte(address, Byte.MaxValue);
                            if (!value.Equals(Byte.MaxValue) && !stringaddresses.ContainsKey(value))
                            {
                                stringaddresses.Add(value, address);
                            }
                        }
                    }
                }

                // The section starts at the editable-cells header and ends at the advanced-address
                // header, a locked-cells header, any test mode header or any parameter header.
                if (line.Contains(String.Format("[{0}", "EDITABLE_CELLS")))
                {
                    // These header checks run after the address read, so the line that opens the
                    // section is never scanned. A line that closes the section is scanned before
                    // the flag drops.
                    contents = true;
                }
                else if (line.Contains(String.Format("[{0}", "ADVANCED_CELL_ADDRESS")))
                {
                    contents = false;
                }
                else if (contents)
                {
                    // The test mode check needs a space after the keyword, as in a "[TESTMODE 1
                    // NAME]" header. "[M 0x" matches any parameter header.
                    if (line.Contains(String.Format("[{0}", "LOCKED_CELLS")) || line.Contains(String.Format("[{0} ", "TESTMODE")) || line.Contains("[M 0x"))
                    {
                        contents = false;
                    }
                }
            }

            // Old addresses are replaced only when at least one address was found, so a file
            // without the section keeps what was stored before.
            if (stringaddresses.Count > 0)
            {
                // XElement.RemoveAll clears the attributes of the Addresses element as well as its
                // children.
                xroot.RemoveAll();

                // The SortedDictionary writes the addresses in ascending numeric order, whatever
                // order the file lists them in.
                foreach (KeyValuePair<byte, string> pair in stringaddresses)
                {
                    // The stored text is the original token, not a reformatted value, so the XML
                    // shows the file's own spelling of each address.
                    Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, "Address", pair.Value);
                }
            }
        }

        /// <summary>
        /// Reads the header blocks of one parameter address and merges them into a Param element
        /// under xroot. NAME finds or makes the Param and sets its Name, Address and Type. MIN_MAX
        /// supplies bounds for Value parameters. HINT lines become Items, read as options for List
        /// and RFPower or as frequencies for RFChannel. All parsing state lives in locals, so it
        /// carries from line to line within one call only.
        /// </summary>
        private static void UpdateParameter(byte address, RadioParamTypes type, XElement xroot, List<String> lines)
        {
            bool content = false;

            XElement xparam = null;
            XElement xitems = null;

            string blocktype = "";
            // The same hex text is used for matching headers and for the Address attribute, so it
            // must match how the file writes the address.
            string hexaddress = ValueHelper.ByteToHexStr(address, true);
            // A value of 255 in both bounds stands for "no MIN_MAX block read yet". The check at
            // the NAME block relies on this.
            byte min = Byte.MaxValue;
            byte max = Byte.MaxValue;

            // NaN means no base frequency or step has been read yet. The range branch tests for it
            // before expanding channels.
            double from_dec = Double.NaN;
            double step_dec = Double.NaN;
           
            // Channel offset taken from the formula. It stays 0 unless a term such as "(n-1)" is
            // found.
            int offset = 0;

            // Memory of the last "Ch" line, used for gap filling. A value of 255 means no such
            // line has been read yet.
            byte lastchannel = Byte.MaxValue;
            double lastfrequency = Double.NaN;
            // The channel spacing is never reset within a call, so a step learned from one run of
            // consecutive channels is used for any later gap.
            double channelstep = Double.NaN;

            foreach (string line in lines)
            {
                // This runs before the header check at the end of the loop. A header line is
                // therefore first offered to the block still open, and only afterwards ends that
                // block.
                if (content)
                {
                    // Parsing relies on the order of blocks in the file: MIN_MAX must come before
                    // NAME, because Min and Max are written when NAME is handled, and NAME must
                    // come before HINT, because items are attached to the parameter element found
                    // or made here.
                    if (String.Compare(blocktype, "NAME") == 0)
                    {
                        // An existing Param with the same address is reused, so running this again
                        // updates the entry in place and adds no duplicate.
                        foreach (XElement xelement in xroot.Elements())
                        {
                            XAttribute xaddress = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXAttribute(xelement, "Address");
                            if (xaddress != null && xaddress.Value == hexaddress)
                            {
                                xparam = xelement;
                                break;
                            }
                        }
                        if (xparam == null)
                        {
                            xparam = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, "Param");
                        }

                        // The name is the first line after the NAME header, trimmed. NAME and
                        // MIN_MAX each take exactly one line and then close their block.
                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xparam, "Name", line.Trim());
                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xparam, "Address", hexaddress);
                        // Type stores the parse mode chosen by the caller, not anything read from
                        // the file.
                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xparam, "Type", Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<RadioParamTypes>(type));

                        // Bounds are stored only for Value parameters. A MIN_MAX block under a
                        // List parameter is parsed but not written.
                        if (type == RadioParamTypes.Value)
                        {
                            // Both bounds still at 255 means no MIN_MAX block was read, so no Min
                            // or Max element is written.
                            if (min != Byte.MaxValue || max != Byte.MaxValue)
                            {
                                Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Min", ValueHelper.ByteToString(min, ""));
                                Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Max", ValueHelper.ByteToString(max, ""));
                            }
                        }

                        //
                        // Reset.
                        //
                        blocktype = "";
                        content = false;
                    }
                    else if (String.Compare(blocktype, "MIN_MAX") == 0)
                    {
                        // Min and max are the first two tokens split on single spaces. For
                        // example, "0 10" gives min 0 and max 10. A line with one token leaves
                        // both bounds at their 255 markers.
                        string[] values = line.Split(new string[] { " " }, StringSplitOptions.None);
                        if (values.Length > 1)
                        {
                            // Missing or unparsable bounds fall back to 0 for min and 255 for max.
                            min = ValueHelper.StrToByte((values)[0].Trim(), 0);
                            max = ValueHelper.StrToByte((values)[1].Trim(), Byte.MaxValue);
                        }

                        //
                        // Reset.
                        //
                        blocktype = "";
                        content = false;
                    }
                    else if (String.Compare(blocktype, "HINT") == 0)
                    {
                        // A HINT block is not closed after one line. It keeps taking lines until
                        // the next parameter header or, for channels, an "exsample" line.
                        switch (type)
                        {
                            case RadioParamTypes.List:
                            case RadioParamTypes.RFPower:

                                // Only lines with a colon are options. The value is the text
                                // before the first colon, and the name is the text between the
                                // first and second colons, so a name holding another colon is cut
                                // there.
                                if (line.Contains(":"))
                                {
                                    string[] values = line.Split(new string[] { ":" }, StringSplitOptions.None);
                                    if (values.Length > 1)
                                    {
                                        // The value part may hold decimal text, hex text, or both.
                                        string valuestr = values[0];

                                        // Option values may be hex, either in brackets, e.g.
                                        // "(0x03)", which takes the four characters from "0x" on,
                                        // or a lone hex token. If the hex is paired with other
                                        // tokens, the first token without "0x" is used instead, so
                                        // a decimal value beside the hex wins.
                                        if (valuestr.Contains("0x"))
                                        {
                                            if (valuestr.Contains("(") && valuestr.Contains(")"))
                                            {
                                                // Four characters are taken from "0x", so exactly
                                                // two hex digits are kept. For example, "(0x1A)"
                                                // gives "0x1A", which is then written as its decimal
                                                // text.
                                                valuestr = valuestr.Substring(valuestr.IndexOf("0x"), 4);
                                                valuestr = ValueHelper.ByteToString(ValueHelper.HexStrToByte(valuestr), "");
                                            }
                                            else
                                            {
                                                string[] strings = valuestr.Split(new string[] { " " }, StringSplitOptions.None);

                                                if (strings.Length == 1)
                                                {
                                                    // A single token such as "0x05" is turned into its
                                                    // decimal text before the byte check below.
                                                    valuestr = ValueHelper.ByteToString(ValueHelper.HexStrToByte(valuestr), "");
                                                }
                                                else if (strings.Length > 1)
                                                {
                                                    // If every token holds "0x", valuestr keeps the
                                                    // whole hex text unchanged.
                                                    foreach (string st in strings)
                                                    {
                                                        if (!st.Contains("0x"))
                                                        {
                                                            valuestr = st;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Trimming here matters because the split above keeps the
                                        // space before the colon.
                                        valuestr = valuestr.Trim();

                                        bool validvalue = true;

                                        // Values holding "=" or failing to parse as a byte are
                                        // dropped; this also drops a real option value of 255,
                                        // since 255 is the parse-failure marker.
                                        if (valuestr.Contains("="))
                                        {
                                            validvalue = false;
                                        }
                                        else if (ValueHelper.StrToByte(valuestr, Byte.MaxValue) == Byte.MaxValue)
                                        {
                                            validvalue = false;
                                        }

                                        // The name is the text after the colon. It is cleaned
                                        // below before being used as the item's Name.
                                        string str = values[1];

                                        // Default markers, in all the spellings that appear in the
                                        // files, are stripped so the option name stays bare.
                                        str = str.Replace("(Default)", "");
                                        str = str.Replace("(default)", "");
                                        str = str.Replace("(Defaul)", "");

                                        // Tabs become spaces before trimming, so a tab-indented
                                        // name ends up without leading whitespace.
                                        str = str.Replace("\t", " ");
                                        str = str.Trim();

                                        bool validname = true;

                                        // Placeholder entries are left out of the option list.
                                        if (str.Equals("TBD") || str.Equals("For future use") || str.Equals("Not used"))
                                        {
                                            validname = false;
                                        }

                                        if (validname && validvalue)
                                        {
                                            // The Items list is cleared only the first time it is
                                            // touched in a call, so old items are replaced while
                                            // the items from this run build up.
                                            if (xitems == null)
                                            {
                                                xitems = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Items");
                                                xitems.RemoveAll();
                                            }

                                            // Accepted options are added in file order. ID is the
                                            // decimal value text and Name is the bare option name.
                                            XElement xitem = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xitems, "Item");
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "ID", valuestr);
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "Name", str);
                                        }
                                    }
                                }
                                break;
                            case RadioParamTypes.RFChannel:
                                {
                                    // A line with both "+" and "*" is read as the formula "base +
                                    // (n-k) * step". Such a line is not used up here: it still
                                    // passes through the range, "for", end-marker and "Ch" checks
                                    // below.
                                    if (line.Contains("+") && line.Contains("*"))
                                    {
                                        // The base is the text before "+", with anything up to an
                                        // "=" and the "MHz" unit removed. For example, "F = 868.0
                                        // MHz + (n-1) * 50 kHz" gives a base of 868.0.
                                        string fromstr = line.Substring(0, line.IndexOf("+")).Trim();
                                        if (fromstr.Contains("="))
                                        {
                                            fromstr = fromstr.Remove(0, fromstr.IndexOf("=") + 1);
                                        }
                                        if (fromstr.Contains("MHz"))
                                        {
                                            fromstr = fromstr.Replace("MHz", "");
                                        }
                                        fromstr = fromstr.Trim();
                                        from_dec = ValueHelper.DecimalStringToFloat(fromstr);

                                        // The step part is everything after the first "+", cut at
                                        // a ";" if one is present. In the example it is " (n-1) *
                                        // 50 kHz".
                                        string stepstr = line.Remove(0, line.IndexOf("+") + 1);
                                        if (stepstr.Contains(";"))
                                        {
                                            stepstr = stepstr.Substring(0, stepstr.IndexOf(";"));
                                        }
                                        if (stepstr.Contains("*"))
                                        {
                                            string step_stringoffset = stepstr.Remove(0, stepstr.IndexOf("*") + 1);
                                            if (step_stringoffset.Contains("MHz"))
                                            {
                                                step_stringoffset = step_stringoffset.Replace("MHz", "");
                                            }
                                            if (step_stringoffset.Contains("kHz"))
                                            {
                                                step_stringoffset = step_stringoffset.Replace("kHz", "");
                                                // A kHz step is turned into MHz by dividing by 1000
                                                // once parsed, e.g. "50 kHz" becomes 0.05.
                                                step_stringoffset = step_stringoffset.Trim();
                                            }
                                            step_stringoffset = step_stringoffset.Trim();
                                            step_dec = ValueHelper.DecimalStringToFloat(step_stringoffset);
                                            // The kHz test uses stepstr, which still holds the
                                            // unit. step_stringoffset has already lost it by this
                                            // point.
                                            if (stepstr.Contains("kHz"))
                                            {
                                                step_dec = step_dec / 1000.0;
                                            }

                                            offset = 0;
                                            // The offset term is the text before "*". Only the
                                            // part from its first "-" onward is parsed, after
                                            // closing brackets are dropped.
                                            string stringoffset = stepstr.Substring(0, stepstr.IndexOf("*")).Trim();
                                            if (stringoffset != "n" && stringoffset.Contains("-"))
                                            {
                                                // The offset keeps its leading minus sign, so a
                                                // formula part like "(n-1)" yields -1; a bare "n" or
                                                // a term without "-" leaves the offset at 0.
                                                stringoffset = stringoffset.Remove(0, stringoffset.IndexOf("-"));
                                                stringoffset = stringoffset.Replace(")", "");
                                                offset = ValueHelper.StringToInt(stringoffset, 0);
                                            }
                                        }
                                    }

                                    // This is a plain substring test on "to", so those letters
                                    // inside any word send the line here. It is checked before the
                                    // "for" and "Ch" tests.
                                    if (line.Contains("to"))
                                    {
                                        // A "to" range line can only be expanded after a "+ ... *"
                                        // formula line has set both base and step; otherwise the
                                        // line is skipped and no items are written.
                                        if (Double.IsNaN(from_dec) || Double.IsNaN(step_dec))
                                        {
                                            break;
                                        }

                                        // The lower bound is the text before "to" with every "="
                                        // prefix stripped, and the upper bound is the text after
                                        // "to". For example, "n = 1 to 10" gives channels 1
                                        // through 10.
                                        string fromstr = line.Substring(0, line.IndexOf("to"));
                                        while (fromstr.Contains("="))
                                        {
                                            fromstr = fromstr.Remove(0, fromstr.IndexOf("=") + 1);
                                        }
                                        fromstr = fromstr.Trim();
                                        byte frommin = ValueHelper.StrToByte(fromstr);

                                        fromstr = line.Remove(0, line.IndexOf("to") + 2);
                                        fromstr = fromstr.Trim();
                                        byte intfromstr = ValueHelper.StrToByte(fromstr);

                                        // Items are cleared only on first use in this call, so
                                        // channels from several lines of one call build up
                                        // together.
                                        if (xitems == null)
                                        {
                                            xitems = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Items");
                                            xitems.RemoveAll();
                                        }

                                        // The loop counter is a byte, so an upper bound of 255
                                        // would never end the loop; the bounds come straight from
                                        // the range line.
                                        for (byte i = frommin; i <= intfromstr; i++)
                                        {
                                            // Channel frequency is base + (channel + offset) *
                                            // step. Example: base 868.0 MHz, step 0.05 (from "50
                                            // kHz"), offset -1, channel 3 gives 868.0 + 2 * 0.05 =
                                            // 868.1.
                                            double frequency = from_dec + (i + offset) * step_dec;
                                            XElement xitem = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xitems, "Item");
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "ID", Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(i));
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "Name", ValueHelper.FloatToString(frequency, 6, true));
                                        }

                                        //
                                        // Reset.
                                        //
                                        lastchannel = Byte.MaxValue;
                                        lastfrequency = Double.NaN;

                                        // Base, step and offset are left as they are, so a second
                                        // range line reuses the same formula.
                                        break;
                                    }

                                    // A "<freq> for <n>" line adds one fixed channel and clears
                                    // the base frequency, so a later "to" range needs its own
                                    // formula line first.
                                    if (line.Contains("for"))
                                    {
                                        // Example: "869.85 MHz for n = 10" gives channel 10 at
                                        // 869.85. The text before "for" is the frequency, and the
                                        // text after the last "=" is the channel.
                                        string valuestr = line.Substring(0, line.IndexOf("for"));
                                        if (valuestr.Contains("MHz"))
                                        {
                                            valuestr = valuestr.Replace("MHz", "");
                                        }
                                        valuestr = valuestr.Trim();
                                        from_dec = ValueHelper.DecimalStringToFloat(valuestr);

                                        valuestr = line.Remove(0, line.IndexOf("for") + 3);
                                        if (valuestr.Contains("="))
                                        {
                                            valuestr = valuestr.Remove(0, valuestr.IndexOf("=") + 1);
                                        }
                                        valuestr = valuestr.Trim();
                                        // The channel number is written as the item ID exactly as
                                        // parsed, with no offset applied.
                                        byte channel = ValueHelper.StrToByte(valuestr);

                                        if (xitems == null)
                                        {
                                            xitems = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Items");
                                            xitems.RemoveAll();
                                        }
                                        XElement xitem = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xitems, "Item");
                                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "ID", Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(channel));
                                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "Name", ValueHelper.FloatToString(from_dec, 6, true));

                                        //
                                        // Reset.
                                        //
                                        from_dec = Double.NaN;
                                        // Clears the last-channel memory so gap filling does not
                                        // reach across items written by a different kind of line.
                                        lastchannel = Byte.MaxValue;
                                        lastfrequency = Double.NaN;

                                        break;
                                    }

                                    // A line containing "exsample" ends the channel hint block, so
                                    // later worked-example lines are not read as channels.
                                    if (line.Contains("exsample"))
                                    {
                                        //
                                        // Reset.
                                        //
                                        blocktype = "";
                                        content = false;

                                        break;
                                    }

                                    // A listing line such as "Ch 3: 868.10 MHz" gives channel 3 at
                                    // 868.10. The prefix test is case-sensitive and must match at
                                    // the start of the line.
                                    if (line.StartsWith("Ch ") && line.Contains(":"))
                                    {
                                        string channeltext = line.Substring(0, line.IndexOf(":"));
                                        channeltext = channeltext.Replace("Ch ", "");
                                        channeltext = channeltext.Trim();

                                        // An "N" entry is the generic template line of the listing
                                        // and has no channel number, so it is skipped.
                                        if (channeltext.Equals("N"))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // The number between "Ch" and the colon becomes the
                                            // item ID.
                                            byte item = ValueHelper.StrToByte(channeltext);

                                            {
                                                string valuestr = line.Remove(0, line.IndexOf(":") + 1);
                                                if (valuestr.Contains("MHz"))
                                                {
                                                    valuestr = valuestr.Replace("MHz", "");
                                                }
                                                if (valuestr.Contains("Mhz"))
                                                {
                                                    valuestr = valuestr.Replace("Mhz", "");
                                                }
                                                if (valuestr.Contains("(Default)"))
                                                {
                                                    valuestr = valuestr.Replace("(Default)", "");
                                                }
                                                valuestr = valuestr.Trim();
                                                // from_dec is reused here for the listed frequency,
                                                // so a later range line without a new formula uses
                                                // this value as its base.
                                                from_dec = ValueHelper.DecimalStringToFloat(valuestr);
                                            }

                                            if (xitems == null)
                                            {
                                                xitems = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXElement(xparam, "Items");
                                                xitems.RemoveAll();
                                            }

                                            // When the channel numbers follow each other, the
                                            // spacing between them is stored as the step, which is
                                            // then used to fill later gaps in the listing.
                                            if (lastchannel == (item - 1))
                                            {
                                                // Because lastchannel starts at 255 and item - 1 is
                                                // at most 254, the first "Ch" line neither sets a
                                                // step nor fills a gap.
                                                channelstep = from_dec - lastfrequency;
                                            }
                                            else if (!Double.IsNaN(channelstep) && lastchannel < item - 1)
                                            {
                                                // Example: Ch 1 at 868.0 and Ch 2 at 868.1 give a
                                                // step of 0.1. A following Ch 5 at 868.4 first adds
                                                // channels 3 and 4 at 868.2 and 868.3, stepping on
                                                // from the last frequency.
                                                double itemstepsum = lastfrequency;
                                                for (byte i = (byte)(lastchannel + 1); i < item; i++)
                                                {
                                                    itemstepsum += channelstep;
                                                    XElement xsubitem = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xitems, "Item");
                                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsubitem, "ID", Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(i));
                                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsubitem, "Name", ValueHelper.FloatToString(itemstepsum, 6, true));
                                                }
                                            }
                                            // The listed channel is written after any filled gap,
                                            // so IDs stay in ascending order while the listing
                                            // ascends.
                                            XElement xitem = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xitems, "Item");
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "ID", Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(item));
                                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xitem, "Name", ValueHelper.FloatToString(from_dec, 6, true));

                                            // The last channel number and frequency are kept for
                                            // the gap filling done on the next "Ch" line.
                                            lastchannel = item;
                                            lastfrequency = from_dec;

                                            break;
                                        }
                                    }
                                }
                                break;
                            // HINT lines of Value parameters are read past with no effect.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        //
                        // Reset.
                        //
                        blocktype = "";
                        // A content line under any block type other than NAME, MIN_MAX or HINT
                        // just closes that block.
                        content = false;
                    }
                }
                // Every "[M 0x.." header ends the current block. Only a header with this
                // parameter's address starts a new one, and its third token (e.g. NAME, MIN_MAX or
                // HINT) picks how the lines below it are read.
                if (line.Contains("[M 0x"))
                {
                    // Any parameter header ends the open block, even one that belongs to another
                    // address.
                    blocktype = "";
                    content = false;

                    // This is a plain substring test on the hex address, so the address text must
                    // not also occur inside another header's address.
                    if (line.Contains(hexaddress))
                    {
                        // Brackets are removed and the header is split on single spaces. For
                        // example, "[M 0x01 HINT]" gives "M", "0x01" and "HINT", so the block type
                        // is HINT.
                        string[] strings = line.Replace("[", "").Replace("]", "").Split(new string[] { " " }, StringSplitOptions.None);

                        if (strings.Length > 2)
                        {
                            blocktype = strings[2];
                            content = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds power-class Type and Info attributes to the Items of the Param at the given
        /// address. It works only on what UpdateParameter has already written there, so it changes
        /// nothing when that Param or its Items are missing.
        /// </summary>
        private static void UpdateParameterSpecial(byte address, RadioParamTypes type, XElement xroot, string devicemodel)
        {
            // The model string is turned back into a device type, because the power-class table is
            // keyed by type.
            RadioDeviceTypes devicetype = (RadioDeviceTypes)new RadioDeviceTypesValueConverter().ConvertBack(devicemodel, null, null, null);

            // Only RFPower parameters get power classes. For any other type, the converted device
            // type is not used.
            if (type == RadioParamTypes.RFPower)
            {
                string hexaddress = ValueHelper.ByteToHexStr(address, true);

                // Params are found by their Address attribute in the same hex form that
                // UpdateParameter writes.
                foreach (XElement xelement in xroot.Elements())
                {
                    XAttribute xaddress = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXAttribute(xelement, "Address");
                    if (xaddress != null && xaddress.Value == hexaddress)
                    {
                        XElement xItems = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xelement, "Items");
                        if (xItems != null && xItems.HasElements)
                        {
                            foreach (XElement xitem in xItems.Elements())
                            {
                                // The address variable is reused here to hold each item's ID
                                // attribute.
                                xaddress = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXAttribute(xitem, "ID");
                                RadioPowerClasses powerclass;
                                string distance;
                                // Only items whose ID matches a known class for this model get
                                // Type and Info attributes; other IDs stay as they are.
                                if (xaddress != null && DistanceFromRFPower(Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xaddress.Value), devicetype, out powerclass, out distance))
                                {
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXAttribute(xitem, "Type", Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<RadioPowerClasses>(powerclass));
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXAttribute(xitem, "Info", distance);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps power level 1 to 5 onto a power class. Only the top level, 5, carries a range note;
        /// levels 1 to 4 return an empty note. Unknown models or levels return false.
        /// </summary>
        private static bool DistanceFromRFPower(int id, RadioDeviceTypes devicetype, out RadioPowerClasses powerclass, out string distance)
        {
            // The out values start as None and empty, which is what a false result returns.
            powerclass = RadioPowerClasses.None;
            distance = "";

            // All the per-model tables map levels 1 to 5 to the same five classes. They differ
            // only in the range constant given for level 5.
            switch (devicetype)
            {
                case RadioDeviceTypes.DEVICE_RC1190HP_RC232:

                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1190HP_RC232_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;

                case RadioDeviceTypes.DEVICE_RC1190HP_TM:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1190HP_TM_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;

                case RadioDeviceTypes.DEVICE_RC1740HP_RC232:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1740HP_RC232_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;
                case RadioDeviceTypes.DEVICE_RC1740HP_TM:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1740HP_TM_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;
                case RadioDeviceTypes.DEVICE_RC1780HP_RC232:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1780HP_RC232_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;
                case RadioDeviceTypes.DEVICE_RC1780HP_TM:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC1780HP_TM_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;
                case RadioDeviceTypes.DEVICE_RC2500HP_RC232:
                    switch (id)
                    {
                        case 1:
                            powerclass = RadioPowerClasses.Min;
                            distance = "";
                            return true;
                        case 2:
                            powerclass = RadioPowerClasses.Short;
                            distance = "";
                            return true;
                        case 3:
                            powerclass = RadioPowerClasses.Mean;
                            distance = "";
                            return true;
                        case 4:
                            powerclass = RadioPowerClasses.Long;
                            distance = "";
                            return true;
                        case 5:
                            powerclass = RadioPowerClasses.Max;
                            distance = RadioConstants.RFPOWERCLASS_RC2500HP_RC232_DISTANCE_5;
                            return true;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            // Reached for any model not listed and for any level outside 1 to 5 on a listed model.
            return false;
        }

        /// <summary>
        /// Reads the value on the line after the test mode count header; an unreadable value gives
        /// 0.
        /// </summary>
        private static byte TestModeNumber(List<String> lines)
        {
            // Set once the count header is seen, so the very next line is taken as the count.
            bool ContentFlag = false;

            foreach (string line in lines)
            {
                if (ContentFlag)
                {
                    // Only the first count header is used, and its following line is parsed whole.
                    // For example, a line "4" gives four test modes.
                    return ValueHelper.StrToByte(line, 0);
                }

                // The header must hold both "[TESTMODE " with its trailing space and "NUMBER".
                if (line.Contains("[TESTMODE ") && line.Contains("NUMBER"))
                {
                    ContentFlag = true;
                }
            }

            // Reached when no count header exists, or when it is the last line of the file.
            return 0;
        }

        /// <summary>
        /// Gathers the blocks of one test mode ID into a Testmode element. NAME finds or makes the
        /// element, HINT can mark it as a carrier test, and SEQUENCE_ON and SEQUENCE_OFF add
        /// Sequence children in file order. Hint and sequence lines that come before the NAME block
        /// are ignored, since both need the element found there.
        /// </summary>
        private static void UpdateTestMode(byte id, XElement xroot, List<String> lines)
        {
            bool content = false;

            XElement xtestmode = null;
            string blocktype = "";
            // The ID text is matched against whole header tokens below, so it must be written the
            // same way the file writes the ID.
            string strID = ValueHelper.ByteToString(id, "0");

            foreach (string line in lines)
            {
                if (content)
                {
                    if (String.Compare(blocktype, "NAME") == 0)
                    {
                        // Each existing test mode element must carry an ID attribute; one without
                        // it would cause a null access here.
                        foreach (XElement xelement in xroot.Elements())
                        {
                            // Matching is by the ID attribute's text, so rerunning over the same
                            // file reuses the element instead of adding a second one.
                            if (Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXAttribute(xelement, "ID").Value == strID)
                            {
                                xtestmode = xelement;
                                // The matched test mode loses its child sequences but keeps its
                                // attributes, so the sequences read below replace the old ones.
                                xtestmode.RemoveNodes();
                                break;
                            }
                        }
                        // With no matching element, a new Testmode is added.
                        if (xtestmode == null)
                        {
                            xtestmode = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, "Testmode");
                        }

                        // The name is the first line after the NAME header, trimmed.
                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xtestmode, "Name", line.Trim());
                        Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xtestmode, "ID", strID);

                        //
                        // Reset.
                        //
                        blocktype = "";
                        content = false;
                    }
                    else if (String.Compare(blocktype, "HINT") == 0)
                    {
                        // A hint that mentions "TX carrier", in any case, marks the mode as a
                        // carrier-transmit test.
                        if (xtestmode != null && line.IndexOf("TX carrier", StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xtestmode, "Type", Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<RadioTestModeTypes>(RadioTestModeTypes.CarrierTX));
                        }
                    }
                    else if (String.Compare(blocktype, "SEQUENCE_ON") == 0)
                    {
                        // Sequence lines are taken only after NAME has set the element. The block
                        // stays open until the next test mode header, since other headers do not
                        // close it.
                        if (xtestmode != null)
                        {
                            string str = line;
                            // Only lines starting with "a" are sequence steps. Once every "a" and
                            // the "#>" marker are removed, one character must be left to count as
                            // a valid step, and "#>" on the line sets the prompt flag.
                            if (str.StartsWith("a", StringComparison.OrdinalIgnoreCase))
                            {
                                // Every "a" in the line is removed, not only the first. For
                                // example, "a 5" leaves "5", a valid step, while "a 12" leaves
                                // "12", which is two characters long and is dropped.
                                str = str.Replace("a", "").Trim();
                                str = str.Replace("#>", "").Trim();
                                if (str.Length == 1)
                                {
                                    XElement xsequence = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xtestmode, "Sequence");
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Sequence", str);
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Type", Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<RadioSequenceTypes>(RadioSequenceTypes.On));
                                    // The prompt flag is read from the untouched line, because str
                                    // has already lost its "#>".
                                    bool prompt = line.IndexOf("#>", StringComparison.OrdinalIgnoreCase) > -1;
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Prompt", Melvato.Core.Common.Helpers.Xml.XmlHelper.BooleanToXml(prompt));
                                }
                            }
                        }
                    }
                    else if (String.Compare(blocktype, "SEQUENCE_OFF") == 0)
                    {
                        // The same rules as for SEQUENCE_ON apply; only the Type attribute is Off.
                        if (xtestmode != null)
                        {
                            string str = line;
                            if (str.StartsWith("a", StringComparison.OrdinalIgnoreCase))
                            {
                                str = str.Replace("a", "").Trim();
                                str = str.Replace("#>", "").Trim();
                                if (str.Length == 1)
                                {
                                    XElement xsequence = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xtestmode, "Sequence");
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Sequence", str);
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Type", Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<RadioSequenceTypes>(RadioSequenceTypes.Off));
                                    bool prompt = line.IndexOf("#>", StringComparison.OrdinalIgnoreCase) > -1;
                                    Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectAddXAttribute(xsequence, "Prompt", Melvato.Core.Common.Helpers.Xml.XmlHelper.BooleanToXml(prompt));
                                }
                            }
                        }
                    }
                    else
                    {
                        //
                        // Reset.
                        //
                        blocktype = "";
                        // A content line under any block type not handled above closes that block.
                        content = false;
                    }
                }
                // Only test mode headers open or close blocks here; parameter headers do not.
                if (line.Contains("[TESTMODE "))
                {
                    blocktype = "";
                    content = false;

                    // The ID must match a whole token of the header. The block type is what is
                    // left once "[TESTMODE ", the ID and "]" are removed.
                    if (line.Replace("[", "").Replace("]", "").Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).Contains(strID))
                    {
                        // Example: "[TESTMODE 2 SEQUENCE_ON]" with ID "2" leaves "SEQUENCE_ON" as
                        // the block type.
                        blocktype = line.Replace("[TESTMODE ", "").Replace(strID, "").Replace("]", "").Trim();
                        content = true;
                    }
                }
            }
        }

        #endregion
        #region Hilfsmethoden

        /// <summary>
        /// Each call resolves the UI environment from the IoC container again, and it may create
        /// the RadioInfo folder as a side effect.
        /// </summary>
        internal static string XmlFileName()
        {
            IUIEnvironment m_UIEnv = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            string path = m_UIEnv.ProgramDirectory();
            // Walks up from the program folder until a folder named Commander is found; the
            // program must run below such a folder, because Path.GetDirectoryName returns null at
            // the root.
            while (!(Path.GetFileNameWithoutExtension(path).Equals("Commander", StringComparison.OrdinalIgnoreCase)))
            {
                // The test compares only the last name without its extension, so a folder named
                // "Commander.Old" also stops the walk.
                path = Path.GetDirectoryName(path);
            }
            // RadioInfo is placed directly inside the Commander folder that was found.
            path = Path.Combine(path, "RadioInfo");
            if (!FileHelper.FolderExists(path))
            {
                FileHelper.EnsureFolderExists(path);
            }

            // The result is the RadioInfo folder next to Commander joined with the file name of
            // the radio resource file; the folder is created if it is missing.
            path = Path.Combine(path, Path.GetFileName(m_UIEnv.RadiosResourceFile()));

            // Only the file name of the radio resource file is kept; its own folder is replaced by
            // RadioInfo.
            return path;
        }

        #endregion
    }
}
