using System;
using System.IO;
using System.Xml.Linq;

using MvvmCross;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Xml;

namespace Commander.Core.Database.Helper.Profiler.Profile.Xml
{
  /// <summary>
  /// Hilfsklasse zum Speichern eines ProfilerProfileObject.
  /// Helperklasse von <see cref="ProfilerProfileObject"/>
  /// </summary>
  internal class XmlProfilerProfileSave
  {
    #region Profile Speichern

    /// <summary>
    /// Speichern eines Profils in einer Datei
    /// </summary>
    internal static int SaveProfileXmlFile(ProfilerProfileObject profile)
    {
      // The target name is derived from the profile, so it can differ from the name the profile
      // was loaded from.
      string filename = XmlProfilerProfileHelper.XmlFilename(profile);
      if (!FileHelper.CheckFileName(filename))
      {
        // -16 means the derived file name is not accepted.
        return -16;
      }

      XDocument xdoc = new XDocument();
      XElement xroot = new XElement("Profile");
      xdoc.Add(xroot);

      IUIEnvironment environment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
      // Xml-DataObject bilden
      XElement xinfo = XmlHelper.AddXElement(xroot, "Info");
      // This version must match the "3.0" assigned to profile.Version after a successful save.
      XmlHelper.AddXElement(xinfo, "Version", "3.0");
      XmlHelper.AddXElement(xinfo, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
      XmlHelper.AddXElement(xinfo, "Info", environment.AssemblyName() + " " + environment.AssemblyVersion());

      // ProfilerProfileObject
      bool modified = profile.Modified;
      int ret = SaveProfileXml(xroot, profile);
      if (ret != 0)
      {
        return ret;
      }

      // Datei speichern
      try
      {
        XmlHelper.StoreXmlFile(xdoc, filename);
        ret = 0;
      }
      catch
      {
        profile.Modified = modified;
        return -10;
      }

      // Löschen der alten Datei (Zusammenlegung normal und Q zu short-Q)
      if (!profile.QProfile)
      {
        try
        {
          if (!string.IsNullOrEmpty(profile.FileName)
            && !Path.GetFileName(filename).Equals(Path.GetFileName(profile.FileName), StringComparison.OrdinalIgnoreCase))
          {
            // geänderter Dateiname der neuen Datei, dann alte Datei löschen
            FileHelper.DeleteFile(profile.FileName);
            // Prüfen, ob die alte Datei noch existiert
            if (FileHelper.FileExists(profile.FileName))
            {
              // dann den alten Pfad beibehalten
              filename = profile.FileName;
            }
          }
          ret = 0;
        }
        catch
        {
          // -15 means the new file was saved but the old one could not be removed.
          ret = -15;
        }
      }

      profile.FileName = filename;
      profile.Version = "3.0";
      // After saving, the profile is in the current format and is no longer a Q-profile.
      profile.QProfile = false;
      profile.Modified = false;
      return ret;
    }

    /// <summary>
    /// Speichern eines ProfilerProfileObject in einem XDocument siehe <see cref="XmlProfilerProfileLoad.LoadProfileXml(XElement, ProfilerProfileObject)"/>
    /// </summary>
    internal static int SaveProfileXml(XElement xroot, ProfilerProfileObject profile)
    {
      XElement xprofiler = xroot;

      if (xprofiler.Name != "Profile")
      {
        xprofiler = XmlHelper.AddXElement(xroot, "Profile");
      }

      // ACHTUNG: alte DatenDateien haben kein "Info"-Element!

      // (#R) Profile/Creation
      XmlHelper.AddXElement(xprofiler, "Creation", XmlHelper.DateTimeToXml(profile.CreationTime));
      // (#R) Profile/ID
      XmlHelper.AddXElement(xprofiler, "ID", XmlHelper.GuidToXml(profile.ID));

      // (#R) Profil/DatenStation/...
      int ret = XmlDatabaseStationSave.SaveStationXml(xprofiler, profile.Station);
      if (ret != 0)
      {
        return -13;
      }

      // (#O) Profil/Profil/...
      ret = XmlProfileSave.SaveProfileXml(XmlHelper.AddXElement(xprofiler, "Profile"), profile.Profile);
      if (ret != 0)
      {
        return ret;
      }

      // (#O) ProfilerProfilPassages
      ret = SaveSectionsXml(xprofiler, profile);
      if (ret != 0)
      {
        return ret;
      }

      profile.Modified = false;

      return 0;
    }

    /// <summary>
    /// Speichern der Sections in einem XDocument siehe <see cref="XmlProfilerProfileLoad.LoadSectionsXml(XElement, ProfilerProfileObject)"/>
    /// </summary>
    /// <param name="xroot"></param>
    internal static int SaveSectionsXml(XElement xroot, ProfilerProfileObject profile)
    {
      XElement xsections = xroot;
      if (xsections.Name != "Sections")
      {
        xsections = XmlHelper.AddXElement(xroot, "Sections");
      }

      // Only the sections of the selected passage are saved; other passages are not written.
      foreach (ProfilerSectionObject passage in profile.PassagesList.SelectedItem.SectionsList.SectionItems)
      {
        XElement xsection = XmlHelper.AddXElement(xsections, "Section");
        // Active
        XmlHelper.AddXElement(xsection, "Active", XmlHelper.BooleanToXml(passage.Active));
        // Y
        XmlHelper.AddXElement(xsection, "YPos", XmlHelper.FloatToXml(passage.YPos));
      }

      return 0;
    }

    #endregion
  }

}
