/*
 * Loads parameter values from XML files into schema objects, either for a single device or for
 * nested lists of station devices. Each file entry point opens the document and checks the root
 * name. It then runs LoadSchemaXml to match the device identity and obtain definitions, before
 * LoadParamXml copies values into the menu tree through the item loaders. Results are integer
 * codes: 0 is success, -35 means values were applied with only partial definitions, and any other
 * negative code stops the load. After a successful load the schema's parameters, measurement list
 * and overlay state are refreshed, and the station device's overlay flag is updated.
 */
namespace Commander.Core.Schema.Helper.Xml
{
	using System;
	using System.Xml.Linq;
	using System.Resources;
	using System.Linq;
	using System.Runtime.InteropServices;
	using Melvato.Core.Common.Helpers.Values;
	using Melvato.Core.Common.Helpers.File;
	using Melvato.Core.Common.Helpers.Xml;
	using Commander.Core.Stations.Models;
	using Commander.Core.Stations.Helper.Station;
	using Commander.Core.Stations.Helper.Xml;
	using Commander.Core.Schema.Models;
	using Commander.Core.Schema.Models.Items;
	using Commander.Core.Schema.Helper.Schema;
	using Commander.Core.Schema.Helper.Schema.Constants;
	using Commander.Core.Base.Helpers.Device;
	using Commander.Core.Connection.Helper;
	using Commander.Core.Connection.Helper.Constants;
	using Commander.Core.Connection;

	/// <summary>
	/// Holds no state; all work is done by static methods, so no instance is needed to load a file.
	/// </summary>
	public class XmlParamLoad
	{
		#region Member
		#endregion //Member

		#region Properties
		#endregion //Properties

		#region Construction
		public XmlParamLoad()
		{
		}

		/// <summary>
		/// Uses the currently selected station device as the one the file must match; when none is
		/// selected, the outcome depends on the connection mode checked in the four-argument
		/// overload.
		/// </summary>
		public static int LoadParamXmlFile(string filename, SchemaObject schema, bool versioncheck)
		{
			StationDevice stationdevice = StationDeviceHelper.SelectedStationDevice();
			return LoadParamXmlFile(filename, schema, stationdevice, versioncheck);
		}
		
		/// <summary>
		/// Returns 0 on success and -14 for a missing file. Returns -13 when the file is not a
		/// MelvatoParam or UITParam document. -35 means the values were applied but definitions
		/// were only partly found. Other negative codes come from the identity checks.
		/// </summary>
		public static int LoadParamXmlFile(string filename, SchemaObject schema, StationDevice stationdevice, bool versioncheck)
		{
			if(!FileHelper.FileExists(filename))
				{return -14;}
			XDocument xdocument = XmlHelper.OpenXmlFile(filename);
			if(xdocument == null)
				{return -13;}
			XElement xmlroot = xdocument.Root;
			if(xmlroot == null)
				{return -13;}
			// Only the root name is checked here; a missing Device element is reported as -13
			// later by LoadSchemaXml.
			if((xmlroot.Name != "MelvatoParam") && (xmlroot.Name != "UITParam"))
				{return -13;}
			int lastresult = LoadSchemaXml(xmlroot, schema, stationdevice, versioncheck);
			if(lastresult == -35 || lastresult == 0)
			{
				// In station mode a device must be selected. Without one the load fails
				// with -33 even though the file itself matched.
				if((stationdevice == null) && (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station))
				{
					lastresult = -33;
				}
			}
			// A -35 from the definitions step stays the final result even when values load
			// cleanly: LoadSchemaXml gives -35, LoadParamXml gives 0, so -35 is returned and the
			// schema is still refreshed below. If LoadParamXml returns -13, that code replaces
			// -35.
			if(lastresult == -35)
			{
				lastresult = XmlParamLoad.LoadParamXml(xmlroot, schema);
				if((lastresult == -35) || (lastresult == 0))
				{
					lastresult = -35;
				}
			}
			else if(lastresult == 0)
			{
				lastresult = XmlParamLoad.LoadParamXml(xmlroot, schema);
			}
			// The refresh runs only after values were applied, so a failed identity or menu check
			// leaves FileName and Source unchanged.
			if(lastresult == -35 || lastresult == 0)
			{
				schema.Parameter.UpdateValues(schema);
				schema.MeasurementList.UpdateItems(schema);
				SchemaHelper.UpdateOverlayEnabled(schema);
				schema.FileName = filename;
				schema.Source = SchemaSource.Local;
				if(stationdevice != null)
				{
					stationdevice.OverlayFlags.ParameterLoadedFromFile = SchemaHelper.CheckOverlayInitialized(true, schema);
				}
			}
			return lastresult;
		}

