/*
 * Turns the unit choices of a measurement device's channels into editable unit objects, and later
 * writes the user's choices back as rescaled table, lookup and output values. UpdateParameter
 * resolves the overlay mode (radar, flow, or flow with temperature), falling back to the first
 * update schema, and fills a dictionary of units keyed by channel index. The binding lists and
 * GetModified read that dictionary, and each unit's change event is forwarded through the
 * mediator. UpdateSchema resolves the same mode, converts each modified unit by the ratio of old
 * to new unit factors, and writes back only the parameter objects reporting Modified.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Overlay;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.LookupTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarUnits;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.SetupAssistant.Objects;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    /// <summary>
    /// One instance holds the units of one step. UpdateParameter must have run for the current mode
    /// before UpdateSchema, because UpdateSchema only finds units through the dictionary that
    /// UpdateParameter filled. A channel with no unit object is left untouched.
    /// </summary>
    public class SetupAssistantStepOverlayUnitsItem : SetupAssistantStepBaseItem
    {
        /// <summary>
        /// Mode numbers compared with SchemaHelper.OverlayMode results. A value still outside 1 to
        /// 3 after the fallback to the first update schema matches no case in either switch, so no
        /// units are built and nothing is rescaled.
        /// </summary>
        private const int OVERLAY_MODE_RADAR = 1;
        private const int OVERLAY_MODE_FLOW = 2;
        private const int OVERLAY_MODE_FLOW_TEMPERATURE = 3;

        /// <summary>
        /// Unit objects keyed by measurement table index, with -1 as the radar area key.
        /// Dictionary.Add throws on a repeated key, so each index can be added only once between
        /// two Clear calls. UpdateSchema switches on the same keys, so a key change in one method
        /// needs the same change in the other.
        /// </summary>
        private readonly Dictionary<int, SetupAssistantUnitObject> _unitslist = new Dictionary<int, SetupAssistantUnitObject>();

        // Params //
        private CommonSettingsObject _commonsettings;
        /// <summary>
        /// Returns the editor copy made in UpdateParameter. It is only assigned inside a mode
        /// branch. In radar mode without an update schema it keeps any earlier value, which is null
        /// on a new instance.
        /// </summary>
        public CommonSettingsObject CommonSettings { get { return _commonsettings; } }

        /// <summary>
        /// Each read builds a new collection, so bindings do not see later changes in place.
        /// </summary>
        public ObservableCollection<SetupAssistantUnitObject> UnitsList
        {
            // The values are copied into the new collection by reference. Editing a unit from the
            // returned list therefore changes the object held in _unitslist; only adding or
            // removing items on the collection has no effect on it.
            get { return new ObservableCollection<SetupAssistantUnitObject>(_unitslist.Values); }
        }

        /// <summary>
        /// Filters a fresh UnitsList copy down to Regular units. The builders give that type to
        /// level, velocity, discharge, area and temperature units in every mode.
        /// </summary>
        public ObservableCollection<SetupAssistantUnitObject> RegularUnitsList
        {
            get { return GetFilteredUnits(UnitsList, SetupAssistantUnitTypes.Regular); }
        }

        /// <summary>
        /// Filters to Sum units, which the builders use for volume channels only: 5, 10 and 97 in
        /// radar mode, 3, 4 and 97 in flow mode, and 3, 4 and 98 with temperature.
        /// </summary>
        public ObservableCollection<SetupAssistantUnitObject> SumUnitsList
        {
            get { return GetFilteredUnits(UnitsList, SetupAssistantUnitTypes.Sum); }
        }

        /// <summary>
        /// The step counts as changed when any unit or the common settings have changed.
        /// </summary>
        public override bool GetModified()
        {
            // Returns true at the first modified unit. The common settings flag is only consulted
            // when no unit is modified. With no settings object the answer is false, as it is for
            // an empty dictionary.
            foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
            {
                if (item.Value.Modified)
                {
                    return true;
                }
            }
            if (_commonsettings != null)
            {
                return _commonsettings.Modified;
            }
            return false;
        }

        // Methods //
        public SetupAssistantStepOverlayUnitsItem(SchemaObject schema, SchemaObject baseschema)
            : base(schema, baseschema)
        {
        }

        /// <summary>
        /// Only UpdateSchemas[0] of the given list is read in this step. It serves for the mode
        /// fallback and, in radar mode, as the source of the measurement tables, output settings
        /// and common settings.
        /// </summary>
        public SetupAssistantStepOverlayUnitsItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas)
            : base(schema, baseschema, updateschemas)
        {
        }

        /// <summary>
        /// Each built unit gets a list of selectable units with factors, the current unit, its
        /// label and decimal settings from the schema, Modified reset to false and the change
        /// handler attached. Indexes the builders do not know get no unit, so they never appear in
        /// the lists or in UpdateSchema.
        /// </summary>
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Rebuilding clears the old units, and any handlers subscribed to them are dropped
            // with them.
            _unitslist.Clear();


            SetupAssistantUnitObject unit;
            // These stay null unless the radar branch finds an update schema. The radar branch
            // builds nothing unless both the table list and the radar units are present.
            SchemaObject updateschema = null;
            MeasurementTableListObject measurementtablelist = null;
            RadarUnitsObject radarunits = null;

            // The overlay mode comes from the given schema. If that is out of range, it falls back
            // to the first update schema, which covers a radar device with a separate flow schema.
            int overlaymode = SchemaHelper.OverlayMode(schema);
            // Example: the given schema reports 0 and UpdateSchemas[0] reports 1, so the radar
            // branch runs. A given 2 is used as is, and UpdateSchemas is not consulted.
            if ((overlaymode < OVERLAY_MODE_RADAR || overlaymode > OVERLAY_MODE_FLOW_TEMPERATURE) &&
                UpdateSchemas != null &&
                UpdateSchemas.Count > 0)
            {
                overlaymode = SchemaHelper.OverlayMode(UpdateSchemas[0]);
            }

            // There is no default case, so an unresolved mode leaves the dictionary empty after
            // the Clear above.
            switch (overlaymode)
            {

                case OVERLAY_MODE_RADAR:
                    {
                        // The schema passed in plays the radar role. UpdateSchema treats its own
                        // schema argument the same way and writes radar units back to it.
                        SchemaObject radarschema = schema;
                        if (UpdateSchemas != null &&
                            UpdateSchemas.Count > 0)
                        {
                            // Later entries in UpdateSchemas are not read here.
                            updateschema = UpdateSchemas[0];
                        }

                        // In radar mode the unit selections live on the radar schema, while the
                        // tables and common settings come from the first update schema.
                        radarunits = radarschema.Parameter.RadarUnits;

                        if (updateschema != null)
                        {
                            measurementtablelist = updateschema.Parameter.MeasurementTableList;
                            // A new editor object is created from the update schema and then
                            // filled from that schema's common settings, so the user edits the
                            // copy. UpdateSchema copies it back only when it reports Modified.
                            _commonsettings = new CommonSettingsObject(updateschema);
                            _commonsettings.CopyParameterToEditor(updateschema.Parameter.CommonSettings);
                        }

                        // Without both sources no unit is built at all in radar mode. That
                        // includes the area unit below, which needs no table entry.
                        if (radarunits != null &&
                            measurementtablelist != null)
                        {
                            // Table index 98 is used as the level channel in radar mode. The key
                            // must match the one UpdateSchema switches on.
                            MeasurementTableObject mtobject = measurementtablelist.TableItemOfIndex(98);
                            // A channel whose table entry is missing is skipped, so the step shows
                            // only the channels the table list provides.
                            if (mtobject != null)
                            {

                                // Level
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Distance;
                                // Choices come from the radar's own combo items, not from a fixed
                                // list. Each item text is mapped to a unit type and factor through
                                // the global distance list, and AddUnit gets 0 as its last
                                // argument for every radar entry.
                                foreach (KeyValuePair<byte, string> pair in radarunits.LevelUnitComboItems)
                                {
                                    // When the distance list has no standard unit, the radar combo
                                    // text is kept as the unit label.
                                    UnitTypes unittype = UnitDistanceList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitDistanceList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitDistanceList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Regular;
                                unit.Label = mtobject.Label;
                                // In radar mode the current unit and the Decimals value come from
                                // the radar units object, not from the table entry. The flow
                                // builders take both from the table.
                                unit.Unit = radarunits.SelectedLevelUnit.Value;
                                unit.Decimals = radarunits.LevelDecimals;
                                // Across all modes DecimalsMaximum is 3 for level, velocity,
                                // discharge and area, and 2 for volumes and temperature.
                                unit.DecimalsMaximum = 3;
                                // The UnitIndex and DecimalsIndex key strings are the same for a
                                // channel kind in every mode; for example, level uses
                                // generic-units-level in all three.
                                unit.UnitIndex = "generic-units-level";
                                unit.DecimalsIndex = "generic-decimals-level";
                                // Modified is cleared once all properties are set, so the build
                                // leaves the unit unmodified and GetModified starts from false.
                                unit.Modified = false;
                                // The handler is attached last, so none of the assignments above
                                // can reach OnModifiedChanging or notify the mediator during a
                                // rebuild.
                                unit.OnModifiedChanging += OnModifiedChanging;
                                // The key is the table entry's Index. UpdateSchema's radar switch
                                // expects 98 for level, 2 for velocity, 4 for discharge, 5, 10 and
                                // 97 for volumes, and -1 for area.
                                _unitslist.Add(mtobject.Index, unit);
                            }

                            // Velocity
                            mtobject = measurementtablelist.TableItemOfIndex(2);
                            if (mtobject != null)
                            {
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Velocity;
                                foreach (KeyValuePair<byte, string> pair in radarunits.VelocityUnitComboItems)
                                {
                                    // Same resolution as for level, against the global velocity
                                    // list.
                                    UnitTypes unittype = UnitVelocityList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitVelocityList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitVelocityList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Regular;
                                unit.Label = mtobject.Label;
                                // The radar's selected velocity text becomes the current unit.
                                // UpdateSchema maps that stored selection back to a factor for the
                                // old side of the conversion ratio.
                                unit.Unit = radarunits.SelectedVelocityUnit.Value;
                                unit.Decimals = radarunits.VelocityDecimals;
                                unit.DecimalsMaximum = 3;
                                unit.UnitIndex = "generic-units-velocity";
                                unit.DecimalsIndex = "generic-decimals-velocity";
                                unit.Modified = false;
                                unit.OnModifiedChanging += OnModifiedChanging;
                                _unitslist.Add(mtobject.Index, unit);
                            }


                            // Discharge
                            mtobject = measurementtablelist.TableItemOfIndex(4);
                            if (mtobject != null)
                            {
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Discharge;
                                foreach (KeyValuePair<byte, string> pair in radarunits.DischargeUnitComboItems)
                                {
                                    UnitTypes unittype = UnitDischargeList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitDischargeList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitDischargeList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Regular;
                                unit.Label = mtobject.Label;
                                // As for velocity, the current unit and decimals come from the
                                // radar's stored discharge selection, which UpdateSchema later
                                // reads as the old unit.
                                unit.Unit = radarunits.SelectedDischargeUnit.Value;
                                unit.Decimals = radarunits.DischargeDecimals;
                                unit.DecimalsMaximum = 3;
                                unit.UnitIndex = "generic-units-discharge";
                                unit.DecimalsIndex = "generic-decimals-discharge";
                                unit.Modified = false;
                                unit.OnModifiedChanging += OnModifiedChanging;
                                _unitslist.Add(mtobject.Index, unit);
                            }

                            // Discharge volume total
                            mtobject = measurementtablelist.TableItemOfIndex(5);
                            if (mtobject != null)
                            {
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Volume;
                                // Declared outside the loop because it is reused after the loop to
                                // resolve the table entry's unit text.
                                UnitTypes unittype;
                                foreach (KeyValuePair<byte, string> pair in radarunits.TotalDischargeVolumeUnitComboItems)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitVolumeList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitVolumeList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Sum;
                                unit.Label = mtobject.Label;
                                // The table unit is looked up in this list first and then in the
                                // global volume list. The unit stays unset when neither matches.
                                unittype = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                if (unittype == UnitTypes.NONE)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(mtobject.Unit);
                                }
                                // Unit takes the spelling stored in UnitsComboList for the
                                // resolved type, not the table's raw text. When the type is NONE
                                // or not in the combo list, Unit is not set here.
                                if (unit.UnitsComboList.ContainsKey(unittype))
                                {
                                    unit.Unit = unit.UnitsComboList[unittype].Unit;
                                }
                                // Volumes copy DecimalPlaces from the table entry, while the radar
                                // regular units above set Decimals from the radar units object.
                                unit.DecimalPlaces = mtobject.DecimalPlaces;
                                unit.DecimalsMaximum = 2;
                                unit.UnitIndex = "generic-units-total-discharge";
                                unit.Modified = false;
                                unit.OnModifiedChanging += OnModifiedChanging;
                                _unitslist.Add(mtobject.Index, unit);
                            }

                            // Discharge volume active
                            mtobject = measurementtablelist.TableItemOfIndex(10);
                            if (mtobject != null)
                            {
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Volume;
                                UnitTypes unittype;
                                foreach (KeyValuePair<byte, string> pair in radarunits.TotalDischargeVolumeUnitComboItems)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitVolumeList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitVolumeList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Sum;
                                unit.Label = mtobject.Label;
                                unittype = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                if (unittype == UnitTypes.NONE)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(mtobject.Unit);
                                }
                                if (unit.UnitsComboList.ContainsKey(unittype))
                                {
                                    unit.Unit = unit.UnitsComboList[unittype].Unit;
                                }
                                unit.DecimalPlaces = mtobject.DecimalPlaces;
                                unit.DecimalsMaximum = 2;
                                unit.Modified = false;
                                unit.OnModifiedChanging += OnModifiedChanging;
                                _unitslist.Add(mtobject.Index, unit);
                            }

                            // PGM Volume
                            mtobject = measurementtablelist.TableItemOfIndex(97);
                            if (mtobject != null)
                            {
                                unit = new SetupAssistantUnitObject();
                                unit.UnitList.Type = UnitListTypes.Volume;
                                UnitTypes unittype;
                                foreach (KeyValuePair<byte, string> pair in radarunits.TotalDischargeVolumeUnitComboItems)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(pair.Value);
                                    double factor = ((UnitList)UnitVolumeList.Instance).FactorOfType(unittype);
                                    string standardunit = ((UnitList)UnitVolumeList.Instance).StandardUnitOfType(unittype);
                                    if (string.IsNullOrEmpty(standardunit))
                                    {
                                        standardunit = pair.Value;
                                    }
                                    unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                                }
                                unit.Type = SetupAssistantUnitTypes.Sum;
                                unit.Label = mtobject.Label;
                                unittype = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                if (unittype == UnitTypes.NONE)
                                {
                                    unittype = UnitVolumeList.Instance.TypeFromUnit(mtobject.Unit);
                                }
                                if (unit.UnitsComboList.ContainsKey(unittype))
                                {
                                    unit.Unit = unit.UnitsComboList[unittype].Unit;
                                }
                                unit.DecimalPlaces = mtobject.DecimalPlaces;
                                unit.DecimalsMaximum = 2;
                                unit.Modified = false;
                                unit.OnModifiedChanging += OnModifiedChanging;
                                _unitslist.Add(mtobject.Index, unit);
                            }

                            // Area
                            unit = new SetupAssistantUnitObject();
                            unit.UnitList.Type = UnitListTypes.Area;
                            foreach (KeyValuePair<byte, string> pair in radarunits.AreaUnitComboItems)
                            {
                                UnitTypes unittype = ((UnitList)UnitAreaList.Instance).TypeFromUnit(pair.Value);
                                double factor = ((UnitList)UnitAreaList.Instance).FactorOfType(unittype);
                                string standardunit = ((UnitList)UnitAreaList.Instance).StandardUnitOfType(unittype);
                                if (string.IsNullOrEmpty(standardunit))
                                {
                                    standardunit = pair.Value;
                                }
                                unit.UnitList.UnitDictionary.AddUnit(unittype, standardunit, factor, 0);
                            }
                            unit.Type = SetupAssistantUnitTypes.Regular;
                            unit.Label = "Area";
                            // SelectedAreaUnit.Value is the current unit text and AreaDecimals the
                            // decimals. Both go back to the radar units object under key -1 in
                            // UpdateSchema.
                            unit.Unit = radarunits.SelectedAreaUnit.Value;
                            unit.Decimals = radarunits.AreaDecimals;
                            unit.DecimalsMaximum = 3;
                            unit.UnitIndex = "generic-units-area";
                            unit.DecimalsIndex = "generic-decimals-area";
                            unit.Modified = false;
                            unit.OnModifiedChanging += OnModifiedChanging;
                            // Area has no table entry in radar mode, so key -1 stands for it in
                            // UpdateSchema.
                            _unitslist.Add(-1, unit);
                        }
                    }
                    break;

                case OVERLAY_MODE_FLOW:
                    {
                        // In flow mode the given schema is the source of tables and common
                        // settings. UpdateSchemas is only used for the mode fallback.
                        updateschema = schema;
                        measurementtablelist = updateschema.Parameter.MeasurementTableList;
                        _commonsettings = new CommonSettingsObject(updateschema);
                        // Common settings are copied from the same schema the tables come from, so
                        // in flow mode everything writes back to that one schema.
                        _commonsettings.CopyParameterToEditor(updateschema.Parameter.CommonSettings);
                        // The dictionary keys are table indexes. A repeated index would make Add
                        // throw.
                        foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                        {
                            // Indexes outside the cases get no unit. Here 0 is level, 1 velocity,
                            // 2 discharge, 3, 4 and 97 volumes, and 98 area, matching the indexes
                            // UpdateSchema's flow branch handles.
                            switch (mtobject.Index)
                            {
                                case 0:
                                    // Level
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Distance;
                                    // Flow units use a fixed list. AddUnit takes the type, label,
                                    // factor to metres and a final integer. For example, ft is
                                    // 0.3048, so 2 ft is 0.6096 m.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_mm, "mm", 0.001, 0);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_cm, "cm", 0.01, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_m, "m", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_in, "in", 0.0254, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_ft, "ft", 0.3048, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_yd, "yd", 0.9144000000000001, 3);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    // The current unit is the table entry's own text. UpdateSchema
                                    // later compares it with the edited text to derive the
                                    // conversion ratio.
                                    unit.Unit = mtobject.Unit;
                                    // DecimalPlaces comes from the table entry, and UpdateSchema's
                                    // second pass writes it back to the same entry.
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-level";
                                    unit.DecimalsIndex = "generic-decimals-level";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                case 1:
                                    // Velocity
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Velocity;
                                    // Factors are in metres per second: km/h is 1 / 3.6, about
                                    // 0.2778, and kn is 1852 / 3600, about 0.5144.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mm_per_s, "mm/s", 0.001, 0);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_m_per_s, "m/s", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_km_per_h, "km/h", 0.2777777777777778, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_ft_per_s, "ft/s", 0.3048, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_in_per_s, "in/s", 0.0254, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mph, "mph", 0.44704, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_kn, "kn", 1852.0 / 3600.0, 2);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-velocity";
                                    unit.DecimalsIndex = "generic-decimals-velocity";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                case 2:
                                    // Discharge
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Discharge;
                                    // Factors are in cubic metres per second. m³/h is 1 / 3600,
                                    // about 0.000278, so 3600 m³/h equals 1 m³/s; l/s is 0.001.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowLtSec, "l/s", 0.0010000000000000002, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowM3Sec, "m³/s", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowFt3Sec, "ft³/s", 0.028316846592000004, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowAcftH, "ac-ft/h", 0.34263384376320005, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowUsGalSec, "USgal/s", 0.0037854117839999997, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowEnGalSec, "ENgal/s", 0.004546090000000002, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowMegallonsDay, "ML/d", 0.011574074074074077, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowM3H, "m³/h", 0.0002777777777777778, 1);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-discharge";
                                    unit.DecimalsIndex = "generic-decimals-discharge";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                // Three indexes share this builder, and each gets its own unit
                                // object and dictionary entry.
                                case 3:
                                case 4:
                                case 97:
                                    // Volume
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Volume;
                                    // Factors are in cubic metres per unit, for example l 0.001
                                    // and ML 1000. CalculateVolumeMult later reads factors from
                                    // the global volume list rather than from these entries.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeL, "l", 0.0010000000000000002, 4);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeM3, "m³", 1, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeFt3, "ft³", 0.028316846592000004, 5);
                                    // ac-ft is 1233.48 m³, so 1 ac-ft expressed in ML is 1233.48 /
                                    // 1000, about 1.233.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeAcFt, "ac-ft", 1233.4818375475202, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeUsGal, "US gal", 0.0037854117839999997, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeEnGal, "EN gal", 0.004546090000000002, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeMegal, "ML", 1000.0000000000002, 6);
                                    unit.Type = SetupAssistantUnitTypes.Sum;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 2;
                                    // Only the total channel gets a unit resource key.
                                    if (mtobject.Index == 3)
                                    {
                                        unit.UnitIndex = "generic-units-total-discharge";
                                    }
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                // Area is index 98 in flow mode, and UpdateSchema's flow branch
                                // also treats 98 as area.
                                case 98:
                                    // Area
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Area;
                                    // Factors are in square metres per unit: ft² is 0.3048², which
                                    // is 0.09290304, and yd² is 0.9144², about 0.836.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaDM2, "dm²", 0.010000000000000002, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaM2, "m²", 1, 4);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaFT2, "ft²", 0.09290304, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaYD2, "yd²", 0.8361273600000002, 2);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-area";
                                    unit.DecimalsIndex = "generic-decimals-area";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;
                            }
                        }
                    }
                    break;

                case OVERLAY_MODE_FLOW_TEMPERATURE:
                    {
                        // Same sources as flow mode. Only the index layout differs: 96 is area, 98
                        // is a volume, 97 gets no unit and 6 is temperature.
                        updateschema = schema;
                        measurementtablelist = updateschema.Parameter.MeasurementTableList;
                        _commonsettings = new CommonSettingsObject(updateschema);
                        _commonsettings.CopyParameterToEditor(updateschema.Parameter.CommonSettings);
                        foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                        {
                            switch (mtobject.Index)
                            {
                                case 0:
                                    // Level
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Distance;
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_mm, "mm", 0.001, 0);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_cm, "cm", 0.01, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_m, "m", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_in, "in", 0.0254, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_ft, "ft", 0.3048, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Distance_yd, "yd", 0.9144000000000001, 3);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-level";
                                    unit.DecimalsIndex = "generic-decimals-level";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                case 1:
                                    // Velocity
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Velocity;
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mm_per_s, "mm/s", 0.001, 0);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_m_per_s, "m/s", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_km_per_h, "km/h", 0.2777777777777778, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_ft_per_s, "ft/s", 0.3048, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_in_per_s, "in/s", 0.0254, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mph, "mph", 0.44704, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_kn, "kn", 1852.0 / 3600.0, 2);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-velocity";
                                    unit.DecimalsIndex = "generic-decimals-velocity";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                case 2:
                                    // Discharge
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Discharge;
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowLtSec, "l/s", 0.0010000000000000002, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowM3Sec, "m³/s", 1, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowFt3Sec, "ft³/s", 0.028316846592000004, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowAcftH, "ac-ft/h", 0.34263384376320005, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowUsGalSec, "USgal/s", 0.0037854117839999997, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowEnGalSec, "ENgal/s", 0.004546090000000002, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowMegallonsDay, "ML/d", 0.011574074074074077, 3);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.FlowM3H, "m³/h", 0.0002777777777777778, 1);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-discharge";
                                    unit.DecimalsIndex = "generic-decimals-discharge";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                // Volume builder for 3, 4 and 98; only index 3 receives the total
                                // key.
                                case 3:
                                case 4:
                                case 98:
                                    // Volume
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Volume;
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeL, "l", 0.0010000000000000002, 4);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeM3, "m³", 1, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeFt3, "ft³", 0.028316846592000004, 5);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeAcFt, "ac-ft", 1233.4818375475202, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeUsGal, "US gal", 0.0037854117839999997, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeEnGal, "EN gal", 0.004546090000000002, 6);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.VolumeMegal, "ML", 1000.0000000000002, 6);
                                    unit.Type = SetupAssistantUnitTypes.Sum;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 2;
                                    if (mtobject.Index == 3)
                                    {
                                        unit.UnitIndex = "generic-units-total-discharge";
                                    }
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                // In the temperature layout area is index 96, and 98 is treated as
                                // a volume.
                                case 96:
                                    // Area
                                    unit = new SetupAssistantUnitObject();
                                    unit.UnitList.Type = UnitListTypes.Area;
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaDM2, "dm²", 0.010000000000000002, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaM2, "m²", 1, 4);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaFT2, "ft²", 0.09290304, 2);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.AreaYD2, "yd²", 0.8361273600000002, 2);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 3;
                                    unit.UnitIndex = "generic-units-area";
                                    unit.DecimalsIndex = "generic-decimals-area";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;

                                case 6:
                                    // Temperature
                                    unit = new SetupAssistantUnitObject();
                                    // Temperature choices are a fixed list of three, and each
                                    // entry carries an offset as well as a factor.
                                    unit.UnitList.Type = UnitListTypes.Temperature;
                                    // Temperature entries take a factor and an offset. Example: °F
                                    // = °C × 1.8 + 32.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Celsius, "°C", 1, 0, 1);
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Fahrenheit, "°F", 1.8, 32, 1);
                                    // Kelvin has factor 1 and offset 273.15, so 20 °C is 293.15 K.
                                    // UpdateSchema writes the chosen entry's factor and offset
                                    // straight into the table's scale and offset.
                                    unit.UnitList.UnitDictionary.AddUnit(UnitTypes.Kelvin, "K", 1, 273.15, 1);
                                    unit.Type = SetupAssistantUnitTypes.Regular;
                                    unit.Label = mtobject.Label;
                                    // The table's current unit text is kept as Unit. UpdateSchema
                                    // finds the old and new entries by text in this list.
                                    unit.Unit = mtobject.Unit;
                                    unit.DecimalPlaces = mtobject.DecimalPlaces;
                                    unit.DecimalsMaximum = 2;
                                    unit.UnitIndex = "generic-units-temperature";
                                    unit.DecimalsIndex = "generic-decimals-temperature";
                                    unit.Modified = false;
                                    unit.OnModifiedChanging += OnModifiedChanging;
                                    _unitslist.Add(mtobject.Index, unit);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Skipped entirely when Modified is false. Otherwise the resolved mode decides which
        /// objects are rescaled in memory. Only the objects that then report Modified are written
        /// back at the end.
        /// </summary>
        public override void UpdateSchema(SchemaObject schema)
        {
            if (Modified)
            {
                // Each stays null unless the chosen branch assigns it. The write-back checks at
                // the end test each one for null.
                SchemaObject radarschema = null;
                SchemaObject updateschema = null;
                MeasurementTableListObject measurementtablelist = null;
                OutputSettingsObject outputsettings = null;
                LookupTableListObject levelgap = null;
                LookupTableListObject velocitygap = null;
                RadarUnitsObject radarunits = null;

                // This is the same mode fallback as in UpdateParameter. Both methods must agree,
                // or the keys would not match.
                int overlaymode = SchemaHelper.OverlayMode(schema);
                if ((overlaymode < OVERLAY_MODE_RADAR || overlaymode > OVERLAY_MODE_FLOW_TEMPERATURE) &&
                    UpdateSchemas != null &&
                    UpdateSchemas.Count > 0)
                {
                    overlaymode = SchemaHelper.OverlayMode(UpdateSchemas[0]);
                }

                switch (overlaymode)
                {
                    case OVERLAY_MODE_RADAR:
                        {
                            radarschema = schema;
                            if (UpdateSchemas != null &&
                                UpdateSchemas.Count > 0)
                            {
                                updateschema = UpdateSchemas[0];
                            }

                            radarunits = radarschema.Parameter.RadarUnits;

                            // Without an update schema the table list and output settings stay
                            // null, so no channel is rescaled. Only the radar units write-back can
                            // still run.
                            if (updateschema != null)
                            {
                                measurementtablelist = updateschema.Parameter.MeasurementTableList;
                                outputsettings = updateschema.Parameter.OutputSettings;
                            }

                            if (radarunits != null &&
                                measurementtablelist != null)
                            {
                                // In radar mode the discharge unit is keyed by table index 4.
                                // Changing it forces the volume channels 5, 10 and 97 to recompute
                                // their scale and time base.
                                SetupAssistantUnitObject dischargetotalunitmode = UnitObject(4);
                                // Forcing Modified on volumes 5, 10 and 97 makes the loop below
                                // recompute their scale and time base even when their own unit is
                                // unchanged.
                                if (dischargetotalunitmode != null &&
                                    dischargetotalunitmode.Modified)
                                {
                                    foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
                                    {
                                        int channelid = item.Key;
                                        if (channelid == 5 ||
                                            channelid == 10 ||
                                            channelid == 97)
                                        {
                                            // The flag is set directly on the unit, so from here
                                            // on GetModified reports true for this step.
                                            item.Value.Modified = true;
                                        }
                                    }
                                }

                                // Volume keys read the discharge unit through UnitObject(4) and
                                // use its current UnitType. They therefore follow a new discharge
                                // unit regardless of the dictionary's enumeration order.
                                foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
                                {
                                    SetupAssistantUnitObject unit = item.Value;
                                    // All three start as NaN. Only the level, velocity and
                                    // discharge keys compute them, each from its own radar
                                    // selection.
                                    double unittypeoldmult = double.NaN, unittypenewmult = double.NaN, modifiedmult = double.NaN;
                                    if (unit.Modified)
                                    {
                                        int channelid = item.Key;
                                        switch (channelid)
                                        {
                                            case 98:
                                                // Level
                                                unittypeoldmult = unit.UnitList.FactorOfType(unit.UnitList.TypeFromUnit(radarunits.SelectedLevelUnit.Value));
                                                // When the edited type equals the stored selection,
                                                // the ratio is 1 and only the type and decimals
                                                // change.
                                                unittypenewmult = unit.UnitList.FactorOfType(unit.UnitType);
                                                // The ratio turns values in the old unit into the
                                                // new one. Example: m (1) to cm (0.01) gives 1 /
                                                // 0.01 = 100, so a 2 m limit becomes 200 cm.
                                                modifiedmult = unittypeoldmult / unittypenewmult;
                                                // The new type and decimals go to the radar units
                                                // object, which the write-back at the end sends to
                                                // the radar schema.
                                                radarunits.LevelUnitType = unit.UnitType;
                                                radarunits.LevelDecimals = unit.Decimals;
                                                foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                                                {
                                                    switch (mtobject.Index)
                                                    {
                                                        // Entry 1 only takes the new unit text; its scale
                                                        // and offset are not changed.
                                                        case 1:
                                                            mtobject.Unit = unit.Unit;
                                                            break;
                                                        case 98:
                                                            // The scale is snapped to -0.5 in the old unit
                                                            // before rescaling, so the level scale stays a clean
                                                            // multiple after the unit change.
                                                            mtobject.Scale = CorrectScale(mtobject.Scale, unittypeoldmult, -0.5);
                                                            mtobject.Unit = unit.Unit;
                                                            mtobject.DecimalPlaces = unit.DecimalPlaces;
                                                            // Scale and offset are both multiplied so that the
                                                            // readings keep the same physical meaning in the new
                                                            // unit.
                                                            mtobject.Scale = mtobject.Scale * modifiedmult;
                                                            mtobject.Offset = mtobject.Offset * modifiedmult;
                                                            break;
                                                    }
                                                }
                                                // Output level
                                                if (outputsettings.AnalogOutputsActive)
                                                {
                                                    // Analog output 0 carries level, 1 velocity and 2
                                                    // discharge. Their range values are rescaled so they
                                                    // keep the same physical span.
                                                    outputsettings.AnalogOutputItems[0].Value *= modifiedmult;
                                                    outputsettings.AnalogOutputItems[0].Span *= modifiedmult;
                                                }
                                                // Only digital output 1 holds a channel limit. It is
                                                // rescaled only when its channel number (1 level, 2
                                                // velocity, 3 discharge) matches.
                                                if (outputsettings.DigitalOutputsActive &&
                                                    outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 1)
                                                {
                                                    // The hysteresis takes the same ratio as the limit,
                                                    // so both keep their physical size. Example: a limit
                                                    // of 1.5 m with hysteresis 0.1 becomes 150 and 10 in
                                                    // cm.
                                                    outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                    outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                                }
                                                break;

                                            // Velocity in radar mode only changes the unit text on
                                            // entries 2 and 6 and rescales output 1 and the
                                            // digital limit. No table scale is touched.
                                            case 2:
                                                // Velocity
                                                unittypeoldmult = unit.UnitList.FactorOfType(unit.UnitList.TypeFromUnit(radarunits.SelectedVelocityUnit.Value));
                                                unittypenewmult = unit.UnitList.FactorOfType(unit.UnitType);
                                                modifiedmult = unittypeoldmult / unittypenewmult;
                                                radarunits.VelocityUnitType = unit.UnitType;
                                                radarunits.VelocityDecimals = unit.Decimals;
                                                foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                                                {
                                                    switch (mtobject.Index)
                                                    {
                                                        case 2:
                                                        case 6:
                                                            mtobject.Unit = unit.Unit;
                                                            break;
                                                    }
                                                }
                                                // Output velocity
                                                if (outputsettings.AnalogOutputsActive)
                                                {
                                                    outputsettings.AnalogOutputItems[1].Value *= modifiedmult;
                                                    outputsettings.AnalogOutputItems[1].Span *= modifiedmult;
                                                }
                                                if (outputsettings.DigitalOutputsActive &&
                                                    outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 2)
                                                {
                                                    outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                    outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                                }
                                                break;

                                            // Discharge changes the unit text on entries 4 and 7
                                            // and rescales output 2. The volume channels are
                                            // handled under their own keys, which were already
                                            // flagged above.
                                            case 4:
                                                // Discharge
                                                unittypeoldmult = unit.UnitList.FactorOfType(unit.UnitList.TypeFromUnit(radarunits.SelectedDischargeUnit.Value));
                                                unittypenewmult = unit.UnitList.FactorOfType(unit.UnitType);
                                                modifiedmult = unittypeoldmult / unittypenewmult;
                                                radarunits.DischargeUnitType = unit.UnitType;
                                                radarunits.DischargeDecimals = unit.Decimals;
                                                foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                                                {
                                                    switch (mtobject.Index)
                                                    {
                                                        case 4:
                                                        case 7:
                                                            mtobject.Unit = unit.Unit;
                                                            break;
                                                    }
                                                }
                                                // Output discharge
                                                if (outputsettings.AnalogOutputsActive)
                                                {
                                                    outputsettings.AnalogOutputItems[2].Value *= modifiedmult;
                                                    outputsettings.AnalogOutputItems[2].Span *= modifiedmult;
                                                }
                                                if (outputsettings.DigitalOutputsActive &&
                                                    outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 3)
                                                {
                                                    outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                    outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                                }
                                                break;

                                            case 5:
                                            case 10:
                                            case 97:
                                                // Volume
                                                MeasurementTableObject volumemtobject = measurementtablelist.TableItemOfIndex(item.Key);
                                                if (volumemtobject == null)
                                                {
                                                    continue;
                                                }
                                                volumemtobject.Unit = unit.Unit;
                                                // With no discharge unit, the volume entry keeps its
                                                // new unit text but gets no new scale or time base.
                                                SetupAssistantUnitObject dischargeunit = UnitObject(4);
                                                if (dischargeunit == null)
                                                {
                                                    continue;
                                                }
                                                // The volume scale is derived from the current
                                                // discharge unit, not from any old value.
                                                volumemtobject.Scale = CalculateVolumeMult(dischargeunit.UnitType, volumemtobject.Unit);
                                                // TimeBase
                                                volumemtobject.TimeBase = MeasurementTableHelpers.TimeBaseTypeOfUnitType(dischargeunit.UnitType);
                                                break;

                                            // Area changes only the radar units object; no table
                                            // entries or outputs are changed for it in radar mode.
                                            case -1:
                                                // Area
                                                radarunits.AreaUnitType = unit.UnitType;
                                                radarunits.AreaDecimals = unit.Decimals;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case OVERLAY_MODE_FLOW:
                        {
                            // In flow mode the given schema provides the tables, the output
                            // settings and both lookup table lists.
                            updateschema = schema;
                            measurementtablelist = updateschema.Parameter.MeasurementTableList;
                            outputsettings = updateschema.Parameter.OutputSettings;
                            // In list A, X is rescaled with the level ratio and Y with the area
                            // ratio below. List B is not changed here and is only passed to the
                            // write-back check.
                            levelgap = updateschema.Parameter.LookupTableListA;
                            velocitygap = updateschema.Parameter.LookupTableListB;

                            // The first pass only marks dependent units and gathers dischargemult.
                            // It has to run fully before the second pass, which reads both.
                            double dischargemult = 1;
                            // The first pass reads each table entry's stored unit text as the old
                            // side. It must finish before the second pass overwrites that text
                            // with the new unit.
                            foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                            {
                                SetupAssistantUnitObject unit;
                                switch (mtobject.Index)
                                {
                                    case 1:
                                    case 98:
                                        // Velocity, Area
                                        unit = UnitObject(mtobject.Index);
                                        if (unit != null &&
                                            unit.Modified)
                                        {
                                            // A velocity or area change flags the discharge unit,
                                            // so the second pass rescales discharge even if its
                                            // own unit stayed the same. Its own ratio is then 1,
                                            // and only dischargemult applies.
                                            SetupAssistantUnitObject dischargeunit = UnitObject(2);
                                            if (dischargeunit != null)
                                            {
                                                dischargeunit.Modified = true;
                                            }
                                            UnitTypes unittypeold = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                            double unittypeoldmult = unit.UnitList.FactorOfType(unittypeold);
                                            UnitTypes unittypenew = unit.UnitList.TypeFromUnit(unit.Unit);
                                            // If both change, the ratios multiply: m/s to mm/s
                                            // (0.001) and m² to dm² (0.01) give a dischargemult of
                                            // 0.00001.
                                            double unittypenewmult = unit.UnitList.FactorOfType(unittypenew);
                                            // The discharge scale has to follow velocity × area,
                                            // so the new/old ratios of both are multiplied here.
                                            // This is the inverse of the modifiedmult used
                                            // elsewhere. Example: changing m/s to mm/s gives 0.001
                                            // / 1 = 0.001.
                                            dischargemult *= unittypenewmult / unittypeoldmult;
                                        }
                                        break;

                                    case 2:
                                        // Discharge
                                        unit = UnitObject(mtobject.Index);
                                        if (unit != null &&
                                            unit.Modified)
                                        {
                                            // A new discharge unit changes the time base and scale
                                            // of every volume total, so those units are flagged
                                            // for recalculation.
                                            foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
                                            {
                                                // Flagging by key reaches only units that exist; a
                                                // volume index with no table entry is simply not in
                                                // the dictionary.
                                                int channelid = item.Key;
                                                if (channelid == 3 ||
                                                    channelid == 4 ||
                                                    channelid == 97)
                                                {
                                                    item.Value.Modified = true;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }

                            // The second pass rescales each table entry that has a modified unit.
                            // Indexes outside the listed cases get no unit object and are passed
                            // over.
                            foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                            {
                                SetupAssistantUnitObject unit = null;
                                switch (mtobject.Index)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 97:
                                    case 98:
                                        unit = UnitObject(mtobject.Index);
                                        break;
                                }

                                if (unit != null &&
                                    unit.Modified)
                                {
                                    // The ratio is old factor over new. A unit whose text did not
                                    // change gives 1; this happens for a discharge unit flagged
                                    // only by velocity or area, or a volume flagged only by
                                    // discharge.
                                    UnitTypes unittypeold = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                    double unittypeoldmult = unit.UnitList.FactorOfType(unittypeold);
                                    UnitTypes unittypenew = unit.UnitList.TypeFromUnit(unit.Unit);
                                    double unittypenewmult = unit.UnitList.FactorOfType(unittypenew);
                                    double modifiedmult = unittypeoldmult / unittypenewmult;

                                    // Unit text and decimals are written before the per-channel
                                    // steps, so the volume case below already passes the new text
                                    // to CalculateVolumeMult.
                                    mtobject.Unit = unit.Unit;
                                    mtobject.DecimalPlaces = unit.DecimalPlaces;

                                    switch (mtobject.Index)
                                    {
                                        case 0:
                                            // Level
                                            mtobject.Scale = CorrectScale(mtobject.Scale, unittypeoldmult, OverlayDeviceConstants.PQ_V1_LEVEL_SCALES);
                                            mtobject.Scale = mtobject.Scale * modifiedmult;
                                            mtobject.Offset = mtobject.Offset * modifiedmult;
                                            if (levelgap != null &&
                                                levelgap.Active)
                                            {
                                                foreach (LookupTableObject lt in levelgap.LookupTableItems)
                                                {
                                                    // Lookup X values are levels, so they take the level
                                                    // ratio.
                                                    lt.X *= modifiedmult;
                                                }
                                            }
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[0].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[0].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 1)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 1:
                                            // Velocity
                                            mtobject.Scale = CorrectScale(mtobject.Scale, unittypeoldmult, 1);
                                            mtobject.Scale *= modifiedmult;
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[1].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[1].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 2)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 2:
                                            // Discharge
                                            modifiedmult = modifiedmult * dischargemult;
                                            mtobject.Scale = mtobject.Scale * modifiedmult;
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[2].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[2].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 3)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 3:
                                        case 4:
                                        case 97:
                                            // Volume
                                            SetupAssistantUnitObject flowunit = UnitObject(2);
                                            if (flowunit != null)
                                            {
                                                // Volumes are recomputed from the discharge unit
                                                // instead of being scaled by a ratio.
                                                mtobject.Scale = CalculateVolumeMult(flowunit.UnitType, mtobject.Unit);
                                                // TimeBase
                                                mtobject.TimeBase = MeasurementTableHelpers.TimeBaseTypeOfUnitType(flowunit.UnitType);
                                            }
                                            break;

                                        // The area table entry only gets the new unit text and
                                        // decimals above. The ratio is applied to the Y values of
                                        // lookup list A when that list is active.
                                        case 98:
                                            // Area
                                            if (levelgap != null &&
                                                levelgap.Active)
                                            {
                                                foreach (LookupTableObject lt in levelgap.LookupTableItems)
                                                {
                                                    // Lookup Y values are areas, so they take the area
                                                    // ratio.
                                                    lt.Y *= modifiedmult;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        break;

                    case OVERLAY_MODE_FLOW_TEMPERATURE:
                        {
                            // Same two-pass scheme as flow mode, using the temperature layout.
                            // Unlike flow mode, the level scale here is converted by the ratio
                            // without CorrectScale.
                            updateschema = schema;
                            measurementtablelist = updateschema.Parameter.MeasurementTableList;
                            outputsettings = updateschema.Parameter.OutputSettings;
                            levelgap = updateschema.Parameter.LookupTableListA;
                            velocitygap = updateschema.Parameter.LookupTableListB;

                            // Collected in the first pass from velocity (1) and area (96) as
                            // new-over-old factors, then applied to discharge in the second pass.
                            double dischargemult = 1;
                            foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                            {
                                SetupAssistantUnitObject unit;
                                switch (mtobject.Index)
                                {
                                    case 1:
                                    case 96:
                                        // Velocity, Area
                                        unit = UnitObject(mtobject.Index);
                                        if (unit != null &&
                                            unit.Modified)
                                        {
                                            // Flagging discharge here does what it does in flow
                                            // mode: it makes sure the second pass visits
                                            // discharge.
                                            SetupAssistantUnitObject dischargeunit = UnitObject(2);
                                            if (dischargeunit != null)
                                            {
                                                dischargeunit.Modified = true;
                                            }
                                            UnitTypes unittypeold = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                            double unittypeoldmult = unit.UnitList.FactorOfType(unittypeold);
                                            UnitTypes unittypenew = unit.UnitList.TypeFromUnit(unit.Unit);
                                            double unittypenewmult = unit.UnitList.FactorOfType(unittypenew);
                                            // This accumulates the same velocity × area correction
                                            // for the temperature layout, where area is channel
                                            // 96.
                                            dischargemult *= unittypenewmult / unittypeoldmult;
                                        }
                                        break;

                                    case 2:
                                        // Discharge
                                        unit = UnitObject(mtobject.Index);
                                        if (unit != null &&
                                            unit.Modified)
                                        {
                                            // In the temperature layout channel 98 is a volume,
                                            // not an area, so it is flagged along with 3 and 4.
                                            foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
                                            {
                                                int channelid = item.Key;
                                                if (channelid == 3 ||
                                                    channelid == 4 ||
                                                    channelid == 98)
                                                {
                                                    item.Value.Modified = true;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }

                            // Second pass as in flow mode, with 6 and 96 added and 98 handled as a
                            // volume.
                            foreach (MeasurementTableObject mtobject in measurementtablelist.MeasurementTableItems)
                            {
                                SetupAssistantUnitObject unit = null;
                                switch (mtobject.Index)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 6:
                                    case 96:
                                    case 97:
                                    case 98:
                                        unit = UnitObject(mtobject.Index);
                                        break;
                                }

                                // Temperature (6) joins here; below, its scale and offset are
                                // replaced rather than multiplied.
                                if (unit != null &&
                                    unit.Modified)
                                {
                                    UnitTypes unittypeold = unit.UnitList.TypeFromUnit(mtobject.Unit);
                                    double unittypeoldmult = unit.UnitList.FactorOfType(unittypeold);
                                    UnitTypes unittypenew = unit.UnitList.TypeFromUnit(unit.Unit);
                                    double unittypenewmult = unit.UnitList.FactorOfType(unittypenew);
                                    double modifiedmult = unittypeoldmult / unittypenewmult;

                                    mtobject.Unit = unit.Unit;
                                    mtobject.DecimalPlaces = unit.DecimalPlaces;

                                    switch (mtobject.Index)
                                    {
                                        case 0:
                                            // Level
                                            mtobject.Scale = mtobject.Scale * modifiedmult;
                                            mtobject.Offset = mtobject.Offset * modifiedmult;
                                            if (levelgap != null &&
                                                levelgap.Active)
                                            {
                                                foreach (LookupTableObject lt in levelgap.LookupTableItems)
                                                {
                                                    lt.X *= modifiedmult;
                                                }
                                            }
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[0].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[0].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 1)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 1:
                                            // Velocity
                                            mtobject.Scale = CorrectScale(mtobject.Scale, unittypeoldmult, 1);
                                            mtobject.Scale *= modifiedmult;
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[1].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[1].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 2)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 2:
                                            // Discharge
                                            modifiedmult = modifiedmult * dischargemult;
                                            mtobject.Scale = mtobject.Scale * modifiedmult;
                                            if (outputsettings.AnalogOutputsActive)
                                            {
                                                outputsettings.AnalogOutputItems[2].Value *= modifiedmult;
                                                outputsettings.AnalogOutputItems[2].Span *= modifiedmult;
                                            }
                                            if (outputsettings.DigitalOutputsActive &&
                                                outputsettings.DigitalOutputItems[1].MeasurementChannelNumber == 3)
                                            {
                                                outputsettings.DigitalOutputItems[1].LimitValue *= modifiedmult;
                                                outputsettings.DigitalOutputItems[1].LimitHysteresis *= modifiedmult;
                                            }
                                            break;

                                        case 3:
                                        case 4:
                                        case 98:
                                            // Volume
                                            SetupAssistantUnitObject flowunit = UnitObject(2);
                                            // In this layout index 98 takes the volume path, while
                                            // in flow mode the same index goes to the area path.
                                            if (flowunit != null)
                                            {
                                                mtobject.Scale = CalculateVolumeMult(flowunit.UnitType, mtobject.Unit);
                                                // TimeBase
                                                mtobject.TimeBase = MeasurementTableHelpers.TimeBaseTypeOfUnitType(flowunit.UnitType);
                                            }
                                            break;

                                        case 96:
                                            // Area
                                            if (levelgap != null &&
                                                levelgap.Active)
                                            {
                                                foreach (LookupTableObject lt in levelgap.LookupTableItems)
                                                {
                                                    lt.Y *= modifiedmult;
                                                }
                                            }
                                            break;

                                        case 6:
                                            // Temperature
                                            mtobject.Scale = unit.UnitList.FactorOfType(unittypenew);
                                            mtobject.Offset = unit.UnitList.OffsetOfType(unittypenew);
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                }
                // Only the tables touched by the rescaling are written back, so unchanged
                // parameters leave the schema as it was.
                if (measurementtablelist != null &&
                    measurementtablelist.Modified)
                {
                    // Each parameter object writes itself to the schema it is given. Tables,
                    // outputs and lookup lists all go to updateschema.
                    measurementtablelist.UpdateSchema(updateschema);
                }
                // Output settings are written once after all channels, so several changed channels
                // still lead to a single write.
                if (outputsettings != null &&
                    outputsettings.Modified)
                {
                    outputsettings.UpdateSchema(updateschema);
                }
                if (levelgap != null &&
                    levelgap.Modified)
                {
                    levelgap.UpdateSchema(updateschema);
                }
                if (velocitygap != null &&
                    velocitygap.Modified)
                {
                    velocitygap.UpdateSchema(updateschema);
                }
                if (radarunits != null &&
                    radarunits.Modified)
                {
                    // Radar units belong to the radar schema, whereas the tables are written to
                    // the update schema.
                    radarunits.UpdateSchema(radarschema);
                }

                // The editor copy is moved into the schema's own common settings first, and only
                // then does that object write itself. The copy must come first so the written
                // object holds the edited values.
                if (_commonsettings != null && _commonsettings.Modified)
                {
                    // Must always be set
                    updateschema.Parameter.CommonSettings.CopyParameterFromEditor(_commonsettings);
                    // Update schema
                    updateschema.Parameter.CommonSettings.UpdateSchema(updateschema);
                }
            }
        }
        // Methods //
        private void OnModifiedChanging(object sender, System.EventArgs e)
        {
            // Any change to a unit is raised as Modified, and the other steps are told about it
            // through the mediator.
            RaisePropertyChanged(() => Modified);
            // Passes null as the message, so colleagues learn only that a step changed, not which
            // unit.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
        }

        /// <summary>
        /// This is a linear scan by key. It returns null when the channel is not in the list.
        /// </summary>
        private SetupAssistantUnitObject UnitObject(int channelid)
        {
            // Keys are unique, so at most one entry matches, and Equals on int compares values.
            // Example: UnitObject(4) returns the discharge unit in radar mode but a volume unit in
            // flow mode.
            foreach (KeyValuePair<int, SetupAssistantUnitObject> item in _unitslist)
            {
                if (item.Key.Equals(channelid))
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Snaps a scale back to the default when converted to the old unit. Both branches set
        /// defaultscale / oldunitmult, so unless the old-unit scale is exactly the default, the
        /// stored scale is replaced. Example: scale 1000 with mm (0.001) gives 1.0; with default 1
        /// the result is 1 / 0.001 = 1000.
        /// </summary>
        private double CorrectScale(double measurementscale, double oldunitmult, double defaultscale)
        {
            // Example with default -0.5 and old factor 1: a scale of exactly -0.5 is kept, and any
            // other value becomes -0.5. With factor 0.01 the result is -50.
            double oldunitscale = measurementscale * oldunitmult;
            if (!Equals(oldunitscale, defaultscale))
            {
                if (ValueHelper.DoubleEqual(oldunitscale, defaultscale))
                {
                    measurementscale = defaultscale / oldunitmult;
                }
                else
                {
                    measurementscale = defaultscale / oldunitmult;
                }
            }
            return measurementscale;
        }

        /// <summary>
        /// Only snaps a scale to one of the listed defaults when it is close to it but not exactly
        /// equal. If nothing matches, the scale is returned unchanged. Example: scale 0.99999 with
        /// old multiplier 1 and a default of 1 returns 1 / 1 = 1.
        /// </summary>
        private double CorrectScale(double measurementscale, double oldunitmult, double[] defaultscales)
        {
            double oldunitscale = measurementscale * oldunitmult;
            // Defaults are tried in array order, and the first exact or near match decides.
            foreach (double item in defaultscales)
            {
                // An exact match means the scale already sits on a default, so it is returned
                // untouched.
                if (Equals(oldunitscale, item))
                {
                    return measurementscale;
                }

                // Nearly equal values are rebuilt from the default, which removes floating point
                // drift left by earlier rescales.
                if (ValueHelper.DoubleEqual(oldunitscale, item))
                {
                    measurementscale = item / oldunitmult;
                    return measurementscale;
                }
            }
            // No match returns the scale unchanged. The single-default overload differs: it
            // returns default / old factor whenever the old-unit scale is not exactly the default.
            return measurementscale;
        }

        /// <summary>
        /// Returns the scale that turns the volume derived from the discharge unit into the chosen
        /// volume unit. The result is 1 when the two volume types are the same. Example: if the
        /// discharge unit maps to m³ (factor 1) and the chosen unit is l (about 0.001), the result
        /// is 1 / 0.001 = 1000.
        /// </summary>
        private double CalculateVolumeMult(UnitTypes flowunittype, string volumeunit)
        {
            // The volume type that matches the discharge type comes from MeasurementTableHelpers.
            // Both factors are then read from the global volume list, not from the unit's own
            // list.
            UnitTypes volumetype = MeasurementTableHelpers.VolumeUnitTypeOfDischargeUnitType(flowunittype);
            UnitTypes unittype = ((UnitList)UnitVolumeList.Instance).TypeFromUnit(volumeunit);
            if (volumetype != unittype)
            {
                // Example: a discharge unit mapping to l (factor 0.001) with m³ chosen (1) gives
                // 0.001 / 1 = 0.001.
                double mult = ((UnitList)UnitVolumeList.Instance).FactorOfType(volumetype);
                double factor = ((UnitList)UnitVolumeList.Instance).FactorOfType(unittype);
                // This is the ratio of the two factors relative to the standard unit, so that
                // volume = discharge integral × mult.
                return mult / factor;
            }
            return 1;
        }

        /// <summary>
        /// Null units count as not matching, so the filtered lists never contain null.
        /// </summary>
        private bool FilterTypeMethod(SetupAssistantUnitObject unit, SetupAssistantUnitTypes type)
        {
            if (unit == null)
            {
                return false;
            }
            return unit.Type == type;
        }

        /// <summary>
        /// Keeps the source order, and returns an empty collection, not null, when nothing matches.
        /// </summary>
        private ObservableCollection<SetupAssistantUnitObject> GetFilteredUnits(ObservableCollection<SetupAssistantUnitObject> units, SetupAssistantUnitTypes type)
        {
            ObservableCollection<SetupAssistantUnitObject> retval = new ObservableCollection<SetupAssistantUnitObject>();
            foreach (SetupAssistantUnitObject item in units.Where(p => FilterTypeMethod(p, type)))
            {
                retval.Add(item);
            }
            return retval;
        }
    }
}
