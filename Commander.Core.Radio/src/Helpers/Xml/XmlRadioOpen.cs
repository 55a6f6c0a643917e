/*
 * Loads the radio description resource into a RadioParameterObject for one device type.
 * OpenRadioXmlFile resolves the file path through the MvvmCross IoC container, parses the file,
 * checks the root element and passes the root to OpenRadioXml. OpenRadioXml picks the first child
 * named after the device type, and OpenRadioDeviceXml fills the parameter object from that
 * element's Addresses, Params and Testmodes sections. The private list helpers turn Items/Item
 * entries into dictionaries, and typed helpers build the channel, power, address-mode, device-type
 * and power-class lists from them. The load reports its outcome as an int: 0 on success, an
 * ErrorConstants code otherwise.
 */
using Commander.Core.Base.Helpers.Error;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

using MvvmCross;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

using Commander.Core.Base.Services;

using Commander.Core.Radio.Helpers.Parameter;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Device;

using Commander.Core.Radio.Converters;

using Commander.Core.Lng;

namespace Commander.Core.Radio.Helpers.Xml {
    /// <summary>
    /// Holds no state of its own. All reading is done by static methods that write into the
    /// RadioParameterObject passed in, so callers see results only through that object and the
    /// returned code.
    /// </summary>
    internal class XmlRadioOpen {

        /// <summary>
        /// Returns ERR_FILE_NOT_FOUND when the resolved path does not exist. Returns
        /// ERR_FILE_UNKNOWN_FORMAT when the document cannot be opened, has no root or has the wrong
        /// root. Otherwise it returns whatever OpenRadioXml returns. The parameter object is not
        /// touched until these file checks pass.
        /// </summary>
        internal static int OpenRadioXmlFile(RadioParameterObject parameter, string devicetype) {
            // The path comes from the IUIEnvironment registered in the MvvmCross IoC container, so
            // that service must be registered before this method is called.
            string file = Mvx.IoCProvider.Resolve<IUIEnvironment>().RadiosResourceFile();
            if (!FileHelper.FileExists(file))
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            // A null document from XmlHelper.OpenXmlFile is reported as an unknown format rather
            // than a missing file, since existence was checked just above.
            XDocument doc = XmlHelper.OpenXmlFile(file);
            if (doc == null)
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            XElement xroot = doc.Root;
            if (xroot == null)
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            // The root element must be exactly "MelvatoRadio". Any other root is treated as
            // invalid, even if the document parsed.
            if (xroot.Name != "MelvatoRadio")
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            return OpenRadioXml(xroot, parameter, devicetype);
        }

        /// <summary>
        /// Scans only the direct children of the root and loads the first one whose element name
        /// equals devicetype exactly; later children with the same name are never read. If no child
        /// matches, the result is ERR_FILE_UNKNOWN_FORMAT and the parameter object is left as it
        /// was.
        /// </summary>
        private static int OpenRadioXml(XElement xroot, RadioParameterObject parameter, string devicetype) {
            if (xroot == null)
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            foreach (var xdevice in xroot.Elements()) {
                if (xdevice != null && xdevice.Name == devicetype) {
                    // Returns directly, so the loop ends at the first matching device element.
                    return OpenRadioDeviceXml(xdevice, parameter);
                }
            }
            return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
        }