		/// <summary>
		/// Matches the file's Device identity against the schema and station device, then makes
		/// sure the schema holds definitions for that identity. Returns -13 without a Device
		/// element, -36 for an invalid type and config pair, -34 on a version mismatch, -33 on a
		/// station device mismatch, or otherwise the definition loader's code.
		/// </summary>
		private static int LoadSchemaXml(XElement xroot, SchemaObject schema, StationDevice stationdevice, bool versioncheck)
		{
			int lastresult = 0;
			// These locals start from the schema, so identity elements absent from the file fall
			// back to the schema's values. The last six are captured so they can be written back
			// after definitions are loaded.
			byte devicetypeid = schema.DeviceTypeID;
			ushort setupid = schema.SetupID;
			byte configid = schema.ConfigID;
			ushort softwareversionid = schema.SoftwareVersionID;
			byte hardwareversionid = schema.HardwareVersionID;
			string serialnumber = schema.SerialNumber;
			byte connectionport = schema.ConnectionPort;
			string idcrc = schema.IDCrc;
			string errorcode = schema.ErrorCode;
			XElement xdevice = XmlHelper.SelectXElement(xroot, "Device");
			if(xdevice == null)
				{return -13;}
			XElement xelement = XmlHelper.SelectXElement(xdevice, "ID");
			if(xelement != null)
			{
				devicetypeid = ValueHelper.HexStrToByte(xelement.Value, 0xFF);
			}
			
			xelement = XmlHelper.SelectXElement(xdevice, "Setup");
			if(xelement != null)
			{
				setupid = ValueHelper.VersionStringToWord(xelement.Value);
			}
			
			xelement = XmlHelper.SelectXElement(xdevice, "Config");
			if(xelement != null)
			{
				XAttribute xattribute = XmlHelper.SelectXAttribute(xelement, "ID");
				if(xattribute != null)
				{
					configid = XmlHelper.XmlToByte(xattribute.Value);
				}
			}
			if(!DeviceProgramSessionHelper.DeviceIsValid(devicetypeid, configid))
			{
				return -36;
			}
			// With versioncheck set, the file must describe exactly the schema's current type,
			// setup and config. Without it, the schema may switch to the file's identity below.
			if(versioncheck == true)
				if((devicetypeid != schema.DeviceTypeID) || (setupid != schema.SetupID) || (configid != schema.ConfigID))
				{return -34;}
			if(stationdevice != null)
				if((devicetypeid != stationdevice.DeviceTypeID) || (setupid != stationdevice.SetupID) || (configid != stationdevice.ConfigID))
				{return -33;}
			// A schema embedded in the file is used first. The MelvatoSchema name is tried before
			// UITSchema.
			xdevice = XmlHelper.SelectXElement(xroot, "MelvatoSchema");
			if(xdevice == null)
			{
				xdevice = XmlHelper.SelectXElement(xroot, "UITSchema");
			}
			// On any code other than 0 or -35 the schema is cleared, so the caller never keeps a
			// half-loaded definition set.
			if(xdevice != null)
			{
				lastresult = XmlSchemaLoad.LoadSchemaXml(xdevice, schema, false);
				if((lastresult != -35) && (lastresult != 0))
				{
					schema.Clear();
					return lastresult;
				}
				// Writing back the captured values keeps the device details held before the call,
				// whatever the embedded schema loaded.
				schema.SoftwareVersionID = softwareversionid;
				schema.HardwareVersionID = hardwareversionid;
				schema.SerialNumber = serialnumber;
				schema.ConnectionPort = connectionport;
				schema.IDCrc = idcrc;
				schema.ErrorCode = errorcode;
				return lastresult;
			}
			// Without an embedded schema, definitions are reloaded from the schema file only when
			// the identity differs. If the identity already matches, the existing definitions are
			// kept and 0 is returned.
			if((devicetypeid != schema.DeviceTypeID) || (setupid != schema.SetupID) || (configid != schema.ConfigID))
			{
				schema.DeviceTypeID = devicetypeid;
				schema.SetupID = setupid;
				schema.ConfigID = configid;
				lastresult = XmlSchemaLoad.LoadSchemaXmlFile(schema);
				// Here -35 is turned into 0, so only the embedded schema path reports partial
				// definitions to the caller.
				if((lastresult == -35) || (lastresult == 0))
				{
					lastresult = 0;
				}
				else
				{
					schema.Clear();
					return lastresult;
				}
				schema.SoftwareVersionID = softwareversionid;
				schema.HardwareVersionID = hardwareversionid;
				schema.SerialNumber = serialnumber;
				schema.ConnectionPort = connectionport;
				schema.IDCrc = idcrc;
				schema.ErrorCode = errorcode;
			}
			return lastresult;
		}

