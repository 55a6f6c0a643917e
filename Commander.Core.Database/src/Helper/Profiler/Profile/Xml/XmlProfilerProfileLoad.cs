/*
 * Reads profile XML files, whose root must be "Profile", into a full ProfilerProfileObject or a
 * lighter ProfilerProfileInfoObject, and can rewrite the station data of such a file in place. A
 * file counts as a Q-profile exactly when the station loader returns nonzero for it. Q-profile
 * files then get their creation time from Version/Time or the file's write time, their location
 * from Info/Title or the file name, and an ID derived from both. Codes: 0 success, -10 write
 * failure, -13 structure error, -14 missing file.
 */
using System;
using System.IO;
using System.Xml.Linq;

using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;


using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Xml;

namespace Commander.Core.Database.Helper.Profiler.Profile.Xml
{
  /// <summary>
  /// Hilfsklasse zum Laden eines ProfilerProfileObject.
  /// Helperklasse von <see cref="ProfilerProfileObject"/>
  /// </summary>
  internal class XmlProfilerProfileLoad
  {
    #region Profile Laden

    /// <summary>
    /// Laden eines Profils aus einer Datei
    /// </summary>
    internal static int LoadProfileXmlFile(string filename, ProfilerProfileObject profile)
    {
      if (!FileHelper.FileExists(filename))
      {
        return -14;
      }

      XDocument xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null
        || xdoc.Root == null
        || xdoc.Root.Name != "Profile")
      {
        return -13;
      }

      // Loading is set only around the main parse; the Q-profile info step below runs with Loading
      // already false.
      profile.Loading = true;
      int ret = LoadProfileXml(xdoc.Root, profile);
      profile.Loading = false;
      if (ret == 0)
      {
        // FileName and the discharge selection are updated only when parsing succeeded.
        profile.FileName = filename;

        profile.Profile.DischargeList.CalculationItemSelected = true;

        // QProfile was set inside LoadProfileXml from the station load result.
        if (profile.QProfile)
        {
          // Q-Profile haben zusätzliche Felder in Info und Version
          // Info: "Profile/Info/ID", "Profile/Info/Time"
          // Version: "Profile/Version/Time"

          ProfilerProfileInfoObject profileinfo = new ProfilerProfileInfoObject();
          // The return of LoadProfileInfoXml is ignored. The Q-profile step then replaces its ID
          // and may replace its CreationTime.
          LoadProfileInfoXml(xdoc.Root, profileinfo);
          ret = LoadQProfileInfoXml(xdoc.Root, profileinfo, filename);
          if (ret == 0)
          {
            // Only ID, CreationTime and Location reach the profile; the rest of the temporary info
            // object is discarded.
            profile.ID = profileinfo.ID;
            profile.CreationTime = profileinfo.CreationTime;
            profile.Station.Location = profileinfo.StationInfo.Location;
          }
        }
      }

      // Modified is cleared on every path past the file checks, including a failed parse.
      profile.Modified = false;

      // The result comes either from LoadProfileXml or, for a Q-profile, from LoadQProfileInfoXml.
      return ret;
    }