        /// <summary>
        /// Fills parameter from one device element in order: Addresses, then Params, then
        /// Testmodes, and finally raises property-changed notifications. Addresses and the activity
        /// state are reset first. TestModes is not cleared here, so test modes already in the
        /// object survive and block new entries of the same type. Any exception while reading,
        /// including one from the helpers below, is caught and reported as ERR_FILE_UNKNOWN_FORMAT,
        /// and whatever was written before it stays in parameter.
        /// </summary>
        private static int OpenRadioDeviceXml(XElement xroot, RadioParameterObject parameter) {
            try {
                // Clear All
                parameter.Addresses.Clear(); 

                // Radios: Addresses
                var xaddress = XmlHelper.SelectXElement(xroot, "Addresses");
                // A missing Addresses section leaves the just-cleared list empty.
                if (xaddress != null) {
                    // Items
                    foreach (var xitem in xaddress.Elements()) {
                        // Only direct Address children are read; other elements in the section are
                        // ignored.
                        if (xitem != null && xitem.Name == "Address") {
                            // Each Address text is parsed as hex with 0xFF passed as the default.
                            // A parsed 0xFF, whether it comes from the text or from the default,
                            // is never added, and a value that appears twice is stored once.
                            byte address = ValueHelper.HexStrToByte(xitem.Value, 0xFF);
                            if (!address.Equals(0xFF)) {
                                if (!parameter.Addresses.Contains(address))
                                    parameter.Addresses.Add(address);
                            }
                        }
                    }
                }

                // Params
                parameter.ClearActivity();

                // Radios: Params
                xaddress = XmlHelper.SelectXElement(xroot, "Params");
                // ClearActivity has already run, so without a Params section no parameter is
                // marked active by this load.
                if (xaddress != null) {
                    // Items
                    foreach (var xitem in xaddress.Elements()) {
                        // Only Param children are read; any other element inside Params is
                        // ignored.
                        if (xitem != null && xitem.Name == "Param") {
                            // Address and Type are both required on every Param. A missing one
                            // stops the whole load at once with ERR_FILE_UNKNOWN_FORMAT. Testmodes
                            // and the property-changed notification are then skipped, and fields
                            // set by earlier Param entries remain set.
                            var xattrib = XmlHelper.SelectXAttribute(xitem, "Address");
                            if (xattrib == null)
                                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                            // An Address that does not parse falls back to 0xFF, which matches no
                            // case or condition below, so such a Param changes nothing.
                            byte address = ValueHelper.HexStrToByte(xattrib.Value, 0xFF);

                            xattrib = XmlHelper.SelectXAttribute(xitem, "Type");
                            if (xattrib == null)
                                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                            // Every branch below checks this type as well as the address. A Param
                            // whose type does not match the one expected at its address is
                            // ignored.
                            RadioParamTypes paramtype = XmlHelper.XmlToEnum<RadioParamTypes>(xattrib.Value);
                            // RFChannel
                            switch (address) {
                                // Addresses 0x00 to 0x02 are handled for every device type, before
                                // the device-specific checks.
                                case 0x00:
                                    if (paramtype == RadioParamTypes.RFChannel) {
                                        // Each branch assigns rather than merges. If the file
                                        // holds more than one matching Param for an address, the
                                        // last one read wins.
                                        parameter.RFChannelList = OpenRadioParameterChannelXml(xitem);
                                        parameter.RFChannelInfo.Active = true;
                                        parameter.RFChannelInfo.Address = address;
                                    }
                                    break;
                                case 0x01:
                                    if (paramtype == RadioParamTypes.RFPower) {
                                        parameter.RFPowerList = OpenRadioParameterPowerXml(xitem);
                                        // The same Items are read twice: once into the power list
                                        // keyed by Item ID, and once into the power-class list
                                        // keyed by each Item's Type attribute.
                                        parameter.RFPowerClassList = OpenRadioParameterListSpecialXml(xitem, paramtype);
                                        parameter.RFPowerInfo.Active = true;
                                        parameter.RFPowerInfo.Address = address;
                                    }
                                    break;
                                case 0x02:
                                    if (paramtype == RadioParamTypes.List) {
                                        // The data rate stays a plain ID-to-name map, with no unit
                                        // handling or reordering.
                                        parameter.RFDataRateList = OpenRadioParameterListXml(xitem);
                                        parameter.RFDataRateInfo.Active = true;
                                        parameter.RFDataRateInfo.Address = address;
                                    }
                                    break;
                            }
                            // RC232
                            if (parameter.Device.DeviceIsRC232) {
                                // The device flags are tested one after another, not as
                                // alternatives, and one address can mean different fields on
                                // different devices. For example, 0x19 is UniqueID1 for RC232 and
                                // 2500, while TM keeps its unique IDs at 0x2D to 0x30.
                                switch (address) {
                                    case 0x14:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.AddressModeList = OpenRadioParameterAddressModeXml(xitem, parameter.Device);
                                            parameter.AddressModeInfo.Active = true;
                                            parameter.AddressModeInfo.Address = address;
                                        }
                                        break;
                                    case 0x19:
                                        if (paramtype == RadioParamTypes.Value) {
                                            // OpenRadioParameterValueXml only updates Minimum and
                                            // Maximum from Min/Max child elements; Active and
                                            // Address are then set here.
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID1Info);
                                            parameter.UniqueID1Info.Active = true;
                                            parameter.UniqueID1Info.Address = address;
                                        }
                                        break;
                                    case 0x1A:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID1Info);
                                            parameter.SystemID1Info.Active = true;
                                            parameter.SystemID1Info.Address = address;
                                        }
                                        break;
                                    case 0x21:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.DestinationID1Info);
                                            parameter.DestinationID1Info.Active = true;
                                            parameter.DestinationID1Info.Address = address;
                                        }
                                        break;
                                    case 0x28:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.BroadcastAddressInfo);
                                            parameter.BroadcastAddressInfo.Active = true;
                                            parameter.BroadcastAddressInfo.Address = address;
                                        }
                                        break;
                                }
                            }
                            // TM
                            if (parameter.Device.DeviceIsTM) {
                                // TM keeps four unique IDs and four system IDs at consecutive
                                // addresses 0x2D to 0x34. It has no destination, broadcast or
                                // address-mode branches.
                                switch (address) {
                                    case 0x2D:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID1Info);
                                            parameter.UniqueID1Info.Active = true;
                                            parameter.UniqueID1Info.Address = address;
                                        }
                                        break;
                                    case 0x2E:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID2Info);
                                            parameter.UniqueID2Info.Active = true;
                                            parameter.UniqueID2Info.Address = address;
                                        }
                                        break;
                                    case 0x2F:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID3Info);
                                            parameter.UniqueID3Info.Active = true;
                                            parameter.UniqueID3Info.Address = address;
                                        }
                                        break;
                                    case 0x30:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID4Info);
                                            parameter.UniqueID4Info.Active = true;
                                            parameter.UniqueID4Info.Address = address;
                                        }
                                        break;
                                    case 0x31:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID1Info);
                                            parameter.SystemID1Info.Active = true;
                                            parameter.SystemID1Info.Address = address;
                                        }
                                        break;
                                    case 0x32:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID2Info);
                                            parameter.SystemID2Info.Active = true;
                                            parameter.SystemID2Info.Address = address;
                                        }
                                        break;
                                    case 0x33:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID3Info);
                                            parameter.SystemID3Info.Active = true;
                                            parameter.SystemID3Info.Address = address;
                                        }
                                        break;
                                    case 0x34:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID4Info);
                                            parameter.SystemID4Info.Active = true;
                                            parameter.SystemID4Info.Address = address;
                                        }
                                        break;
                                }
                            }
                            // 2500
                            if (parameter.Device.DeviceIs2500) {
                                // On 2500 the IDs interleave: unique IDs at 0x19, 0x1B, 0x1D and
                                // 0x1F, and system IDs at 0x1A, 0x1C, 0x1E and 0x20. Destination
                                // IDs sit at 0x21 to 0x24 and broadcast at 0x28. RC232 reads only
                                // the first slot of each kind.
                                switch (address) {
                                    case 0x14:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.AddressModeList = OpenRadioParameterAddressModeXml(xitem, parameter.Device);
                                            parameter.AddressModeInfo.Active = true;
                                            parameter.AddressModeInfo.Address = address;
                                        }
                                        break;
                                    case 0x19:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID1Info);
                                            parameter.UniqueID1Info.Active = true;
                                            parameter.UniqueID1Info.Address = address;
                                        }
                                        break;
                                    case 0x1B:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID2Info);
                                            parameter.UniqueID2Info.Active = true;
                                            parameter.UniqueID2Info.Address = address;
                                        }
                                        break;
                                    case 0x1D:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID3Info);
                                            parameter.UniqueID3Info.Active = true;
                                            parameter.UniqueID3Info.Address = address;
                                        }
                                        break;
                                    case 0x1F:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.UniqueID4Info);
                                            parameter.UniqueID4Info.Active = true;
                                            parameter.UniqueID4Info.Address = address;
                                        }
                                        break;
                                    case 0x1A:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID1Info);
                                            parameter.SystemID1Info.Active = true;
                                            parameter.SystemID1Info.Address = address;
                                        }
                                        break;
                                    case 0x1C:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID2Info);
                                            parameter.SystemID2Info.Active = true;
                                            parameter.SystemID2Info.Address = address;
                                        }
                                        break;
                                    case 0x1E:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID3Info);
                                            parameter.SystemID3Info.Active = true;
                                            parameter.SystemID3Info.Address = address;
                                        }
                                        break;
                                    case 0x20:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.SystemID4Info);
                                            parameter.SystemID4Info.Active = true;
                                            parameter.SystemID4Info.Address = address;
                                        }
                                        break;
                                    case 0x21:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.DestinationID1Info);
                                            parameter.DestinationID1Info.Active = true;
                                            parameter.DestinationID1Info.Address = address;
                                        }
                                        break;
                                    case 0x22:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.DestinationID2Info);
                                            parameter.DestinationID2Info.Active = true;
                                            parameter.DestinationID2Info.Address = address;
                                        }
                                        break;
                                    case 0x23:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.DestinationID3Info);
                                            parameter.DestinationID3Info.Active = true;
                                            parameter.DestinationID3Info.Address = address;
                                        }
                                        break;
                                    case 0x24:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.DestinationID4Info);
                                            parameter.DestinationID4Info.Active = true;
                                            parameter.DestinationID4Info.Address = address;
                                        }
                                        break;
                                    case 0x28:
                                        if (paramtype == RadioParamTypes.Value) {
                                            OpenRadioParameterValueXml(xitem, parameter.BroadcastAddressInfo);
                                            parameter.BroadcastAddressInfo.Active = true;
                                            parameter.BroadcastAddressInfo.Address = address;
                                        }
                                        break;
                                }
                            }
                            // RC232
                            if (parameter.Device.DeviceIsRC232) {
                                // Packet timeout and end-character lists share addresses 0x10 and
                                // 0x11 on RC232 and 2500; TM has no branch for them.
                                switch (address) {
                                    case 0x10:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.PacketTimeoutList = OpenRadioParameterListXml(xitem);
                                            parameter.PacketTimeoutInfo.Active = true;
                                            parameter.PacketTimeoutInfo.Address = address;
                                        }
                                        break;
                                    case 0x11:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.PacketEndCharacterList = OpenRadioParameterListXml(xitem);
                                            parameter.PacketEndCharacterInfo.Active = true;
                                            parameter.PacketEndCharacterInfo.Address = address;
                                        }
                                        break;
                                }
                            }
                            // 2500
                            if (parameter.Device.DeviceIs2500) {
                                switch (address) {
                                    case 0x10:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.PacketTimeoutList = OpenRadioParameterListXml(xitem);
                                            parameter.PacketTimeoutInfo.Active = true;
                                            parameter.PacketTimeoutInfo.Address = address;
                                        }
                                        break;
                                    case 0x11:
                                        if (paramtype == RadioParamTypes.List) {
                                            parameter.PacketEndCharacterList = OpenRadioParameterListXml(xitem);
                                            parameter.PacketEndCharacterInfo.Active = true;
                                            parameter.PacketEndCharacterInfo.Address = address;
                                        }
                                        break;
                                }
                            }
                            // ... Protocol TM only
                            if (parameter.Device.DeviceIsTM && address == 0x03 && paramtype == RadioParamTypes.List) {
                                // Protocol mode and device type lists are read only for TM, at
                                // 0x03 and 0x0E.
                                parameter.ProtocolModeList = OpenRadioParameterListXml(xitem);
                                parameter.ProtocolModeInfo.Active = true;
                                parameter.ProtocolModeInfo.Address = address;
                            }
                            // ... DeviceType TM only
                            if (parameter.Device.DeviceIsTM && address == 0x0E && paramtype == RadioParamTypes.List) {
                                // Device types are keyed by the enum that
                                // RadioParameterHelper.DeviceType returns for this device, not by
                                // the raw Item ID.
                                parameter.DeviceTypeList = OpenRadioParameterDeviceTypeListXml(xitem, parameter.Device);
                                parameter.DeviceTypeInfo.Active = true;
                                parameter.DeviceTypeInfo.Address = address;
                            }
                            // ... UARTBaud RC232 only
                            if (parameter.Device.DeviceIsRC232 && address == 0x30 && paramtype == RadioParamTypes.List) {
                                // UART baud rate sits at 0x30 on RC232 and 2500 but at 0x35 on TM.
                                // On TM, 0x30 is UniqueID4 in the switch above, which needs type
                                // Value, so a TM Param at 0x30 with type List sets nothing.
                                parameter.UARTBaudRateList = OpenRadioParameterListXml(xitem);
                                parameter.UARTBaudRateInfo.Active = true;
                                parameter.UARTBaudRateInfo.Address = address;
                            }
                            // ... UARTBaud TM only
                            if (parameter.Device.DeviceIsTM && address == 0x35 && paramtype == RadioParamTypes.List) {
                                parameter.UARTBaudRateList = OpenRadioParameterListXml(xitem);
                                parameter.UARTBaudRateInfo.Active = true;
                                parameter.UARTBaudRateInfo.Address = address;
                            }
                            // ... UARTBaud 2500 only
                            if (parameter.Device.DeviceIs2500 && address == 0x30 && paramtype == RadioParamTypes.List) {
                                parameter.UARTBaudRateList = OpenRadioParameterListXml(xitem);
                                parameter.UARTBaudRateInfo.Active = true;
                                parameter.UARTBaudRateInfo.Address = address;
                            }
                        }
                    }
                }

                // Testmodes
                xaddress = XmlHelper.SelectXElement(xroot, "Testmodes");
                // Testmodes is optional; without it, TestModes keeps whatever it held before the
                // call.
                if (xaddress != null) {
                    // Testmode
                    foreach (var xitem in xaddress.Elements()) {
                        if (xitem != null && xitem.Name == "Testmode") {
                            // A Testmode without a Type attribute is skipped quietly. A Param
                            // without one, by contrast, ends the load.
                            var xattrib = XmlHelper.SelectXAttribute(xitem, "Type");
                            if (xattrib != null) {
                                RadioTestModeTypes testmode = XmlHelper.XmlToEnum<RadioTestModeTypes>(xattrib.Value);
                                // None is never stored. A test mode already present in
                                // TestModes, from earlier in this file or from before the call, is
                                // kept, and the new one is skipped.
                                if (testmode != RadioTestModeTypes.None && !parameter.TestModes.ContainsKey(testmode)) {
                                    // Sequence
                                    RadioTestModeObject item = new RadioTestModeObject {Type = testmode };
                                    // Only direct Sequence children count; other elements are
                                    // ignored.
                                    foreach (var xsequence in xitem.Elements()) {
                                        if (xsequence != null && xsequence.Name == "Sequence") {
                                            // A Sequence is added only when it has both a Type and
                                            // a Sequence attribute; Prompt is optional.
                                            xattrib = XmlHelper.SelectXAttribute(xsequence, "Type");
                                            if (xattrib != null) {
                                                // The enum parsed from Type becomes the sequence's
                                                // key in item.Sequences.
                                                RadioSequenceObject sequence = new RadioSequenceObject { Type = XmlHelper.XmlToEnum<RadioSequenceTypes>(xattrib.Value) };
                                                xattrib = XmlHelper.SelectXAttribute(xsequence, "Sequence");
                                                if (xattrib != null) {
                                                    // Only a one-character Sequence value is converted
                                                    // by AnsiToByte. A longer or empty value leaves
                                                    // sequence.Sequence at the new object's initial
                                                    // value, yet the sequence is still added.
                                                    if (xattrib.Value.Length == 1) {
                                                        sequence.Sequence = ValueHelper.AnsiToByte(xattrib.Value, 0x00);
                                                    }
                                                    xattrib = XmlHelper.SelectXAttribute(xsequence, "Prompt");
                                                    if (xattrib != null) {
                                                        // Prompt is read through XmlToBoolean only when
                                                        // present; otherwise the object's initial value
                                                        // stays.
                                                        sequence.Prompt = XmlHelper.XmlToBoolean(xattrib.Value);
                                                    }
                                                    // A second Sequence with the same Type within one
                                                    // Testmode makes this Add throw. The catch below
                                                    // then turns the whole load into
                                                    // ERR_FILE_UNKNOWN_FORMAT.
                                                    item.Sequences.Add(sequence.Type, sequence);
                                                }
                                            }
                                        }
                                    }
                                    // A test mode with no usable sequence is dropped. It therefore
                                    // does not block a later Testmode of the same type in this
                                    // file.
                                    if (item.Sequences.Count > 0) {
                                        parameter.TestModes.Add(testmode, item);
                                    }
                                }
                            }
                        }
                    }
                }

                // Done
                parameter.RaiseAllPropertiesChanged();

                // OK
                return 0;
            }
            catch {
                // Reached for any exception thrown while filling, for example an Item without a
                // Name attribute or a repeated power-class Type. The property-changed notification
                // is not raised on this path.
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }
        }

        /// <summary>
        /// Reads the Items child of a Param into an ID-to-name map. An Item is skipped when it
        /// lacks an ID, repeats an ID already seen (the first one wins) or has an empty Name.
        /// Without an Items child the map is empty, and the callers pass that on as an empty list.
        /// </summary>
        private static Dictionary<byte, string> OpenRadioParameterListXml(XElement xroot) {
            Dictionary<byte, string> result = new Dictionary<byte, string>();
            // Items
            var xitems = XmlHelper.SelectXElement(xroot, "Items");
            if (xitems != null) {
                foreach (var xitem in xitems.Elements()) {
                    if (xitem != null && xitem.Name == "Item") {
                        var xattrib = XmlHelper.SelectXAttribute(xitem, "ID");
                        if (xattrib != null) {
                            // Item IDs go through XmlToByte, not the HexStrToByte used for Param
                            // addresses, so the two follow each helper's own format.
                            byte id = XmlHelper.XmlToByte(xattrib.Value);
                            if (!result.ContainsKey(id)) {
                                xattrib = XmlHelper.SelectXAttribute(xitem, "Name");
                                // A missing Name attribute makes this line throw;
                                // OpenRadioDeviceXml's catch then reports ERR_FILE_UNKNOWN_FORMAT.
                                string label = xattrib.Value;
                                if (!string.IsNullOrEmpty(label)) {
                                    result.Add(id, label);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds channel items from the plain list, inserting them in the order of their label
        /// text. The sort is on strings, not numbers, so "869.5" comes after "868.3", but "1000"
        /// would come before "868.3".
        /// </summary>
        private static Dictionary<byte, RadioRFChannelItem> OpenRadioParameterChannelXml(XElement xroot) {
            Dictionary<byte, string> items = OpenRadioParameterListXml(xroot);
            Dictionary<byte, RadioRFChannelItem> result = new Dictionary<byte, RadioRFChannelItem>();
            // OrderedBy
            foreach (KeyValuePair<byte, string> pair in items.OrderBy(x => x.Value)) {
                string label = pair.Value;
                // The frequency is parsed from the original label, with NaN passed as the default.
                // It is stored in Frequency whatever the label becomes.
                double hz = ValueHelper.DecimalStringToFloat(label, double.NaN);
                // A label that already contains "MHz" is kept as it is. Otherwise a parseable
                // label is reformatted by FloatToString with 6 as its second argument, and the
                // localized UnitFrequency_mhz text is appended after a space. An unparseable label
                // keeps its text and still gets the unit.
                if (!label.Contains("MHz")) {
                    if (!double.IsNaN(hz))
                        label = ValueHelper.FloatToString(hz, 6, true);
                    label = string.Format("{0} {1}", label, LanguageMng.Instance.GetString("UnitFrequency_mhz"));
                }
                result.Add(pair.Key, new RadioRFChannelItem() { ID = pair.Key, Label = label, Frequency = hz });
            }
            return result;
        }

        /// <summary>
        /// Builds power items, inserted in the order of their label text, using the same string
        /// sort as the channel list.
        /// </summary>
        private static Dictionary<byte, RadioRFPowerItem> OpenRadioParameterPowerXml(XElement xroot) {
            Dictionary<byte, string> items = OpenRadioParameterListXml(xroot);
            Dictionary<byte, RadioRFPowerItem> result = new Dictionary<byte, RadioRFPowerItem>();
            // OrderedBy
            foreach (KeyValuePair<byte, string> pair in items.OrderBy(x => x.Value)) {
                string label = pair.Value;
                // "dBm" is removed and the rest trimmed before parsing, so "10 dBm" and "10" both
                // give "10". The localized RadioRSSIdBm text is then appended to form the label.
                if (label.Contains("dBm")) {
                    label = label.Replace("dBm", "").Trim();
                }
                // int.MaxValue is passed as the default, so a label StringToInt cannot read is
                // stored with that value as its Power.
                int power = ValueHelper.StringToInt(label, int.MaxValue);
                label = string.Format("{0} {1}", label, LanguageMng.Instance.GetString("RadioRSSIdBm"));
                result.Add(pair.Key, new RadioRFPowerItem() { ID = pair.Key, Label = label, Power = power });
            }
            return result;
        }

        /// <summary>
        /// Maps each raw Item ID to an address mode through RadioParameterHelper.AddressMode for
        /// the given device. The names in the file are discarded, and the label comes from
        /// RadioParamAddressModesValueConverter. When several IDs map to the same mode, only the
        /// first is kept.
        /// </summary>
        private static Dictionary<RadioParamAddressModes, string> OpenRadioParameterAddressModeXml(XElement xroot, RadioDeviceObject device) {
            Dictionary<byte, string> items = OpenRadioParameterListXml(xroot);
            Dictionary<RadioParamAddressModes, string> result = new Dictionary<RadioParamAddressModes, string>();
            foreach (var pair in items) {
                RadioParamAddressModes mode = RadioParameterHelper.AddressMode(pair.Key, device);
                // A new converter is created for each item and called with null for the target
                // type, parameter and culture arguments.
                RadioParamAddressModesValueConverter convert = new RadioParamAddressModesValueConverter();
                if (!result.ContainsKey(mode))
                    result.Add(mode, (string)convert.Convert(mode, null, null, null));
            }
            return result;
        }

        /// <summary>
        /// Works like the address-mode list, but for device types. IDs go through
        /// RadioParameterHelper.DeviceType, a repeated type is dropped, and labels come from
        /// RadioParamDeviceTypesValueConverter.
        /// </summary>
        private static Dictionary<RadioParamDeviceTypes, string> OpenRadioParameterDeviceTypeListXml(XElement xroot, RadioDeviceObject device) {
            Dictionary<byte, string> items = OpenRadioParameterListXml(xroot);
            Dictionary<RadioParamDeviceTypes, string> result = new Dictionary<RadioParamDeviceTypes, string>();
            foreach (var pair in items) {
                RadioParamDeviceTypes type = RadioParameterHelper.DeviceType(pair.Key, device);
                RadioParamDeviceTypesValueConverter convert = new RadioParamDeviceTypesValueConverter();
                if (!result.ContainsKey(type))
                    result.Add(type, (string)convert.Convert(type, null, null, null));
            }
            return result;
        }

        /// <summary>
        /// Reads power classes from the same Items as the power list, but only when type is
        /// RFPower; for any other type the result is empty. An Item without an ID, Type or Info
        /// attribute is skipped, and Info is stored as Distance.
        /// </summary>
        private static Dictionary<RadioPowerClasses, RadioRFPowerClassItem> OpenRadioParameterListSpecialXml(XElement xroot, RadioParamTypes type) {
            Dictionary<RadioPowerClasses, RadioRFPowerClassItem> result = new Dictionary<RadioPowerClasses, RadioRFPowerClassItem>();
            // Items
            var xitems = XmlHelper.SelectXElement(xroot, "Items");
            if (xitems != null) {
                foreach (var xitem in xitems.Elements()) {
                    if (xitem != null && xitem.Name == "Item" && type == RadioParamTypes.RFPower) {
                        var xattrib = XmlHelper.SelectXAttribute(xitem, "ID");
                        if (xattrib != null) {
                            byte id = XmlHelper.XmlToByte(xattrib.Value);
                            xattrib = XmlHelper.SelectXAttribute(xitem, "Type");
                            if (xattrib != null) {
                                RadioPowerClasses poweritemtype = XmlHelper.XmlToEnum<RadioPowerClasses>(xattrib.Value);
                                xattrib = XmlHelper.SelectXAttribute(xitem, "Info");
                                if (xattrib != null) {
                                    string info = xattrib.Value;
                                    // Two Items with the same power-class Type make this Add
                                    // throw, which ends the load with ERR_FILE_UNKNOWN_FORMAT;
                                    // nothing else here stops a repeat.
                                    result.Add(poweritemtype, new RadioRFPowerClassItem() { ID = id, Distance = info });
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets Minimum and Maximum of paraminfo from the Min and Max child elements, read through
        /// XmlToByte. A missing element leaves that bound unchanged, so a value set earlier can
        /// persist.
        /// </summary>
        private static void OpenRadioParameterValueXml(XElement xroot, RadioParameterInfoObject paraminfo) {
            // Min and Max are looked up as child elements of the Param, not as attributes.
            var xattrib = XmlHelper.SelectXElement(xroot, "Min");
            if (xattrib != null) {
                paraminfo.Minimum = XmlHelper.XmlToByte(xattrib.Value);
            }
            xattrib = XmlHelper.SelectXElement(xroot, "Max");
            if (xattrib != null) {
                paraminfo.Maximum = XmlHelper.XmlToByte(xattrib.Value);
            }
        }

    }
}