		/// <summary>
		/// Copies header details and menu values from the file into the schema. Returns -13 when
		/// the schema has no main menu, otherwise 0. A file with no Menu element still returns 0,
		/// with only the header applied.
		/// </summary>
		public static int LoadParamXml(XElement xroot, SchemaObject schema)
		{
			// Info/System is read first and then overwritten by Device/System whenever a Device
			// element exists, so when both are present the Device value wins. Either step stores
			// "65535" when its System element is missing.
			XElement xinfo = XmlHelper.SelectXElement(xroot, "Info");
			if(xinfo != null)
			{
				XElement xelement = XmlHelper.SelectXElement(xinfo, "System");
				if(xelement != null)
				{
					schema.SystemVersion = xelement.Value;
				}
				else
				{schema.SystemVersion = "65535";}
			}
			XElement xdevice = XmlHelper.SelectXElement(xroot, "Device");
			if(xdevice != null)
			{
				XElement xelement = XmlHelper.SelectXElement(xdevice, "System");
				if(xelement != null)
				{
					schema.SystemVersion = xelement.Value;
				}
				else
				{schema.SystemVersion = "65535";}
				
				// A missing Software element sets the numeric SoftwareVersionID to 65535 rather
				// than the version text, and a missing Hardware element sets HardwareVersionID to
				// 255. A missing Overlay or Description leaves the old value.
				xelement = XmlHelper.SelectXElement(xdevice, "Software");
				if(xelement != null)
				{
					schema.SoftwareVersion = xelement.Value;
				}
				else
				{schema.SoftwareVersionID = 65535;}
				
				xelement = XmlHelper.SelectXElement(xdevice, "Hardware");
				if(xelement != null)
				{
					schema.HardwareVersion = xelement.Value;
				}
				else
				{schema.HardwareVersionID = 255;}
				
				xelement = XmlHelper.SelectXElement(xdevice, "Device");
				if(xelement != null)
				{schema.Device = xelement.Value;}
				else
				{schema.Device = string.Empty;}
				
				xelement = XmlHelper.SelectXElement(xdevice, "SerialNumber");
				if(xelement != null)
				{schema.SerialNumber = xelement.Value;}
				else
				{schema.SerialNumber = string.Empty;}
				
				xelement = XmlHelper.SelectXElement(xdevice, "Overlay");
				if(xelement != null)
				{
					schema.OverlayNumber = XmlHelper.XmlToByte(xelement.Value);
				}
				
				xelement = XmlHelper.SelectXElement(xdevice, "Description");
				if(xelement != null)
				{
					schema.Description = xelement.Value;
				}
			}
			if(schema.MainMenu == null)
				{return -13;}
			xdevice = XmlHelper.SelectXElement(xroot, "Menu");
			if(xdevice != null)
			{
				// Loading is set during the menu walk and cleared in finally, and Modified is
				// reset afterwards. Values read from the file are therefore not left marked as
				// edits, even if the walk throws.
				try
				{
					schema.Loading = true;
					XmlParamLoad.LoadParamXmlItemMenu(schema.MainMenu, xdevice);
				}
				finally
				{
					schema.Loading = false;
					schema.Modified = false;
				}
			}
			return 0;
		}

