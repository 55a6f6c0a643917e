/*
 * Keeps an index of profile infos in one XML file at the configured profiler profiles path and
 * rebuilds a dictionary from it. XmlSaveInfos writes a root "ProfileInfos" holding an "Info"
 * header and a nested "ProfileInfos" list with one "Item" per entry, storing only the bare file
 * name. XmlLoadInfos reads that list back, turns each stored name into a full path through the
 * station folder, and keeps only entries whose file exists. Both return 0 on success; -10 means
 * the write failed, -13 an invalid document and -14 a missing index file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.MelvatoData;

using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Helper.Database.Station.Xml;

namespace Commander.Core.Database.Helper.Profiler.Profile.Xml
{
  /// <summary>
  /// Hilfsklasse zum Laden und Speichern von ProfilerProfile Infos
  /// </summary>
  public class XmlProfilerProfileInfos
  {
    #region Speichern

    /// <summary>
    /// ProfileInfos speichern
    /// </summary>
    public static int XmlSaveInfos(Dictionary<Guid, ProfilerProfileInfoObject> profileinfoobjects)
    {
      // XmlLoadInfos reads the same configured path, so the two stay paired through this config
      // value.
      string filename = ConfigObject.Instance.MelvatoDataProfilerProfilesFile;

      XDocument xdoc = new XDocument();
      XElement xroot = new XElement("ProfileInfos");
      xdoc.Add(xroot);

      // IUIEnvironment must be registered in the MvvmCross container before this call, because it
      // supplies the program name and version for the header.
      IUIEnvironment environment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
      // Xml-DataObject bilden
      XElement xinfo = XmlHelper.AddXElement(xroot, "Info");
      // The header version is a fixed literal and is not read back by XmlLoadInfos.
      XmlHelper.AddXElement(xinfo, "Version", "3.0");
      // Time is the moment of saving, not the creation time of any profile.
      XmlHelper.AddXElement(xinfo, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
      XmlHelper.AddXElement(xinfo, "Info", environment.AssemblyName() + " " + environment.AssemblyVersion());

      // ProfileInfos
      xinfo = XmlHelper.AddXElement(xroot, "ProfileInfos");

      // Items are written in dictionary enumeration order. The key is not written; each Item takes
      // its ID from the value object.
      foreach (var kvp in profileinfoobjects)
      {
        XmlSaveProfileInfo(xinfo, kvp.Value);
      }

      // Datei speichern
      try
      {
        // The whole document is built in memory first, so a failure here leaves no partial index
        // from this run.
        XmlHelper.StoreXmlFile(xdoc, filename);
      }
      catch
      {
        // Any exception from writing is swallowed and reported only as -10.
        return -10;
      }

      return 0;
    }

    /// <summary>
    /// Speichern einer ProfilInfo.
    /// 
    /// XmlTags:
    ///  "Item"/File, "Info"/"Creation, ID
    /// </summary>
    /// <param name="xroot"></param>
    /// <param name="profileinfo"></param>
    private static void XmlSaveProfileInfo(XElement xroot, ProfilerProfileInfoObject profileinfo)
    {
      // (0..1) Item
      XElement xelement = XmlHelper.AddXElement(xroot, "Item");
      // (#R) Item/File
      XmlHelper.AddXAttribute(xelement, "File", Path.GetFileName(profileinfo.FileName));

      // (#R) Item/Info
      XElement xinfo = XmlHelper.AddXElement(xelement, "Info");
      // (#R) Item/Info/Creation
      XmlHelper.AddXElement(xinfo, "Creation", XmlHelper.DateTimeToXml(profileinfo.CreationTime));
      // (#R) Item/Info/ID
      XmlHelper.AddXElement(xinfo, "ID", XmlHelper.GuidToXml(profileinfo.ID));
      // (#R) Item/Info/QProfile
      XmlHelper.AddXElement(xinfo, "QProfile", XmlHelper.BooleanToXml(profileinfo.QProfile));

      // (#R) Item/Station
      XElement xstation = XmlHelper.AddXElement(xelement, "Station");
      // (#R) Item/Station/ID
      XmlHelper.AddXElement(xstation, "ID", profileinfo.StationInfo.StationID);
      // (#R) Item/Station/Location
      XmlHelper.AddXElement(xstation, "Location", profileinfo.StationInfo.Location);
      // (#R) Item/Station/Water
      XmlHelper.AddXElement(xstation, "Water", profileinfo.StationInfo.Water);
      // (#R) Item/Station/Site
      XmlHelper.AddXElement(xstation, "Site", profileinfo.StationInfo.Site);
    }

    #endregion Speichern

    #region Laden

    /// <summary>
    /// Laden der ProfileInfos aus der Datenbank
    /// </summary>
    /// <returns></returns>
    public static int XmlLoadInfos(Dictionary<Guid, ProfilerProfileInfoObject> profileinfoobjects)
    {
      string filename = ConfigObject.Instance.MelvatoDataProfilerProfilesFile;

      if (!FileHelper.FileExists(filename))
      {
        return -14;
      }

      XDocument xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null
        || xdoc.Root == null
        || xdoc.Root.Name != "ProfileInfos")
      {
        return -13;
      }

      // The root and the list share the name "ProfileInfos", so this selects the inner list. The
      // header "Info" is a sibling and is not iterated. If the list is absent, the method returns
      // 0 with nothing added.
      XElement xprofileinfos = XmlHelper.SelectXElement(xdoc.Root, "ProfileInfos");
      if (xprofileinfos != null)
      {
        // Every child is passed on, and XmlLoadProfileInfo returns null for anything not named
        // "Item", so other elements are skipped.
        foreach (XElement xelement in xprofileinfos.Elements())
        {
          ProfilerProfileInfoObject profileinfo = XmlLoadProfileInfo(xelement);
          if (profileinfo != null)
          {
            // Filename
            if (!string.IsNullOrEmpty(profileinfo.FileName))
            {
              // Stationspfad
              DatabaseStationObject stationinfo = MelvatoDataHelpers.Station(profileinfo.StationInfo);
              // The full path is taken from a matching station object when one is found. Otherwise
              // it uses StationInfo.Folder. If neither applies, FileName stays the bare stored
              // name and the existence check below tests that name as given.
              if (stationinfo != null)
              {
                string folder = MelvatoDataHelpers.Folder(stationinfo, Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler, profileinfo.DataType);
                profileinfo.FileName = Path.Combine(folder, profileinfo.FileName);
              }
              else if (!string.IsNullOrEmpty(profileinfo.StationInfo.Folder))
              {
                string folder = MelvatoDataHelpers.Folder(profileinfo.StationInfo.Folder, Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler, profileinfo.DataType);
                profileinfo.FileName = Path.Combine(folder, profileinfo.FileName);
              }
            }
            else
            {
              // An Item without a File attribute gets its name from XmlFilename(profileinfo,
              // false) instead.
              profileinfo.FileName = XmlProfilerProfileHelper.XmlFilename(profileinfo, false);
            }
            // Prüfen, ob die Datei existiert
            if (!string.IsNullOrEmpty(profileinfo.FileName)
              && FileHelper.FileExists(profileinfo.FileName))
            {
              // Only infos whose file is present are added. Dictionary.Add throws on an ID that is
              // already a key, whether it repeats in the file or was already in the caller's
              // dictionary. Entries added before that point stay in the dictionary.
              profileinfoobjects.Add(profileinfo.ID, profileinfo);
            }
          }
        }
      }

      // Returns 0 even when no entry survived the existence check.
      return 0;
    }

    /// <summary>
    /// Laden einer ProfileInfo-Item aus einem XDocument siehe <see cref="XmlSaveProfileInfo(XElement, ProfilerProfileInfoObject)"/>
    /// </summary>
    /// <param name="xroot"></param>
    /// <returns></returns>
    private static ProfilerProfileInfoObject XmlLoadProfileInfo(XElement xroot)
    {
      // Only an "Item" element yields an object; the caller ignores the null returned for any
      // other element.
      if (xroot.Name == "Item")
      {
        ProfilerProfileInfoObject profileinfo = new ProfilerProfileInfoObject();

        // Filename: "File"
        XAttribute xattribute = XmlHelper.SelectXAttribute(xroot, "File");
        // The stored value is a bare file name, which XmlLoadInfos later expands to a full path.
        if (xattribute != null)
        {
          profileinfo.FileName = xattribute.Value;
        }

        // Info: "Info"
        XElement xinfo = XmlHelper.SelectXElement(xroot, "Info");
        // A missing Info block or child element leaves the constructor's value for that field.
        if (xinfo != null)
        {
          // "Info/Creation"
          XElement xtemp = XmlHelper.SelectXElement(xinfo, "Creation");
          if (xtemp != null)
          {
            profileinfo.CreationTime = XmlHelper.XmlToDateTime(xtemp.Value);
          }
          // "Info/ID"
          xtemp = XmlHelper.SelectXElement(xinfo, "ID");
          if (xtemp != null)
          {
            profileinfo.ID = XmlHelper.XmlToGuid(xtemp.Value);
          }
          // "Info/QProfile"
          xtemp = XmlHelper.SelectXElement(xinfo, "QProfile");
          if (xtemp != null)
          {
            profileinfo.QProfile = XmlHelper.XmlToBoolean(xtemp.Value);
          }
        }

        // Station: "Station"
        XElement xstation = XmlHelper.SelectXElement(xroot, "Station");
        // StationInfo is written without a null check, so the constructor must create it.
        if (xstation != null)
        {
          // "Station/ID"
          XElement xtemp = XmlHelper.SelectXElement(xstation, "ID");
          if (xtemp != null)
          {
            profileinfo.StationInfo.StationID = xtemp.Value;
          }
          // "Station/Location"
          xtemp = XmlHelper.SelectXElement(xstation, "Location");
          if (xtemp != null)
          {
            profileinfo.StationInfo.Location = xtemp.Value;
          }
          // "Station/Water"
          xtemp = XmlHelper.SelectXElement(xstation, "Water");
          if (xtemp != null)
          {
            profileinfo.StationInfo.Water = xtemp.Value;
          }
          // "Station/Site"
          xtemp = XmlHelper.SelectXElement(xstation, "Site");
          if (xtemp != null)
          {
            profileinfo.StationInfo.Site = xtemp.Value;
          }

        }

        // Folder is never read from the XML here, so XmlLoadInfos sees only what the constructor
        // set for it.
        return profileinfo;

      }

      return null;
    }

    #endregion
  }

}
