/*
 * Reads station definitions from XML into StationObject instances and merges per-station runtime
 * values from the shared station data file. A station file must have a Station root.
 * LoadStationXml then fills the object section by section and calls LoadDeviceXml recursively for
 * each nested Device element to build the device tree. Each connection either reuses a globally
 * configured ConnectionParamObject with the same Guid or gets a locally parsed one. The data-file
 * pass matches each entry to an already loaded station by its number-id key and rewrites the file
 * without the entries that match none, so stations must be loaded before it runs.
 */
using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Xml;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Commander.Core.Stations.Helper.Xml
{
	public class XmlStationLoad
	{
		/// <summary>
		/// Checks run in order. A missing file gives ERR_FILE_NOT_FOUND; an unreadable document, an
		/// absent root or a root not named Station gives ERR_FILE_UNKNOWN_FORMAT. Otherwise
		/// LoadStationXml's code is returned. Only on 0 does the station record the file name and
		/// get marked unmodified, so a failed load can leave fields partly filled while Modified
		/// keeps its earlier value.
		/// </summary>
		internal static int LoadStationXmlFile(string filename, StationObject station)
		{
			int result;

			if (!FileHelper.FileExists(filename))
			{
				result = ErrorConstants.ERR_FILE_NOT_FOUND;
			}
			else
			{
				XDocument doc = XmlHelper.OpenXmlFile(filename);

				if (doc == null)
				{
					result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
				}
				else
				{
					XElement root = doc.Root;

					if (root == null)
					{
						result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
					}
					else if (root.Name != XmlStationConstants.XML_ROOT_STATION)
					{
						result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
					}
					else
					{
						result = XmlStationLoad.LoadStationXml(root, station);

						if (result == 0)
						{
							station.FileName = filename;
							station.Modified = false;
						}
					}
				}
			}
			return result;
		}
        /// <summary>
        /// Stream variant of the file loader with the same root checks. It never sets FileName, and
        /// XDocument.Load throws on malformed XML instead of returning a code.
        /// </summary>
        public static int LoadStationXmlFile(Stream stream, StationObject station)
        {
			XDocument doc = XDocument.Load(stream);

			if (doc == null)
			{
				return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
			}
			else
			{
				XElement root = doc.Root;

				if (root == null)
				{
					return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
				}
				else if (root.Name != XmlStationConstants.XML_ROOT_STATION)
				{
					return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
				}
				else
				{
					int result = XmlStationLoad.LoadStationXml(root, station);

					if (result == 0)
					{
						station.Modified = false;
					}
					return result;
				}
			}
		}
		/// <summary>
		/// Expects the outer Station element. Version comes from its own Info child; everything
		/// else comes from a nested Station element, which is required together with its Info,
		/// Number and MelvatoID children. A missing required part returns ERR_FILE_UNKNOWN_FORMAT
		/// at once and keeps the values already assigned. Absent optional sections leave existing
		/// values, except Type and TypeSpecial, which fall back to Logger and None.
		/// </summary>
		public static int LoadStationXml(XElement xroot, StationObject station)
		{
			if (xroot != null)
            {
                XElement xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_INFO);

				if (xextend != null)
                {
                    XElement xversion = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_VERSION);

					if (xversion != null)
                    {
						station.Version = xversion.Value;
					}
				}

                // Same name one level down: the root is <Station> and the station body is its
                // <Station> child.
                xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_ROOT_STATION);

				if (xextend != null)
				{
                    XElement xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_INFO);

					if (xinfo != null)
                    {
						// guid
                        XElement xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_GUID);

						if (xstationguid != null)
						{
							station.ID = XmlHelper.XmlToGuid(xstationguid.Value);
						}

						// type
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_TYPE);
						if (xstationguid != null)
                        {
                            station.Type = XmlHelper.XmlToEnum<Helper.Constants.StationType>(xstationguid.Value);
                        }
                        else
                        {
                            station.Type = Helper.Constants.StationType.Logger;
                        }

						// type special
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_TYPESPECIAL);
						if (xstationguid != null)
                        {
                            station.TypeSpecial = XmlHelper.XmlToEnum<Helper.Constants.StationTypeSpecial>(xstationguid.Value);
                        }
                        else
                        {
                            station.TypeSpecial = Helper.Constants.StationTypeSpecial.None;
                        }

						// snummer
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_NUMBER);
                        // Number and MelvatoID are the pair XmlStationHelper.Station later matches
                        // data-file entries against; missing either fails the load.
                        if (xstationguid != null)
                        {
                            station.StationNumber = xstationguid.Value;
                        }
                        else
                        {
							return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                        }

						// sommerid
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_SOMMERID);
						if (xstationguid != null)
						{
							station.MelvatoID = XmlHelper.XmlToUInt(xstationguid.Value);
						}
						else
                        {
							return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                        }

                        // id full
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_ID_FULL);
						if (xstationguid != null)
						{
							station.StationIDFull = XmlHelper.XmlToBoolean(xstationguid.Value);
						}

                        // label
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_LABEL);
						if (xstationguid != null)
						{
							station.Label = xstationguid.Value;
						}

		                // comment
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_COMMENT);
						if (xstationguid != null)
                        {
                            station.Comment = xstationguid.Value;
                        }
                    }
                    else
                    {
						return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                    }

					// Bluethooth
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_BLUETOOTH);

					if (xinfo != null)
					{
						// Type
                        XElement xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_TYPE);
		                if (xstationguid != null)
                        {
                            station.BluetoothType = XmlHelper.XmlToEnum<BluetoothTypes>(xstationguid.Value);
                        }

						// Address
						xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_ADDRESS);
						if (xstationguid != null)
                        {
                            station.BluetoothAddress = xstationguid.Value;
                        }

						// Pin
						xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_PIN);
						if (xstationguid != null)
                        {
                            station.BluetoothPin = xstationguid.Value;
                        }
                    }

					// IPCall
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_IPCALL);

					if (xinfo != null)
					{
						// Number
                        XElement xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_NUMBER);
						if (xstationguid != null)
                        {
                            station.IPCallIMSI = xstationguid.Value;
                        }
                    }

					// Socket
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SOCKET);

					if (xinfo != null)
					{
						// Address
                        XElement xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_ADDRESS);
						if (xstationguid != null)
                        {
                            station.SocketAddress = xstationguid.Value;
                        }

						// Port
                        xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_PORT);
						if (xstationguid != null)
                        {
                            station.SocketPort = xstationguid.Value;
                        }
                    }

					// Modem
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_MODEM);

					if (xinfo != null)
					{
						// Number
                        XElement xstationguid = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_NUMBER);
						if (xstationguid != null)
                        {
                            station.ModemNumber = xstationguid.Value;
                        }
                    }

					// Connection
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_CONNECTIONS);

					if (xinfo != null)
                    {
                        foreach (XElement sub in xinfo.Elements())
                        {
							if (sub.Name == XmlStationConstants.XML_STATION_CONNECTION)
							{
								// Children not named Connection, such as Default, are skipped
								// here. A Guid attribute naming a connection in the global
								// ConnectionParamListObject adds that object. Otherwise the
								// element is parsed into a new ConnectionParamObject, which is
								// added only when LoadConnectionXml returns 0.
								bool existing = false;
								XAttribute existingatt = XmlHelper.SelectXAttribute(sub, XmlStationConstants.XML_STATION_GUID);

								if (existingatt != null)
								{
									// new Guid throws FormatException on a malformed attribute
									// value; nothing in this loop catches it.
									Guid connectionID = new Guid(existingatt.Value);

									if (ConnectionParamListObject.Instance.ConnectionObjects.ContainsKey(connectionID))
									{
										station.AddConnection(ConnectionParamListObject.Instance.ConnectionObjects[connectionID]);
										existing = true;
									}
								}

								// existing: Configuration
								// new     : copy local
								if (existing == false)
								{
									ConnectionParamObject connection = new ConnectionParamObject();

									if (XmlConnectionLoad.LoadConnectionXml(sub, connection) == 0)
									{
										station.AddConnection(connection);
									}
								}
							}
                        }

						// Default    
                        XElement xdefault = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_DEFAULT);
						// The default ID is assigned only after every connection has been added
						// and ConnectionsUpdate has run.
						if (xdefault != null)
                        {
                            station.ConnectionList.ConnectionsUpdate();
                            station.ConnectionList.DefaultConnectionID = XmlHelper.XmlToGuid(xdefault.Value);
                        }
                    }

					// Devices
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_DEVICES);

					if (xinfo != null)
                    {
						// Complexe-Key
                        XElement xcomplexeKey = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_COMPLEXEKEY);

						if (xcomplexeKey != null)
                        {
                            station.ComplexeKey = XmlHelper.XmlToByte(xcomplexeKey.Value);
                        }

						// Device-Key
                        foreach (XElement xdevicesData in xinfo.Elements())
                        {
							if (xdevicesData.Name == XmlStationConstants.XML_STATION_DEVICE)
							{
								// XmlStationLoad: LoadDeviceXml
								LoadDeviceXml(xdevicesData,station.DeviceList);
							}
                        }

						// The logger device is selected first; otherwise the device with the
						// lowest device number. With no devices the previous selection stays.
						if (station.DeviceList.LoggerDevice != null)
						{
							station.DeviceList.SelectedDevice = station.DeviceList.LoggerDevice;
                        }
                        else if (station.DeviceList.Devices.Count > 0)
                        {
                            station.DeviceList.SelectedDevice = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(station.DeviceList);
                        }
                    }

					// Data
                    xinfo = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_DATA);

					if (xinfo != null)
                    {
						// XML_STATION_ARCHIVE             = "Archive";                                                        // ARCHIVE                  
                        XElement xdata = XmlHelper.SelectXElement(xinfo, XmlStationConstants.XML_STATION_ARCHIVE);

						if (xdata != null)
                        {
							// XML_STATION_DIRECTORY           = "Directory";                                                      // DIRECTORY                
                            XElement xoption = XmlHelper.SelectXElement(xdata, XmlStationConstants.XML_STATION_DIRECTORY);

							if (xoption != null)
                            {
                                station.DataSubDirectory = xoption.Value;
                            }

							// XML_STATION_TYPE                = "Type";                                                           // DATA TYPE                
                            xoption = XmlHelper.SelectXElement(xdata, XmlStationConstants.XML_STATION_TYPE);
							if (xoption != null)
                            {
                                station.DataArchiveType = XmlHelper.XmlToEnum<ArchiveTypes>(xoption.Value);
                            }
                        }
                    }
                }
                else
                {
					return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

				// Once the required parts were found the result is 0; the optional sections never
				// turn it into an error code.
				return 0;
            }
			// Reached only when the element passed in is null.
			return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
        }
		/// <summary>
		/// Builds one StationDevice from a Device element, reads each optional section on its own,
		/// and appends the device to devicelist even when no section is present. Identity fields
		/// sit in a nested &lt;Device&gt;&lt;Device&gt;, whose own Device child becomes the Device
		/// string. Sub-devices under Devices recurse into the new device's DeviceList before the
		/// device itself is added, so depth follows the XML nesting.
		/// </summary>
		public static StationDevice LoadDeviceXml(XElement xroot, StationDeviceList devicelist)
		{
			// XML_STATION_DEVICE              = "Device";                                                         // DEVICE                   

			StationDevice                device = new StationDevice();
			XElement                     xextend;

            xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_DEVICE);
			if (xextend != null)
            {
				// System Version 
                XElement xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SYSTEM);
                if (xdata != null)
                {
					device.SystemVersion = xdata.Value;
                }

				// ID
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_ID);
                if (xdata != null)
                {
					device.DeviceType = xdata.Value;
                }

				// Setup
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SETUP);
                if (xdata != null)
                {
					device.Setup = xdata.Value;
                }

				// ConfigID
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_CONFIGURATION);
                if (xdata != null)
                {
					// ID
                    XAttribute xoption = XmlHelper.SelectXAttribute(xdata, XmlStationConstants.XML_STATION_ID);
                    if (xoption != null)
                    {
                        device.ConfigID = XmlHelper.XmlToByte(xoption.Value);
                    }
                }

				// Software
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SOFTWARE);
                if (xdata != null)
                {
					device.SoftwareVersion = xdata.Value;
                }

				// Hardware
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_HARDWARE);
                if (xdata != null)
                {
					device.HardwareVersion = xdata.Value;
                }

				// SerialNumber
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SERIALNUMBER);
                if (xdata != null)
                {
					device.SerialNumber = xdata.Value;
                }

			    // XML_STATION_OVERLAYNUMBER        = "Overlay";                                                        // OVERLAYNUMBER  
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_OVERLAYNUMBER);
                if (xdata != null)
                {
                    device.OverlayNumber = XmlHelper.XmlToByte(xdata.Value);
                }

				// Device
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_DEVICE);
                if (xdata != null)
                {
					device.Device = xdata.Value;
                }

				// Class
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_DEVICECLASS);
                if (xdata != null)
                {
					device.DeviceClass = XmlHelper.XmlToEnum<DeviceClass>(xdata.Value);
                }
            }

		// XML_STATION_PROTOCOL            = "Protocol";                                                       // PROTOKOLL                

            xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_PROTOCOL);
			if (xextend != null)
            {
				// XML_STATION_COMPLEXEKEY         = "ComplexeKey";                                                    // COMPLEXEKEY   
                XElement xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_COMPLEXEKEY);
                if (xdata != null)
                {
					device.ComplexeKey = XmlHelper.XmlToByte(xdata.Value);
                }

				// XML_STATION_DEVICENUMBER        = "DeviceNumber";                                                   // DEVICENUMBER  
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_DEVICENUMBER);
                if (xdata != null)
                {
					device.DeviceNumber = XmlHelper.XmlToByte(xdata.Value);
                }
            }

		// UnterEinheiten

            xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_DEVICES);
			if (xextend != null)
            {
                foreach (XElement xdevicesData in xextend.Elements())
                {
					if (xdevicesData.Name == XmlStationConstants.XML_STATION_DEVICE)
					{
														// XmlStationLoad Loaddevice
						LoadDeviceXml(xdevicesData, device.DeviceList);
					}
                }
			}


		// Level-Information

			xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_TRANSPARENCY);
			// Transparency supplies the port, read as a byte, that becomes the device's
			// ParentPort.
			if (xextend != null)
			{
				// "Port"                   
                XElement xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_PORT);
				if (xdata != null)
				{
					device.ParentPort = XmlHelper.XmlToByte(xdata.Value);
				}
			}

            // Logger gives the device its own StationNumber and MelvatoID, read as a string and an
            // unsigned integer.
            xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_LOGGER);
			if (xextend != null)
            {
				// Snummer
                XElement xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_NUMBER);

				if (xdata != null)
                {
					device.StationNumber = xdata.Value;
                }

				// MelvatoID
                xdata = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SOMMERID);

				if (xdata != null)
                {
					device.MelvatoID = XmlHelper.XmlToUInt(xdata.Value);
                }
            }

			// Zur Liste hinzufügen

			devicelist.AddDevice(device);

			return device;
		}

		/// <summary>
		/// Merges the shared station data file into already loaded stations; its root must be
		/// StationData. Flagged children are collected and removed after the loop, so the element
		/// collection isn't changed while it is enumerated. When anything was removed, the trimmed
		/// document is written back to the same file, and a write failure returns ERR_FILE_CREATE.
		/// Otherwise the result is 0, whatever the entries held.
		/// </summary>
		internal static int LoadStationDataXmlFile(Dictionary<Guid, StationObject> stationobjects)
		{
			int    result   = 0;
			string filename = ConfigObject.Instance.StationsDataFile;

			if (! FileHelper.FileExists(filename))
			{
				return ErrorConstants.ERR_FILE_NOT_FOUND;
			}

			XDocument doc = XmlHelper.OpenXmlFile(filename);

			if (doc == null)
			{
				return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
			}

		    XElement root  = doc.Root;

			if (root == null)
			{
				return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
			}

			// Root
        
		    if (root.Name != XmlStationConstants.XML_ROOT_STATIONDATA)
			{
				return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
			}
        
			List<XElement> deletion = new List< XElement >();


            foreach (XElement station in root.Elements())
            {
				XmlStationLoad.LoadStationDataXml(station, stationobjects, out bool remove);
				if (remove) deletion.Add(station);
            }

			if (deletion.Count > 0)
			{
                foreach (XElement element in deletion)
				{
					element.Remove();
				}

				// Only the write is guarded; exceptions from the earlier steps aren't caught here.
				try
				{
					XmlHelper.StoreXmlFile(doc,filename);
				}
				catch
				{
					return ErrorConstants.ERR_FILE_CREATE;
				}
			}

			return result;
		}
        /// <summary>
        /// Handles one child of StationData; elements not named Station are ignored and never
        /// flagged. A Station whose ID attribute is missing or doesn't resolve gets remove set to
        /// true; for example, "123-45" with no loaded station numbered "00000123" with MelvatoID
        /// 45. The return is always 0, and the caller uses only remove.
        /// </summary>
        private static int LoadStationDataXml(XElement xroot, Dictionary<Guid, StationObject> stationobjects, out bool remove)
		{
			remove = false;

			// Station
		
			if (xroot.Name == XmlStationConstants.XML_STATION_STATION)
			{
                StationObject station = null;

				XAttribute att            = XmlHelper.SelectXAttribute(xroot, XmlStationConstants.XML_STATION_ID);

				if (att != null)
				{
					station                    = XmlStationHelper.Station(att.Value, stationobjects);
				}
				
				if (station == null)
				{
					remove                     = true;
				}
				else
				{

					// The Number child and the nested Pointer child set DataPointerNumber and
					// DataPointer as ints.
					XElement xextend           = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_POINTER);

					if (xextend != null)
					{
						XElement xoption;

						xoption = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_NUMBER);
						if (xoption != null)  station.DataPointerNumber = XmlHelper.XmlToInt(xoption.Value);

						xoption = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_POINTER);
						if (xoption != null)  station.DataPointer = XmlHelper.XmlToInt(xoption.Value);
					}

					// Data
					xextend = XmlHelper.SelectXElement(xroot, XmlStationConstants.XML_STATION_DATA);

					if (xextend != null)
					{
						XElement xoption;

						xoption = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_TIME);
						if (xoption != null)   station.DataDateTime = XmlHelper.XmlToDateTime(xoption.Value);

						xoption = XmlHelper.SelectXElement(xextend, XmlStationConstants.XML_STATION_SETUP);
						if (xoption != null)   station.DataSetupHash = ValueHelper.HexStrToWord(xoption.Value, 0xFFFF);

	
					}
				}
			}

			return 0;
		}
    }
}