		/// <summary>
		/// Sets a plain item's value from its Value child; without one, the old value stays. The
		/// item is marked unmodified either way, and true is returned for every input.
		/// </summary>
		private static bool LoadParamXmlItem(SchemaItem item, XElement xroot)
		{
			XElement xelement = XmlHelper.SelectXElement(xroot, "Value");
			if(xelement != null)
			{
				item.Value = xelement.Value;
			}
			item.Modified = false;
			return true;
		}

		/// <summary>
		/// Fills a table by position: Column element c feeds schema column c, and its r-th child,
		/// whatever its name, feeds row r. Columns or rows beyond ColumnCount or RowCount are
		/// ignored, and missing ones leave cells unchanged. For example, with 3 columns and 2
		/// Column elements, column 2 keeps its values.
		/// </summary>
		private static bool LoadParamXmlItemTable(SchemaItemTable item, XElement xroot)
		{
			XElement xelement = XmlHelper.SelectXElement(xroot, "Value");
			if(xelement != null)
			{
				for(int c = 0; c < item.ColumnCount; c++)
				{
					var xcolumns = xelement.Elements("Column");
					if((c < xcolumns.Count()))
					{
						XElement xcolumn = xcolumns.ElementAt(c);
						for(int r = 0; r < item.RowCount; r++)
						{
							var xitems = xcolumn.Elements();
							if((r < xitems.Count()))
							{
								XElement xitem = xitems.ElementAt(r);
								item.BaseRowItems[r].SchemaItems[c].Value = xitem.Value;
								item.BaseRowItems[r].SchemaItems[c].Modified = false;
							}
						}
					}
				}
			}
			item.Modified = false;
			return true;
		}

		/// <summary>
		/// Applies the Items children to the menu's schema items by position, not by name, so the
		/// file must list items in the schema's order. A child at position c that is not named Item
		/// is skipped, and schema item c keeps its value. Type 8 recurses into a submenu, types 9
		/// to 12 load tables, and all other types load a single value.
		/// </summary>
		private static bool LoadParamXmlItemMenu(SchemaItemMenu item, XElement xroot)
		{
			bool result = true;
			XElement xelement = XmlHelper.SelectXElement(xroot, "Items");
			if(xelement != null)
			{
				for(int c = 0; c < item.Count; c++)
				{
					var xitems = xelement.Elements();
					if((c < xitems.Count()))
					{
						XElement xitem = xitems.ElementAt(c);
						if(xitem.Name == "Item")
						{
							try
							{
								// result is set to false before each item and back to true after
								// it, so the returned value reflects the last Item processed. An
								// exception from that item is caught and leaves result false.
								result = false;
								byte t = item.SchemaItems[c].ItemType;
								if(item.SchemaItems[c].ItemType == t)
								{
									switch(t)
									{
										case 8:
										{
											LoadParamXmlItemMenu(item.SchemaItems[c] as SchemaItemMenu, xitem);
											break;
										}
										case 9:
										case 10:
										case 11:
										case 12:
										{
											LoadParamXmlItemTable(item.SchemaItems[c] as SchemaItemTable, xitem);
											break;
										}
										case 0:
										case 1:
										case 2:
										case 3:
										case 4:
										case 5:
										case 6:
										case 7:
										case 16:
										case 17:
										case 18:
										case 19:
										case 20:
										case 21:
										case 22:
										case 23:
										case 25:
										case 26:
										case 27:
										case 28:
										case 29:
										{
											LoadParamXmlItem(item.SchemaItems[c], xitem);
											break;
										}
										default:
										{
											LoadParamXmlItem(item.SchemaItems[c], xitem);
											break;
										}
									}
									result = true;
								}
							}
							catch
							{}
						}
					}
				}
			}
			// The menu itself is marked unmodified even when there is no Items element.
			item.Modified = false;
			return result;
		}

