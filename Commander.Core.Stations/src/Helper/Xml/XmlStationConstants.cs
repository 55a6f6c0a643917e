/*
 * Holds the element and attribute names the station loader matches when reading a station file
 * (root Station) and the shared station data file (root StationData). The loader compares these
 * strings against XName values, so changing one changes which XML is accepted and stops existing
 * files from matching. Several names are reused at different depths: "Station", "Info", "Type",
 * "Number", "Device" and "Pointer" each serve as both container and child, and the loader tells
 * them apart only by the element it searches under.
 */
namespace Commander.Core.Stations.Helper.Xml
{
	/// <summary>
	/// Carries only constants and no state.
	/// </summary>
	public class XmlStationConstants
	{
		#region XML

		/* Station */

		public const string XML_ROOT_STATION             = "Station";                                                    // XML STATION 

		/* Station-Data */

		public const string XML_ROOT_STATIONDATA            = "StationData";

		/* Station */

		public const string XML_STATION_INFO                = "Info";                                                           // STATION INFO 
		/// <summary>
		/// Read from the Info element directly under the outer Station root, not from the inner
		/// Station's Info, and stored as the station's Version.
		/// </summary>
		public const string XML_STATION_VERSION             = "Version";                                                        // VERSION  
		/// <summary>
		/// Looked up inside a Data element of the station data file and converted to the station's
		/// DataDateTime.
		/// </summary>
		public const string XML_STATION_TIME                = "Time";                                                           // TIME DOWNLOAD 

		/// <summary>
		/// Used as a child element of Info (the station ID) and also as an attribute on each
		/// Connection element, where it selects a globally configured connection.
		/// </summary>
		public const string XML_STATION_GUID                = "Guid";                                                           // GUID                     
		/// <summary>
		/// Same text as XML_ROOT_STATION; it names the inner Station element of a station file and
		/// each per-station entry in the station data file.
		/// </summary>
		public const string XML_STATION_STATION             = "Station";                                                        // STATION                  
		/// <summary>
		/// Used as a child element of Device (device type), as an attribute of Config (a byte
		/// config ID) and as an attribute on StationData entries holding the number-id key.
		/// </summary>
		public const string XML_STATION_ID                  = "ID";                                                             // ID                       
		/// <summary>
		/// Reused under Info (required station number), IPCall, Modem, Logger and Pointer, with a
		/// different target field in each.
		/// </summary>
		public const string XML_STATION_NUMBER              = "Number";                                                         // NUMBER                   
		/// <summary>
		/// The constant name and its value differ; under Info the element is required and parsed as
		/// an unsigned integer.
		/// </summary>
		public const string XML_STATION_SOMMERID            = "MelvatoID";                                                       // SOMMERID                 
		public const string XML_STATION_ID_FULL             = "IDFull";                                                         // IDFULL                   
		public const string XML_STATION_LABEL               = "Label";                                                          // LABEL                    
		public const string XML_STATION_COMMENT             = "Comment";                                                        // COMMENT                  

		/// <summary>
		/// Container whose Connection children and optional Default element (a connection Guid) are
		/// read in the same pass.
		/// </summary>
		public const string XML_STATION_CONNECTIONS         = "Connections";                                                    // CONNECTIONS              
		public const string XML_STATION_CONNECTION          = "Connection";                                                     // CONNECTION               
		public const string XML_STATION_DEFAULT             = "Default";                                                        // DEFAULT                  

		/// <summary>
		/// Bluetooth, IPCall, Socket and Modem are optional sibling sections under the inner
		/// Station element; an absent one leaves the station's matching fields untouched.
		/// </summary>
		public const string XML_STATION_BLUETOOTH           = "Bluetooth";                                                      // BLUETOOTH                
		public const string XML_STATION_IPCALL              = "IPCall";                                                         // IPCALL                   
		public const string XML_STATION_SOCKET              = "Socket";                                                         // SOCKET                   
		public const string XML_STATION_MODEM               = "Modem";                                                          // MODEM                    
		public const string XML_STATION_ADDRESS             = "Address";                                                        // ADDRESS                  
		public const string XML_STATION_PIN                 = "Pin";                                                            // PIN                      

		/// <summary>
		/// Devices appears under the inner Station and again inside each Device for sub-devices;
		/// Device names each list entry and also the identity block nested inside it.
		/// </summary>
		public const string XML_STATION_DEVICES             = "Devices";                                                        // DEVICES                  
		public const string XML_STATION_DEVICE              = "Device";                                                         // DEVICE                   
		/// <summary>
		/// Its text is parsed into the DeviceClass enum.
		/// </summary>
		public const string XML_STATION_DEVICECLASS         = "Class";                                                          // CLASS                    

		public const string XML_STATION_SYSTEM              = "System";                                                         // SYSTEM                   
		public const string XML_STATION_SETUP               = "Setup";                                                          // SETUP                    
		public const string XML_STATION_CONFIGURATION       = "Config";                                                         // CONFIGURATION            
		public const string XML_STATION_SOFTWARE            = "Software";                                                       // SOFTWARE                 
		public const string XML_STATION_HARDWARE            = "Hardware";                                                       // HARDWARE                 
		public const string XML_STATION_SERIALNUMBER        = "SerialNumber";                                                   // SERIAL NUMBER            
		public const string XML_STATION_PROTOCOL            = "Protocol";                                                       // PROTOKOLL                
		/// <summary>
		/// Read as a byte both under Devices for the station and under Protocol for each device.
		/// </summary>
		public const string XML_STATION_COMPLEXEKEY         = "ComplexeKey";                                                    // COMPLEXEKEY              
		public const string XML_STATION_DEVICENUMBER        = "DeviceNumber";                                                    // DEVICENUMBER              

		/// <summary>
		/// Holds the Archive section in a station file but the Time and Setup values in the station
		/// data file.
		/// </summary>
		public const string XML_STATION_DATA                = "Data";                                                           // DATA                     
		/// <summary>
		/// In the station data file Pointer is both the section name and one of its own children,
		/// next to a Number child.
		/// </summary>
		public const string XML_STATION_POINTER             = "Pointer";                                                        // POINTER                  
		public const string XML_STATION_ARCHIVE             = "Archive";                                                        // ARCHIVE                  
		public const string XML_STATION_DIRECTORY           = "Directory";                                                      // DIRECTORY                
		/// <summary>
		/// Read under Info (StationType, defaulting to Logger when absent), Bluetooth and Archive,
		/// each time parsed into a different enum.
		/// </summary>
		public const string XML_STATION_TYPE                = "Type";                                                           // DATA TYPE                
		public const string XML_STATION_TYPESPECIAL         = "TypeSpecial";                                                    // TYPESPECIAL                

		/// <summary>
		/// Wraps a Port value that becomes the device's ParentPort byte.
		/// </summary>
		public const string XML_STATION_TRANSPARENCY        = "Transparency";                                                   // TRANSPARENCY             

		public const string XML_STATION_PORT                = "Port";                                                           // PORT                     

		public const string XML_STATION_LOGGER              = "Logger";                                                         // LOGGER                   

		/// <summary>
		/// The constant name and value differ; the element is named Overlay and parsed as a byte.
		/// </summary>
		public const string XML_STATION_OVERLAYNUMBER        = "Overlay";                                                        // OVERLAYNUMBER  

		#endregion
	}
}
