/*
 * Answers yes/no questions about the current app state by reading shared singletons:
 * ConnectionObject and ConnectionParamListObject for the connection, StationsListObject for
 * stations, SchemaListObject for the selected schema and ProfileModel for the profile. Every
 * member is static and reads the state at call time, with nothing cached, so results follow the
 * current selection and connection. Most schema checks give false when no schema is selected, and
 * TriggerConnectionDeviceIsLogger turns any exception into false.
 */
using System;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using ConnectionConstants = Commander.Core.Connection.Helper.Constants;
using SchemaConstants = Commander.Core.Schema.Helper.Schema.Constants;
using StationConstants = Commander.Core.Stations.Helper.Constants;

namespace TELMELIN.UI.Droid.Helpers.Triggers
{
  /// <summary>
  /// Static checks on the shared singletons that decide which screens and actions are shown.
  /// </summary>
  public class TriggerHelper
  {
    /// <summary>
    /// HasFlag tests only the SpectrumMode bit, so other bits set in ConnectionFlags do not affect
    /// the result.
    /// </summary>
    public static bool ConnectionIsSpectrumMode {
      get {
        if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionConstants.ConnectionFlags.SpectrumMode))
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Raw, MV and IV data all come in polling mode (the Polling flag).
    /// </summary>
    public static bool ConnectionIsPollingMode {
      // Each test checks the Polling bit; other bits set alongside it do not change the result.
      get {
        if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionConstants.ConnectionFlags.Polling))
        {
          return true;
        }
        if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionConstants.ConnectionFlags.Polling))
        {
          return true;
        }
        if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionConstants.ConnectionFlags.Polling))
        {
          return true;
        }
        // Reached only when the Polling bit is clear.
        return false;
      }
    }

    public static bool TriggerConnectionsAreEmpty {
      get {
        // Count < 1 means no connections are listed; a null Connections list throws.
        return ConnectionParamListObject.Instance.Connections.Count < 1;
      }
    }

    public static bool TriggerStationsAreEmpty {
      get {
        // Count < 1 means no stations are listed; a null Stations list throws.
        return StationsListObject.Instance.Stations.Count < 1;
      }
    }

    /// <summary>
    /// A null station gives false.
    /// </summary>
    public static bool TriggerStationIsLogger(StationObject station)
    {
      // With the null-conditional, station?.Type is a nullable value, and a null compares unequal
      // to Logger.
      if (station?.Type == StationConstants.StationType.Logger)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A schema without a main menu counts as empty too.
    /// </summary>
    public static bool TriggerSchemaIsEmpty {
      get {
        // This returns false only when a schema with a MainMenu is selected, so with no schema
        // this trigger gives true, unlike the other schema triggers.
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.MainMenu != null)
        {
          return false;
        }
        return true;
      }
    }

    public static bool TriggerSchemaModified {
      get {
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.Modified)
        {
          return true;
        }
        return false;
      }
    }

    public static bool TriggerSchemaSourceIsDevice {
      get {
        // Only a Source of Device gives true; schemas from any other source, and no schema, give
        // false.
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.Source == SchemaConstants.SchemaSource.Device)
        {
          return true;
        }
        return false;
      }
    }

    public static bool TriggerSchemaHasContinuousMeasurementMode {
      get {
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.HasContinuousMeasurementMode)
        {
          return true;
        }
        return false;
      }
    }

    public static bool TriggerSchemaDeviceIsLogger {
      get {
        // This reads the selected schema's device class; TriggerConnectionDeviceIsLogger instead
        // reads the connected or station device.
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.DeviceClass == DeviceClass.Logger)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// The device comes from the connection list in connection mode and from the selected station in
    /// station mode; hand devices and radars are not loggers.
    /// </summary>
    public static bool TriggerConnectionDeviceIsLogger {
      get {
        try
        {
          // A ConnectionMode other than Connection or Station skips the switch and falls through
          // to false.
          switch (ConnectionObject.Instance.ConnectionMode)
          {
            case ConnectionConstants.ConnectionMode.Connection:
              // Any class except HAND_DEVICE and RADAR counts as a logger, so a class not named
              // here also gives true.
              DeviceClass deviceClassConnection                  = ConnectionDeviceList.Instance.SelectedDevice.DeviceClass;
              if (deviceClassConnection == DeviceClass.HAND_DEVICE || deviceClassConnection == DeviceClass.RADAR)
              {
                return false;
              }
              return true;
            case ConnectionConstants.ConnectionMode.Station:
              // A null selected station, device list or selected device throws, and the catch
              // below turns that into false.
              DeviceClass deviceClassStation                     = StationsListObject.Instance.SelectedStation.DeviceList.SelectedDevice.DeviceClass;
              if (deviceClassStation == DeviceClass.HAND_DEVICE || deviceClassStation == DeviceClass.RADAR)
              {
                return false;
              }
              return true;
          }
        } catch {
        }
        // Reached for other connection modes and after any exception.
        return false;
      }
    }

    public static bool TriggerSchemaDeviceHasCamera {
      get {
        // Only the two MRL7 and MRL8 device type ids give true.
        if (SchemaListObject.Instance.SelectedSchema != null && (SchemaListObject.Instance.SelectedSchema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7 || SchemaListObject.Instance.SelectedSchema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8))
        {
          return true;
        }

        return false;
      }
    }

    public static bool TriggerSchemaDeviceHasSpectrum {
      get {
        // DeviceHelper decides from the schema's DeviceTypeID alone.
        if (SchemaListObject.Instance.SelectedSchema != null && DeviceHelper.DeviceHasSpectrum(SchemaListObject.Instance.SelectedSchema.DeviceTypeID))
        {
          return true;
        }

        return false;
      }
    }

    public static bool TriggerSchemaDeviceHasData {
      get {
        // DeviceHelper decides from both the DeviceTypeID and the ConfigID, so the same device
        // type can give different answers per configuration.
        if (SchemaListObject.Instance.SelectedSchema != null && DeviceHelper.DeviceHasData(SchemaListObject.Instance.SelectedSchema.DeviceTypeID, SchemaListObject.Instance.SelectedSchema.ConfigID))
        {
          return true;
        }

        return false;
      }
    }

    public static bool TriggerSchemaDeviceIsDischargeRadar {
      get {
        // DeviceHelper decides from the DeviceTypeID and ConfigID whether the radar has a
        // discharge table.
        if (SchemaListObject.Instance.SelectedSchema != null && DeviceHelper.RadarDeviceHasDischargeTable(SchemaListObject.Instance.SelectedSchema.DeviceTypeID, SchemaListObject.Instance.SelectedSchema.ConfigID))
        {
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Assumes SpectrumList is not null once a schema is selected.
    /// </summary>
    public static bool TriggerSpectrumIsValid {
      get {
        // True only when the list holds at least one entry; a null SpectrumList throws.
        if (SchemaListObject.Instance.SelectedSchema != null && SchemaListObject.Instance.SelectedSchema.SpectrumList.Count > 0)
        {
          return true;
        }
        return false;
      }
    }

    public static bool TriggerProfileDischargeItemsValid {
      get {
        // A null DischargeList gives false, while a null DischargeItems inside a present list
        // throws.
        if (ProfileModel.Instance.DischargeList != null && ProfileModel.Instance.DischargeList.DischargeItems.Count > 0)
        {
          return true;
        }
        return false;
      }
    }

    public static bool TriggerProfileFileNameValid {
      get {
        // Both a null and an empty file name give false.
        if (!string.IsNullOrEmpty(ProfileModel.Instance.FileName))
        {
          return true;
        }
        return false;
      }
    }
  }
}