		/// <summary>
		/// Loads parameters for every device in a MelvatoDevices file into the station device
		/// list. Returns 99 when there is no device list.
		/// </summary>
		internal static int LoadParamDevicesXmlFile(string filename, bool checkinvalid)
		{
			// 99 remains the result only when StationDeviceList returns null; every other path
			// replaces it.
			int lastresult = 99;
			if(!FileHelper.FileExists(filename))
				{return -14;}
			XDocument xdocument;
			// Unlike the single-device load, an exception while opening the file is turned into
			// -13.
			try
			{
				xdocument = XmlHelper.OpenXmlFile(filename);
			}
			catch
			{
				return -13;
			}
			if(xdocument == null)
				{return -13;}
			XElement xmlroot = xdocument.Root;
			if(xmlroot == null)
				{return -13;}
			if(xmlroot.Name != "MelvatoDevices")
				{return -13;}
			var devicelist = StationDeviceHelper.StationDeviceList();
			if(devicelist != null)
			{
				// The selected ID is saved before loading. After success, that device is
				// reselected if still listed; otherwise the logger device if listed; otherwise the
				// first flattened device.
				var selectedid = devicelist.SelectedID;
				lastresult = XmlParamLoad.LoadParamDeviceListXml(xmlroot, devicelist, checkinvalid);
				if(lastresult == 0)
				{
					if(devicelist.DeviceObjects.ContainsKey(selectedid))
					{
						devicelist.SelectedDevice = devicelist.DeviceObjects[selectedid];
					}
					else if(devicelist.LoggerDevice != null && devicelist.DeviceObjects.ContainsKey(devicelist.LoggerDevice.ID))
					{
						devicelist.SelectedDevice = devicelist.LoggerDevice;
					}
					else if(devicelist.FlattenDevices.Count > 0)
					{
						devicelist.SelectedDevice = devicelist.FlattenDevices[0];
					}
				}
			}
			return lastresult;
		}

		/// <summary>
		/// Top-level calls pass 255, which makes each device take its overlay number from its own
		/// loaded schema.
		/// </summary>
		private static int LoadParamDeviceListXml(XElement xroot, StationDeviceList devicelist, bool checkinvalid)
		{
			return LoadParamDeviceListXml(xroot, devicelist, checkinvalid, (byte)255);
		}
		