    /// <summary>
    /// Laden eines ProfilerProfileObject aus einem XDocument siehe <see cref="XmlProfilerProfileSave.SaveProfileXml(XElement, ProfilerProfileObject)"/>
    /// </summary>
    private static int LoadProfileXml(XElement xroot, ProfilerProfileObject profile)
    {
      if (xroot != null)
      {
        // Entweder Profil
        XElement xprofiler = xroot;
        // Accepts either the "Profile" element itself or a parent that holds one.
        if (xprofiler.Name != "Profile")
        {
          // oder "Profile"
          xprofiler = XmlHelper.SelectXElement(xroot, "Profile");
        }

        if (xprofiler != null)
        {
          // Version
          profile.Version = "1.0";

          // Version
          XElement xinfo = XmlHelper.SelectXElement(xprofiler, "Info");
          if (xinfo != null)
          {
            XElement xversion = XmlHelper.SelectXElement(xinfo, "Version");
            if (xversion != null)
            {
              profile.Version = xversion.Value;
            }
          }
          // ACHTUNG: Versionsfehler in der V2.4 mit DB V5
          xinfo = XmlHelper.SelectXElement(xprofiler, "Version");
          // "Version/Profile" is read after "Info/Version", so it wins when both exist. With
          // neither present, the version stays "1.0".
          if (xinfo != null)
          {
            XElement xversion = XmlHelper.SelectXElement(xinfo, "Profile");
            if (xversion != null)
            {
              profile.Version = xversion.Value;
            }
          }

          // Creation date
          xinfo = XmlHelper.SelectXElement(xprofiler, "Creation");
          // A top-level "Creation" takes precedence over "Info/Time". If both are missing,
          // CreationTime keeps its previous value.
          if (xinfo != null)
          {
            profile.CreationTime = XmlHelper.XmlToDateTime(xinfo.Value);
          }
          else
          {
            xinfo = XmlHelper.SelectXElement(xprofiler, "Info");
            if (xinfo != null)
            {
              XElement xtime = XmlHelper.SelectXElement(xinfo, "Time");
              if (xtime != null)
              {
                profile.CreationTime = XmlHelper.XmlToDateTime(xtime.Value);
              }
            }
          }

          // ID
          xinfo = XmlHelper.SelectXElement(xprofiler, "ID");
          if (xinfo != null)
          {
            profile.ID = XmlHelper.XmlToGuid(xinfo.Value);
          }
          else
          {
            // A file without an ID gets a new random Guid on each load until it is saved with one.
            profile.ID = Guid.NewGuid();
          }

          // Station
          int ret = XmlDatabaseStationLoad.LoadStationXml(xprofiler, profile.Station);
          // Any nonzero station result, not only one specific code, marks the profile as a
          // Q-profile.
          if (ret == 0)
          {
            profile.QProfile = false;
          }
          else
          {
            profile.QProfile = true;
          }

          // Profile
          if (profile.QProfile)
          {
            // In a Q-profile the profile data sits directly under the root. Otherwise it is read
            // from the nested "Profile" child that SaveProfileXml writes.
            xinfo = xprofiler;
          }
          else
          {
            xinfo = XmlHelper.SelectXElement(xprofiler, "Profile");
          }
          ret = XmlProfileOpen.OpenProfileXml(xinfo, profile.Profile);
          if (ret != 0)
          {
            // On a profile parse error, sections are not loaded and the error code is passed up.
            return ret;
          }

          // Sections
          LoadSectionsXml(xprofiler, profile);

          // The LoadSectionsXml result is not checked.
          return 0;
        }
      }

      // Reached when the root is null or neither it nor a child is named "Profile".
      return -13;
    }

    /// <summary>
    /// Laden der Sections aus einem XDocument siehe <see cref="XmlProfilerProfileSave.SaveSectionsXml(XElement, ProfilerProfileObject)"/>
    /// </summary>
    /// <param name="xroot"></param>
    private static int LoadSectionsXml(XElement xroot, ProfilerProfileObject profile)
    {
      // Search order: the element itself named "Sections", a child "Sections", the element itself
      // named "Profiler", a child "Profiler", then a child "CableWay".
      if (xroot != null)
      {
        XElement xpassages = xroot;
        // Prüfen, ob es sich direkt um "Sections" handelt
        if (xpassages.Name != "Sections")
        {
          xpassages = XmlHelper.SelectXElement(xpassages, "Sections");
        }
        if (xpassages == null)
        {
          // Vielleicht "Profiler"
          xpassages = xroot;
          if (xpassages.Name != "Profiler")
          {
            xpassages = XmlHelper.SelectXElement(xpassages, "Profiler");
            // Vielleicht "CableWay"
            if (xpassages == null)
            {
              xpassages = XmlHelper.SelectXElement(xroot, "CableWay");
            }
          }
        }

        if (xpassages != null)
        {
          // Section values are read only when the element found is "Sections".
          if (xpassages.Name == "Sections")
          {
            // Sections, aktuell nur für die alte Compat.-Ebene
            int index = 0;
            // index counts only "Section" children, so other children neither advance it nor
            // change any section.
            foreach (XElement xsection in xpassages.Elements())
            {
              // Sections always go into the currently selected passage, which must exist.
              ProfilerPassageObject passage = profile.PassagesList.SelectedItem;
              if (xsection != null
                && xsection.Name == "Section")
              {
                // The list grows by one when the file holds more sections. For example, with 2
                // existing items the third Section (index 2) exceeds 1 and adds one. Existing
                // items beyond the file's count are kept.
                if (index > passage.SectionsList.SectionItems.Count - 1)
                {
                  passage.SectionsList.AddItem(new ProfilerSectionObject(profile));
                }
                XElement xtemp;
                // Active
                xtemp = XmlHelper.SelectXElement(xsection, "Active");
                if (xtemp != null)
                {
                  // A missing Active or YPos leaves that section's current value unchanged.
                  passage.SectionsList.SectionItems[index].Active = XmlHelper.XmlToBoolean(xtemp.Value);
                }
                // Y
                xtemp = XmlHelper.SelectXElement(xsection, "YPos");
                if (xtemp != null)
                {
                  passage.SectionsList.SectionItems[index].YPos = XmlHelper.XmlToFloat(xtemp.Value);
                }

                index++;
              }
            }
          }
          else
          {
            XmlHelper.SelectXElement(xpassages, "Items");
          }
        }
        // Returns 0 even when no matching element was found.
        return 0;
      }

      return -13;
    }

