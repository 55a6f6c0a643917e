/*
 * Keeps the global schema list in step with the device that is currently selected. In connection
 * mode that device comes from the live connection device list; in station mode it comes from the
 * selected stored station's device list. UpdateSchemaList only changes the selection when a schema
 * for the device already exists. Otherwise it closes the list and rebuilds one schema per device
 * by walking the device tree recursively, copying identifying fields from each device. When
 * nothing can be built, the list is left holding a single new empty schema.
 */
#region Using Directives

using Commander.Core.Base.Progress;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper;
using Commander.Core.Database.Models;
using Commander.Core.Lng;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper;
using Commander.Core.Stations.Models;
using MvvmCross;
using Commander.Core.Communication.Helpers.Web;
using Commander.Core.Base.Services;

#endregion


namespace Commander.Core.Communication.Helpers.Schema
{
    public class SchemaListHelper
    {
        #region Public Methods

        public static void ClearSchemaList()
        {
            // The schema list is closed before the connection device list is cleared, so no schema
            // stays behind for a device that is gone.
            SchemaListObject.Instance.Close(true);
            ConnectionDeviceList.Instance.Clear();
        }

        /// <summary>
        /// When resetflags is true, the overlay flags of every device visited during a rebuild are
        /// cleared; if the device already has a schema, only the selection changes and no flags are
        /// touched.
        /// </summary>
        public static void UpdateSchemaList(bool resetflags)
        {
            switch (ConnectionObject.Instance.ConnectionMode)
            {
                case Connection.Helper.Constants.ConnectionMode.Connection:
                    {
                        StationDevice device = ConnectionDeviceList.Instance.SelectedDevice;
                        if (device is null)
                        {
                            // Remove all schemas
                            SchemaListObject.Instance.Close(true);
                            SchemaListObject.Instance.NewSchema();

                            return;
                        }


                        // A schema keyed by the selected device ID means the list is already built
                        // and can be reused; any other case rebuilds the whole list from the
                        // top-level devices.
                        if (!SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID))
                        {
                            SchemaListObject.Instance.Close(true);

                            UpdateStationDevices(ConnectionDeviceList.Instance, resetflags);

                            SchemaListObject.Instance.SelectedID = device.ID;

                            // A count of zero after the rebuild means the device list had no
                            // entries, so one empty schema is created and the list is never left
                            // without one.
                            if (SchemaListObject.Instance.SchemaObjects.Count == 0)
                                SchemaListObject.Instance.NewSchema();
                        }
                        else
                        {
                            SchemaListObject.Instance.SelectedID = device.ID;
                        }
                        break;
                    }
                case Connection.Helper.Constants.ConnectionMode.Station:
                    {
                        StationObject station = StationsListObject.Instance.SelectedStation;

                        if (station is null)
                        {
                            SchemaListObject.Instance.Close(true);
                            SchemaListObject.Instance.NewSchema();

                            return;
                        }

                        if (station.DeviceList.DeviceObjects.Count == 0)
                        {
                            SchemaListObject.Instance.Close(true);
                            SchemaListObject.Instance.NewSchema();

                            return;
                        }

                        StationDevice device = station.DeviceList.SelectedDevice;

                        if (device is null)
                        {
                            // With devices present but none selected, the first device is selected
                            // and the method returns without building any schemas in this call.
                            station.DeviceList.SelectedDevice = station.DeviceList.Devices[0];
                            return;
                        }

                        if (!SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID))
                        {
                            SchemaListObject.Instance.Close(true);

                            UpdateStationDevices(station.DeviceList, resetflags);

                            SchemaListObject.Instance.SelectedID = device.ID;

                            if (SchemaListObject.Instance.SchemaObjects.Count == 0)
                                SchemaListObject.Instance.NewSchema();

                        }
                        else
                        {
                            SchemaListObject.Instance.SelectedID = device.ID;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Depth first: each device gets a schema keyed by its own ID before its child device list
        /// is walked, so devices A with children B and C are added in the order A, B, C.
        /// </summary>
        private static void UpdateStationDevices(StationDeviceList devicelist, bool resetflags)
        {
            foreach (var item in devicelist.DeviceObjects)
            {
                // The schema is added to the list first and filled afterwards, so it is already in
                // the list when UpdateSchemaInfo copies the device fields into it.
                SchemaObject schema = new SchemaObject { ID = item.Value.ID };

                SchemaListObject.Instance.AddSchema(schema);

                UpdateSchemaInfo(schema, item.Value);

                if (resetflags)
                {
                    item.Value.OverlayFlags.Clear();
                }

                UpdateStationDevices(item.Value.DeviceList, resetflags);
            }
        }
        /// <summary>
        /// Copies ten identifying fields from the device onto the schema; it is public, so callers
        /// can also refresh a schema that already exists.
        /// </summary>
        public static void UpdateSchemaInfo(SchemaObject schema, StationDevice device)
        {
            schema.SystemID = device.SystemID;
            schema.DeviceTypeID = device.DeviceTypeID;
            schema.SetupID = device.SetupID;
            schema.ConfigID = device.ConfigID;
            schema.SoftwareVersion = device.SoftwareVersion;
            schema.HardwareVersion = device.HardwareVersion;
            schema.SerialNumber = device.SerialNumber;
            schema.OverlayNumber = device.OverlayNumber;
            schema.Device = device.Device;
            schema.DeviceClass = device.DeviceClass;
        }

        #endregion
    }
}