		/// <summary>
		/// Walks MelvatoDevice children that contain a MelvatoParam element, finds or creates the
		/// matching station device, loads its schema and values, and recurses into a nested
		/// MelvatoDevices element. Elements with other names, or without MelvatoParam, are skipped.
		/// Returns 0 after all devices even if some gave -35; the first other code stops the walk
		/// and leaves earlier devices loaded.
		/// </summary>
		private static int LoadParamDeviceListXml(XElement xroot, StationDeviceList devicelist, bool checkinvalid, byte overlaynumber)
		{
			foreach(XElement xelement in xroot.Elements())
			{
				if(xelement != null)
					if(xelement.Name == "MelvatoDevice")
					{
						XElement xparam = XmlHelper.SelectXElement(xelement, "MelvatoParam");
						if(xparam != null)
						{
							// A missing Address or ID attribute is passed to the lookup as an
							// empty string.
							string protocoladdress = "";
							string deviceid = "";
							XAttribute xattribute = XmlHelper.SelectXAttribute(xelement, "Address");
							if(xattribute != null)
							{
								protocoladdress = xattribute.Value;
							}
							xattribute = XmlHelper.SelectXAttribute(xelement, "ID");
							if(xattribute != null)
							{
								deviceid = xattribute.Value;
							}
							StationDevice stationsubdevice = devicelist.GetDevice(protocoladdress, deviceid);
							// With checkinvalid set, a device not found in the list fails the
							// whole load with -33; otherwise the device is built from the param
							// element.
							if(stationsubdevice == null)
							{
								if(checkinvalid)
									return -33;
								stationsubdevice = XmlStationLoad.LoadDeviceXml(xparam, devicelist);
								if(stationsubdevice == null)
									{return -13;}
							}
							stationsubdevice.ProtocolAddress = protocoladdress;
							SchemaObject subschema;
							// One schema per device ID is kept in the shared SchemaListObject. A
							// new schema is seeded from the device's identity so that
							// LoadSchemaXml compares the file against it.
							if(SchemaListObject.Instance.SchemaObjects.ContainsKey(stationsubdevice.ID))
							{
								subschema = SchemaListObject.Instance.SchemaObjects[stationsubdevice.ID];
							}
							else
							{
								subschema = new SchemaObject()
								{
									ID = stationsubdevice.ID,
									SystemID = stationsubdevice.SystemID,
									DeviceTypeID = stationsubdevice.DeviceTypeID,
									SetupID = stationsubdevice.SetupID,
									ConfigID = stationsubdevice.ConfigID,
									SoftwareVersion = stationsubdevice.SoftwareVersion,
									HardwareVersion = stationsubdevice.HardwareVersion,
									SerialNumber = stationsubdevice.SerialNumber,
									OverlayNumber = stationsubdevice.OverlayNumber,
									Device = stationsubdevice.Device,
									DeviceClass = stationsubdevice.DeviceClass
								};
								SchemaListObject.Instance.AddSchema(subschema);
							}
							// versioncheck is off, but passing the station device still rejects a
							// file whose identity differs from that device with -33.
							int lastresult = LoadSchemaXml(xparam, subschema, stationsubdevice, false);
							if(lastresult == -35 || lastresult == 0)
							{
								lastresult = XmlParamLoad.LoadParamXml(xparam, subschema);
							}
							if(lastresult == -35 || lastresult == 0)
							{
								subschema.Parameter.UpdateValues(subschema);
								subschema.MeasurementList.UpdateItems(subschema);
								// A nested list receives its parent's overlay number, which
								// overrides the number loaded from each child's file for both
								// schema and device. At the top level, the device copies its
								// schema's number instead.
								if(overlaynumber == 255)
								{
									stationsubdevice.OverlayNumber = subschema.OverlayNumber;
								}
								else
								{
									subschema.OverlayNumber = overlaynumber;
									stationsubdevice.OverlayNumber = overlaynumber;
								}
								SchemaHelper.UpdateOverlayEnabled(subschema);
								subschema.Source = SchemaSource.Local;
								stationsubdevice.OverlayFlags.ParameterLoadedFromFile = SchemaHelper.CheckOverlayInitialized(true, subschema);
							}
							// Nested devices are loaded only after a clean 0, so a device that
							// returned -35 keeps its own values but skips its subdevices.
							if(lastresult == 0)
							{
								XElement xlogger = XmlHelper.SelectXElement(xelement, "MelvatoDevices");
								if(xlogger != null)
								{
									lastresult = XmlParamLoad.LoadParamDeviceListXml(xlogger, stationsubdevice.DeviceList, checkinvalid, stationsubdevice.OverlayNumber);
								}
							}
							if((lastresult != -35) && (lastresult != 0))
							{
								return lastresult;
							}
						}
					}
			}
			return 0;
		}

