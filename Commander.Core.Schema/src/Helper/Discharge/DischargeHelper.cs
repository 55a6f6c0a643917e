/*
 * Copies a profile's active discharge rows into a device schema. The target is either a
 * four-column discharge table item (AdoptDischargeTable) or lookup table A of an overlay
 * (AdoptDischargeTableToConversionTable). The public AdoptDischargeTable checks the device, finds
 * the table and checks the row count, asking the user or alerting on bad cases, then calls the
 * private overload that rewrites every cell. Values are converted from the profile's base units
 * into the device's selected units and decimal places before writing. Each path returns 0 on
 * success or one of the private return codes, and the schema objects are changed in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Parameter.LookupTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;

using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Lng;

using Commander.Core.Protocol.Models.MelvatoProtocol;
using Commander.Core.Profile.Helper.Converter;

namespace Commander.Core.Schema.Helper.Discharge
{
    public static class DischargeHelper
    {
        /// <summary>
        /// Result codes handed back to callers alongside 0 for success; ReturnAbort is the only
        /// positive one and is used when the user cancels.
        /// </summary>
        private const int ReturnNoDischargeTable = -1080;
        private const int ReturnAbort = 98;
        private const int ReturnGeneralError = -1053;

        /// <summary>
        /// Allowed number of active discharge rows: fewer than TableSizeMin needs user
        /// confirmation, and more than TableSizeMax is refused.
        /// </summary>
        private const int TableSizeMin = 4;
        private const int TableSizeMax = 16;

        /// <summary>
        /// Runs the checks that need the user before anything is written: the device must support a
        /// discharge table, attribute 27 must be a table item, and the active row count decides
        /// whether to write, confirm or refuse. The only await is the confirmation dialog; the
        /// alerts are not awaited.
        /// </summary>
        public static async Task<int> AdoptDischargeTable(SchemaObject schema, ProfileModel profile)
        {
            if(!DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID))
            {
                // Message
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgDischargeTableNoRQ30"),
                                                                                        null,
                                                                                        LanguageMng.Instance.GetString("MsgTitleError"),
                                                                                        LanguageMng.Instance.GetString("ButtonOk"));
                
                return ReturnNoDischargeTable;
            }

            SchemaItem item = SchemaHelper.ItemOfAttribute(schema.MainMenu, 27);
            // At least four columns are required because the private overload indexes
            // ColumnItems[0] to ColumnItems[3] directly.
            if (item == null || !(item is SchemaItemTable) || (item as SchemaItemTable).ColumnItems.Count < 4)
            {
                // Message
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgDischargeTableNoDischargeTable"),
                                                                                        null,
                                                                                        LanguageMng.Instance.GetString("MsgTitleError"),
                                                                                        LanguageMng.Instance.GetString("ButtonOk"));
                return ReturnNoDischargeTable;
            }

            SchemaItemTable dischargetable = item as SchemaItemTable;

            ObservableCollection<DischargeItem> list = profile.DischargeList.ActiveDischargeItems;

            // Example: 3 active rows show the confirmation, then write if confirmed or return
            // ReturnAbort if not. 17 rows show an error and return ReturnGeneralError. Any count
            // from 4 to 16 is written straight away.
            if(list.Count < TableSizeMin)
            {
                // Message
                if(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                                        string.Format(LanguageMng.Instance.GetString("MsgDischargeTableToLessActiveLines"), list.Count, TableSizeMax),
                                        LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                        LanguageMng.Instance.GetString("ButtonOk"),
                                        LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    return AdoptDischargeTable(schema, profile, dischargetable);
                }
                else
                {
                    return ReturnAbort;
                }                
            }
            else if(list.Count > TableSizeMax)
            {
                // Message
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                        string.Format(LanguageMng.Instance.GetString("MsgDischargeTableToManyActiveLines"), list.Count, TableSizeMax),
                                        null,
                                        LanguageMng.Instance.GetString("MsgTitleError"),
                                        LanguageMng.Instance.GetString("ButtonOk"));

                return ReturnGeneralError;
            }

            return AdoptDischargeTable(schema, profile, dischargetable);
        }

        /// <summary>
        /// Overwrites the discharge table in place. It first resets every cell by column ID,
        /// widening the decimal counts to match the device's existing values, then fills one row
        /// per active discharge item through columns 0 to 3. Rows past the active count keep their
        /// reset values. Always returns 0.
        /// </summary>
        private static int AdoptDischargeTable(SchemaObject schema, ProfileModel profile, SchemaItemTable dischargetable)
        {
            // Decimal separator
            string separator = ".";
            // Attribute 26 selects the decimal separator: combo value "1" gives ",", and anything
            // else, or a missing combo, leaves ".".
            SchemaItem item = SchemaHelper.ItemOfAttribute(schema.MainMenu, 26);
            if (item != null && item is SchemaItemCombo)
            {
                if (item.Value == "1")
                {
                    separator = ",";
                }
                else if (item.Value == "2")
                {
                    separator = ".";
                }
            }

            // Unit Level
            UnitTypes unitDistanceLevel = UnitTypes.Centimeter;
            // The level unit comes from the combo item addressed by column 1's Reference: its
            // selected label is mapped to a unit type, and centimeters are used when no such combo
            // exists.
            item = SchemaHelper.ItemOfAddress(schema.MainMenu, dischargetable.ColumnItems[1].Reference);
            if (item != null && item is SchemaItemCombo)
            {
                unitDistanceLevel = UnitDistanceList.Instance.TypeFromUnit((item as SchemaItemCombo).SelectedComboItem.Label);
            }

            // Decimal places
            int levelDecimals = UnitDistanceList.Instance.DecimalPlacesOfType(unitDistanceLevel);
            // levelDecimals and areaDecimals are only starting values that the reset loop below
            // can raise, while the K factor always uses two places.
            int kFactorDecimals = 2;

            // Unit Area
            UnitTypes unitArea = UnitTypes.AreaM2;
            // Column 3's referenced combo supplies the area unit the same way, defaulting to
            // square metres.
            item = SchemaHelper.ItemOfAddress(schema.MainMenu, dischargetable.ColumnItems[3].Reference);
            if (item != null && item is SchemaItemCombo)
            {
                unitArea = UnitAreaList.Instance.TypeFromUnit((item as SchemaItemCombo).SelectedComboItem.Label);
            }

            int areaDecimals = UnitAreaList.Instance.DecimalPlacesOfType(unitArea);
            
            // Clear discharge table
            foreach(SchemaColumnItem column in dischargetable.ColumnItems)
            {
                // The reset runs before the row writes, so cells beyond the active rows do not
                // keep old data. Columns with ID A and C are set to "1", and B and D to "0" after
                // their decimals are measured.
                if(string.Equals(column.ID, "A",  StringComparison.OrdinalIgnoreCase) == true)
                {
                    for (int i = 0; i < column.SchemaItems.Count; i++)
                    {
                        column.SchemaItems[i].Value = "1";
                    }
                }
                else if(string.Equals(column.ID, "B",  StringComparison.OrdinalIgnoreCase) == true)
                {
                    for (int i = 0; i < column.SchemaItems.Count; i++)
                    {
                        // Keep the decimal places of the device
                        string[] parts = column.SchemaItems[i].Value.Split(new string[] { "." }, StringSplitOptions.None);
                        // Before zeroing, the fraction length of the current device value is
                        // measured. "12.345" splits on "." into two parts, while "12,345" has no
                        // "." and is split on ","; either gives three digits, so levelDecimals
                        // becomes 3 if it was lower. The result is the largest fraction length
                        // seen across all rows.
                        if (parts.Length < 2)
                        {
                            parts = column.SchemaItems[i].Value.Split(new string[] { "," }, StringSplitOptions.None);
                        }
                        if (parts.Length > 1 && levelDecimals < parts[1].Length)
                        {
                            levelDecimals = parts[1].Length;
                        }
                        column.SchemaItems[i].Value = "0";
                    }
                }
                else if(string.Equals(column.ID, "C",  StringComparison.OrdinalIgnoreCase) == true)
                {
                    for (int i = 0; i < column.SchemaItems.Count; i++)
                    {
                        column.SchemaItems[i].Value = "1";
                    }
                }
                else if(string.Equals(column.ID, "D",  StringComparison.OrdinalIgnoreCase) == true)
                {
                    for (int i = 0; i < column.SchemaItems.Count; i++)
                    {
                        // Keep the decimal places of the device
                        string[] parts = column.SchemaItems[i].Value.Split(new string[] { "." }, StringSplitOptions.None);
                        // Same widening for areaDecimals, taken from the existing area cells
                        // before they are zeroed.
                        if (parts.Length < 2)
                        {
                            parts = column.SchemaItems[i].Value.Split(new string[] { "," }, StringSplitOptions.None);
                        }
                        if (parts.Length > 1 && areaDecimals < parts[1].Length)
                        {
                            areaDecimals = parts[1].Length;
                        }
                        column.SchemaItems[i].Value = "0";
                    }
                }
            }

            // Diacharge table item from profile
            ObservableCollection<DischargeItem> list = profile.DischargeList.ActiveDischargeItems;

            // Row i of every column takes active item i, and column 0 is set to "2" for each row
            // written.
            for (int i = 0 ; i < list.Count; i++)
            {
                DischargeItem item1 = list[i];
                dischargetable.ColumnItems[0].SchemaItems[i].Value = "2";

                // Position
                double itemValue1 = item1.ZPos;
                // The height goes through the profile's height conversion, then from the base unit
                // into the level unit, and is formatted by the protocol float formatter with
                // levelDecimals and the chosen separator.
                itemValue1 = ProfileConverterHelper.ProfileHeightConvert(profile, itemValue1);
                itemValue1 = UnitDistanceList.Instance.ValueFromBaseAsFloat(itemValue1, unitDistanceLevel);
                dischargetable.ColumnItems[1].SchemaItems[i].Value = MelvatoProtocol.FloatToMelvatoProtocol(itemValue1, levelDecimals, separator);

                // K factor
                itemValue1 = item1.KFactor;
                // The K factor gets no unit conversion: it is formatted with two decimals and any
                // "." is replaced by the separator, so a formatted "0.85" becomes "0,85" when the
                // separator is ",".
                dischargetable.ColumnItems[2].SchemaItems[i].Value = ValueHelper.FloatToString(itemValue1, kFactorDecimals, false).Replace(".", separator);

                // Area
                itemValue1 = UnitAreaList.Instance.ValueFromBaseAsFloat(item1.Area, unitArea);
                // Area is converted from the base area unit into unitArea and formatted with
                // areaDecimals.
                dischargetable.ColumnItems[3].SchemaItems[i].Value = MelvatoProtocol.FloatToMelvatoProtocol(itemValue1, areaDecimals, separator);
            }

            return 0;
        }

        /// <summary>
        /// True only when the overlay supports a discharge table, the overlay number is 2 or 3, and
        /// lookup table A is active; every other case returns false.
        /// </summary>
        public static bool CheckDischargeTableToConversionTable(SchemaObject schema)
            {
            if (DeviceHelper.DeviceOverlayHasDischargeTable(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber))
            {
                // Per limit to test
                switch (schema.OverlayNumber)
                {
                    case 2:
                    case 3:
                        return schema.Parameter.LookupTableListA.Active;
                }
            }
            return false;
        }

        #region Discharge Table

        /// <summary>
        /// Writes the active discharge rows into lookup table A as pairs, with X as level and Y as
        /// area, for overlays 2 and 3 only; otherwise it returns ReturnNoDischargeTable without
        /// touching the schema. Unlike AdoptDischargeTable, it shows no dialogs and does not check
        /// the row count.
        /// </summary>
        public static int AdoptDischargeTableToConversionTable(SchemaObject schema, ProfileModel profile)
        {
            if (!CheckDischargeTableToConversionTable(schema))
            {
                return ReturnNoDischargeTable;
            }

            // Lutfile
            LookupTableListObject lut;
            switch (schema.OverlayNumber)
            {
                case 2:
                case 3:
                    // Lutfile A
                    lut = schema.Parameter.LookupTableListA;
                    break;

                default:
                    return ReturnNoDischargeTable;
            }

            if (lut != null)
            {
                // Unit Level
                UnitTypes unitDistanceLevel = UnitTypes.Meter;

                // Unit Area
                UnitTypes unitArea = UnitTypes.AreaM2;

                // Units default to metres and square metres. The level unit is read from
                // measurement table 0, and the area unit from table 98 for overlay 2 or table 96
                // for overlay 3, each only if that table exists.
                switch (schema.OverlayNumber)
                {
                    case 2:
                    case 3:
                        MeasurementTableObject table = schema.Parameter.MeasurementTableList.TableItemOfIndex(0);
                        if (table != null)
                        {
                            unitDistanceLevel = UnitDistanceList.Instance.TypeFromUnit(table.Unit);
                        }

                        switch (schema.OverlayNumber)
                        {
                            // Between overlay euro
                            case 2:
                                table = schema.Parameter.MeasurementTableList.TableItemOfIndex(98);
                                if (table != null)
                                {
                                    unitArea = UnitAreaList.Instance.TypeFromUnit(table.Unit);
                                }
                                break;

                            // Between overlay US
                            case 3:
                                table = schema.Parameter.MeasurementTableList.TableItemOfIndex(96);
                                if (table != null)
                                {
                                    unitArea = UnitAreaList.Instance.TypeFromUnit(table.Unit);
                                }
                                break;
                        }
                        break;
                }

                // Check data
                if (unitDistanceLevel == UnitTypes.NONE)
                {
                    // A table whose unit text maps to NONE falls back to the same defaults, so the
                    // conversions below always get a real unit.
                    unitDistanceLevel = UnitTypes.Meter;
                }
                
                if (unitArea == UnitTypes.NONE)
                {
                    unitArea = UnitTypes.AreaM2;
                }

                // Lookup table clean
                foreach (LookupTableObject item in lut.LookupTableItems)
                {
                    // Every lookup entry is set to NaN first, so entries beyond the number of
                    // active rows hold NaN rather than old points.
                    item.X = double.NaN;
                    item.Y = double.NaN;
                }

                // Diacharge table item
                ObservableCollection<DischargeItem> list = profile.DischargeList.ActiveDischargeItems;

                for (int i = 0 ; i < list.Count; i++)
                {
                    DischargeItem item = list[i];

                    // Position
                    double itemValue = item.ZPos;

                    // Same height path as the discharge table: the profile's height conversion,
                    // then base unit to level unit. Here the value stays a double with no
                    // rounding.
                    itemValue = ProfileConverterHelper.ProfileHeightConvert(profile, itemValue);

                    itemValue = UnitDistanceList.Instance.ValueFromBaseAsFloat(itemValue, unitDistanceLevel);
                    lut.LookupTableItems[i].X = itemValue;

                    // Area
                    itemValue = UnitAreaList.Instance.ValueFromBaseAsFloat(item.Area, unitArea);
                    lut.LookupTableItems[i].Y = itemValue;
                }

                // UpdateSchema is called once, after every point has been set, with the schema
                // this table came from.
                lut.UpdateSchema (schema);
            }

            return 0;
        }
        #endregion
    }
}
