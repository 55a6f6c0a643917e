/*
 * Writes device parameter data to XML files for three cases: one schema, every device in the
 * current station device list, or one device together with its sub-devices. Each public file
 * method builds an XDocument in memory with an Info header. It then adds content through
 * SaveParamXml or SaveParamDeviceListXml, and only at the end stores the document with
 * XmlHelper.StoreXmlFile, returning 0 on success and a negative code otherwise. SaveParamXml
 * writes the Device block and then walks the menu tree recursively, with separate writers for
 * submenus, tables and plain items. For a schema whose Source is Local, writing an item also
 * clears its Modified flag, so a save changes the in-memory model as well as the file.
 */
using System;
using System.Xml.Linq;

using MvvmCross;

using Melvato.Core.Common.Helpers.Xml;

using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Services;
using Commander.Core.Connection;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Connection.Helper.Constants;
using Melvato.Core.Common.Services;


namespace Commander.Core.Schema.Helper.Xml
{
    /// <summary>
    /// Class for saving a xml structure
    /// </summary>
    public class XmlParamSave
    {
        /// <summary>
        /// Save schema with param params to XML
        /// Version 1.2.3
        /// </summary>
        /// <param name="schema">Scheama object</param>
        /// <returns>0 if ok</returns>
        public static int SaveParamXmlFile(string filename, SchemaObject schema)
        {
            // Starts at 99, but the store attempt below always replaces it with 0 or -10, so
            // callers of this method only ever see those two values.
            int fret = 99;

            XDocument doc = new XDocument();
            // The root is MelvatoParam, the same element name used for each device inside a
            // device-list file, so a single-schema file has the same layout as one list entry with
            // an added Info header.
            XElement root = new XElement(XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DATA);
            doc.Add(root);

            // Resolved from the MvvmCross IoC container, so an IUIEnvironment must be registered
            // before this method runs.
            IUIEnvironment uiEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            XElement xinfo = XmlHelper.AddXElement(root, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO);
            // A fixed literal, unlike the System element on the next line, whose value comes from
            // the schema.
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_VERSION, "1.2.3");
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_SYSTEM, schema.SystemVersion);
            // Local time of the save rather than UTC, turned into text by
            // ValueHelper.DateTimeToISO8601.
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));
            // Reuses the Info element name inside the Info block, so the result is a nested Info
            // holding the assembly name and version separated by a space.
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO, uiEnvironment.AssemblyName() + " " + uiEnvironment.AssemblyVersion());

            // Parameter values come before the schema definition, so the finished root holds Info,
            // Device, Menu and MelvatoSchema in that order.
            SaveParamXml(root, schema);

            XElement xschema = XmlHelper.AddXElement(root, XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_SCHEMA);
            XmlSchemaSave.SaveSchemaXml(xschema, schema);

            try
            {
                // Any exception from storing is caught and reported as -10, and the XML built
                // above is then discarded.
                XmlHelper.StoreXmlFile(doc, filename);
                fret = 0;
            }
            catch
            {
                fret = -10;
            }

            // FileName changes only after a successful write, so a failed save leaves the schema
            // pointing at its previous file.
            if (fret == 0)
            {
                schema.FileName = filename;
            }

            return fret;
        }

        /// <summary>
        /// Appends the Device block and then the Menu tree to xroot. It is used both on a
        /// standalone file root and on each MelvatoParam inside a device list, and it always
        /// returns 0.
        /// </summary>
        public static int SaveParamXml(XElement xroot, SchemaObject schema)
        {
            XElement xdevice = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_DEVICE);
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_SYSTEM, schema.SystemVersion);
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, schema.DeviceType);
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_SETUP, schema.Setup);
            XElement xconfig = XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_CONFIGURATION);
            // The configuration ID is stored as an attribute of an otherwise empty Config element,
            // converted from a byte by XmlHelper.ByteToXml.
            XmlHelper.AddXAttribute(xconfig, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, XmlHelper.ByteToXml(schema.ConfigID));
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_SOFTWARE, schema.SoftwareVersion);
            // A HardwareVersionID of 255 leaves the Hardware element out entirely; any smaller ID
            // writes HardwareVersion, not the ID itself.
            if (schema.HardwareVersionID < 255)
            {
                XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_HARDWARE, schema.HardwareVersion);
            }
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_DEVICE, schema.Device);
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_SERIALNUMBER, schema.SerialNumber);
            // Same rule as for hardware: an OverlayNumber of 3 is written as Overlay with value 3,
            // while 255 writes no Overlay element.
            if (schema.OverlayNumber < 255)
            {
                XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_OVERLAYNUMBER, XmlHelper.ByteToXml(schema.OverlayNumber));
            }
            XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_DESCRIPTION, schema.Description);
            // The main menu is appended to xroot, so Menu becomes a sibling of Device rather than
            // a child of it.
            SaveParamXmlItemMenu(schema.MainMenu, xroot, schema);

            return 0;
        }

        /// <summary>
        /// Save schema item to Xml
        /// </summary>
        /// <param name="item">Schema item</param>
        /// <param name="xroot">Xml item</param>
        /// <param name="schema">schema object</param>
        private static void SaveParamXmlItem(SchemaItem item, XElement xroot, SchemaObject schema)
        {
            // A plain item is written as an Item element with an ID attribute and a single Value
            // child; nothing else about the item is stored here.
            XElement xrs = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_ITEM);
            XmlHelper.AddXAttribute(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, item.ID);
            XmlHelper.AddXElement(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_VALUE, item.Value);

            // Saving clears Modified flags only for locally sourced schemas; for any other source
            // the flags keep their current state.
            if (schema.Source == SchemaSource.Local)
            {
                item.Modified = false;
            }
        }

        /// <summary>
        /// Save schema item to Xml
        /// </summary>
        /// <param name="item">Schema item</param>
        /// <param name="xroot">Xml item</param>
        /// <param name="schema">schema object</param>
        private static void SaveParamXmlItemTable(SchemaItemTable item, XElement xroot, SchemaObject schema)
        {
            // Header with attributes
            XElement xrs = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_ITEM);
            XmlHelper.AddXAttribute(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, item.ID);

            // Columns of value array
            XElement xvalues = XmlHelper.AddXElement(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_VALUE);
            // Values are written column by column: with 2 columns and 3 rows the output is two
            // Column elements, each holding three Value elements in row order.
            for (int cndx = 0; cndx < item.ColumnCount; cndx++)
            {
                XElement xcolumn = XmlHelper.AddXElement(xvalues, XmlSchemaConstants.XML_SOMMERSCHEMA_COLUMN);
                foreach (SchemaRowItem row in item.BaseRowItems)
                {
                    // Every row must hold at least ColumnCount entries in SchemaItems, because
                    // cndx is used as a direct index.
                    XmlHelper.AddXElement(xcolumn, XmlSchemaConstants.XML_SOMMERSCHEMA_VALUE, row.SchemaItems[cndx].Value);

                    if (schema.Source == SchemaSource.Local)
                    {
                        row.SchemaItems[cndx].Modified = false;
                    }
                }
            }
            // The table itself is marked unmodified only after all of its cells have been written.
            if (schema.Source == SchemaSource.Local)
            {
                item.Modified = false;
            }
        }

        /// <summary>
        /// Save schema item to Xml
        /// </summary>
        /// <param name="item">Schema item</param>
        /// <param name="xroot">Xml item</param>
        /// <param name="schema">schema object</param>
        private static void SaveParamXmlItemMenu(SchemaItemMenu item, XElement xroot, SchemaObject schema)
        {
            XElement xrs;
            // The root menu is recognised by comparing references with schema.MainMenu and is
            // written as Menu; every nested submenu becomes an ordinary Item with its own Items
            // list.
            if (item == schema.MainMenu)
            {
                xrs = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_MENU);
            }
            else
            {
                xrs = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_ITEM);
            }
            XmlHelper.AddXAttribute(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, item.ID);

            XElement xitems = XmlHelper.AddXElement(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_ITEMS);
            foreach (SchemaItem ritem in item.SchemaItems)
            {
                // Dispatch on ItemType: submenus recurse, frames and dynamic lists use the
                // column-wise table writer, and every other type, listed or not, goes to the
                // single-value writer.
                switch (ritem.ItemType)
                {
                    case (int)Commander.Core.Schema.Models.TypeID.TypeSubMenu:
                        // Recursion goes as deep as the menu nesting, and each submenu is appended
                        // inside its parent's Items element.
                        SaveParamXmlItemMenu(ritem as SchemaItemMenu, xitems, schema);
                        break;

                    case (int)Commander.Core.Schema.Models.TypeID.TypeFrame:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeFrameRemark:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeFrameError:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeDynamicList:
                        SaveParamXmlItemTable(ritem as SchemaItemTable, xitems, schema);
                        break;

                    case (int)Commander.Core.Schema.Models.TypeID.TypeTemp:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeTime:
                    case (int)Commander.Core.Schema.Models.TypeID.TypePower:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeEnergy:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeFlow:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeVolume:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeCounter:
                    case (int)Commander.Core.Schema.Models.TypeID.TypeError:
                        SaveParamXmlItem(ritem, xitems, schema);
                        break;

                    default:
                        SaveParamXmlItem(ritem, xitems, schema);
                        break;
                }
            }

            // The menu's own Value is added after its Items, so in the XML it follows the child
            // list.
            XmlHelper.AddXElement(xrs, XmlSchemaConstants.XML_SOMMERSCHEMA_VALUE, item.Value);
            if (schema.Source == SchemaSource.Local)
            {
                item.Modified = false;
            }
        }

        /// <summary>
        /// Save all connected devices to Xml for production program
        /// </summary>
        /// <param name="filename">Filename to save data</param>
        /// <returns>Status integer</returns>
        public static int SaveParamDevicesXmlFile(string filename)
        {
            // Stays 99 when the device list is missing or empty, because that case returns before
            // any file is written.
            int fret = 99;

            XDocument doc = new XDocument();
            XElement root = new XElement(XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DEVICES);
            doc.Add(root);

            IUIEnvironment uiEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            XElement xinfo = XmlHelper.AddXElement(root, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO);
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_VERSION, "1.2.3");
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO, uiEnvironment.AssemblyName() + " " + uiEnvironment.AssemblyVersion());

            // A Station block is written only in station connection mode and reads the currently
            // selected station; its Station and MelvatoID element names are literals rather than
            // constants.
            if (ConnectionObject.Instance.ConnectionMode == Commander.Core.Connection.Helper.Constants.ConnectionMode.Station)
            {
                XElement xstation = XmlHelper.AddXElement(root, "Station");
                XmlHelper.AddXElement(xstation, XmlSchemaConstants.XML_SOMMERSCHEMA_NUMBER, StationsListObject.Instance.SelectedStation.StationNumber);
                XmlHelper.AddXElement(xstation, "MelvatoID", XmlHelper.UIntToXml(StationsListObject.Instance.SelectedStation.MelvatoID));
                XmlHelper.AddXElement(xstation, XmlSchemaConstants.XML_SOMMERSCHEMA_LABEL, StationsListObject.Instance.SelectedStation.Label);
            }

            // When there are no devices, the method returns without storing anything and the
            // in-memory document is dropped.
            StationDeviceList? deviceList = StationDeviceHelper.StationDeviceList();
            if (deviceList == null || deviceList.DeviceObjects.Count < 1)
            {
                return fret;
            }

            SaveParamDeviceListXml(root, deviceList);

            try
            {
                XmlHelper.StoreXmlFile(doc, filename);
                fret = 0;
            }
            catch
            {
                fret = -10;
            }

            return fret;
        }

        /// <summary>
        /// Save all connected devices to Xml for production program
        /// </summary>
        /// <param name="xroot">Root to save data</param>
        /// <returns>Status integer</returns>
        private static int SaveParamDeviceListXml(XElement xroot, StationDeviceList devicelist)
        {
            // Devices are matched to schemas by dictionary key; a device whose key has no entry in
            // SchemaListObject is skipped together with all of its sub-devices.
            foreach (var kvp in devicelist.DeviceObjects)
            {
                if (SchemaListObject.Instance.SchemaObjects.ContainsKey(kvp.Key))
                {
                    SchemaObject schema = SchemaListObject.Instance.SchemaObjects[kvp.Key];

                    // Each device becomes a MelvatoDevice with Address, ID and Device attributes
                    // and a MelvatoParam child laid out like a single-schema file without the Info
                    // header.
                    XElement xdevice = XmlHelper.AddXElement(xroot, XmlSchemaConstants.XML_SOMMERSCHEMA_SOMMERDEVICE);
                    XmlHelper.AddXAttribute(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_ADDRESS, kvp.Value.ProtocolAddress);
                    XmlHelper.AddXAttribute(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_ID, kvp.Value.DeviceType);
                    XmlHelper.AddXAttribute(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_DEVICE, kvp.Value.Device);

                    XElement xmeter = XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DATA);

                    SaveParamXml(xmeter, schema);
                    XElement xschema = XmlHelper.AddXElement(xmeter, XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_SCHEMA);
                    XmlSchemaSave.SaveSchemaXml(xschema, schema);

                    // Save sub devices
                    if (kvp.Value.DeviceList.CountComplete > 0)
                    {
                        // Sub-devices go into a MelvatoDevices element beside MelvatoParam and are
                        // written by this same method, so the XML nesting follows the device tree
                        // to any depth.
                        XElement xdevicelist = XmlHelper.AddXElement(xdevice, XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DEVICES);
                        SaveParamDeviceListXml(xdevicelist, kvp.Value.DeviceList);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Save all connected sub devices to Xml for production program
        /// </summary>
        /// <param name="filename">Filename to save data</param>
        /// <returns>Status integer</returns>
        public static int SaveParamSubdevicesXmlFile(string filename, Guid deviceid)
        {
            // All early returns below happen before the document is stored, so a failed check
            // writes no file.
            int fret;

            XDocument doc = new XDocument();
            XElement root = new XElement(XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DEVICES);
            doc.Add(root);

            IUIEnvironment uiEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            XElement xinfo = XmlHelper.AddXElement(root, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO);
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_VERSION, "1.2.3");
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(xinfo, XmlSchemaConstants.XML_SOMMERSCHEMA_INFO, uiEnvironment.AssemblyName() + " " + uiEnvironment.AssemblyVersion());

            // No Station block is written here, unlike in SaveParamDevicesXmlFile.
            StationDeviceList? deviceList = StationDeviceHelper.StationDeviceList();
            if (deviceList == null || deviceList.DeviceObjects.Count < 1)
            {
                // -1090 means the station device list is missing or empty.
                return -1090;
            }
            StationDevice? device = StationDeviceHelper.StationDeviceOfID(deviceid);
            if (device == null)
            {
                // -1091 means no device with deviceid was found.
                return -1091;
            }
            deviceList = device.DeviceList;
            if (deviceList == null || deviceList.DeviceObjects.Count < 1)
            {
                // -1092 means the device exists but has no sub-devices.
                return -1092;
            }
            // A new list holding only the device itself is built, so SaveParamDeviceListXml writes
            // this device as the top entry with its sub-devices nested beneath it.
            deviceList = new StationDeviceList(null);
            deviceList.DeviceObjects.Add(deviceid, device);

            SaveParamDeviceListXml(root, deviceList);

            try
            {
                XmlHelper.StoreXmlFile(doc, filename);
                fret = 0;
            }
            catch
            {
                fret = -10;
            }

            // After a successful write, the device's schema records this file as its FileName, if
            // such a schema exists.
            if (fret == 0 && SchemaListObject.Instance.SchemaObjects.ContainsKey(deviceid))
            {
                SchemaListObject.Instance.SchemaObjects[deviceid].FileName = filename;
            }

            return fret;
        }

    }
}