		/// <summary>
		/// Loads a MelvatoDevices file into the subdevices of one existing station device. Returns
		/// -14 or -13 for file problems, -1090 when the station list is missing or empty, -1091
		/// when deviceid is not found, and -1092 when that device has no subdevices.
		/// </summary>
		internal static int LoadParamSubdevicesXmlFile(string filename, Guid deviceid, bool checkinvalid)
		{
			int lastresult = 99;
			if(!FileHelper.FileExists(filename))
				{return -14;}
			XDocument xdocument;
			try
			{
				xdocument = XmlHelper.OpenXmlFile(filename);
			}
			catch
			{
				return -13;
			}
			if(xdocument == null)
				{return -13;}
			XElement xmlroot = xdocument.Root;
			if(xmlroot == null)
				{return -13;}
			if(xmlroot.Name != "MelvatoDevices")
				{return -13;}
			var skildevicelist = StationDeviceHelper.StationDeviceList();
			
			if(skildevicelist == null || skildevicelist.DeviceObjects.Count < 1)
			{return -1090;}
			
			var finddevice = StationDeviceHelper.StationDeviceOfID(deviceid);
			
			if(finddevice == null)
			{return -1091;}
			
			skildevicelist = finddevice.DeviceList;
			
			if(skildevicelist == null || skildevicelist.DeviceObjects.Count < 1)
			{return -1092;}
			
			// The walk runs against a new list holding just the found device under deviceid, so
			// top-level lookups go through that list rather than the station's full list.
			skildevicelist = new StationDeviceList(null);
			skildevicelist.DeviceObjects.Add(deviceid, finddevice);
			
			if(skildevicelist != null)
			{
				var selectedid = finddevice.ID;
				lastresult = XmlParamLoad.LoadParamSubdeviceListXml(xmlroot, skildevicelist, checkinvalid);
				if(lastresult == 0)
				{
					if(skildevicelist.DeviceObjects.ContainsKey(selectedid))
					{
						skildevicelist.SelectedDevice = skildevicelist.DeviceObjects[selectedid];
					}
					else if(skildevicelist.LoggerDevice != null && skildevicelist.DeviceObjects.ContainsKey(skildevicelist.LoggerDevice.ID))
					{
						skildevicelist.SelectedDevice = skildevicelist.LoggerDevice;
					}
					else if(skildevicelist.FlattenDevices.Count > 0)
					{
						skildevicelist.SelectedDevice = skildevicelist.FlattenDevices[0];
					}
				}
			}
			// On success, the file name is recorded on that device's schema if one is registered.
			if(lastresult == 0)
			{
				if(SchemaListObject.Instance.SchemaObjects.ContainsKey(deviceid))
				{
					SchemaListObject.Instance.SchemaObjects[deviceid].FileName = filename;
				}
			}
			return lastresult;
		}

		/// <summary>
		/// Same walk as LoadParamDeviceListXml, except that overlay numbers are neither passed down
		/// to nested lists nor copied from the schema to the device.
		/// </summary>
		private static int LoadParamSubdeviceListXml(XElement xroot, StationDeviceList devicelist, bool checkinvalid)
		{
			foreach(XElement xelement in xroot.Elements())
			{
				if(xelement != null)
					if(xelement.Name == "MelvatoDevice")
					{
						XElement xparam = XmlHelper.SelectXElement(xelement, "MelvatoParam");
						if(xparam != null)
						{
							string protocoladdress = "";
							string deviceid = "";
							XAttribute xattribute = XmlHelper.SelectXAttribute(xelement, "Address");
							if(xattribute != null)
							{
								protocoladdress = xattribute.Value;
							}
							xattribute = XmlHelper.SelectXAttribute(xelement, "ID");
							if(xattribute != null)
							{
								deviceid = xattribute.Value;
							}
							StationDevice stationsubdevice = devicelist.GetDevice(protocoladdress, deviceid);
							if(stationsubdevice == null)
							{
								if(checkinvalid)
									return -33;
								stationsubdevice = XmlStationLoad.LoadDeviceXml(xparam, devicelist);
								if(stationsubdevice == null)
									{return -13;}
							}
							stationsubdevice.ProtocolAddress = protocoladdress;
							SchemaObject subschema;
							if(SchemaListObject.Instance.SchemaObjects.ContainsKey(stationsubdevice.ID))
							{
								subschema = SchemaListObject.Instance.SchemaObjects[stationsubdevice.ID];
							}
							else
							{
								subschema = new SchemaObject()
								{
									ID = stationsubdevice.ID,
									SystemID = stationsubdevice.SystemID,
									DeviceTypeID = stationsubdevice.DeviceTypeID,
									SetupID = stationsubdevice.SetupID,
									ConfigID = stationsubdevice.ConfigID,
									SoftwareVersion = stationsubdevice.SoftwareVersion,
									HardwareVersion = stationsubdevice.HardwareVersion,
									SerialNumber = stationsubdevice.SerialNumber,
									OverlayNumber = stationsubdevice.OverlayNumber,
									Device = stationsubdevice.Device,
									DeviceClass = stationsubdevice.DeviceClass
								};
								SchemaListObject.Instance.AddSchema(subschema);
							}
							int lastresult = LoadSchemaXml(xparam, subschema, stationsubdevice, false);
							if(lastresult == -35 || lastresult == 0)
							{
								lastresult = XmlParamLoad.LoadParamXml(xparam, subschema);
							}
							if(lastresult == -35 || lastresult == 0)
							{
								subschema.Parameter.UpdateValues(subschema);
								subschema.MeasurementList.UpdateItems(subschema);
								SchemaHelper.UpdateOverlayEnabled(subschema);
								subschema.Source = SchemaSource.Local;
								stationsubdevice.OverlayFlags.ParameterLoadedFromFile = SchemaHelper.CheckOverlayInitialized(true, subschema);
							}
							if(lastresult == 0)
							{
								XElement xlogger = XmlHelper.SelectXElement(xelement, "MelvatoDevices");
								if(xlogger != null)
								{
									lastresult = XmlParamLoad.LoadParamSubdeviceListXml(xlogger, stationsubdevice.DeviceList, checkinvalid);
								}
							}
							if((lastresult != -35) && (lastresult != 0))
							{
								return lastresult;
							}
						}
					}
			}
			return 0;
		}

