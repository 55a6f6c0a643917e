/*
 * Turns a sensor-database XML file into either a summary object or a full sensor object, and
 * offers static lookups that relate device bytes, sensor enums, unit symbols and parameter names
 * to sensor-database types. Both public loaders open the file, require a root named
 * SensorDatabase, and pass that root to a private overload that reads the Sensor element and its
 * Analog, MelvatoBusProtocol, SDI-12 and External sections. Inside each section, children named
 * after a device are keyed by the byte from GetDeviceTypeFromName, while bare children go into one
 * shared entry. The full loader reads measurement ranges last, because they rewrite the limits of
 * measurements loaded before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;

namespace Commander.Core.Schema.Helper.SensorDatabase
{
  /// <summary>
  /// Holds no fields and keeps no state between calls, since every member is static. Results depend
  /// only on the arguments, the XML passed in and the shared unit-list singletons.
  /// </summary>
  public class SensorDatabaseHelper
  {
    #region Public methods

    /// <summary>
    /// Maps a device type byte onto one the sensor database can serve. A byte already in
    /// SensorDatabaseConstants.DEVICE_LIST is returned unchanged. Outside that list, MRL_7 and
    /// MRL_IE are kept, MRL6 and MRL_8 are redirected to MRL_7, and every other byte becomes 255.
    /// </summary>
    public static byte SwitchDeviceTypeID(byte devicetypeid)
    {
      // The list test runs before the switch, so a byte found in DEVICE_LIST keeps its own value
      // even if it is one of the redirected cases below. For example, if MRL_8 is in the list it
      // stays MRL_8; if it is not, it comes back as MRL_7.
      if (!SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
        switch (devicetypeid)
        {
          case DeviceTypes.MRL_7:
          case DeviceTypes.MRL_IE:
            return devicetypeid;

          // MRL6 and MRL_8 share the MRL_7 entries of the database, so lookups for them reuse the
          // MRL-7 settings.
          case DeviceConstants.DEV_BYTE_MRL6:
          case DeviceTypes.MRL_8:
            return DeviceTypes.MRL_7;

          default:
            // Any byte not handled above yields 255. Callers have to test for this value before
            // using the result as a device key.
            return 255;
        }
      return devicetypeid;
    }

    /// <summary>
    /// Loads only the header data of a sensor file: ID, labels, descriptions, manufacturer,
    /// parameter types and the input types of each interface section. Every failure returns null
    /// rather than throwing: an empty name, a missing file, XmlHelper.OpenXmlFile returning null,
    /// no root, a root not named SensorDatabase, a version that is too low, or a Sensor element
    /// without an ID.
    /// </summary>
    public static SensorDatabaseInfoObject LoadSensorInfo(string filename)
    {
      if (String.IsNullOrEmpty(filename))
        return null;

      if (!FileHelper.FileExists(filename))
        return null;

      var xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null)
        return null;

      var xroot = xdoc.Root;
      if (xroot == null)
        return null;

      if (xroot.Name != "SensorDatabase")
        return null;

      // The version check runs only when both Info and Info/Version exist. A file with neither
      // passes this gate, and LoadSensor does not apply this check at all.
      var xhelement = XmlHelper.SelectXElement(xroot, "Info");
      if (xhelement != null)
      {
        var xversion = XmlHelper.SelectXElement(xhelement, "Version");
        if (xversion != null)
        {
          // The version text is turned into a numeric word by ValueHelper.VersionStringToWord. Any
          // file whose value comes out below 11000 is refused.
          if (ValueHelper.VersionStringToWord(xversion.Value) < 11000)
            return null;
        }
      }

      // A fresh object is filled by the private overload, and the filename is attached only after
      // it reports success. A half-read object is dropped and null is returned.
      var sensordatabaseinfo = new SensorDatabaseInfoObject();
      if (LoadSensorInfo(xroot, sensordatabaseinfo))
      {
        sensordatabaseinfo.Filename = filename;
        return sensordatabaseinfo;
      }

      return null;
    }

    /// <summary>
    /// Fills sensorinfo from the Sensor element under the root and reports whether that element and
    /// its ID attribute exist. Returning false on a missing ID happens after nothing else has been
    /// read, so a false result never leaves partial info behind except the ID itself.
    /// </summary>
    private static bool LoadSensorInfo(XElement xroot, SensorDatabaseInfoObject sensorinfo)
    {
      if (xroot == null)
        return false;

      var xelement = XmlHelper.SelectXElement(xroot, "Sensor");
      if (xelement != null)
      {
        // The ID attribute is mandatory. Its value is parsed by XmlHelper.XmlToUShort, and without
        // it the whole load fails.
        var xattr = XmlHelper.SelectXAttribute(xelement, "ID");
        if (xattr != null)
          sensorinfo.ID = XmlHelper.XmlToUShort(xattr.Value);
        else
          return false;

        var eleminfo = XmlHelper.SelectXElement(xelement, "Info");
        if (eleminfo != null)
        {
          var elemname = XmlHelper.SelectXElement(eleminfo, "Name");
          // Each child of Name adds one label, keyed by the child's local element name and holding
          // its text. For example, <Name><de>A</de><en>B</en></Name> gives two entries keyed "de"
          // and "en".
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              sensorinfo.LabelList.Add(xelementx.Name.LocalName, xelementx.Value);
          elemname = XmlHelper.SelectXElement(eleminfo, "Description");
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              sensorinfo.DescriptionList.Add(xelementx.Name.LocalName, xelementx.Value);
          elemname = XmlHelper.SelectXElement(eleminfo, "Manufacturer");
          if (elemname != null)
            sensorinfo.Manufacturer = elemname.Value;
          // Only children named PT are read as parameter types; any other child under ParamTypes
          // is skipped. The order of the PT elements is kept, and that order matters just below.
          elemname = XmlHelper.SelectXElement(eleminfo, "ParamTypes");
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              if (xelementx.Name.LocalName.Equals("PT"))
                sensorinfo.ParamTypes.Add(XmlHelper.XmlToEnum<SensorDatabaseParamTypes>(xelementx.Value));
        }

        // The first PT in document order becomes the default ParamType. When ParamTypes is absent
        // or empty, ParamType keeps whatever the object's constructor set.
        if (sensorinfo.ParamTypes.Count > 0)
          sensorinfo.ParamType = sensorinfo.ParamTypes.First();

        // The summary reads only the Types block of each interface section. Setups, wirings,
        // measurement tables and ranges are left to LoadSensor.
        var xelementset = XmlHelper.SelectXElement(xelement, "Analog");
        if (xelementset != null)
          foreach (var dic in LoadTypes(xelementset))
            sensorinfo.AnalogTypes.InputTypes.Add(dic.Key, dic.Value);

        xelementset = XmlHelper.SelectXElement(xelement, "MelvatoBusProtocol");
        if (xelementset != null)
          foreach (var dic in LoadTypes(xelementset))
            sensorinfo.SBPTypes.InputTypes.Add(dic.Key, dic.Value);

        xelementset = XmlHelper.SelectXElement(xelement, "SDI-12");
        if (xelementset != null)
          foreach (var dic in LoadTypes(xelementset))
            sensorinfo.SDI12Types.InputTypes.Add(dic.Key, dic.Value);
            
        xelementset = XmlHelper.SelectXElement(xelement, "External");
        if (xelementset != null)
          foreach (var dic in LoadTypes(xelementset))
            sensorinfo.ExternalProtocolTypes.InputTypes.Add(dic.Key, dic.Value);

        return true;
      }
      return false;
    }

    /// <summary>
    /// Loads the complete sensor model from a file, with the same null-returning gate as
    /// LoadSensorInfo except that no version check is made. On success the object carries the
    /// filename and Modified is cleared, so a freshly read file starts out as unchanged.
    /// </summary>
    public static SensorDatabaseObject LoadSensor(string filename)
    {
      if (String.IsNullOrEmpty(filename))
        return null;

      if (!FileHelper.FileExists(filename))
        return null;

      var xdoc = XmlHelper.OpenXmlFile(filename);
      if (xdoc == null)
        return null;

      var xroot = xdoc.Root;
      if (xroot == null)
        return null;

      if (xroot.Name != "SensorDatabase")
        return null;

      var sensordatabase = new SensorDatabaseObject();
      if (LoadSensor(xroot, sensordatabase))
      {
        sensordatabase.Filename = filename;
        sensordatabase.Modified = false;
        return sensordatabase;
      }

      return null;
    }

    /// <summary>
    /// Reads the Sensor element into sensor in a fixed order. Header info comes first, then the
    /// Analog, MelvatoBusProtocol, SDI-12 and External sections, and finally the default
    /// measurement choice. It returns false only when the Sensor element or its ID attribute is
    /// missing.
    /// </summary>
    private static bool LoadSensor(XElement xroot, SensorDatabaseObject sensor)
    {
      if (xroot == null)
        return false;

      var xelement = XmlHelper.SelectXElement(xroot, "Sensor");
      if (xelement != null)
      {
        var xattr = XmlHelper.SelectXAttribute(xelement, "ID");
        if (xattr != null)
          sensor.ID = XmlHelper.XmlToUShort(xattr.Value);
        else
          return false;

        // This header parsing matches the summary loader step for step. The difference is that
        // ParamType is settled only at the end, after the measurement tables are known.
        var eleminfo = XmlHelper.SelectXElement(xelement, "Info");
        if (eleminfo != null)
        {
          var elemname = XmlHelper.SelectXElement(eleminfo, "Name");
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              sensor.LabelList.Add(xelementx.Name.LocalName, xelementx.Value);
          elemname = XmlHelper.SelectXElement(eleminfo, "Description");
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              sensor.DescriptionList.Add(xelementx.Name.LocalName, xelementx.Value);
          elemname = XmlHelper.SelectXElement(eleminfo, "Manufacturer");
          if (elemname != null)
            sensor.Manufacturer = elemname.Value;
          elemname = XmlHelper.SelectXElement(eleminfo, "ParamTypes");
          if (elemname != null)
            foreach (var xelementx in elemname.Elements())
              if (xelementx.Name.LocalName.Equals("PT"))
                sensor.ParamTypes.Add(XmlHelper.XmlToEnum<SensorDatabaseParamTypes>(xelementx.Value));
        }

        // Per-device analog settings are assembled from three independent lists: setups, wirings
        // and measurement tables. Whichever list first names a device key creates its
        // SensorDatabaseSettingsAnalog entry, and later lists fill the remaining property on the
        // same entry. A device named in only one list gets an entry with just that property set.
        var xelementset = XmlHelper.SelectXElement(xelement, "Analog");
        if (xelementset != null)
        {
          foreach (var dic in LoadTypes(xelementset))
            sensor.AnalogTypes.InputTypes.Add(dic.Key, dic.Value);

          foreach (var dic in LoadAnalogSetups(xelementset))
          {
            if (!sensor.AnalogSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsAnalog(dic.Key);
              sensor.AnalogSettings.Add(dic.Key, databasesetting);
            }
            sensor.AnalogSettings[dic.Key].AnalogSetup = dic.Value;
          }

          foreach (var dic in LoadWirings(xelementset))
          {
            if (!sensor.AnalogSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsAnalog(dic.Key);
              sensor.AnalogSettings.Add(dic.Key, databasesetting);
            }
            sensor.AnalogSettings[dic.Key].Wiring = dic.Value;
          }

          // Unlike the other three sections, the analog section gives a shared table no special
          // treatment. A table from bare Measurement elements gets its own AnalogSettings entry
          // under the key LoadMeasurementTables gave it.
          foreach (var dic in LoadMeasurementTables(xelementset))
          {
            if (!sensor.AnalogSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsAnalog(dic.Key);
              sensor.AnalogSettings.Add(dic.Key, databasesetting);
            }
            sensor.AnalogSettings[dic.Key].MeasurementTable = dic.Value;
          }

          // Ranges run after the tables because they patch measurements that already exist. A
          // range is applied only when its device has analog settings and its measurement ID is
          // present in that device's table. Ranges for unknown devices or IDs are ignored.
          foreach (var dica in LoadMeasurementRanges(xelementset))
          {
            if (sensor.AnalogSettings.ContainsKey(dica.Key))
            {
              foreach (var dicb in dica.Value.MeasurementRanges)
              {
                if (sensor.AnalogSettings[dica.Key].MeasurementTable.Measurements.ContainsKey(dicb.Key))
                {
                  var measurement = sensor.AnalogSettings[dica.Key].MeasurementTable.Measurements[dicb.Key];
                  // Min and Max in the range file are treated as base-unit values. Each is
                  // converted into the measurement's own UnitType through its UnitList before
                  // being stored, so a limit given in the base unit ends up expressed in the unit
                  // the measurement displays.
                  measurement.Minimum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Minimum, measurement.UnitType);
                  measurement.Maximum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Maximum, measurement.UnitType);
                }
              }
            }
          }
        }

        // The Melvato bus section builds per-device SBP settings from wirings and measurement
        // tables only; there is no setup list here.
        xelementset = XmlHelper.SelectXElement(xelement, "MelvatoBusProtocol");
        if (xelementset != null)
        {
          foreach (var dic in LoadTypes(xelementset))
            sensor.SBPTypes.InputTypes.Add(dic.Key, dic.Value);

          foreach (var dic in LoadWirings(xelementset))
          {
            if (!sensor.SBPSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsSBP(dic.Key);
              sensor.SBPSettings.Add(dic.Key, databasesetting);
            }
            sensor.SBPSettings[dic.Key].Wiring = dic.Value;
          }
          
          foreach (var dic in LoadMeasurementTables(xelementset))
          {
            // A table under key 255 is treated as shared. It is given to every SBP setting that
            // exists at this moment and has no table yet. A device-specific table still wins: if
            // it comes earlier, the null check skips that device, and if it comes later, the else
            // branch overwrites the shared one.
            if (dic.Key == 255)
            {
              foreach (var databasesetting in sensor.SBPSettings.Values)
              {
                if (databasesetting.MeasurementTable == null)
                  databasesetting.MeasurementTable = dic.Value;
              }
            }
            else
            {
              // A device-specific table creates the SBP entry if no wiring named that device, so a
              // device can have a table without a wiring.
              if (!sensor.SBPSettings.ContainsKey(dic.Key))
              {
                var databasesetting = new SensorDatabaseSettingsSBP(dic.Key);
                sensor.SBPSettings.Add(dic.Key, databasesetting);
              }
              sensor.SBPSettings[dic.Key].MeasurementTable = dic.Value;
            }
          }

          foreach (var dica in LoadMeasurementRanges(xelementset))
          {
            // The table check is needed here because an entry created only from a wiring may have
            // no table. Skipping it avoids dereferencing a missing table when its ranges are
            // applied.
            if (sensor.SBPSettings.ContainsKey(dica.Key) && sensor.SBPSettings[dica.Key].MeasurementTable != null)
            {
              foreach (var dicb in dica.Value.MeasurementRanges)
              {
                if (sensor.SBPSettings[dica.Key].MeasurementTable.Measurements.ContainsKey(dicb.Key))
                {
                  var measurement = sensor.SBPSettings[dica.Key].MeasurementTable.Measurements[dicb.Key];
                  measurement.Minimum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Minimum, measurement.UnitType);
                  measurement.Maximum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Maximum, measurement.UnitType);
                }
              }
            }
          }
        }

        // The SDI-12 section follows exactly the SBP pattern: wirings, then tables with key 255
        // shared among existing entries, then ranges applied only where a table exists.
        xelementset = XmlHelper.SelectXElement(xelement, "SDI-12");
        if (xelementset != null)
        {
          foreach (var dic in LoadTypes(xelementset))
            sensor.SDI12Types.InputTypes.Add(dic.Key, dic.Value);

          foreach (var dic in LoadWirings(xelementset))
          {
            if (!sensor.SDI12Settings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsSDI12(dic.Key);
              sensor.SDI12Settings.Add(dic.Key, databasesetting);
            }
            sensor.SDI12Settings[dic.Key].Wiring = dic.Value;
          }
        
          foreach (var dic in LoadMeasurementTables(xelementset))
          {
            if (dic.Key == 255)
            {
              foreach (var databasesetting in sensor.SDI12Settings.Values)
              {
                if (databasesetting.MeasurementTable == null)
                  databasesetting.MeasurementTable = dic.Value;
              }
            }
            else
            {
              if (!sensor.SDI12Settings.ContainsKey(dic.Key))
              {
                var databasesetting = new SensorDatabaseSettingsSDI12(dic.Key);
                sensor.SDI12Settings.Add(dic.Key, databasesetting);
              }
              sensor.SDI12Settings[dic.Key].MeasurementTable = dic.Value;
            }
          }

          foreach (var dica in LoadMeasurementRanges(xelementset))
          {
            if (sensor.SDI12Settings.ContainsKey(dica.Key) && sensor.SDI12Settings[dica.Key].MeasurementTable != null)
            {
              foreach (var dicb in dica.Value.MeasurementRanges)
              {
                if (sensor.SDI12Settings[dica.Key].MeasurementTable.Measurements.ContainsKey(dicb.Key))
                {
                  var measurement = sensor.SDI12Settings[dica.Key].MeasurementTable.Measurements[dicb.Key];
                  measurement.Minimum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Minimum, measurement.UnitType);
                  measurement.Maximum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Maximum, measurement.UnitType);
                }
              }
            }
          }
        }

        // The External section adds a protocol-settings list before wirings and tables. A device
        // can therefore get its SensorDatabaseSettingsExternalProtocol entry from any of the three
        // lists.
        xelementset = XmlHelper.SelectXElement(xelement, "External");
        if (xelementset != null)
        {
          foreach (var dic in LoadTypes(xelementset))
            sensor.ExternalProtocolTypes.InputTypes.Add(dic.Key, dic.Value);

          // Protocol settings are read first, so later wiring and table passes for the same device
          // reuse the entry created here instead of making a new one.
          foreach (var dic in LoadExternalProtocols(xelementset))
          {
            if (!sensor.ExternalProtocolSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsExternalProtocol(dic.Key);
              sensor.ExternalProtocolSettings.Add(dic.Key, databasesetting);
            }
            sensor.ExternalProtocolSettings[dic.Key].ExternalProtocol = dic.Value;
          }

          foreach (var dic in LoadWirings(xelementset))
          {
            if (!sensor.ExternalProtocolSettings.ContainsKey(dic.Key))
            {
              var databasesetting = new SensorDatabaseSettingsExternalProtocol(dic.Key);
              sensor.ExternalProtocolSettings.Add(dic.Key, databasesetting);
            }
            sensor.ExternalProtocolSettings[dic.Key].Wiring = dic.Value;
          }
          
          // Tables here use the same shared-key-255 rule as SBP and SDI-12: the shared table fills
          // only entries that still lack one, and device-specific tables override it.
          foreach (var dic in LoadMeasurementTables(xelementset))
          {
            if (dic.Key == 255)
            {
              foreach (var databasesetting in sensor.ExternalProtocolSettings.Values)
              {
                if (databasesetting.MeasurementTable == null)
                  databasesetting.MeasurementTable = dic.Value;
              }
            }
            else
            {
              if (!sensor.ExternalProtocolSettings.ContainsKey(dic.Key))
              {
                var databasesetting = new SensorDatabaseSettingsExternalProtocol(dic.Key);
                sensor.ExternalProtocolSettings.Add(dic.Key, databasesetting);
              }
              sensor.ExternalProtocolSettings[dic.Key].MeasurementTable = dic.Value;
            }
          }

          foreach (var dica in LoadMeasurementRanges(xelementset))
          {
            if (sensor.ExternalProtocolSettings.ContainsKey(dica.Key) && sensor.ExternalProtocolSettings[dica.Key].MeasurementTable != null)
            {
              foreach (var dicb in dica.Value.MeasurementRanges)
              {
                if (sensor.ExternalProtocolSettings[dica.Key].MeasurementTable.Measurements.ContainsKey(dicb.Key))
                {
                  var measurement = sensor.ExternalProtocolSettings[dica.Key].MeasurementTable.Measurements[dicb.Key];
                  measurement.Minimum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Minimum, measurement.UnitType);
                  measurement.Maximum = measurement.UnitList.ValueFromBaseAsFloat(dicb.Value.Maximum, measurement.UnitType);
                }
              }
            }
          }
        }

        // The default measurement is ID 1 with the first listed parameter type. When analog
        // settings exist and the first one's table holds any measurement, both values are taken
        // from that table's first measurement instead.
        sensor.MeasurementID = 1;

        if (sensor.ParamTypes.Count > 0)
          sensor.ParamType = sensor.ParamTypes.First();

        if (sensor.AnalogSettings.Count > 0)
        {
          // "First" here is whichever entry the dictionaries yield first when enumerated. Both the
          // chosen device and the chosen measurement therefore follow that enumeration order, not
          // a sorted one.
          if (sensor.AnalogSettings.First().Value.MeasurementTable.Measurements.Count > 0)
          {
            sensor.MeasurementID = sensor.AnalogSettings.First().Value.MeasurementTable.Measurements.First().Key;
            sensor.ParamType = sensor.AnalogSettings.First().Value.MeasurementTable.Measurements.First().Value.ParamType;
          }
        }

        return true;
      }
      return false;
    }

    /// <summary>
    /// Reads Types/InputTypes of a section into a map from input type to analog setting type. Each
    /// IT child gives the key from its text and the value from its optional Param attribute, with
    /// None when Param is absent. Missing Types or InputTypes yields an empty map.
    /// </summary>
    private static Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes> LoadTypes(XElement xroot)
    {
      var dictionary = new Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes>();

      var xelement = XmlHelper.SelectXElement(xroot, "Types");
      if (xelement != null)
      {
        var xelementset = XmlHelper.SelectXElement(xelement, "InputTypes");
        if (xelementset != null)
        {
          foreach (var xelementx in xelementset.Elements())
          {
            if (xelementx.Name.LocalName.Equals("IT"))
            {
              var inputtype = XmlHelper.XmlToEnum<SensorDatabaseInputTypes>(xelementx.Value);
              var analogsettingstype = AnalogSettingsParameterAnalogTypes.None;
              var xattr = XmlHelper.SelectXAttribute(xelementx, "Param");
              if (xattr != null)
                analogsettingstype = XmlHelper.XmlToEnum<AnalogSettingsParameterAnalogTypes>(xattr.Value);              
              // Dictionary.Add throws ArgumentException on a repeated key, so two IT elements
              // naming the same input type abort the load. The callers add these entries to their
              // own maps with Add as well.
              dictionary.Add(inputtype, analogsettingstype);
            }
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Builds analog setups keyed by device byte. An AnalogSetup child named after a listed device,
    /// matched by case-insensitive prefix such as "MRL-7" or "mrl-7-x", gets its own setup with
    /// nested Settings, CalculationType and Shunt. Settings, CalculationType or Shunt placed
    /// directly under AnalogSetup go into one shared entry under DeviceTypes.ALL. Any other child
    /// is ignored.
    /// </summary>
    private static Dictionary<byte, SensorDatabaseParamAnalog> LoadAnalogSetups(XElement xroot)
    {
      var dictionary = new Dictionary<byte, SensorDatabaseParamAnalog>();

      var xelement = XmlHelper.SelectXElement(xroot, "AnalogSetup");
      if (xelement != null)
      {
        foreach (var xelementx in xelement.Elements())
        {
          var name = xelementx.Name.LocalName;
          var devicetypeid = GetDeviceTypeFromName(name);
          // Only device bytes in DEVICE_LIST get a per-device entry; an unrecognised name gives
          // 255 from GetDeviceTypeFromName. Two children resolving to the same device make
          // Dictionary.Add throw.
          if (SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
          {
            var analogsetup = new SensorDatabaseParamAnalog(devicetypeid);
            dictionary.Add(devicetypeid, analogsetup);

            var xelementa = XmlHelper.SelectXElement(xelementx, "Settings");
            if (xelementa != null)
              LoadAnalogSettings(xelementa, analogsetup);

            xelementa = XmlHelper.SelectXElement(xelementx, "CalculationType");
            if (xelementa != null)
              analogsetup.CalculationType = XmlHelper.XmlToEnum<SensorDatabaseCalculationTypes>(xelementa.Value);

            xelementa = XmlHelper.SelectXElement(xelementx, "Shunt");
            if (xelementa != null)
              analogsetup.Shunt = XmlHelper.XmlToFloat(xelementa.Value);
          }
          else if (name.Equals("Settings"))
          {
            // The shared entry is created the first time any bare Settings, CalculationType or
            // Shunt element is met and reused after that. Several bare elements therefore
            // accumulate in one object, and a later CalculationType or Shunt overwrites an earlier
            // one.
            SensorDatabaseParamAnalog analogsetup;
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              analogsetup = new SensorDatabaseParamAnalog(DeviceTypes.ALL);
              dictionary.Add(DeviceTypes.ALL, analogsetup);
            }
            else
              analogsetup = dictionary[DeviceTypes.ALL];
            LoadAnalogSettings(xelementx, analogsetup);
          }
          else if (name.Equals("CalculationType"))
          {
            SensorDatabaseParamAnalog analogsetup;
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              analogsetup = new SensorDatabaseParamAnalog(DeviceTypes.ALL);
              dictionary.Add(DeviceTypes.ALL, analogsetup);
            }
            else
              analogsetup = dictionary[DeviceTypes.ALL];
            analogsetup.CalculationType = XmlHelper.XmlToEnum<SensorDatabaseCalculationTypes>(xelementx.Value);
          }
          else if (name.Equals("Shunt"))
          {
            SensorDatabaseParamAnalog analogsetup;
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              analogsetup = new SensorDatabaseParamAnalog(DeviceTypes.ALL);
              dictionary.Add(DeviceTypes.ALL, analogsetup);
            }
            else
              analogsetup = dictionary[DeviceTypes.ALL];
            analogsetup.Shunt = XmlHelper.XmlToFloat(xelementx.Value);
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Same layout as LoadAnalogSetups for the ExternalProtocol element, but only Settings is
    /// recognised. A per-device Settings child or a bare Settings child is accepted, and bare ones
    /// are merged into the DeviceTypes.ALL entry.
    /// </summary>
    private static Dictionary<byte, SensorDatabaseParamExternalProtocol> LoadExternalProtocols(XElement xroot)
    {
      var dictionary = new Dictionary<byte, SensorDatabaseParamExternalProtocol>();

      var xelement = XmlHelper.SelectXElement(xroot, "ExternalProtocol");
      if (xelement != null)
      {
        foreach (var xelementx in xelement.Elements())
        {
          var name = xelementx.Name.LocalName;
          var devicetypeid = GetDeviceTypeFromName(name);
          if (SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
          {
            var externalprotocol = new SensorDatabaseParamExternalProtocol(devicetypeid);
            dictionary.Add(devicetypeid, externalprotocol);

            var xelementa = XmlHelper.SelectXElement(xelementx, "Settings");
            if (xelementa != null)
              LoadExternalProtocolSettings(xelementa, externalprotocol);
          }
          else if (name.Equals("Settings"))
          {
            SensorDatabaseParamExternalProtocol externalprotocol;
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              externalprotocol = new SensorDatabaseParamExternalProtocol(DeviceTypes.ALL);
              dictionary.Add(DeviceTypes.ALL, externalprotocol);
            }
            else
              externalprotocol = dictionary[DeviceTypes.ALL];
            LoadExternalProtocolSettings(xelementx, externalprotocol);
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Collects wiring images per device. A device-named child is read through LoadWiring on that
    /// child itself. A bare Image child instead triggers one shared DeviceTypes.ALL wiring.
    /// </summary>
    private static Dictionary<byte, SensorDatabaseParamWiring> LoadWirings(XElement xroot)
    {
      var dictionary = new Dictionary<byte, SensorDatabaseParamWiring>();

      var xelement = XmlHelper.SelectXElement(xroot, "Wiring");
      if (xelement != null)
      {
        foreach (var xelementx in xelement.Elements())
        {
          var name = xelementx.Name.LocalName;
          var devicetypeid = GetDeviceTypeFromName(name);
          if (SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
          {
            var wiring = new SensorDatabaseParamWiring(devicetypeid);
            LoadWiring(xelementx, wiring);
            dictionary.Add(devicetypeid, wiring);
          }
          else if (name.Equals("Image"))
          {
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              var wiring = new SensorDatabaseParamWiring(DeviceTypes.ALL);
              // The parent Wiring element is passed, not the Image child, so LoadWiring picks up
              // the first Image directly under Wiring. The ContainsKey test means any later bare
              // Image elements are skipped.
              LoadWiring(xelement, wiring);
              dictionary.Add(DeviceTypes.ALL, wiring);
            }
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Collects measurement tables per device. Device-named children each give a table read from
    /// their own Measurement children. The first bare Measurement child builds one DeviceTypes.ALL
    /// table from the whole Measurements element.
    /// </summary>
    private static Dictionary<byte, SensorDatabaseParamMeasurements> LoadMeasurementTables(XElement xroot)
    {
      var dictionary = new Dictionary<byte, SensorDatabaseParamMeasurements>();

      var xelement = XmlHelper.SelectXElement(xroot, "Measurements");
      if (xelement != null)
      {
        foreach (var xelementx in xelement.Elements())
        {
          var name = xelementx.Name.LocalName;
          var devicetypeid = GetDeviceTypeFromName(name);
          if (SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
          {
            var measurementtable = new SensorDatabaseParamMeasurements(devicetypeid);
            LoadMeasurementTable(xelementx, measurementtable);
            dictionary.Add(devicetypeid, measurementtable);
          }
          else if (name.Equals("Measurement"))
          {
            if (!dictionary.ContainsKey(DeviceTypes.ALL))
            {
              var measurementtable = new SensorDatabaseParamMeasurements(DeviceTypes.ALL);
              // LoadMeasurementTable reads only children named Measurement, so passing the parent
              // gathers every bare measurement at once and ignores the device-named blocks. The
              // guard stops this from running again for each further bare Measurement.
              LoadMeasurementTable(xelement, measurementtable);
              dictionary.Add(DeviceTypes.ALL, measurementtable);
            }
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Collects measurement ranges per device, keyed like the tables. Unlike the table loader there
    /// is no shared entry: a bare Measurement under MeasurementRanges is ignored.
    /// </summary>
    private static Dictionary<byte, SensorDatabaseParamMeasurementRanges> LoadMeasurementRanges(XElement xroot)
    {
      var dictionary = new Dictionary<byte, SensorDatabaseParamMeasurementRanges>();

      var xelement = XmlHelper.SelectXElement(xroot, "MeasurementRanges");
      if (xelement != null)
      {
        foreach (var xelementx in xelement.Elements())
        {
          var name = xelementx.Name.LocalName;
          var devicetypeid = GetDeviceTypeFromName(name);
          if (SensorDatabaseConstants.DEVICE_LIST.Contains(devicetypeid))
          {
            var measurementranges = new SensorDatabaseParamMeasurementRanges(devicetypeid);
            LoadMeasurementRange(xelementx, measurementranges);
            dictionary.Add(devicetypeid, measurementranges);
          }
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Appends one SensorDatabaseSchemaParam per Param child that has a Name attribute. Name
    /// becomes Index, the element text becomes Text, and the optional ID attribute is copied.
    /// Params without Name are dropped, and the method always returns true.
    /// </summary>
    private static bool LoadAnalogSettings(XElement xroot, SensorDatabaseParamAnalog analogsetup)
    {
      foreach (var xelement in xroot.Elements())
      {
        if (xelement.Name.LocalName.Equals("Param"))
        {
          var analogsettingsparameter = new SensorDatabaseSchemaParam();
          var xattr = XmlHelper.SelectXAttribute(xelement, "Name");
          if (xattr != null)
          {
            analogsettingsparameter.Index = xattr.Value;
            analogsettingsparameter.Text = xelement.Value;
            xattr = XmlHelper.SelectXAttribute(xelement, "ID");
            if (xattr != null)
              analogsettingsparameter.ID = xattr.Value;
            // When a Unit attribute names a time unit of type MINUTE, the text is rewritten as its
            // base-unit value through UnitTimeList, formatted by ValueHelper.FloatToString. Text
            // in seconds, or with any unit that is not a minute, is kept as written. Both lookups
            // here use the same call and so always agree.
            xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
            if (xattr != null)
            {
              var unittype = UnitTimeList.Instance.TypeFromUnit(xattr.Value);
              var unittypebase = UnitTimeList.Instance.TypeFromUnit(xattr.Value);
              if (unittypebase != UnitTypes.Second)
              {
                if (unittypebase == UnitTypes.MINUTE)
                  analogsettingsparameter.Text = ValueHelper.FloatToString(UnitTimeList.Instance.ValueToBaseAsFloat(analogsettingsparameter.Text, unittype));
              }
            }
            analogsetup.ParamList.Add(analogsettingsparameter);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Identical parsing to LoadAnalogSettings, including the minute-to-base conversion, but it
    /// appends to the external protocol's ParamList. It always returns true.
    /// </summary>
    private static bool LoadExternalProtocolSettings(XElement xroot, SensorDatabaseParamExternalProtocol externalprotocol)
    {
      foreach (var xelement in xroot.Elements())
      {
        if (xelement.Name.LocalName.Equals("Param"))
        {
          var analogsettingsparameter = new SensorDatabaseSchemaParam();
          var xattr = XmlHelper.SelectXAttribute(xelement, "Name");
          if (xattr != null)
          {
            analogsettingsparameter.Index = xattr.Value;
            analogsettingsparameter.Text = xelement.Value;
            xattr = XmlHelper.SelectXAttribute(xelement, "ID");
            if (xattr != null)
              analogsettingsparameter.ID = xattr.Value;
            xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
            if (xattr != null)
            {
              var unittype = UnitTimeList.Instance.TypeFromUnit(xattr.Value);
              var unittypebase = UnitTimeList.Instance.TypeFromUnit(xattr.Value);
              if (unittypebase != UnitTypes.Second)
              {
                if (unittypebase == UnitTypes.MINUTE)
                  analogsettingsparameter.Text = ValueHelper.FloatToString(UnitTimeList.Instance.ValueToBaseAsFloat(analogsettingsparameter.Text, unittype));
              }
            }
            externalprotocol.ParamList.Add(analogsettingsparameter);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Copies the text of the first Image child into the wiring; with no Image child the wiring
    /// keeps its default image. It always returns true.
    /// </summary>
    private static bool LoadWiring(XElement xroot, SensorDatabaseParamWiring wiring)
    {
      var xelement = XmlHelper.SelectXElement(xroot, "Image");
      if (xelement != null)
        wiring.Image = xelement.Value;

      return true;
    }

    /// <summary>
    /// Reads each Measurement child that has an ID attribute into a SensorDatabaseParamMeasurement
    /// and adds it to the table. A measurement is kept only if it carries at least one named Param
    /// and its ID is not already in the table, so the first occurrence of an ID wins. It always
    /// returns true.
    /// </summary>
    private static bool LoadMeasurementTable(XElement xroot, SensorDatabaseParamMeasurements measurementtable)
    {
      foreach (var xelement in xroot.Elements())
      {
        if (xelement.Name.LocalName.Equals("Measurement"))
        {
          var xattr = XmlHelper.SelectXAttribute(xelement, "ID");
          if (xattr != null)
          {
            var measurementparameter = new SensorDatabaseParamMeasurement { ID = XmlHelper.XmlToUShort(xattr.Value) };
            xattr = XmlHelper.SelectXAttribute(xelement, "Name");
            if (xattr != null)
              measurementparameter.Name = xattr.Value;

            xattr = XmlHelper.SelectXAttribute(xelement, "PT");
            if (xattr != null)
              measurementparameter.ParamType = XmlHelper.XmlToEnum<SensorDatabaseParamTypes>(xattr.Value);

            xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
            if (xattr != null)
              measurementparameter.Unit = xattr.Value;

            // An explicit UT attribute wins. Without it, the unit type is inferred from the Unit
            // text together with the PT read above, which is why PT is parsed before this step;
            // for example Unit "%" with PT Humidity resolves to HumidityRH.
            xattr = XmlHelper.SelectXAttribute(xelement, "UT");
            if (xattr != null)
              measurementparameter.UnitType = XmlHelper.XmlToEnum<UnitTypes>(xattr.Value);
            else
            {
              xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
              if (xattr != null)
                measurementparameter.UnitType = GetUnitTypeFromUnit(xattr.Value, measurementparameter.ParamType);
            }

            // MT is read only when ST is present, because its meaning depends on the sensor type.
            // For AIN, WIND, COUNT and SYS it is converted into a SensorMeasurement using the
            // table's device. For SDI12, SBP and EXT it is stored as a plain measurement number.
            // For any other sensor type it is ignored.
            xattr = XmlHelper.SelectXAttribute(xelement, "ST");
            if (xattr != null)
            {
              measurementparameter.SensorType = XmlHelper.XmlToEnum<MeasurementTableParameterSensorTypes>(xattr.Value);
              xattr = XmlHelper.SelectXAttribute(xelement, "MT");
              if (xattr != null)
              {
                if (measurementparameter.SensorType == MeasurementTableParameterSensorTypes.AIN ||
                    measurementparameter.SensorType == MeasurementTableParameterSensorTypes.WIND ||
                    measurementparameter.SensorType == MeasurementTableParameterSensorTypes.COUNT ||
                    measurementparameter.SensorType == MeasurementTableParameterSensorTypes.SYS)
                  measurementparameter.SensorMeasurement = MeasurementTableParameterHelpers.SensorMeasurement(ValueHelper.StrToByte(xattr.Value, 255), measurementparameter.SensorType, measurementtable.DeviceTypeID);
                else if (measurementparameter.SensorType == MeasurementTableParameterSensorTypes.SDI12 ||
                         measurementparameter.SensorType == MeasurementTableParameterSensorTypes.SBP ||
                         measurementparameter.SensorType == MeasurementTableParameterSensorTypes.EXT)
                  measurementparameter.SensorMeasurementNumber = XmlHelper.XmlToByte(xattr.Value);
              }
            }

            // Nested Param children are keyed by their Name attribute. A repeated Name keeps the
            // first value, and Params without a Name are skipped.
            foreach (var xelementx in xelement.Elements())
            {
              if (xelementx.Name.LocalName.Equals("Param"))
              {
                var analogsettingsparameter = new SensorDatabaseSchemaParam();
                xattr = XmlHelper.SelectXAttribute(xelementx, "Name");
                if (xattr != null)
                {
                  analogsettingsparameter.Index = xattr.Value;
                  analogsettingsparameter.Text = xelementx.Value;
                  xattr = XmlHelper.SelectXAttribute(xelementx, "ID");
                  if (xattr != null)
                    analogsettingsparameter.ID = xattr.Value;
                  if (!measurementparameter.Params.ContainsKey(analogsettingsparameter.Index))
                    measurementparameter.Params.Add(analogsettingsparameter.Index, analogsettingsparameter);
                }
              }
            }

            // A measurement without any Param is discarded here even though its attributes were
            // parsed.
            if ((measurementparameter.Params.Count > 0) && (!measurementtable.Measurements.ContainsKey(measurementparameter.ID)))
              measurementtable.Measurements.Add(measurementparameter.ID, measurementparameter);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Reads Measurement children with an ID into range entries holding name, parameter type, unit,
    /// unit type and the Min and Max floats. Unit type is resolved as in LoadMeasurementTable. A
    /// repeated ID keeps the first entry, no Param children are required, and it always returns
    /// true.
    /// </summary>
    private static bool LoadMeasurementRange(XElement xroot, SensorDatabaseParamMeasurementRanges measurementranges)
    {
      foreach (var xelement in xroot.Elements())
      {
        if (xelement.Name.LocalName.Equals("Measurement"))
        {
          var xattr = XmlHelper.SelectXAttribute(xelement, "ID");
          if (xattr != null)
          {
            var measurementrange = new SensorDatabaseParamMeasurementRange { ID = XmlHelper.XmlToUShort(xattr.Value) };
            xattr = XmlHelper.SelectXAttribute(xelement, "Name");
            if (xattr != null)
              measurementrange.Name = xattr.Value;

            xattr = XmlHelper.SelectXAttribute(xelement, "PT");
            if (xattr != null)
              measurementrange.ParamType = XmlHelper.XmlToEnum<SensorDatabaseParamTypes>(xattr.Value);

            xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
            if (xattr != null)
              measurementrange.Unit = xattr.Value;

            xattr = XmlHelper.SelectXAttribute(xelement, "UT");
            if (xattr != null)
              measurementrange.UnitType = XmlHelper.XmlToEnum<UnitTypes>(xattr.Value);
            else
            {
              xattr = XmlHelper.SelectXAttribute(xelement, "Unit");
              if (xattr != null)
                measurementrange.UnitType = GetUnitTypeFromUnit(xattr.Value, measurementrange.ParamType);
            }

            xattr = XmlHelper.SelectXAttribute(xelement, "Min");
            if (xattr != null)
              measurementrange.Minimum = XmlHelper.XmlToFloat(xattr.Value);

            xattr = XmlHelper.SelectXAttribute(xelement, "Max");
            if (xattr != null)
              measurementrange.Maximum = XmlHelper.XmlToFloat(xattr.Value);

            if (!measurementranges.MeasurementRanges.ContainsKey(measurementrange.ID))
              measurementranges.MeasurementRanges.Add(measurementrange.ID, measurementrange);
          }
        }
      }
      return true;
    }
    #endregion
    
    #region Public get - info methods

    /// <summary>
    /// Finds the sensor enum value for a numeric ID by scanning every enum value. Each value is
    /// narrowed to a byte before the comparison, so only IDs from 0 to 255 can match, and an ID
    /// above 255 yields None.
    /// </summary>
    public static SensorDatabaseSensors GetSensorFromID(ushort id)
    {
      foreach (var name in Enum.GetValues(typeof(SensorDatabaseSensors)))
        if (((byte) (ushort) name) == id)
          return (SensorDatabaseSensors) name;
      return SensorDatabaseSensors.None;
    }

    /// <summary>
    /// Identifies which database sensor a device stands for from its type byte and configuration
    /// ID. For example, RX30 with configid 12 gives SV, while configid 13 gives None. For MRL_IE
    /// the choice depends on the overlay mode that DeviceHelper.DeviceOverlayMode derives from all
    /// three arguments, and overlaynumber is used only in that case.
    /// </summary>
    public static SensorDatabaseSensors GetSensorFromMelvatoDevice(byte devicetypeid, byte configid, byte overlaynumber)
    {
      switch (devicetypeid)
      {
        case DeviceConstants.DEV_BYTE_RX30:
        case DeviceConstants.DEV_BYTE_RXFW4:
          switch (configid)
          {
            case 2:
            case 3:
            case 5:
            case 7:
            case 8:
              return SensorDatabaseSensors.RQ_30;

            case 1:
            case 4:
            case 6:
              return SensorDatabaseSensors.RG_30;

            case 9:
            case 10:
            case 11:
              return SensorDatabaseSensors.SQ;

            case 12:
              return SensorDatabaseSensors.SV;

            default:
              break;
          }
          // Unmatched configuration IDs break out of the switch and reach the final None, the same
          // result as an unknown device type.
          break;

        case DeviceConstants.DEV_BYTE_SPA2:
          if (configid == 2)
            return SensorDatabaseSensors.SPA_2;
          break;

        case DeviceConstants.DEV_BYTE_USH9:
          if ((configid == 1) || (configid == 2))
            return SensorDatabaseSensors.USH_9;
          break;

        case DeviceConstants.DEV_BYTE_IDS20:
          if ((configid >= 1) && (configid <= 3))
            return SensorDatabaseSensors.IDS_20;
          break;

        case DeviceConstants.DEV_BYTE_SSG2:
          if ((configid >= 1) && (configid <= 3))
            return SensorDatabaseSensors.SSG_2;
          break;

        case DeviceConstants.DEV_BYTE_RXEX:
          if (configid == 9)
            return SensorDatabaseSensors.SQ_ATEX;
          break;

        case DeviceConstants.DEV_BYTE_RL:
          if (configid == 2)
            return SensorDatabaseSensors.RL;
          break;

        // RL and RL2 devices both map to the RL sensor, but with different accepted configuration
        // IDs: only 2 for RL, and 1 or 2 for RL2.
        case DeviceConstants.DEV_BYTE_RL2:
          if ((configid == 1) || (configid == 2))
            return SensorDatabaseSensors.RL;
          break;

        case DeviceTypes.MRL_IE:
          switch (DeviceHelper.DeviceOverlayMode(devicetypeid, configid, overlaynumber))
          {
            case 1:
              return SensorDatabaseSensors.SQ_ATEX;

            case 2:
            case 3:
              return SensorDatabaseSensors.PQ;

            default:
              return SensorDatabaseSensors.None;
          }

        default:
          return SensorDatabaseSensors.None;
      }

      return SensorDatabaseSensors.None;
    }

    /// <summary>
    /// Maps a sensor to its parameter category. Every listed sensor adds exactly one type, so the
    /// list holds either one entry or none. A sensor not named in the switch, such as
    /// Sanddrift_SAD, gives an empty list.
    /// </summary>
    private static List<SensorDatabaseParamTypes> GetSensorParamTypes(SensorDatabaseSensors id)
    {
      var paramtypes = new List<SensorDatabaseParamTypes>();

      switch (id)
      {
        case SensorDatabaseSensors.T_Pt1000:
        case SensorDatabaseSensors.T_NTC:
        case SensorDatabaseSensors.T_AD592:
        case SensorDatabaseSensors.T_rH_HygroClip:
        case SensorDatabaseSensors.T_rH_EE06:
        case SensorDatabaseSensors.T_rH_MP103:
        case SensorDatabaseSensors.T_rH_MP408:
          paramtypes.Add(SensorDatabaseParamTypes.AirTemperatureHumiditySensor);
          break;

        case SensorDatabaseSensors.T_SIR_CT_SF15_C8:
          paramtypes.Add(SensorDatabaseParamTypes.SurfaceTemperature);
          break;

        case SensorDatabaseSensors.Precipitation_MR2:
        case SensorDatabaseSensors.Precipitation_MR3:
        case SensorDatabaseSensors.Hail_HDI:
        case SensorDatabaseSensors.Rain_RHD:
        case SensorDatabaseSensors.Precipitation_NIWA_215:
          paramtypes.Add(SensorDatabaseParamTypes.Precipitation);
          break;

        case SensorDatabaseSensors.Level_LMK:
        case SensorDatabaseSensors.Level_LMP:
        case SensorDatabaseSensors.Level_PTM:
        case SensorDatabaseSensors.SOMLEVEL_8:
        case SensorDatabaseSensors.SOMPULS_75:
        case SensorDatabaseSensors.RL:
        case SensorDatabaseSensors.SOMLEVEL_15:
        case SensorDatabaseSensors.SOMLEVEL_30:
        case SensorDatabaseSensors.SOMPULS_120:
          paramtypes.Add(SensorDatabaseParamTypes.WaterLevel);
          break;

        case SensorDatabaseSensors.RG_30:
        case SensorDatabaseSensors.SV:
        case SensorDatabaseSensors.Velocity_Valeport_810:
          paramtypes.Add(SensorDatabaseParamTypes.FlowVelocity);
          break;

        case SensorDatabaseSensors.RQ_30:
        case SensorDatabaseSensors.SQ:
        case SensorDatabaseSensors.PQ:
        case SensorDatabaseSensors.SQ_ATEX:
          paramtypes.Add(SensorDatabaseParamTypes.Discharge);
          break;

        case SensorDatabaseSensors.SOMQUALITY_C4E:
        case SensorDatabaseSensors.SOMQUALITY_DO:
        case SensorDatabaseSensors.SOMQUALITY_CTZN:
        case SensorDatabaseSensors.SOMQUALITY_TSS:
        case SensorDatabaseSensors.SOMQUALITY_PHEHT:
        case SensorDatabaseSensors.SOMQUALITY_NTU:
          paramtypes.Add(SensorDatabaseParamTypes.WaterQuality);
          break;

        case SensorDatabaseSensors.Wind_05103:
        case SensorDatabaseSensors.Wind_05103L:
          paramtypes.Add(SensorDatabaseParamTypes.Wind);
          break;

        case SensorDatabaseSensors.Pressure_61302V:
          paramtypes.Add(SensorDatabaseParamTypes.AirPressure);
          break;

        case SensorDatabaseSensors.Radiation_DK_RM_1:
        case SensorDatabaseSensors.Radiation_Schenk_8101:
        case SensorDatabaseSensors.Radiation_Schenk_8102:
          paramtypes.Add(SensorDatabaseParamTypes.GlobalRadiation);
          break;

        case SensorDatabaseSensors.SGE_20:
        case SensorDatabaseSensors.IDS_20:
        case SensorDatabaseSensors.SPA_2:
        case SensorDatabaseSensors.USH_9:
        case SensorDatabaseSensors.SSG_2:
        case SensorDatabaseSensors.Snowdrift_SND:
          paramtypes.Add(SensorDatabaseParamTypes.SnowIceSensor);
          break;

        case SensorDatabaseSensors.Extension_SX80_4000_1R_KA:
        case SensorDatabaseSensors.Fissurometer_50:
        case SensorDatabaseSensors.Fissurometer_100:
          paramtypes.Add(SensorDatabaseParamTypes.Extension);
          break;

        case SensorDatabaseSensors.Evaporation_VDM:
          paramtypes.Add(SensorDatabaseParamTypes.Evaporation);
          break;

        case SensorDatabaseSensors.Conductivity_IFL_WTW:
          paramtypes.Add(SensorDatabaseParamTypes.Conductivity);
          break;
      }
      return paramtypes;
    }

    /// <summary>
    /// Guesses parameter types from a parameter's display name by case-insensitive substring tests,
    /// falling back to the unit when no name rule matches. value must not be null because IndexOf
    /// is called on it directly. Several rules can fire at once; the Contains checks keep each type
    /// at most once, and types are listed in the order of the tests.
    /// </summary>
    private static List<SensorDatabaseParamTypes> GetParameterParamTypes(string value, string unit)
    {
      var paramtypes = new List<SensorDatabaseParamTypes>();

      if (value.IndexOf("Snow Depth", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.SnowDepth))
          paramtypes.Add(SensorDatabaseParamTypes.SnowDepth);
      }
      
      // Any name containing "Level" counts as water level, so "Water Level", "Level" and "Fill
      // level" all give WaterLevel. The "Water Level" test is already covered by the broader one.
      if ((value.IndexOf("Water Level", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Level", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.WaterLevel))
          paramtypes.Add(SensorDatabaseParamTypes.WaterLevel);
      }

      if (value.IndexOf("Distance", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Distance))
          paramtypes.Add(SensorDatabaseParamTypes.Distance);
      }

      if (value.IndexOf("Temperature", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Temperature))
          paramtypes.Add(SensorDatabaseParamTypes.Temperature);
      }

      // "rH" is matched as a plain case-insensitive substring, so it also fires for names that
      // only contain those two letters in sequence, for example "Overhead".
      if ((value.IndexOf("Humidity", StringComparison.OrdinalIgnoreCase) >= 0) || 
          (value.IndexOf("rH", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Humidity))
          paramtypes.Add(SensorDatabaseParamTypes.Humidity);
      }

      // Wind names split into speed and direction, and a name containing both words gets both
      // types. For example, "Wind speed/direction" gives WindSpeed and WindDirection, while a bare
      // "Wind" adds neither.
      if (value.IndexOf("Wind", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (value.IndexOf("Speed", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.WindSpeed))
            paramtypes.Add(SensorDatabaseParamTypes.WindSpeed);
        }
        if ((value.IndexOf("Direction", StringComparison.OrdinalIgnoreCase) >= 0) || 
            (value.IndexOf("Dir", StringComparison.OrdinalIgnoreCase) >= 0))
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.WindDirection))
            paramtypes.Add(SensorDatabaseParamTypes.WindDirection);
        }
      }

      // Precipitation names with "Intensity" give PrecipitationIntensity only, otherwise plain
      // Precipitation. For example, "Rain intensity" gives PrecipitationIntensity and "Rain sum"
      // gives Precipitation.
      if ((value.IndexOf("Precip", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Rain", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (value.IndexOf("Intensity", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.PrecipitationIntensity))
            paramtypes.Add(SensorDatabaseParamTypes.PrecipitationIntensity);
        }
        else
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.Precipitation))
            paramtypes.Add(SensorDatabaseParamTypes.Precipitation);
        }
      }

      if ((value.IndexOf("Hail", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Hits", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Hit count", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("hit rate", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        // "Rate" catches the "hit rate" wording as well, so "Hail hit rate" gives HailIntensity,
        // while "Hail hits" gives Hail.
        if ((value.IndexOf("Intensity", StringComparison.OrdinalIgnoreCase) >= 0) ||
            (value.IndexOf("Rate", StringComparison.OrdinalIgnoreCase) >= 0))
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.HailIntensity))
            paramtypes.Add(SensorDatabaseParamTypes.HailIntensity);
        }
        else
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.Hail))
            paramtypes.Add(SensorDatabaseParamTypes.Hail);
        }
      }

      if ((value.IndexOf("Conductivity", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Cond.", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Conductivity))
          paramtypes.Add(SensorDatabaseParamTypes.Conductivity);
      }

      if (value.IndexOf("Salinity", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Salinity))
          paramtypes.Add(SensorDatabaseParamTypes.Salinity);
      }

      if (value.IndexOf("TDS-", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.TotalDissolvedSolids))
          paramtypes.Add(SensorDatabaseParamTypes.TotalDissolvedSolids);
      }

      if (value.IndexOf("Velocity", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Velocity))
          paramtypes.Add(SensorDatabaseParamTypes.Velocity);

        // The phrase is removed from the working copy so that the later "Flow" test does not also
        // add Discharge. For example, "Flow velocity" yields Velocity only.
        if (value.IndexOf("Flow velocity", StringComparison.OrdinalIgnoreCase) >= 0)
          value = value.Replace("Flow velocity", "");
      }


      if ((value.IndexOf("Flow sum", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Daily flow", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.FlowSum))
          paramtypes.Add(SensorDatabaseParamTypes.FlowSum);

        // Flow sum phrases are likewise removed before the Discharge test. "Daily flow" therefore
        // gives FlowSum only, while a plain "Flow" gives Discharge.
        if (value.IndexOf("Flow sum", StringComparison.OrdinalIgnoreCase) >= 0)
          value = value.Replace("Flow sum", "");

        if (value.IndexOf("Daily flow", StringComparison.OrdinalIgnoreCase) >= 0)
          value = value.Replace("Daily flow", "");
      }

      if ((value.IndexOf("Discharge", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Flow", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Discharge))
          paramtypes.Add(SensorDatabaseParamTypes.Discharge);
      }

      if (value.IndexOf("Area", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Area))
          paramtypes.Add(SensorDatabaseParamTypes.Area);
      }

      if (value.IndexOf("Global radiation", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.GlobalRadiation))
          paramtypes.Add(SensorDatabaseParamTypes.GlobalRadiation);
      }

      if (value.IndexOf("Barometric pressure", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.AirPressure))
          paramtypes.Add(SensorDatabaseParamTypes.AirPressure);
      }

      if (value.IndexOf("Extension", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Extension))
          paramtypes.Add(SensorDatabaseParamTypes.Extension);
      }

      if (value.IndexOf("Evaporation", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Evaporation))
          paramtypes.Add(SensorDatabaseParamTypes.Evaporation);
      }

      if ((value.IndexOf("SWE", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Snow water equivalent", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.SWE))
          paramtypes.Add(SensorDatabaseParamTypes.SWE);
      }

      // "Snow density" gives SnowDensity. Any other name containing "Density" gives the generic
      // Density.
      if (value.IndexOf("Density", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (value.IndexOf("Snow density", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.SnowDensity))
            paramtypes.Add(SensorDatabaseParamTypes.SnowDensity);
        }
        else
        {
          if (!paramtypes.Contains(SensorDatabaseParamTypes.Density))
            paramtypes.Add(SensorDatabaseParamTypes.Density);
        }
      }

      if (value.IndexOf("Ice layer thickness", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Thickness))
          paramtypes.Add(SensorDatabaseParamTypes.Thickness);
      }

      if (value.IndexOf("Supply V", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Supply))
          paramtypes.Add(SensorDatabaseParamTypes.Supply);
      }

      if (value.IndexOf("Concentration", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Concentration))
          paramtypes.Add(SensorDatabaseParamTypes.Concentration);
      }

      if (value.IndexOf("Weight", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Weight))
          paramtypes.Add(SensorDatabaseParamTypes.Weight);
      }

      if (value.IndexOf("Turbidity", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Turbidity))
          paramtypes.Add(SensorDatabaseParamTypes.Turbidity);
      }

      // "Opposite dir" is filed under Content. It also contains "dir", but the wind rule only
      // looks for direction words inside names containing "Wind".
      if ((value.IndexOf("Content", StringComparison.OrdinalIgnoreCase) >= 0) ||
          (value.IndexOf("Opposite dir", StringComparison.OrdinalIgnoreCase) >= 0))
      {
        if (!paramtypes.Contains(SensorDatabaseParamTypes.Content))
          paramtypes.Add(SensorDatabaseParamTypes.Content);
      }

      // The unit is consulted only when no name rule matched and the unit is present and not "-"
      // or "0/1". Those two are treated as having no physical unit.
      if ((paramtypes.Count == 0) && (!String.IsNullOrEmpty(unit)) && (!unit.Equals("-")) && (!unit.Equals("0/1")))
      {
        var paramtype = SensorDatabaseParamTypes.None;
        var unittype = GetUnitTypeFromUnit(unit, SensorDatabaseParamTypes.None);
        if (unittype != UnitTypes.NONE)
        {
          paramtype = GetParameterParamTypeFromUnitType(unittype, SensorDatabaseParamTypes.None);
          // A length unit usually means Distance, but names mentioning ice or water are treated as
          // a layer: "Ice cover" in cm gives Thickness.
          if (paramtype == SensorDatabaseParamTypes.Distance)
          {
            if (value.IndexOf("Ice", StringComparison.OrdinalIgnoreCase) >= 0)
              paramtype = SensorDatabaseParamTypes.Thickness;
            else if (value.IndexOf("Water", StringComparison.OrdinalIgnoreCase) >= 0)
              paramtype = SensorDatabaseParamTypes.Thickness;
          }
          if ((paramtype != SensorDatabaseParamTypes.None) && (!paramtypes.Contains(paramtype))) 
            paramtypes.Add(paramtype);
        }
        // When the unit gives no category, a name containing "Intensity" still yields
        // PrecipitationIntensity. Otherwise the list stays empty.
        if (paramtype == SensorDatabaseParamTypes.None)
        {
          if ((value.IndexOf("Intensity", StringComparison.OrdinalIgnoreCase) >= 0) && 
              (!paramtypes.Contains(SensorDatabaseParamTypes.PrecipitationIntensity)))
            paramtypes.Add(SensorDatabaseParamTypes.PrecipitationIntensity);
        }
      }
      return paramtypes;
    }

    /// <summary>
    /// Finds the unit type of a symbol by asking each unit list singleton in a fixed order and
    /// returning the first non-NONE answer. A symbol known to several lists takes the type of the
    /// earliest list. Precipitation units are not in this chain and are resolved only through the
    /// overload that takes a parameter type.
    /// </summary>
    private static UnitTypes GetUnitTypeFromUnit(string value)
    {
      var unittype = UnitAngleList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitAreaList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitConductivityList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitConcentrationList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitDecibelList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitDensityList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;

      unittype = UnitDischargeList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitDistanceList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitHumidityList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitMassList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;
      
      unittype = UnitPartsPerNotationList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitPercentList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitPrecipitationIntensityList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;
      
      unittype = UnitPressureList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;
      
      unittype = UnitRadiationList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitTemperatureList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;
      
      unittype = UnitVelocityList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitVoltageList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      unittype = UnitVolumeList.Instance.TypeFromUnit(value);
      if (unittype != UnitTypes.NONE) 
        return unittype;

      return UnitTypes.NONE;
    }

    /// <summary>
    /// Resolves a unit symbol to a unit type, letting the parameter type pick the list first.
    /// Humidity turns exactly "%" into HumidityRH. Precipitation uses the precipitation list. Wind
    /// tries velocity and then angle. WindSpeed and WindDirection each use their own list. Anything
    /// unresolved falls back to the generic chain, and NONE means no list knows the symbol.
    /// </summary>
    public static UnitTypes GetUnitTypeFromUnit(string value, SensorDatabaseParamTypes paramtype)
    {
      var unittype = UnitTypes.NONE;

      switch (paramtype)
      {
        case SensorDatabaseParamTypes.Humidity:
          // Only the exact string "%" is special-cased. Any other humidity unit falls through with
          // NONE to the generic chain.
          if (value.Equals("%")) return UnitTypes.HumidityRH;
          break;

        case SensorDatabaseParamTypes.Precipitation:
          unittype = UnitPrecipitationList.Instance.TypeFromUnit(value);
          break;

        case SensorDatabaseParamTypes.Wind:
          unittype = UnitVelocityList.Instance.TypeFromUnit(value);
          if (unittype == UnitTypes.NONE)
            unittype = UnitAngleList.Instance.TypeFromUnit(value);
          break;

        case SensorDatabaseParamTypes.WindSpeed:
          unittype = UnitVelocityList.Instance.TypeFromUnit(value);
          break;

        case SensorDatabaseParamTypes.WindDirection:
          unittype = UnitAngleList.Instance.TypeFromUnit(value);
          break;
      }

      if (unittype != UnitTypes.NONE)
        return unittype;
      unittype = GetUnitTypeFromUnit(value);
      if (unittype != UnitTypes.NONE)
        return unittype;
      return UnitTypes.NONE;
    }

    /// <summary>
    /// Returns the unit-list singleton whose dictionary contains unittype, checking lists in the
    /// order below. It never returns null: an unknown type gets a new empty UnitList.
    /// </summary>
    public static UnitList GetUnitList(UnitTypes unittype, SensorDatabaseParamTypes paramtype)
    {
      if (UnitAngleList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitAngleList.Instance;

      if (UnitAreaList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitAreaList.Instance;

      if (UnitConcentrationList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitConcentrationList.Instance;

      if (UnitConductivityList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitConductivityList.Instance;

      if (UnitDecibelList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitDecibelList.Instance;

      if (UnitDensityList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitDensityList.Instance;

      if (UnitDischargeList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitDischargeList.Instance;

      // Length types normally belong to the distance list, but for a Precipitation parameter the
      // precipitation list is returned when it also knows the type. The precipitation list is
      // checked again later only for types that are not length types.
      if (UnitDistanceList.Instance.UnitDictionary.ContainsKey(unittype))
      {
        if (paramtype == SensorDatabaseParamTypes.Precipitation && UnitPrecipitationList.Instance.UnitDictionary.ContainsKey(unittype))
          return UnitPrecipitationList.Instance;
        return UnitDistanceList.Instance;
      }

      if (UnitHumidityList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitHumidityList.Instance;

      if (UnitMassList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitMassList.Instance;

      if (UnitPartsPerNotationList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitPartsPerNotationList.Instance;

      if (UnitPercentList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitPercentList.Instance;

      if (UnitPrecipitationIntensityList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitPrecipitationIntensityList.Instance;

      if (UnitPrecipitationList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitPrecipitationList.Instance;

      if (UnitPressureList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitPressureList.Instance;

      if (UnitRadiationList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitRadiationList.Instance;

      if (UnitTemperatureList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitTemperatureList.Instance;

      if (UnitVelocityList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitVelocityList.Instance;

      if (UnitVoltageList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitVoltageList.Instance;

      if (UnitVolumeList.Instance.UnitDictionary.ContainsKey(unittype))
        return UnitVolumeList.Instance;

      return new UnitList();
    }

    /// <summary>
    /// Maps a unit type to a parameter category, using the incoming paramtype to choose between
    /// related categories. For example, a length unit keeps SnowDepth, Precipitation, Extension,
    /// SWE, Thickness or Evaporation and otherwise becomes Distance, and a velocity unit becomes
    /// WindSpeed only for Wind or WindSpeed. Membership is tested by a non-empty UnitOfType result,
    /// and NONE returns None at once.
    /// </summary>
    private static SensorDatabaseParamTypes GetParameterParamTypeFromUnitType(UnitTypes unittype,  SensorDatabaseParamTypes paramtype)
    {
      if (unittype == UnitTypes.NONE)
        return SensorDatabaseParamTypes.None;

      if (!String.IsNullOrEmpty(UnitDistanceList.Instance.UnitOfType(unittype)))
      {
        switch (paramtype)
        {
          case SensorDatabaseParamTypes.SnowDepth:
          case SensorDatabaseParamTypes.Precipitation:
          case SensorDatabaseParamTypes.Extension:
          case SensorDatabaseParamTypes.SWE:
          case SensorDatabaseParamTypes.Thickness:
          case SensorDatabaseParamTypes.Evaporation:
            return paramtype;

          default:
            return SensorDatabaseParamTypes.Distance;
        }
      }

      if (!String.IsNullOrEmpty(UnitVelocityList.Instance.UnitOfType(unittype)))
      {
        if (paramtype == SensorDatabaseParamTypes.WindSpeed || paramtype == SensorDatabaseParamTypes.Wind)
          return SensorDatabaseParamTypes.WindSpeed;
        return SensorDatabaseParamTypes.Velocity;
      }

      if (!String.IsNullOrEmpty(UnitAngleList.Instance.UnitOfType(unittype)))
      {
        if (paramtype == SensorDatabaseParamTypes.WindDirection || paramtype == SensorDatabaseParamTypes.Wind)
          return SensorDatabaseParamTypes.WindDirection;
        return SensorDatabaseParamTypes.Angle;
      }

      // Density units give SnowDensity when the parameter is SnowDensity or the SnowIceSensor
      // group, otherwise plain Density.
      if (!String.IsNullOrEmpty(UnitDensityList.Instance.UnitOfType(unittype)))
      {
        if (paramtype == SensorDatabaseParamTypes.SnowDensity || paramtype == SensorDatabaseParamTypes.SnowIceSensor)
          return SensorDatabaseParamTypes.SnowDensity;
        return SensorDatabaseParamTypes.Density;
      }

      // Parts-per units keep Salinity when that was asked for. Otherwise they are read as
      // TotalDissolvedSolids.
      if (!String.IsNullOrEmpty(UnitPartsPerNotationList.Instance.UnitOfType(unittype)))
      {
        if (paramtype == SensorDatabaseParamTypes.Salinity)
          return paramtype;
        return SensorDatabaseParamTypes.TotalDissolvedSolids;
      }

      // Percent units are resolved here only for Turbidity. For any other paramtype the remaining
      // category checks below decide the result.
      if (!String.IsNullOrEmpty(UnitPercentList.Instance.UnitOfType(unittype)))
      {
        if (paramtype == SensorDatabaseParamTypes.Turbidity)
          return SensorDatabaseParamTypes.Turbidity;
      }

      if (!String.IsNullOrEmpty(UnitAreaList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Area;

      if (!String.IsNullOrEmpty(UnitConcentrationList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Concentration;

      if (!String.IsNullOrEmpty(UnitConductivityList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Conductivity;

      if (!String.IsNullOrEmpty(UnitDecibelList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Decibel;

      if (!String.IsNullOrEmpty(UnitDischargeList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Discharge;

      if (!String.IsNullOrEmpty(UnitHumidityList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Humidity;

      if (!String.IsNullOrEmpty(UnitMassList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Weight;

      if (!String.IsNullOrEmpty(UnitPrecipitationIntensityList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.PrecipitationIntensity;

      if (!String.IsNullOrEmpty(UnitPressureList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.AirPressure;

      if (!String.IsNullOrEmpty(UnitRadiationList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.GlobalRadiation;

      if (!String.IsNullOrEmpty(UnitTemperatureList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Temperature;

      if (!String.IsNullOrEmpty(UnitVoltageList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.Supply;

      if (!String.IsNullOrEmpty(UnitVolumeList.Instance.UnitOfType(unittype)))
        return SensorDatabaseParamTypes.FlowSum;

      return SensorDatabaseParamTypes.None;
    }

    /// <summary>
    /// Derives the input types a sensor offers from its signal type and the device's analog
    /// settings. Wind, counter and encoder signals give one entry with no analog type. Other
    /// signals depend on the device: MRL_7 reads the two channel types, MRL_IE reads one signal
    /// type, and any other device gives an empty map.
    /// </summary>
    private static Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes> InputTypesfromSignalType(SensorDatabaseSignalTypes signaltype, Dictionary<string, AnalogSettingsParameterAnalogTypes> analogtypes, ushort devicetypeid)
    {
      var dictionary = new Dictionary<SensorDatabaseInputTypes, AnalogSettingsParameterAnalogTypes>();

      switch (signaltype)
      {
        case SensorDatabaseSignalTypes.Wind:
          dictionary.Add(SensorDatabaseInputTypes.Wind, AnalogSettingsParameterAnalogTypes.None);
          break;

        case SensorDatabaseSignalTypes.Counter:
          dictionary.Add(SensorDatabaseInputTypes.Counter, AnalogSettingsParameterAnalogTypes.None);
          break;

        case SensorDatabaseSignalTypes.Counter_Encoder:
          dictionary.Add(SensorDatabaseInputTypes.CounterEncoder, AnalogSettingsParameterAnalogTypes.None);
          break;

        default:
          switch (devicetypeid)
          {
            case DeviceTypes.MRL_7:
              // Both channel keys must be present or nothing is added. When both channels are
              // U2_5V the sensor is offered as a combined MRL7_Analog input plus the two
              // single-channel inputs. Otherwise each channel whose type sorts above None is
              // offered on its own, so a None channel is left out.
              if (analogtypes.ContainsKey("mrl-an3-type") && analogtypes.ContainsKey("mrl-an4-type"))
              {
                if (analogtypes["mrl-an3-type"].Equals(AnalogSettingsParameterAnalogTypes.U2_5V) && analogtypes["mrl-an4-type"].Equals(AnalogSettingsParameterAnalogTypes.U2_5V))
                {
                  dictionary.Add(SensorDatabaseInputTypes.MRL7_Analog, AnalogSettingsParameterAnalogTypes.None);
                  dictionary.Add(SensorDatabaseInputTypes.MRL7_Analog_N, AnalogSettingsParameterAnalogTypes.U2_5V);
                  dictionary.Add(SensorDatabaseInputTypes.MRL7_Analog_D, AnalogSettingsParameterAnalogTypes.U2_5V);
                }
                else
                {          
                  if (analogtypes["mrl-an3-type"] > AnalogSettingsParameterAnalogTypes.None)
                    dictionary.Add(SensorDatabaseInputTypes.MRL7_Analog_N, analogtypes["mrl-an3-type"]);
                  if (analogtypes["mrl-an4-type"] > AnalogSettingsParameterAnalogTypes.None)
                    dictionary.Add(SensorDatabaseInputTypes.MRL7_Analog_D, analogtypes["mrl-an4-type"]);
                }
              }
              break;

            case DeviceTypes.MRL_IE:
              if (analogtypes.ContainsKey("mrl-ain-signal-type"))
                dictionary.Add(SensorDatabaseInputTypes.MRL_Analog, analogtypes["mrl-ain-signal-type"]);
              break;
          }
          break;
      }
      return dictionary;
    }

    /// <summary>
    /// Chooses how an analog reading is calculated for a sensor on a device. Many sensors use
    /// VoltageConstantShunt on MRL_7 and VoltageConstant elsewhere; some are always Simple or
    /// always VoltageConstant, and Radiation_Schenk_8101 uses VoltageMult. Sensors not listed, such
    /// as IDS_20 or Wind_05103, give None.
    /// </summary>
    private static SensorDatabaseCalculationTypes GetParameterCalculationType(SensorDatabaseSensors id, byte devicetype)
    {
      switch (id)
      {
        case SensorDatabaseSensors.T_Pt1000:
        case SensorDatabaseSensors.T_NTC:
          return SensorDatabaseCalculationTypes.Simple;

        case SensorDatabaseSensors.T_AD592:
        case SensorDatabaseSensors.T_rH_MP408:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.T_rH_HygroClip:
        case SensorDatabaseSensors.T_rH_EE06:
        case SensorDatabaseSensors.T_rH_MP103:
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.T_SIR_CT_SF15_C8:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Hail_HDI:
        case SensorDatabaseSensors.Rain_RHD:
          return SensorDatabaseCalculationTypes.Simple;

        case SensorDatabaseSensors.Level_LMK:
        case SensorDatabaseSensors.Level_LMP:
        case SensorDatabaseSensors.Level_PTM:
        case SensorDatabaseSensors.SOMLEVEL_8:
        case SensorDatabaseSensors.SOMPULS_75:
        case SensorDatabaseSensors.RL:
        case SensorDatabaseSensors.SOMLEVEL_15:
        case SensorDatabaseSensors.SOMLEVEL_30:
        case SensorDatabaseSensors.SOMPULS_120:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.RG_30:
        case SensorDatabaseSensors.SV:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.RQ_30:
        case SensorDatabaseSensors.SQ:
        case SensorDatabaseSensors.PQ:
        case SensorDatabaseSensors.SQ_ATEX:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Wind_05103L:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Pressure_61302V:
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Radiation_DK_RM_1:
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Radiation_Schenk_8101:
          return SensorDatabaseCalculationTypes.VoltageMult;

        case SensorDatabaseSensors.Radiation_Schenk_8102:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.SGE_20:
        case SensorDatabaseSensors.USH_9:
        case SensorDatabaseSensors.SSG_2:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Snowdrift_SND:
          return SensorDatabaseCalculationTypes.Simple;

        case SensorDatabaseSensors.Extension_SX80_4000_1R_KA:
        case SensorDatabaseSensors.Fissurometer_50:
        case SensorDatabaseSensors.Fissurometer_100:
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Evaporation_VDM:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Conductivity_IFL_WTW:
          if (devicetype == DeviceTypes.MRL_7)
            return SensorDatabaseCalculationTypes.VoltageConstantShunt;
          return SensorDatabaseCalculationTypes.VoltageConstant;

        case SensorDatabaseSensors.Sanddrift_SAD:
          return SensorDatabaseCalculationTypes.Simple;
      }
      return SensorDatabaseCalculationTypes.None;
    }

    /// <summary>
    /// Returns the shunt value for a sensor on a device: 1000.0 only for T_AD592 on MRL_7, and
    /// 100.0 for every other pairing, including sensors whose calculation does not use a shunt.
    /// </summary>
    private static double GetParameterShunt(SensorDatabaseSensors id, byte devicetype)
    {
      if ((id == SensorDatabaseSensors.T_AD592) && (devicetype == DeviceTypes.MRL_7))
        return 1000.0;
      return 100.0;
    }

    /// <summary>
    /// Turns an element name or path into a device byte by a case-insensitive prefix test on its
    /// final path segment; for example, "mrl-7-basic" gives MRL_7. Names matching none of the three
    /// prefixes give 255, and the loaders keep only bytes found in DEVICE_LIST.
    /// </summary>
    private static byte GetDeviceTypeFromName(string name)
    {
      name = Path.GetFileName(name);
      if (name.StartsWith("MRL-7", StringComparison.OrdinalIgnoreCase))
        return DeviceTypes.MRL_7;
      if (name.StartsWith("MRL-IE", StringComparison.OrdinalIgnoreCase))
        return DeviceTypes.MRL_IE;
      if (name.StartsWith("MRL-8", StringComparison.OrdinalIgnoreCase))
        return DeviceTypes.MRL_8;
      return 255;
    }

    /// <summary>
    /// Gives the XML name used for a device's child elements, matching the prefixes that
    /// GetDeviceTypeFromName recognises. Any other device byte yields null.
    /// </summary>
    private static string GetDeviceTypeXmlName(byte devicetype)
    {
      switch (devicetype)
      {
        case DeviceTypes.MRL_7:
          return "MRL-7";
        case DeviceTypes.MRL_IE:
          return "MRL-IE";
        case DeviceTypes.MRL_8:
          return "MRL-8";
      }
      return null;
    }
    #endregion
  }
}
