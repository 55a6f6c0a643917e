/*
 * Writes a station object to an XML file or into an existing XML tree. SaveStationXmlFile builds a
 * document whose root is Station and adds an Info block with format version, save time and
 * application name and version. SaveStationXml then appends the station fields directly under that
 * root before the file is stored. Results are integer codes: 0 on success, -16 for a rejected file
 * name, -10 when storing fails, and -13 when ReplaceStationXml finds no Station element.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.Database.Station.Constants;
using Commander.Core.Database.Models.Items.Database;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Logging;

namespace Commander.Core.Database.Helper.Database.Station.Xml
{
    internal class XmlDatabaseStationSave
    {
        internal static int SaveStationXmlFile(DatabaseStationObject station)
        {
            string filename = XmlDatabaseStationHelper.XmlFilename(station);
            return SaveStationXmlFile(station, filename);
        }

        internal static int SaveStationXmlFile(DatabaseStationObject station, string filename)
        {
            if (!FileHelper.CheckFileName(filename))
            {
                return -16;
            }

            XDocument doc = new XDocument();
            XElement xroot = new XElement("Station");
            doc.Add(xroot);

            // Info Element
            var env = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            XElement infoElement = XmlHelper.AddXElement(xroot, "Info");
            XmlHelper.AddXElement(infoElement, "Version", DatabaseStationConstants.STATION_VERSION);
            XmlHelper.AddXElement(infoElement, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(infoElement, "Info", env.AssemblyName() + " " + env.AssemblyVersion());

            // SaveStationXml clears Modified before the file is written, so the earlier state is
            // kept to restore it if storing fails.
            var wasModified = station.Modified;
            int ret = SaveStationXml(xroot, station);
            if (ret != 0)
            {
                return ret;
            }

            // save doc to file
            try
            {
                XmlHelper.StoreXmlFile(doc, filename);
                ret = 0;
            }
            catch
            {
                station.Modified = wasModified;
                return -10;
            }

            // Only after a successful write does the station take on the new file name and the
            // current format version.
            station.FileName = filename;
            station.Version = DatabaseStationConstants.STATION_VERSION;
            station.Modified = false;
            return ret;
        }

        internal static int SaveStationXml(XElement xroot, DatabaseStationObject station)
        {
            XElement stationElement = xroot;
            // When the given element is not itself named Station, a new Station child is added and
            // filled instead.
            if (stationElement.Name != "Station")
            {
                stationElement = XmlHelper.AddXElement(xroot, "Station");
            }

            // Text fields are trimmed on the station object itself, so the caller sees the trimmed
            // values afterwards.
            station.StationID = station.StationID.Trim();
            station.Location = station.Location.Trim();
            station.Water = station.Water.Trim();
            station.Site = station.Site.Trim();
            station.Folder = station.Folder.Trim();

            XmlHelper.AddXElement(stationElement, "Version", DatabaseStationConstants.STATION_VERSION);
            XmlHelper.AddXElement(stationElement, "Creation", XmlHelper.DateTimeToXml(station.CreationTime));
            XmlHelper.AddXElement(stationElement, "ID", station.StationID);
            XmlHelper.AddXElement(stationElement, "Location", station.Location);
            XmlHelper.AddXElement(stationElement, "Water", station.Water);
            XmlHelper.AddXElement(stationElement, "Site", station.Site);
            XmlHelper.AddXElement(stationElement, "Folder", station.Folder);
            XmlHelper.AddXElement(stationElement, "Comment", station.Comment);
            XmlHelper.AddXElement(stationElement, "Latitude", XmlHelper.FloatToXml(station.Latitude));
            XmlHelper.AddXElement(stationElement, "Longitude", XmlHelper.FloatToXml(station.Longitude));
            // Only the picture's file name is stored, e.g. pics/river.jpg is written as river.jpg.
            XmlHelper.AddXElement(stationElement, "Picture", Path.GetFileName(station.PictureFile));
            station.Modified = false;

            return 0;
        }

        internal static int ReplaceStationXml(XElement xroot, DatabaseStationObject station)
        {
            XElement stationElement = xroot;
            if (stationElement.Name != "Station")
            {
                stationElement = XmlHelper.SelectXElement(xroot, "Station");
                if (stationElement == null)
                {
                    return -13;
                }
            }

            // Child nodes are cleared (attributes stay) before rewriting, so the freshly added
            // fields do not sit beside the old ones.
            stationElement.RemoveNodes();
            return SaveStationXml(stationElement, station);
        }
    }
}
