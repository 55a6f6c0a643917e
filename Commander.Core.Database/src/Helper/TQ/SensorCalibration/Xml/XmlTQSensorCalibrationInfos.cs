/*
 * Writes a dictionary of TQ sensor calibration records to one XML file, whose path comes from the
 * shared configuration, and reads that file back into a dictionary the caller supplies. Saving
 * builds a root with an Info header and a nested SensorCalibrationInfos container holding one Item
 * per record. Each Item stores only the bare file name. Loading checks the file and its root name
 * and parses each Item. It then rebuilds the full path from station data and keeps only records
 * whose file exists. Both public methods return 0 on success and a negative code on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
  public class XmlTQSensorCalibrationInfos
  {
    /// <summary>
    /// Returns -10 when writing the file throws and 0 otherwise; only the final store call is
    /// inside the try, so failures while building the document propagate to the caller.
    /// </summary>
    public static int XmlSaveInfos(Dictionary<Guid, TQSensorCalibrationInfoObject> sensorcalibrationinfoobjects)
    {
      // Erzeuge den Dateinamen

      string filename = ConfigObject.Instance.MelvatoDataTQSensorCalibrationsFile;


      // Erstelle die XML-Datenstruktur erstellen

      XDocument xdoc = new XDocument();

      XElement xroot = new XElement("SensorCalibrationInfos");

      xdoc.Add(xroot);


      // The environment is resolved from the MvvmCross IoC container only to supply the
      // application name and version for the header, so it must be registered before saving.
      IUIEnvironment uienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();



      XElement xinfo = xroot.AddXElement("Info");

      // The loader below never reads the Info header, so this version value is written but not
      // checked on load.
      xinfo.AddXElement("Version", "2.1.1");
      xinfo.AddXElement("Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
      xinfo.AddXElement("Info", uienvironment.AssemblyName() + " " + uienvironment.AssemblyVersion());


      // The container shares its name with the root; the loader finds it with
      // SelectXElement("SensorCalibrationInfos") on the root. Dictionary keys are not written,
      // because each record carries its ID inside its own Info element.
      xinfo = xroot.AddXElement("SensorCalibrationInfos");


      foreach (var sensorcalibrationinfoobject in sensorcalibrationinfoobjects)
      {
        XmlSaveSensorCalibrationInfo(xinfo, sensorcalibrationinfoobject.Value);
      }

      try
      {
        // Speichere die Daten als XML-Datei

        XmlHelper.StoreXmlFile(xdoc, filename);
      }
      catch
      {
        return -10;
      }

      return 0;
    }




    private static void XmlSaveSensorCalibrationInfo(XElement xroot, TQSensorCalibrationInfoObject sensorcalibrationinfo)
    {
      XElement xitem = xroot.AddXElement("Item");

      // Only the file name without its directory is stored; XmlLoadInfos rebuilds the directory
      // from the station data, so a file moved to another folder is not found again.
      xitem.AddXAttribute("File", Path.GetFileName(sensorcalibrationinfo.FileName));


      XElement xinfo = xitem.AddXElement("Info");

      xinfo.AddXElement("Creation", sensorcalibrationinfo.CreationTime.DateTimeToXml());
      xinfo.AddXElement("ID", sensorcalibrationinfo.ID.GuidToXml());


      xinfo.AddXElement("MeasurementMode", sensorcalibrationinfo.TQMeasurementMode.EnumToXml());

      xinfo.AddXElement("InjectionMode", sensorcalibrationinfo.InjectionMode.EnumToXml());
      xinfo.AddXElement("Factor", sensorcalibrationinfo.Coefficient.FloatToXml(16));

      // The base value's XML form depends on the measurement mode, so the loader must parse
      // MeasurementMode before BaseValue to convert it back.
      xinfo.AddXElement("BaseValue", TQConvertObject.Instance.MeasurementValueToXml(sensorcalibrationinfo.BaseValue, sensorcalibrationinfo.TQMeasurementMode));
      xinfo.AddXElement("Temperature", sensorcalibrationinfo.Temperature.FloatToXml(2));


      XElement xstation = xitem.AddXElement("Station");

      xstation.AddXElement("ID", sensorcalibrationinfo.StationID);
      xstation.AddXElement("Location", sensorcalibrationinfo.Location);
      xstation.AddXElement("Water", sensorcalibrationinfo.Water);
      xstation.AddXElement("Site", sensorcalibrationinfo.Site);


      XElement xsensor = xitem.AddXElement("Sensor");

      xsensor.AddXElement("Label", sensorcalibrationinfo.SensorLabel);
    }

    #region Load

    /// <summary>
    /// Adds to the given dictionary without clearing it, and Add throws for an ID that is already
    /// present, including two Items with the same ID in one file. Returns -14 if the file is
    /// missing and -13 if it cannot be opened or has the wrong root.
    /// </summary>
    public static int XmlLoadInfos(Dictionary<Guid, TQSensorCalibrationInfoObject> sensorcalibrationinfoobjects)
    {
      // Erzeuge den Dateinamen

      string filename = ConfigObject.Instance.MelvatoDataTQSensorCalibrationsFile;


      // Lade die Datei

      if (!FileHelper.FileExists(filename))
      {
        return -14;
      }


      XDocument xdoc = XmlHelper.OpenXmlFile(filename);

      if (xdoc == null)
      {
        return -13;
      }


      XElement xroot = xdoc.Root;


      if (xroot == null)
      {
        return -13;
      }

      // The root name must match exactly, with no namespace, or nothing is loaded.
      if (xroot.Name != "SensorCalibrationInfos")
      {
        return -13;
      }



      // Sichere die Daten

      XElement xsensorcalibrations = xroot.SelectXElement("SensorCalibrationInfos");

      // A missing container is not an error: the method returns 0 and adds nothing.
      if (xsensorcalibrations != null)
      {
        // Every child is passed on; children not named Item come back as null and are skipped.
        foreach (XElement xsensorcalibration in xsensorcalibrations.Elements())
        {
          TQSensorCalibrationInfoObject sensorcalibrationinfo = XmlLoadSensorCalibrationInfo(xsensorcalibration);

          if (sensorcalibrationinfo != null)
          {
            // A stored name is combined with a folder. The station found from StationInfo takes
            // precedence; the StationInfo folder is the fallback. If neither resolves, the bare
            // name is left as it is. For example, folder F and name "cal.xml" give F joined with
            // "cal.xml".
            if (!String.IsNullOrEmpty(sensorcalibrationinfo.FileName))
            {
              var station = MelvatoDataHelpers.Station(sensorcalibrationinfo.StationInfo);

              if (station != null)
              {
                var folder = MelvatoDataHelpers.Folder(station, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, sensorcalibrationinfo.DataType);

                sensorcalibrationinfo.FileName = Path.Combine(folder, sensorcalibrationinfo.FileName);
              }
              else if (!String.IsNullOrEmpty(sensorcalibrationinfo.StationInfo.Folder))
              {
                var folder = MelvatoDataHelpers.Folder(sensorcalibrationinfo.StationInfo.Folder, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, sensorcalibrationinfo.DataType);

                sensorcalibrationinfo.FileName = Path.Combine(folder, sensorcalibrationinfo.FileName);
              }
            }
            else
            {
              // With no stored name, the path is derived from the record's own data by the helper.
              sensorcalibrationinfo.FileName = XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibrationinfo);
            }


            // Records whose resolved file does not exist are dropped silently rather than
            // reported.
            if (!String.IsNullOrEmpty(sensorcalibrationinfo.FileName) && FileHelper.FileExists(sensorcalibrationinfo.FileName))
            {
              sensorcalibrationinfoobjects.Add(sensorcalibrationinfo.ID, sensorcalibrationinfo);
            }
          }
        }
      }


      return 0;
    }




    /// <summary>
    /// Returns null for any element not named Item. Otherwise it returns a new record where each
    /// field is set only if its element exists, so missing elements keep the values the new object
    /// starts with. The Info, Station and Sensor sections are read independently, and each may be
    /// absent.
    /// </summary>
    private static TQSensorCalibrationInfoObject XmlLoadSensorCalibrationInfo(XElement xroot)
    {
      if (xroot.Name == "Item")
      {
        TQSensorCalibrationInfoObject sensorcalibrationinfo = new TQSensorCalibrationInfoObject();

        XAttribute xfilename = xroot.SelectXAttribute("File");

        if (xfilename != null)
        {
          sensorcalibrationinfo.FileName = xfilename.Value;
        }



        XElement xroot2 = xroot.SelectXElement("Info");

        if (xroot2 != null)
        {
          XElement xcreationtime = xroot2.SelectXElement("Creation");

          if (xcreationtime != null)
          {
            sensorcalibrationinfo.CreationTime = xcreationtime.Value.XmlToDateTime();
          }


          XElement xid = xroot2.SelectXElement("ID");

          if (xid != null)
          {
            sensorcalibrationinfo.ID = xid.Value.XmlToGuid();
          }



          XElement xmeasurementmode = xroot2.SelectXElement("MeasurementMode");

          if (xmeasurementmode != null)
          {
            // MeasurementMode is read before BaseValue because the base value conversion below
            // uses it. If the element is missing, the conversion uses the mode the new object
            // already holds.
            sensorcalibrationinfo.TQMeasurementMode = xmeasurementmode.Value.XmlToEnum<TQMeasurementModes>();
          }


          XElement xinjectionmode = xroot2.SelectXElement("InjectionMode");

          if (xinjectionmode != null)
          {
            sensorcalibrationinfo.InjectionMode = xinjectionmode.Value.XmlToEnum<TQInjectionModes>();
          }


          XElement xcoefficient = xroot2.SelectXElement("Factor");

          if (xcoefficient != null)
          {
            // The Factor element is mapped back to Coefficient, matching the name used when
            // saving.
            sensorcalibrationinfo.Coefficient = xcoefficient.Value.XmlToFloat();
          }

          XElement xbasevalue = xroot2.SelectXElement("BaseValue");

          if (xbasevalue != null)
          {
            sensorcalibrationinfo.BaseValue = TQConvertObject.Instance.XmlToMeasurementValue(xbasevalue.Value, sensorcalibrationinfo.TQMeasurementMode);
          }

          XElement xtemperature = xroot2.SelectXElement("Temperature");

          if (xtemperature != null)
          {
            sensorcalibrationinfo.Temperature = xtemperature.Value.XmlToFloat();
          }
        }



        xroot2 = xroot.SelectXElement("Station");

        if (xroot2 != null)
        {
          XElement xstationid = xroot2.SelectXElement("ID");

          if (xstationid != null)
          {
            // Station fields are read into StationInfo, which XmlLoadInfos passes to
            // MelvatoDataHelpers.Station to find the folder for the file name.
            sensorcalibrationinfo.StationInfo.StationID = xstationid.Value;
          }


          XElement xstationlocation = xroot2.SelectXElement("Location");

          if (xstationlocation != null)
          {
            sensorcalibrationinfo.StationInfo.Location = xstationlocation.Value;
          }


          XElement xstationwater = xroot2.SelectXElement("Water");

          if (xstationwater != null)
          {
            sensorcalibrationinfo.StationInfo.Water = xstationwater.Value;
          }


          XElement xstationsite = xroot2.SelectXElement("Site");

          if (xstationsite != null)
          {
            sensorcalibrationinfo.StationInfo.Site = xstationsite.Value;
          }
        }



        xroot2 = xroot.SelectXElement("Sensor");

        if (xroot2 != null)
        {
          XElement xsensorlabel = xroot2.SelectXElement("Label");

          if (xsensorlabel != null)
          {
            sensorcalibrationinfo.SensorInfo.Label = xsensorlabel.Value;
          }
        }



        return sensorcalibrationinfo;
      }


      return null;
    }

    #endregion
  }
}