    #endregion

    #region QProfile

    /// <summary>
    /// Laden der Basisdaten eines Q-Profils
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="profileinfo"></param>
    /// <returns></returns>
    internal static int LoadProfileInfoXmlFile(string filename, ProfilerProfileInfoObject profileinfo)
    {
      if (!FileHelper.FileExists(filename))
      {
        return -14;
      }

      XDocument xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null
        || xdoc.Root == null
        || xdoc.Root.Name != "Profile")
      {
        return -13;
      }

      // This fills the ID, creation time and station info, and sets QProfile from the station info
      // load.
      int ret = LoadProfileInfoXml(xdoc.Root, profileinfo);
      if (ret == 0)
      {
        // (#R)ID, (#O)Time, Title
        if (!profileinfo.QProfile)
        {
          // Normales ShortQ-Profil
          profileinfo.FileName = filename;
        }
        else
        {
          // For a Q-profile, FileName is set only if the extra info step succeeds.
          ret = LoadQProfileInfoXml(xdoc.Root, profileinfo, filename);
          if (ret == 0)
          {
            profileinfo.FileName = filename;
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Laden der ProfilInfos aus einem XDocument
    /// </summary>
    /// <param name="xroot"></param>
    /// <returns></returns>
    private static int LoadProfileInfoXml(XElement xroot, ProfilerProfileInfoObject profileinfo)
    {
      if (xroot != null)
      {
        XElement xprofiler = xroot;
        if (xprofiler != null)
        {
          // (#R)ID
          XElement xtemp = XmlHelper.SelectXElement(xprofiler, "ID");
          // A missing ID gets a new random Guid. For a Q-profile, LoadQProfileInfoXml later
          // replaces it.
          if (xtemp != null)
          {
            profileinfo.ID = XmlHelper.XmlToGuid(xtemp.Value);
          }
          else
          {
            profileinfo.ID = Guid.NewGuid();
          }

          // (#R)Creation
          xtemp = XmlHelper.SelectXElement(xprofiler, "Creation");
          if (xtemp != null)
          {
            profileinfo.CreationTime = XmlHelper.XmlToDateTime(xtemp.Value);
          }
          else
          {
            xtemp = XmlHelper.SelectXElement(xprofiler, "Info");
            if (xtemp != null)
            {
              // (#R)Info/Info/Time
              XElement xtime = XmlHelper.SelectXElement(xtemp, "Time");
              if (xtime != null)
              {
                profileinfo.CreationTime = XmlHelper.XmlToDateTime(xtime.Value);
              }
            }
          }

          // (#R) Stationsobjekt
          int ret = XmlDatabaseStationLoad.LoadStationInfoXml(xprofiler, profileinfo.StationInfo);
          // A successful station info load marks a normal profile, and any failure marks a
          // Q-profile.
          if (ret == 0)
          {
            profileinfo.QProfile = false;
          }
          else
          {
            profileinfo.QProfile = true;
          }

          // Returns 0 whatever the station result was, so the caller branches on QProfile and not
          // on this code.
          return 0;
        }
      }

      return -13;
    }

    /// <summary>
    /// Laden der Info aus einem Xdocument.
    /// 
    /// Mögliche Aufbauten:
    ///  Profile/#Info/(ID,Creation,Info/Time)
    /// </summary>
    /// <param name="xroot"></param>
    /// <returns></returns>
    private static int LoadQProfileInfoXml(XElement xroot, ProfilerProfileInfoObject profileinfo, string filename)
    {
      if (xroot != null)
      {
        // (1) Profile
        if (xroot.Name != "Profile")
        {
          return -13;
        }

        // (0..1) Profile/Version/Time
        XElement xversion = XmlHelper.SelectXElement(xroot, "Version");
        // Version/Time is parsed as ISO 8601 and overrides any creation time set by
        // LoadProfileInfoXml.
        if (xversion != null)
        {
          XElement xtime = XmlHelper.SelectXElement(xversion, "Time");
          if (xtime != null)
          {
            profileinfo.CreationTime = ValueHelper.ISO8601ToDateTime(xtime.Value);
          }
        }
        // Fallback auf den Zeitpunkt der Datei
        if (profileinfo.CreationTime.Equals(DateTime.MinValue))
        {
          // The fallback runs only while CreationTime is still DateTime.MinValue. If reading the
          // write time throws, the value stays MinValue.
          try
          {
            profileinfo.CreationTime = Mvx.IoCProvider.Resolve<IFileFunctions>().FileWriteTime(filename);
          }
          catch
          {
            // keine weiteren Auswirkungen
          }
        }

        // (0..1) Profile/Info/Title
        XElement xinfo = XmlHelper.SelectXElement(xroot, "Info");
        if (xinfo != null)
        {
          XElement xtitle = XmlHelper.SelectXElement(xinfo, "Title");
          if (xtitle != null)
          {
            // A non-empty Info/Title, trimmed, overrides the location read from the station data.
            profileinfo.StationInfo.Location = xtitle.Value.Trim();
          }
        }
        // Fallback auf den Dateinamen
        if (string.IsNullOrEmpty(profileinfo.StationInfo.Location))
        {
          // Example: a file named "Bridge.xml" with no title gets the location "Bridge".
          profileinfo.StationInfo.Location = Path.GetFileNameWithoutExtension(filename);
        }

        // Erstellen der ID
        profileinfo.ID = ValueHelper.StringToGuid(ValueHelper.DateTimeToMelvatoDateTime(profileinfo.CreationTime) + profileinfo.StationInfo.Location);

        // The ID set just above depends only on creation time and location. Renaming a title-less
        // file, or changing a time that comes from the file's write time, therefore yields a
        // different ID.
        return 0;
      }

      return -13;
    }

    /// <summary>
    /// Ersetzen der Stationsinformationen einer Q-Profildatei
    /// V2.5 ist in der Q-Profil-Datei eine Stationsinformation enthalten. Wenn die Profildatei in der neuen Distanz gespeichert wird,
    /// müssen die Werte überschrieben werden.
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="station"></param>
    /// <returns></returns>
    internal static int ReplaceProfileStation(string filename, DatabaseStationObject station)
    {
      if (!FileHelper.FileExists(filename))
      {
        return -14;
      }

      XDocument xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null
        || xdoc.Root == null
        || xdoc.Root.Name != "Profile")
      {
        return -13;
      }

      // If the station block cannot be replaced, the file is not rewritten.
      if (XmlDatabaseStationSave.ReplaceStationXml(xdoc.Root, station) != 0)
      {
        return -13;
      }

      try
      {
        // The whole document is rewritten to the same path.
        XmlHelper.StoreXmlFile(xdoc, filename);
        return 0;
      }
      catch
      {
        // Any write exception becomes -10.
        return -10;
      }
    }

    #endregion
  }

}
