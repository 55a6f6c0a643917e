/*
 * Writes station configuration to XML in two places. The first is a per-station file: a root
 * "Station" element with an Info header giving version 1.0.2, the save time and the application
 * name and version. It also holds a nested "Station" element with identity, Bluetooth, IP call,
 * socket, modem, connections, a recursively written device tree and archive settings. The second
 * is a shared stations data file, where each station has one entry, keyed by an ID attribute,
 * holding data pointer, time and setup hash; that entry is replaced in place on each save. Methods
 * return 0 on success or an ErrorConstants code.
 */
using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Xml;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.IO;
using System.Xml.Linq;

namespace Commander.Core.Stations.Helper.Xml
    {
    #region CLASS: XmlStationSave

    // -------------------------------------------------------------------------
    // CLASS: XmlStationSave
    // -------------------------------------------------------------------------

    public class XmlStationSave
        {
        /// <summary>
        /// Saves a given station as xml file, using version 1.0.2
        /// </summary>
        /// <param name="station"></param>
        /// <returns>int: 0 = ok</returns>
        internal static int SaveStationXmlFile(StationObject station)
            {
            // The file name comes from the station and is checked before any XML is built, so an
            // invalid name returns an error without writing anything.
            string filename = XmlStationHelper.XmlFilename(station);
            if (!FileHelper.CheckFileName(filename))
                { return ErrorConstants.ERR_FILE_INVALID_FILENAME; }
            //
            var xdoc = new XDocument();
            // SaveStationXml adds a second "Station" child under this root, so the station data
            // ends up at Station/Station, next to the Info header.
            XElement? xroot = new XElement("Station");
            xdoc.Add(xroot);
            //
            var uiapp = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            XElement? xinfo = xroot.AddXElement("Info");
            xinfo.AddXElement("Version", "1.0.2");
            // Local time at the moment of saving, formatted as ISO 8601.
            xinfo.AddXElement("Time", ValueHelper.DateTimeToISO8601(System.DateTime.Now));
            xinfo.AddXElement("Info", uiapp.AssemblyName() + " " + uiapp.AssemblyVersion());
            //
            int result = SaveStationXml(xroot, station);
            // The file is written only when building the XML returned 0.
            if (result == 0)
                {
                try
                    {
                    // A write failure returns ERR_FILE_CREATE at once, leaving the station's
                    // FileName, Version and Modified flag unchanged.
                    xdoc.StoreXmlFile(filename);
                    result = 0;
                    }
                catch
                    {
                    return ErrorConstants.ERR_FILE_CREATE;
                    }
                //
                try
                    {
                    // The old file is only handled after the new one has been stored, so a failed
                    // write never removes the previous file. An empty FileName, as for a station
                    // not yet saved, skips deletion entirely.
                    if (!String.IsNullOrEmpty(station.FileName))
                        {
                        // Only the file name part is compared, ignoring letter case, so a change of
                        // directory or of case alone does not count as a rename and deletes nothing.
                        if (!Path.GetFileName(filename).Equals(Path.GetFileName(station.FileName), StringComparison.OrdinalIgnoreCase))
                            {
                            // File name changed, remove old file
                            FileHelper.DeleteFile(station.FileName);
                            // DeleteFile may leave the old file in place; the station still moves
                            // on to the newly written file.
                            }
                        }
                    result = 0;
                    }
                catch
                    {
                    // An exception while deleting is reported as ERR_FILE_DELETE, but the station
                    // is still updated below because the new file already exists.
                    result = ErrorConstants.ERR_FILE_DELETE;
                    }
                // These updates run whenever the new file was written, including the
                // ERR_FILE_DELETE path, so the station then points at the new file and is no
                // longer marked modified.
                station.FileName = filename;
                station.Version = "1.0.2";
                station.Modified = false;
                }
            return result;
            }


        /// <summary>
        /// Saves a given station to an existing xml element, using version 1.0.2
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="station"></param>
        /// <returns>int: 0 = ok</returns>
        public static int SaveStationXml(XElement xroot, StationObject station)
            {
            XElement? xstation = xroot.AddXElement("Station");
            //
            XElement? xinfo = xstation.AddXElement("Info");
            xinfo.AddXElement("Guid", station.ID.ToString());
            // Enum values are written through XmlHelper.EnumToXml, one for each enum type.
            xinfo.AddXElement("Type", XmlHelper.EnumToXml<StationType>(station.Type));
            xinfo.AddXElement("TypeSpecial", XmlHelper.EnumToXml<StationTypeSpecial>(station.TypeSpecial));
            xinfo.AddXElement("ID", station.StationID);
            xinfo.AddXElement("Number", station.StationNumber);
            // MelvatoID is written through UIntToXml, and the boolean IDFull through the common
            // BooleanToXml helper.
            xinfo.AddXElement("MelvatoID", XmlHelper.UIntToXml(station.MelvatoID));
            xinfo.AddXElement("IDFull", Melvato.Core.Common.Helpers.Xml.XmlHelper.BooleanToXml(station.StationIDFull));
            xinfo.AddXElement("Label", station.Label);
            xinfo.AddXElement("Comment", station.Comment);
            //
            xinfo = xstation.AddXElement("Bluetooth");
            xinfo.AddXElement("Type", XmlHelper.EnumToXml<BluetoothTypes>(station.BluetoothType));
            xinfo.AddXElement("Address", station.BluetoothAddress);
            xinfo.AddXElement("Pin", station.BluetoothPin);
            //
            xinfo = xstation.AddXElement("IPCall");
            xinfo.AddXElement("Number", station.IPCallIMSI);
            //
            xinfo = xstation.AddXElement("Socket");
            xinfo.AddXElement("Address", station.SocketAddress);
            xinfo.AddXElement("Port", station.SocketPort);
            //
            xinfo = xstation.AddXElement("Modem");
            xinfo.AddXElement("Number", station.ModemNumber);
            //
            xinfo = xstation.AddXElement("Connections");
            // The default connection is stored as its Guid string; each Connection element below
            // carries a Guid attribute, so a reader can match the default to one of them.
            xinfo.AddXElement("Default", station.ConnectionList.DefaultConnectionID.ToString());
            XElement? xcconn;
            // halg is a dictionary entry whose Value is the connection object, so connections are
            // written in the collection's enumeration order.
            foreach (var halg in station.ConnectionList.ConnectionObjects)
                {
                xcconn = xinfo.AddXElement("Connection");
                if (xcconn != null)
                    xcconn.AddXAttribute("Guid", halg.Value.ID.ToString());
                XmlConnectionSave.SaveConnectionXml(xcconn, halg.Value);
                }
            //
            xinfo = xstation.AddXElement("Devices");
            xinfo.AddXElement("ComplexeKey", XmlHelper.ByteToXml(station.ComplexeKey));
            XElement? xdevice;
            // Only top-level devices are passed here; SaveDeviceXml writes their children
            // recursively.
            foreach (StationDevice device in station.DeviceList.Devices)
                { SaveDeviceXml(xinfo, device); }
            //
            xinfo = xstation.AddXElement("Data");
            // xdevice, declared with the device section, is reused here for the Archive element.
            xdevice = xinfo.AddXElement("Archive");
            xdevice.AddXElement("Directory", station.DataSubDirectory);
            xdevice.AddXElement("Type", XmlHelper.EnumToXml<ArchiveTypes>(station.DataArchiveType));
            //
            return 0;
            }


        /// <summary>
        /// Saves a given station device ( = overlay element) to an existing xml element
        /// recursive code
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="device"></param>
        /// <returns>int: 0 = ok</returns>
        private static int SaveDeviceXml(XElement xroot, StationDevice device)
            {
            // Each device produces an outer "Device" element containing an inner "Device" info
            // element, which in turn holds a "Device" value element, giving paths such as
            // Device/Device/Device.
            XElement? xdevice = xroot.AddXElement("Device");
            //
            XElement? xinfo = xdevice.AddXElement("Device");
            xinfo.AddXElement("System", device.SystemVersion);
            xinfo.AddXElement("ID", device.DeviceType);
            xinfo.AddXElement("Setup", device.Setup);
            XElement? xconfig = xinfo.AddXElement("Config");
            // ConfigID is written as an attribute of Config, not as element text.
            xconfig.AddXAttribute("ID", XmlHelper.ByteToXml(device.ConfigID));
            xinfo.AddXElement("Software", device.SoftwareVersion);
            // The Hardware element is left out when HardwareVersionID is 255 or above.
            if (device.HardwareVersionID < 255)
                { xinfo.AddXElement("Hardware", device.HardwareVersion); }
            xinfo.AddXElement("SerialNumber", device.SerialNumber);
            // Likewise, Overlay is written only for overlay numbers below 255.
            if (device.OverlayNumber < 255)
                { xinfo.AddXElement("Overlay", Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(device.OverlayNumber)); }
            xinfo.AddXElement("Device", device.Device);
            xinfo.AddXElement("Class", XmlHelper.EnumToXml<DeviceClass>(device.DeviceClass));
            //
            xinfo = xdevice.AddXElement("Protocol");
            xinfo.AddXElement("ComplexeKey", XmlHelper.ByteToXml(device.ComplexeKey));
            xinfo.AddXElement("DeviceNumber", XmlHelper.ByteToXml(device.DeviceNumber));
            //
            xinfo = xdevice.AddXElement("Devices");
            // Child devices are written by the same method under this device's "Devices" element,
            // so the XML nesting mirrors the device tree to any depth.
            foreach (StationDevice dev in device.DeviceList.Devices)
                { SaveDeviceXml(xinfo, dev); }
            //
            xinfo = xdevice.AddXElement("Transparency");
            // ParentPort is written under Transparency as a byte.
            xinfo.AddXElement("Port", XmlHelper.ByteToXml(device.ParentPort));
            //
            xinfo = xdevice.AddXElement("Logger");
            // Each device also keeps its own logger number and MelvatoID, separate from the
            // station's values.
            xinfo.AddXElement("Number", device.StationNumber);
            xinfo.AddXElement("MelvatoID", XmlHelper.UIntToXml(device.MelvatoID));
            //
            return 0;
            }


        /// <summary>
        /// Saves a given station data file, using version 1.0.2
        /// </summary>
        /// <param name="station"></param>
        /// <returns>int: 0 = ok</returns>
        public static int SaveStationDataXmlFile(StationObject station)
            {
            XDocument? xdoc = null;
            XElement? xroot;
            // One data file from the configuration holds entries for all stations, so it is read
            // and updated rather than overwritten.
            string filename = ConfigObject.Instance.StationsDataFile;
            // An existing file is reused only if it opens and its root is named "StationData";
            // otherwise a fresh document replaces it and any entries it held are not carried over.
            if (FileHelper.FileExists(filename))
                {
                xdoc = XmlHelper.OpenXmlFile(filename);
                if (xdoc != null)
                    {
                    xroot = xdoc.Root;
                    if (xroot == null)
                        { xdoc = null; }
                    else if (xroot.Name != "StationData")
                        { xdoc = null; }
                    }
                }
            //
            if (xdoc == null)
                {
                xdoc = new XDocument();
                xroot = new XElement("StationData");
                xdoc.Add(xroot);
                }
            //
            xroot = xdoc.Root;
            SaveStationDataXml(xroot, station);
            //
            try
                {
                // If storing fails, ERR_FILE_CREATE is returned; the document was only changed in
                // memory.
                xdoc.StoreXmlFile(filename);
                }
            catch
                {
                return ErrorConstants.ERR_FILE_CREATE;
                }
            //
            return 0;
            }


        /// <summary>
        /// Saves a given station data file to an existing xml element, using version 1.0.2
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="station"></param>
        /// <returns>int: 0 = ok</returns>
        public static int SaveStationDataXml(XElement xroot, StationObject station)
            {
            XElement? xitemready = null;
            // The first "Station" child whose ID attribute exactly equals
            // StationsHelper.FileName(station) is reused; the string comparison is case-sensitive
            // and elements without an ID are skipped.
            foreach (var xitem in xroot.Elements())
                {
                if (xitem.Name == "Station")
                    {
                    XAttribute? xattrid = xitem.SelectXAttribute("ID");
                    if (xattrid != null)
                        {
                        if (xattrid.Value.Equals(StationsHelper.FileName(station)))
                            {
                            xitemready = xitem;
                            break;
                            }
                        }
                    }
                }
            // A station with no entry gets a new one appended. An existing entry is emptied with
            // RemoveNodes, which keeps its ID attribute and its position in the file, and is then
            // refilled below.
            if (xitemready == null)
                {
                xitemready = xroot.AddXElement("Station");
                xitemready.AddXAttribute("ID", StationsHelper.FileName(station));
                }
            else
                { xitemready.RemoveNodes(); }
            //
            XElement? xinfo = xitemready.AddXElement("Pointer");
            // DataPointerNumber and DataPointer are written as integers under Pointer.
            xinfo.AddXElement("Number", XmlHelper.IntToXml(station.DataPointerNumber));
            xinfo.AddXElement("Pointer", XmlHelper.IntToXml(station.DataPointer));
            //
            xinfo = xitemready.AddXElement("Data");
            xinfo.AddXElement("Time", XmlHelper.DateTimeToXml(station.DataDateTime));
            // DataSetupHash is written as a hex word string through ValueHelper.WordToHexStr.
            xinfo.AddXElement("Setup", ValueHelper.WordToHexStr(station.DataSetupHash, true));
            //
            return 0;
            }
        }
    #endregion
    }
