/*
 * Finds the schema object of type RK420, RK421 or Pluto_adjust_sw_class that belongs to a given
 * schema. RadarSchema returns the schema itself when it already has one of those types, and for
 * overlay number 1 hands off to Subschema. Subschema looks up the station device with the schema's
 * ID and scans the shared SchemaListObject registry for the first schema whose key is among that
 * station's device objects and whose type matches. Any other case yields null.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;

namespace Commander.Core.Schema.Helper.Schema
{
    public class OverlayNumberHelpers
    {
        public static SchemaObject RadarSchema(SchemaObject schema)
        {
            // A schema of one of these types is its own answer, whatever its overlay number.
            switch (schema.DeviceTypeID)
            {
                case DeviceTypes.RK420:
                case DeviceTypes.RK421:
                case DeviceTypes.Pluto_adjust_sw_class:
                    return schema;
            }

            if (schema.OverlayNumber == 1)
            {
                return Subschema(schema);
            }

            return null;
        }

        public static SchemaObject Subschema(SchemaObject schema)
        {
            if (schema.OverlayNumber != 1)
            {
                return null;
            }

            StationDevice stationdevice = StationDeviceHelper.StationDeviceOfID(schema.ID);
            if (stationdevice != null && schema.OverlayNumber == 1)
            {
                // An unknown ID or a station with no devices falls through to null.
                if (stationdevice.DeviceList.Devices.Count > 0)
                {
                    // Iteration follows the registry's dictionary order, so when several attached
                    // schemas match, that order decides which one is returned.
                    foreach (KeyValuePair<Guid, SchemaObject> item in SchemaListObject.Instance.SchemaObjects)
                    {
                        if (stationdevice.DeviceList.DeviceObjects.ContainsKey(item.Key))
                        {
                            switch (item.Value.DeviceTypeID)
                            {
                                case DeviceTypes.RK420:
                                case DeviceTypes.RK421:
                                case DeviceTypes.Pluto_adjust_sw_class:
                                    return item.Value;
                            }
                        }
                    }
                }
            }

            return null;
        }
    }
}
