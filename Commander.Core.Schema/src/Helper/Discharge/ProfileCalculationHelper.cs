/*
 * Fills the profile's device unit and decimal settings from a schema whose device has a discharge
 * table, or resets them to defaults when no such schema or level setting exists. The parameterless
 * UpdateProfileDeviceUnits picks the schema from the shared schema list and applies it to the
 * shared profile instance. The two-argument overload reads the level, velocity, discharge and area
 * unit items. DefaultProfileDeviceUnits clears the present flag and copies unit types from the
 * profile and the config.
 */
using MvvmCross;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Profile.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Discharge
{
    public static class ProfileCalculationHelper
    {
        public static void UpdateProfileDeviceUnits()
        {
            // Prefers the selected schema. If that schema does not qualify, the first other schema
            // in the list's enumeration order that has a discharge table is used; if none
            // qualifies, or nothing is selected, the defaults are applied.
            if (SchemaListObject.Instance.SelectedSchema != null)
            {
                // Device Rq30
                if (DeviceHelper.RadarDeviceHasDischargeTable(SchemaListObject.Instance.SelectedSchema.DeviceTypeID, SchemaListObject.Instance.SelectedSchema.ConfigID))
                {
                    UpdateProfileDeviceUnits(SchemaListObject.Instance.SelectedSchema, ProfileModel.Instance);
                    return;
                }
                // Check others
                else if (SchemaListObject.Instance.SchemaObjects.Count > 0)
                {
                    foreach(var pair in SchemaListObject.Instance.SchemaObjects)
                    {
                        // Don't compare the selected
                        if (pair.Key != SchemaListObject.Instance.SelectedID)
                        {
                            if(DeviceHelper.RadarDeviceHasDischargeTable(pair.Value.DeviceTypeID, pair.Value.ConfigID))
                            {
                                UpdateProfileDeviceUnits(pair.Value, ProfileModel.Instance);
                                return;
                            }
                        }
                    }
                }
            }

            DefaultProfileDeviceUnits(ProfileModel.Instance);
        }

        /// <summary>
        /// Only the level unit item is required. Once it exists, DeviceUnitPresent is set true at
        /// the end even if some of the units read here came back empty.
        /// </summary>
        public static void UpdateProfileDeviceUnits(SchemaObject schema, ProfileModel profile)
        {
            if (!DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID))
            {
                DefaultProfileDeviceUnits(profile);
                return;
            }

            // Without the level unit item the whole schema counts as unusable and the defaults are
            // applied. The later unit items are skipped only when UnitOfItem returns null or
            // empty.
            SchemaItem item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-level");
            if (item == null)
            {
                DefaultProfileDeviceUnits(profile);
                return;
            }

            string unit = SchemaHelper.UnitOfItem(item);
            // A decimal count is read only when its unit was found and the decimals item is an
            // integer item; otherwise the profile keeps its earlier value.
            if (!string.IsNullOrEmpty(unit))
            {
                profile.DeviceUnitDistance = unit;

                item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-decimals-level");
                if (item != null && item is SchemaItemInteger)
                {
                    profile.DeviceDecimalPlacesDistance = ValueHelper.StringToInt(item.Value, 2);
                }
            }

            item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-velocity");
            unit = SchemaHelper.UnitOfItem(item);
            if (!string.IsNullOrEmpty(unit))
            {
                profile.DeviceUnitVelocity = unit;

                item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-decimals-velocity");
                if (item != null && item is SchemaItemInteger)
                {
                    profile.DeviceDecimalPlacesVelocity = ValueHelper.StringToInt(item.Value, 2);
                }
            }

            item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-discharge");
            unit = SchemaHelper.UnitOfItem(item);
            if (!string.IsNullOrEmpty(unit))
            {
                profile.DeviceUnitDischarge = unit;

                item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-decimals-discharge");
                if (item != null && item is SchemaItemInteger)
                {
                    profile.DeviceDecimalPlacesDischarge = ValueHelper.StringToInt(item.Value, 2);
                }
            }

            item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-area");
            unit = SchemaHelper.UnitOfItem(item);
            if (!string.IsNullOrEmpty(unit))
            {
                profile.DeviceUnitArea = unit;

                item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-decimals-area");
                if (item != null && item is SchemaItemInteger)
                {
                    // Area gets one more decimal place than the device setting: a value of "2"
                    // stores 3.
                    profile.DeviceDecimalPlacesArea = ValueHelper.StringToInt(item.Value, 2) + 1;
                }
            }

            // So far so good
            profile.DeviceUnitPresent = true;
        }

        /// <summary>
        /// Marks device units as absent and takes the unit types from the profile's own distance
        /// unit and the global config, leaving the unit strings and decimal counts unchanged.
        /// </summary>
        private static void DefaultProfileDeviceUnits(ProfileModel profile)
        {
            profile.DeviceUnitPresent = false;

            profile.DeviceUnitTypeDistance = profile.UnitDistance;
            profile.DeviceUnitTypeVelocity = ConfigObject.Instance.UnitTypeVelocity;
            profile.DeviceUnitTypeDischarge = ConfigObject.Instance.UnitTypeDischarge;
            profile.DeviceUnitTypeArea = ConfigObject.Instance.UnitTypeArea;
        }
    }
}