		/// <summary>
		/// Reads only the identity of a parameter file and changes no schema. The outputs start at
		/// 0xFF, 0xFFFF, 0xFF, empty and 0xFF, and stay so when the file or root check fails.
		/// </summary>
		public static int LoadParamXmlDeviceInfo(string filename, out byte devicetypeID, out ushort setupID, out byte configID, out string device, out byte overlaynumber)
		{
			devicetypeID = 0xFF;
			setupID = 0xFFFF;
			configID = 0xFF;
			device = string.Empty;
			overlaynumber = 0xFF;
			if(!FileHelper.FileExists(filename))
				{return -14;}
			var xdocument = XmlHelper.OpenXmlFile(filename);
			if(xdocument == null)
				{return -13;}
			var xmlroot = xdocument.Root;
			if(xmlroot == null)
				{return -13;}
			if(xmlroot.Name != "MelvatoParam" && xmlroot.Name != "UITParam")
				{return -13;}
			return LoadDeviceInfoXml(xmlroot, out devicetypeID, out setupID, out configID, out device, out overlaynumber);
		}

		/// <summary>
		/// Unlike LoadSchemaXml, the ID element, the Setup element and the Config ID attribute are
		/// all required here; each missing one returns -13, while outputs already read keep their
		/// values. Device and Overlay are optional and keep their defaults when absent.
		/// </summary>
		private static int LoadDeviceInfoXml(XElement xroot, out byte devicetypeID, out ushort setupID, out byte configID, out string device, out byte overlaynumber)
		{
			int lastresult = 0;
			devicetypeID = 0xFF;
			setupID = 0xFFFF;
			configID = 0xFF;
			device = string.Empty;
			overlaynumber = 0xFF;
			XElement xdevice = XmlHelper.SelectXElement(xroot, "Device");
			if(xdevice == null)
				{return -13;}
			XElement xelement = XmlHelper.SelectXElement(xdevice, "ID");
			if(xelement != null)
			{
				devicetypeID = ValueHelper.HexStrToByte(xelement.Value, 0xFF);
			}
			else
				{return -13;}
			xelement = XmlHelper.SelectXElement(xdevice, "Setup");
			if(xelement != null)
			{
				setupID = ValueHelper.VersionStringToWord(xelement.Value);
			}
			else
				{return -13;}
			xelement = XmlHelper.SelectXElement(xdevice, "Config");
			if(xelement != null)
			{
				XAttribute xattribute = XmlHelper.SelectXAttribute(xelement, "ID");
				if(xattribute != null)
				{
					configID = XmlHelper.XmlToByte(xattribute.Value);
				}
				else
					{return -13;}
			}
			else
				{return -13;}
			xelement = XmlHelper.SelectXElement(xdevice, "Device");
			if(xelement != null)
			{
				device = xelement.Value;
			}
			xelement = XmlHelper.SelectXElement(xdevice, "Overlay");
			if(xelement != null)
			{
				overlaynumber = XmlHelper.XmlToByte(xelement.Value);
			}
			return lastresult;
		}
		#endregion //Construction

		#region Methods
		#endregion //Methods
		
		#region Events
		#endregion //Events
	}
}
