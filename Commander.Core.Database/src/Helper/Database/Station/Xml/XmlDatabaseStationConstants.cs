/*
 * Element names for station XML: "Station" is the expected root and the others name its child
 * elements. Version is looked for both inside Info and directly under the root. For the creation
 * time the loader reads Creation.
 */
using System;

namespace Commander.Core.Database.Helper.Database.Station.Xml
{
	internal class XmlDatabaseStationConstants
	{
		internal const String XML_ROOT_STATION = "Station";
		internal const String XML_STATION_INFO = "Info";
		internal const String XML_STATION_VERSION = "Version";
		internal const String XML_STATION_TIME = "Time";
		internal const String XML_STATION_CREATION = "Creation";
		internal const String XML_STATION_ID = "ID";
		internal const String XML_STATION_LOCATION = "Location";
		internal const String XML_STATION_WATER = "Water";
		internal const String XML_STATION_SITE = "Site";
		internal const String XML_STATION_FOLDER = "Folder";
		internal const String XML_STATION_COMMENT = "Comment";
		internal const String XML_STATION_LATITUDE = "Latitude";
		internal const String XML_STATION_LONGITUDE = "Longitude";
		internal const String XML_STATION_PICTURE = "Picture";
	}
}
