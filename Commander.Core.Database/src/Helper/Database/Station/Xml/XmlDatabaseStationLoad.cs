/*
 * Reads station XML into a DatabaseStationObject or into the smaller DatabaseStationInfoObject.
 * The file and stream entry points return -14 for a missing input, and -13 when no document is
 * opened or the root is not Station. They then pass the root to LoadStationXml, which fills the
 * fields and requires ID and Location. On success the entry points set FileName and clear
 * Modified. LoadStationInfoXml is a separate path that requires neither field.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Helper.Database.Station.Xml
{
	internal class XmlDatabaseStationLoad
	{
		/// <summary>
		/// On success FileName is the exact path that was read.
		/// </summary>
		internal static int LoadStationXmlFile(String filename, DatabaseStationObject station)
		{
			if (!FileHelper.FileExists(filename))
			{
				return -14;
			}
			XDocument xdocument = XmlHelper.OpenXmlFile(filename);
			if (xdocument == null)
			{
				return -13;
			}
			XElement xroot = xdocument.Root;
			if (xroot == null)
			{
				return -13;
			}
			if (xroot.Name != XmlDatabaseStationConstants.XML_ROOT_STATION)
			{
				return -13;
			}
			int result = LoadStationXml(xroot, station);
			if (result == 0)
			{
				station.FileName = filename;
				station.Modified = false;
			}
			return result;
		}

		/// <summary>
		/// A stream has no path, so FileName is derived from the StationID just loaded through
		/// XmlFilename and reduced to the file name. Example: ID "S1", with no invalid characters,
		/// gives "ST_S1.xml". This step must follow LoadStationXml because it needs the StationID
		/// read there.
		/// </summary>
		internal static int LoadStationXmlStream(MemoryStream stream, DatabaseStationObject station)
		{
			if (stream == null)
			{
				return -14;
			}
			XDocument xdocument = XmlHelper.OpenXmlStream(stream);
			if (xdocument == null)
			{
				return -13;
			}
			XElement xroot = xdocument.Root;
			if (xroot == null)
			{
				return -13;
			}
			if (xroot.Name != XmlDatabaseStationConstants.XML_ROOT_STATION)
			{
				return -13;
			}
			int result = LoadStationXml(xroot, station);
			if (result == 0)
			{
				station.FileName = Path.GetFileName(XmlDatabaseStationHelper.XmlFilename(station));
				station.Modified = false;
			}
			return result;
		}

		/// <summary>
		/// Accepts either the Station element itself or a parent that holds one. Elements other
		/// than ID and Location are optional, and when one is absent the current field value is
		/// kept. A missing ID or Location returns -13, possibly after earlier fields were already
		/// written to the station.
		/// </summary>
		internal static int LoadStationXml(XElement xroot, DatabaseStationObject station)
		{
			if (xroot != null)
			{
				XElement xstation = xroot;
				if (xstation.Name != XmlDatabaseStationConstants.XML_ROOT_STATION)
				{
					xstation = XmlHelper.SelectXElement(xroot, XmlDatabaseStationConstants.XML_ROOT_STATION);
				}
				if (xstation != null)
				{
					XElement xinfo = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_INFO);
					if (xinfo != null)
					{
						XElement xversion = XmlHelper.SelectXElement(xinfo, XmlDatabaseStationConstants.XML_STATION_VERSION);
						if (xversion != null)
						{
							station.Version = xversion.Value;
						}
					}
					// The Version directly under Station is read after the one inside Info, so
					// when both are present the direct one wins.
					XElement xelement = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_VERSION);
					if (xelement != null)
					{
						station.Version = xelement.Value;
					}
					XElement xtime = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_CREATION);
					if (xtime != null)
					{
						station.CreationTime = XmlHelper.XmlToDateTime(xtime.Value);
					}
					XElement xid = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_ID);
					if (xid != null)
					{
						// ID and the other text fields are trimmed, but Comment and Picture are
						// stored without trimming.
						station.StationID = xid.Value.Trim();
					}
					else
					{
						return -13;
					}
					XElement xlocation = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_LOCATION);
					if (xlocation != null)
					{
						station.Location = xlocation.Value.Trim();
					}
					else
					{
						return -13;
					}
					XElement xwater = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_WATER);
					if (xwater != null)
					{
						station.Water = xwater.Value.Trim();
					}
					XElement xsite = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_SITE);
					if (xsite != null)
					{
						station.Site = xsite.Value.Trim();
					}
					XElement xfolder = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_FOLDER);
					if (xfolder != null)
					{
						station.Folder = xfolder.Value.Trim();
					}
					XElement xcomment = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_COMMENT);
					if (xcomment != null)
					{
						station.Comment = XmlHelper.XmlToMultiline(xcomment.Value);
					}
					XElement xtemperature = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_LATITUDE);
					if (xtemperature != null)
					{
						station.Latitude = XmlHelper.XmlToFloat(xtemperature.Value);
					}
					XElement xazimut = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_LONGITUDE);
					if (xazimut != null)
					{
						station.Longitude = XmlHelper.XmlToFloat(xazimut.Value);
					}
					XElement xpicture = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_PICTURE);
					// An empty Picture element keeps the existing picture instead of clearing it.
					if (xpicture != null && !String.IsNullOrEmpty(xpicture.Value))
					{
						station.Picture = xpicture.Value;
					}
					station.Modified = false;
					return 0;
				}
			}
			return -13;
		}

		/// <summary>
		/// Fills only the info fields. Unlike LoadStationXml, a missing ID or Location is not an
		/// error here: 0 is returned whenever a Station element is found, and -13 only when none
		/// is.
		/// </summary>
		internal static int LoadStationInfoXml(XElement xroot, DatabaseStationInfoObject stationinfo)
		{
			if (xroot != null)
			{
				XElement xstation = xroot;
				if (xstation.Name != XmlDatabaseStationConstants.XML_ROOT_STATION)
				{
					xstation = XmlHelper.SelectXElement(xroot, XmlDatabaseStationConstants.XML_ROOT_STATION);
				}
				if (xstation != null)
				{
					XElement xid = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_ID);
					if (xid != null)
					{
						stationinfo.StationID = xid.Value.Trim();
					}
					XElement xlocation = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_LOCATION);
					if (xlocation != null)
					{
						stationinfo.Location = xlocation.Value.Trim();
					}
					XElement xwater = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_WATER);
					if (xwater != null)
					{
						stationinfo.Water = xwater.Value.Trim();
					}
					XElement xsite = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_SITE);
					if (xsite != null)
					{
						stationinfo.Site = xsite.Value.Trim();
					}
					XElement xfolder = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_FOLDER);
					if (xfolder != null)
					{
						stationinfo.Folder = xfolder.Value.Trim();
					}
					XElement xpicture = XmlHelper.SelectXElement(xstation, XmlDatabaseStationConstants.XML_STATION_PICTURE);
					if (xpicture != null && !String.IsNullOrEmpty(xpicture.Value))
					{
						stationinfo.Picture = xpicture.Value;
					}
					return 0;
				}
			}
			return -13;
		}
	}
}
