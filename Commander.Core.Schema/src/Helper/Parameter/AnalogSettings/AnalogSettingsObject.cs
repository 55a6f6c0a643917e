/*
 * Keeps the analog input settings of one device configuration in fields that a view binds to, and
 * moves them between a schema tree and that view. CreateParameter clears the object, marks which
 * settings the schema offers and reads the warm-up and SDI-12 bounds. UpdateParameter then fills
 * the choice lists and loads the current values through the setters. UpdateSchema maps the values
 * back to schema IDs and writes them into the items. Editor copies come from
 * CopyParameterToEditor, which shares the choice-list dictionaries by reference, and
 * CopyParameterFromEditor takes values back only when the editor reports a change. The value
 * setters set Modified, which broadcasts a mediator message whenever it flips, and the loading and
 * copying methods reset it afterwards.
 */
using Commander.Core.Schema.Converters.Parameter.AnalogSettings;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;
using static Commander.Core.Base.Helpers.Mediators.MediatorConstants;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Parameter.AnalogSettings
{
    /// <summary>
    /// Editing model for the analog input settings of one device configuration. It reads values
    /// from the schema tree, offers them as choice lists and writes them back. Each setting pairs a
    /// value with an "active" flag. The flag is true only when the schema contains the matching
    /// item, and the flag itself is never written back.
    /// </summary>
    public class AnalogSettingsObject : MvxNotifyPropertyChanged
    {
        #region fields

        // item active
        private bool _sensorsupply5v12vactive;
        /// <summary>
        /// This field has no initializer, so a new object starts at
        /// default(AnalogSettingsParameterSensorSupplies). Clear sets Off, and the two agree only
        /// if Off is the enum's zero member. The same applies to the other value fields below that
        /// have no initializer.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupply5v12v;
        private bool _sensorsupply5vactive;
        /// <summary>
        /// Each value field sits directly under its active flag. The values change through their
        /// property setters. The flags change only in Clear, CreateParameter and CopyInformation,
        /// and no setter reads them.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupply5v;
        private bool _sensorsupply12vactive;
        /// <summary>
        /// Like the other sensor-supply values, this one uses the SensorSupply helper and the
        /// sensor-supply converter for labels and schema IDs. Only the schema index differs.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupply12v;
        private bool _sensorsupplysw2active;
        /// <summary>
        /// Same pattern as the other sensor supplies. It has its own choice list, so its combo can
        /// offer a different set of supplies than the others.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupplysw2;
        private bool _sensorsupply12v14vactive;
        private AnalogSettingsParameterSensorSupplies _sensorsupply12v14v;
        private bool _sensorreference2_5vactive;
        /// <summary>
        /// Typed as a sensor supply even though the schema index names a reference. It goes through
        /// the same helper, converter and Off default as the supplies above.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorreference2_5v;
        private bool _extendedsupplyactive;
        /// <summary>
        /// Shares its enum type, helper and converter with _supply12vor14v below. The two differ in
        /// their defaults: Off here, U12V there.
        /// </summary>
        private AnalogSettingsParameterExtendedSupplies _extendedsupply;
        private bool _supply12vor14vactive;
        /// <summary>
        /// This default is also the value Clear restores and the fallback used when the value is
        /// written back to the schema.
        /// </summary>
        private AnalogSettingsParameterExtendedSupplies _supply12vor14v = AnalogSettingsParameterExtendedSupplies.U12V;
        private bool _sensorsupplyexternalactive;
        /// <summary>
        /// This is the only setting whose type comes from the common settings namespace. It maps
        /// through CommonSettingsParameterHelpers.OnOff and
        /// CommonSettingsParameterOnOffValueConverter instead of the analog helpers.
        /// </summary>
        private CommonSettingsParameterOnOff _sensorsupplyexternal;
        private bool _switchusageactive;
        /// <summary>
        /// Its display label is the only one whose converter receives the stored _schema as
        /// parameter. The text can therefore depend on which schema the object was last built from.
        /// </summary>
        private AnalogSettingsParameterSwitchUsages _switchusage;
        /// <summary>
        /// Set by CreateParameter whenever generic-warm-up-time exists, whatever the item's type.
        /// This differs from the maximum, which is read only from integer or float items.
        /// </summary>
        private bool _holdbacktimeactive;
        /// <summary>
        /// Warm-up time starts at 0.1. Clear resets it to this value directly, without going
        /// through the HoldbackTime setter.
        /// </summary>
        private double _holdbacktime = 0.1;
        /// <summary>
        /// The ADC rate flag and value are declared on either side of the warm-up maximum. The
        /// pairing is still flag, then value.
        /// </summary>
        private bool _adcrateactive;
        /// <summary>
        /// Upper clamp bound for HoldbackTime. CreateParameter replaces it with the schema item's
        /// Maximum, falling back to 250.
        /// </summary>
        private double _holdbacktimemaximum = 250;
        /// <summary>
        /// Frequency_62Hz is the start value, the value Clear restores and the fallback
        /// UpdateSchema passes for this item.
        /// </summary>
        private AnalogSettingsParameterADCRates _adcrate = AnalogSettingsParameterADCRates.Frequency_62Hz;
        private bool _adcfilteractive;
        /// <summary>
        /// No initializer here, while Clear sets ADCFilter to Off. See the note at
        /// _sensorsupply5v12v about enum defaults.
        /// </summary>
        private AnalogSettingsParameterADCFilters _adcfilter;
        private bool _an3ntypeactive;
        /// <summary>
        /// U2_5V is the start value of every analog type field. Clear restores it and UpdateSchema
        /// uses it as the write-back fallback, for AN3 and AN4 as well as signal types 1 to 8.
        /// </summary>
        private AnalogSettingsParameterAnalogTypes _an3ntype = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _an4dtypeactive;
        private AnalogSettingsParameterAnalogTypes _an4dtype = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype1active;
        /// <summary>
        /// Signal types 1 to 8 each keep their own value and flag. All eight look up their labels
        /// in the single _analogtypecomboitems list.
        /// </summary>
        private AnalogSettingsParameterAnalogTypes _analogtype1 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype2active;
        private AnalogSettingsParameterAnalogTypes _analogtype2 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype3active;
        private AnalogSettingsParameterAnalogTypes _analogtype3 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype4active;
        private AnalogSettingsParameterAnalogTypes _analogtype4 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype5active;
        private AnalogSettingsParameterAnalogTypes _analogtype5 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype6active;
        private AnalogSettingsParameterAnalogTypes _analogtype6 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype7active;
        private AnalogSettingsParameterAnalogTypes _analogtype7 = AnalogSettingsParameterAnalogTypes.U2_5V;
        private bool _analogtype8active;
        private AnalogSettingsParameterAnalogTypes _analogtype8 = AnalogSettingsParameterAnalogTypes.U2_5V;
        /// <summary>
        /// Becomes true only when the schema's duration item is a SchemaItemInteger. A duration
        /// item of another type is still read for its value in UpdateParameter.
        /// </summary>
        private bool _sdi12maxmeasurementdurationactive;
        /// <summary>
        /// SDI-12 duration defaults to 20 and is clamped to the range 1..250 until CreateParameter
        /// reads the schema item's Minimum and Maximum.
        /// </summary>
        private int _sdi12maxmeasurementduration = 20;
        /// <summary>
        /// Neither bound is reset by Clear. If a later schema has no integer duration item, the
        /// bounds from the earlier schema stay in force for the setter.
        /// </summary>
        private int _sdi12maxmeasurementdurationminimum = 1;
        /// <summary>
        /// Example: a schema with Minimum "5" and Maximum "100" narrows the range to 5..100. A
        /// value of 20 then passes unchanged, and 150 is stored as 100.
        /// </summary>
        private int _sdi12maxmeasurementdurationmaximum = 250;
        /// <summary>
        /// These four SDI-12 flags have no value field. They only report whether the matching
        /// command item exists, and they are never written back to the schema.
        /// </summary>
        private bool _sdi12sensorsearchactive;
        private bool _sdi12changesensoraddressactive;
        private bool _sdi12askforasensoraddressactive;
        private bool _sdi12communicationactive;

        // itemscombo
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorsupply5v12vcomboitems;
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorsupply5vcomboitems;
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorsupply12Vcomboitems;
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorsupplysw2comboitems;
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorsupply12V14Vcomboitems;
        private Dictionary<AnalogSettingsParameterSensorSupplies, string> _sensorreference2_5vcomboitems;
        /// <summary>
        /// Holds the entries for ExtendedSupply only. Supply12VOr14V has its own list, even though
        /// both use the same enum and converter.
        /// </summary>
        private Dictionary<AnalogSettingsParameterExtendedSupplies, string> _extendedsupplycomboitems;
        private Dictionary<AnalogSettingsParameterExtendedSupplies, string> _supply12vor14vcomboitems;
        private Dictionary<CommonSettingsParameterOnOff, string> _sensorsupplyexternalcomboitems;
        private Dictionary<AnalogSettingsParameterSwitchUsages, string> _switchusagecomboitems;
        private Dictionary<AnalogSettingsParameterADCRates, string> _adcratecomboitems;
        private Dictionary<AnalogSettingsParameterADCFilters, string> _adcfiltercomboitems;
        /// <summary>
        /// AN3 and AN4 each have a private list, because their IDs map through their own helpers,
        /// An3NType and An4DType, rather than the shared AnalogType helper.
        /// </summary>
        private Dictionary<AnalogSettingsParameterAnalogTypes, string> _an3ntypecomboitems;
        private Dictionary<AnalogSettingsParameterAnalogTypes, string> _an4dtypecomboitems;
        /// <summary>
        /// This single list backs the Selected properties of all eight analog signal types, unlike
        /// the per-setting lists above.
        /// </summary>
        private Dictionary<AnalogSettingsParameterAnalogTypes, string> _analogtypecomboitems;

        /// <summary>
        /// Schema this object was last built from or updated with. The SwitchUsage converter also
        /// receives it as its parameter.
        /// </summary>
        private SchemaObject _schema;

        /// <summary>
        /// Backing flag for Modified. Clear writes it directly, so that reset raises no
        /// notification and sends no mediator message.
        /// </summary>
        private bool _modified;

        #endregion

        #region inits

        /// <summary>
        /// All choice lists start empty, not null, so the Selected* getters can be read before
        /// UpdateParameter has filled them.
        /// </summary>
        public AnalogSettingsObject(SchemaObject schema)
        {
            // The constructor does no null check. SelectedSwitchUsage and UpdateSchema read this
            // field, so a null schema passed here must be replaced through CreateParameter or
            // UpdateParameter before UpdateSchema runs.
            _schema = schema;

            // Each instance starts with its own empty dictionaries. CopyComboItems later replaces
            // these references with the source object's lists, and these instances are then no
            // longer used.
            _sensorsupply5v12vcomboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _sensorsupply5vcomboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _sensorsupply12Vcomboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _sensorsupplysw2comboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _sensorsupply12V14Vcomboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _sensorreference2_5vcomboitems = new Dictionary<AnalogSettingsParameterSensorSupplies, string>();
            _extendedsupplycomboitems = new Dictionary<AnalogSettingsParameterExtendedSupplies, string>();
            _supply12vor14vcomboitems = new Dictionary<AnalogSettingsParameterExtendedSupplies, string>();
            _sensorsupplyexternalcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _switchusagecomboitems = new Dictionary<AnalogSettingsParameterSwitchUsages, string>();
            _adcratecomboitems = new Dictionary<AnalogSettingsParameterADCRates, string>();
            _adcfiltercomboitems = new Dictionary<AnalogSettingsParameterADCFilters, string>();
            _an3ntypecomboitems = new Dictionary<AnalogSettingsParameterAnalogTypes, string>();
            _an4dtypecomboitems = new Dictionary<AnalogSettingsParameterAnalogTypes, string>();
            _analogtypecomboitems = new Dictionary<AnalogSettingsParameterAnalogTypes, string>();
        }

        #endregion

        #region properties

        // item active
        public bool SensorSupply5V12VActive => _sensorsupply5v12vactive;

        /// <summary>
        /// The setter accepts any enum value. It neither checks the active flag nor checks that the
        /// value appears in SensorSupply5V12VComboItems. A value missing from the list is still
        /// shown, with the converter label built by SelectedSensorSupply5V12V.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupply5V12V
        {
            get { return _sensorsupply5v12v; }
            set
            {
                // The equality check keeps a re-assignment of the same value from marking the
                // object modified. The same guard is used in every value setter below.
                if (_sensorsupply5v12v != value)
                {
                    _sensorsupply5v12v = value;

                    // Modified is set before the property notifications. The Modified notification
                    // and the mediator message for a first edit therefore go out before the view
                    // hears of the new value.
                    Modified = true;

                    RaisePropertyChanged(() => SensorSupply5V12V);
                    // The combo binds to SelectedSensorSupply5V12V, so it must be notified too, or
                    // the view keeps showing the old choice.
                    RaisePropertyChanged(() => SelectedSensorSupply5V12V);
                }
            }
        }

        public bool SensorSupply5VActive => _sensorsupply5vactive;

        /// <summary>
        /// Same guard and double notification as SensorSupply5V12V. The view needs
        /// SelectedSensorSupply5V to resolve the matching entry in its own list.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupply5V
        {
            get { return _sensorsupply5v; }
            set
            {
                if (_sensorsupply5v != value)
                {
                    _sensorsupply5v = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorSupply5V);
                    RaisePropertyChanged(() => SelectedSensorSupply5V);
                }
            }
        }

        public bool SensorSupply12VActive => _sensorsupply12vactive;

        /// <summary>
        /// Assigning the same value twice raises nothing. Assigning a new one marks the object
        /// modified and refreshes both the value and its Selected pair.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupply12V
        {
            get { return _sensorsupply12v; }
            set
            {
                if (_sensorsupply12v != value)
                {
                    _sensorsupply12v = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorSupply12V);
                    RaisePropertyChanged(() => SelectedSensorSupply12V);
                }
            }
        }

        public bool SensorSupplySW2Active => _sensorsupplysw2active;

        /// <summary>
        /// Follows the SensorSupply5V12V setter. Only the backing field and the Selected property
        /// it refreshes differ.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupplySW2
        {
            get { return _sensorsupplysw2; }
            set
            {
                if (_sensorsupplysw2 != value)
                {
                    _sensorsupplysw2 = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorSupplySW2);
                    RaisePropertyChanged(() => SelectedSensorSupplySW2);
                }
            }
        }

        public bool SensorSupply12V14VActive => _sensorsupply12v14vactive;

        /// <summary>
        /// Same setter pattern. Its choice list comes from mrl-sensor-supply-12v-14v and is filled
        /// independently of the other supplies.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupply12V14V
        {
            get { return _sensorsupply12v14v; }
            set
            {
                if (_sensorsupply12v14v != value)
                {
                    _sensorsupply12v14v = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorSupply12V14V);
                    RaisePropertyChanged(() => SelectedSensorSupply12V14V);
                }
            }
        }

        public bool SensorReference2_5VActive => _sensorreference2_5vactive;

        /// <summary>
        /// Same pattern. Clear sets it to Off through this setter, so Clear itself can raise
        /// Modified for this value.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorReference2_5V
        {
            get { return _sensorreference2_5v; }
            set
            {
                if (_sensorreference2_5v != value)
                {
                    _sensorreference2_5v = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorReference2_5V);
                    RaisePropertyChanged(() => SelectedSensorReference2_5V);
                }
            }
        }

        public bool ExtendedSupplyActive => _extendedsupplyactive;

        /// <summary>
        /// ExtendedSupply changes refresh SelectedExtendedSupply, which looks up labels in
        /// ExtendedSupplyComboItems rather than in the Supply12VOr14V list.
        /// </summary>
        public AnalogSettingsParameterExtendedSupplies ExtendedSupply
        {
            get { return _extendedsupply; }
            set
            {
                if (_extendedsupply != value)
                {
                    _extendedsupply = value;

                    Modified = true;

                    RaisePropertyChanged(() => ExtendedSupply);
                    RaisePropertyChanged(() => SelectedExtendedSupply);
                }
            }
        }

        public bool Supply12VOr14VActive => _supply12vor14vactive;

        /// <summary>
        /// Starts at U12V instead of Off. Clear therefore raises notifications here only when the
        /// value differs from U12V.
        /// </summary>
        public AnalogSettingsParameterExtendedSupplies Supply12VOr14V
        {
            get { return _supply12vor14v; }
            set
            {
                if (_supply12vor14v != value)
                {
                    _supply12vor14v = value;

                    Modified = true;

                    RaisePropertyChanged(() => Supply12VOr14V);
                    RaisePropertyChanged(() => SelectedSupply12VOr14V);
                }
            }
        }

        public bool SensorSupplyExternalActive => _sensorsupplyexternalactive;

        /// <summary>
        /// The On/Off value reuses the common setting converter for its fallback label, so labels
        /// match other common settings that share CommonSettingsParameterOnOff.
        /// </summary>
        public CommonSettingsParameterOnOff SensorSupplyExternal
        {
            get { return _sensorsupplyexternal; }
            set
            {
                if (_sensorsupplyexternal != value)
                {
                    _sensorsupplyexternal = value;

                    Modified = true;

                    RaisePropertyChanged(() => SensorSupplyExternal);
                    RaisePropertyChanged(() => SelectedSensorSupplyExternal);
                }
            }
        }

        public bool SwitchUsageActive => _switchusageactive;

        /// <summary>
        /// Changing SwitchUsage refreshes SelectedSwitchUsage, whose fallback label is converted
        /// with _schema. The label can therefore change when the schema changes, even for the same
        /// enum value.
        /// </summary>
        public AnalogSettingsParameterSwitchUsages SwitchUsage
        {
            get { return _switchusage; }
            set
            {
                if (_switchusage != value)
                {
                    _switchusage = value;

                    Modified = true;

                    RaisePropertyChanged(() => SwitchUsage);
                    RaisePropertyChanged(() => SelectedSwitchUsage);
                }
            }
        }

        public bool HoldbackTimeActive => _holdbacktimeactive;

        /// <summary>
        /// Input is clamped to the range 0.._holdbacktimemaximum before the change check. With a
        /// maximum of 250, setting 300 stores 250 and setting -1 stores 0.
        /// </summary>
        public double HoldbackTime
        {
            // Reads return the stored, already-clamped number, never the raw input given to the
            // setter.
            get { return _holdbacktime; }
            set
            {
                // The lower bound is a fixed 0, not read from the schema. A value of 0.05 is
                // therefore kept unchanged, although the default is 0.1.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > _holdbacktimemaximum)
                {
                    // The upper bound comes from _holdbacktimemaximum. With a schema maximum of
                    // 60, setting 100 stores 60. Clear does not restore the bound to 250.
                    value = _holdbacktimemaximum;
                }

                // A clamped value equal to the current one counts as no change, so Modified stays
                // as it was.
                if (_holdbacktime != value)
                {
                    _holdbacktime = value;

                    Modified = true;

                    // Only HoldbackTime is raised, because a free number has no Selected pair or
                    // choice list.
                    RaisePropertyChanged(() => HoldbackTime);
                }
            }
        }

        public bool ADCRateActive => _adcrateactive;

        /// <summary>
        /// ADCRate values come from mrl-adc-conversion-rate. The setter refreshes SelectedADCRate
        /// so the combo follows the new rate.
        /// </summary>
        public AnalogSettingsParameterADCRates ADCRate
        {
            get { return _adcrate; }
            set
            {
                if (_adcrate != value)
                {
                    _adcrate = value;

                    Modified = true;

                    RaisePropertyChanged(() => ADCRate);
                    RaisePropertyChanged(() => SelectedADCRate);
                }
            }
        }

        public bool ADCFilterActive => _adcfilteractive;

        /// <summary>
        /// Same guard and notifications as the other choice settings. The filter list is rebuilt
        /// only from mrl-adc-filter.
        /// </summary>
        public AnalogSettingsParameterADCFilters ADCFilter
        {
            get { return _adcfilter; }
            set
            {
                if (_adcfilter != value)
                {
                    _adcfilter = value;

                    Modified = true;

                    RaisePropertyChanged(() => ADCFilter);
                    RaisePropertyChanged(() => SelectedADCFilter);
                }
            }
        }

        public bool An3NTypeActive => _an3ntypeactive;

        /// <summary>
        /// AN3's value maps through the An3NType helper. Its choice list and schema write-back
        /// therefore use mappings separate from signal types 1 to 8.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes An3NType
        {
            get { return _an3ntype; }
            set
            {
                if (_an3ntype != value)
                {
                    _an3ntype = value;

                    Modified = true;

                    RaisePropertyChanged(() => An3NType);
                    RaisePropertyChanged(() => SelectedAn3NType);
                }
            }
        }

        public bool An4DTypeActive => _an4dtypeactive;

        /// <summary>
        /// AN4 works like AN3 but uses the An4DType helper and its own list.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes An4DType
        {
            get { return _an4dtype; }
            set
            {
                if (_an4dtype != value)
                {
                    _an4dtype = value;

                    Modified = true;

                    RaisePropertyChanged(() => An4DType);
                    RaisePropertyChanged(() => SelectedAn4DType);
                }
            }
        }

        public bool AnalogType1Active => _analogtype1active;

        /// <summary>
        /// The first of eight analog signal types with identical setters. SelectedAnalogType1 is
        /// the only one whose list UpdateParameter rebuilds from its own schema item.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType1
        {
            get { return _analogtype1; }
            set
            {
                if (_analogtype1 != value)
                {
                    _analogtype1 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType1);
                    RaisePropertyChanged(() => SelectedAnalogType1);
                }
            }
        }

        public bool AnalogType2Active => _analogtype2active;

        /// <summary>
        /// Same pattern as AnalogType1. Its label lookup goes through the shared list built from
        /// signal type 1.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType2
        {
            get { return _analogtype2; }
            set
            {
                if (_analogtype2 != value)
                {
                    _analogtype2 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType2);
                    RaisePropertyChanged(() => SelectedAnalogType2);
                }
            }
        }

        public bool AnalogType3Active => _analogtype3active;

        /// <summary>
        /// Same as AnalogType2. Each of types 2 to 8 raises only its own Selected property, not
        /// those of the other types that share the list.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType3
        {
            get { return _analogtype3; }
            set
            {
                if (_analogtype3 != value)
                {
                    _analogtype3 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType3);
                    RaisePropertyChanged(() => SelectedAnalogType3);
                }
            }
        }

        public bool AnalogType4Active => _analogtype4active;

        /// <summary>
        /// Same pattern. Clear assigns U2_5V through this setter, so a value that differs raises
        /// Modified during Clear.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType4
        {
            get { return _analogtype4; }
            set
            {
                if (_analogtype4 != value)
                {
                    _analogtype4 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType4);
                    RaisePropertyChanged(() => SelectedAnalogType4);
                }
            }
        }

        public bool AnalogType5Active => _analogtype5active;

        /// <summary>
        /// Same pattern as the other analog signal types.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType5
        {
            get { return _analogtype5; }
            set
            {
                if (_analogtype5 != value)
                {
                    _analogtype5 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType5);
                    RaisePropertyChanged(() => SelectedAnalogType5);
                }
            }
        }

        public bool AnalogType6Active => _analogtype6active;

        /// <summary>
        /// Same pattern. Values are written back under mrl-ain-signal-type-6 through the shared
        /// AnalogType helper.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType6
        {
            get { return _analogtype6; }
            set
            {
                if (_analogtype6 != value)
                {
                    _analogtype6 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType6);
                    RaisePropertyChanged(() => SelectedAnalogType6);
                }
            }
        }

        public bool AnalogType7Active => _analogtype7active;

        /// <summary>
        /// Same pattern as the other analog signal types.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType7
        {
            get { return _analogtype7; }
            set
            {
                if (_analogtype7 != value)
                {
                    _analogtype7 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType7);
                    RaisePropertyChanged(() => SelectedAnalogType7);
                }
            }
        }

        public bool AnalogType8Active => _analogtype8active;

        /// <summary>
        /// The last of the eight signal types, with the same setter as AnalogType1.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogType8
        {
            get { return _analogtype8; }
            set
            {
                if (_analogtype8 != value)
                {
                    _analogtype8 = value;

                    Modified = true;

                    RaisePropertyChanged(() => AnalogType8);
                    RaisePropertyChanged(() => SelectedAnalogType8);
                }
            }
        }

        public bool SDI12MaxMeasurementDurationActive => _sdi12maxmeasurementdurationactive;

        /// <summary>
        /// Input is clamped to the range [minimum, maximum] from the schema. With the defaults
        /// 1..250, setting 0 stores 1 and setting 300 stores 250.
        /// </summary>
        public int SDI12MaxMeasurementDuration
        {
            // Returns the stored value, which has passed through the clamp below, except after
            // Clear, which writes 20 directly.
            get { return _sdi12maxmeasurementduration; }
            set
            {
                // The minimum check runs first and the maximum only in the else branch. If a
                // schema gave Minimum 300 and Maximum 250, setting 10 would store 300.
                if (value < _sdi12maxmeasurementdurationminimum)
                {
                    value = _sdi12maxmeasurementdurationminimum;
                }
                else if (value > _sdi12maxmeasurementdurationmaximum)
                {
                    // With the default bounds 1..250, setting 251 stores 250. If the stored value
                    // is already 250, nothing is raised.
                    value = _sdi12maxmeasurementdurationmaximum;
                }

                if (_sdi12maxmeasurementduration != value)
                {
                    _sdi12maxmeasurementduration = value;

                    Modified = true;

                    // Like HoldbackTime, only the value itself is notified. There is no Selected
                    // pair for this number.
                    RaisePropertyChanged(() => SDI12MaxMeasurementDuration);
                }
            }
        }

        /// <summary>
        /// Read-only and backed by a flag that no setter changes. It reflects only what
        /// CreateParameter or CopyInformation last recorded.
        /// </summary>
        public bool SDI12SensorSearchActive => _sdi12sensorsearchactive;

        public bool SDI12ChangeSensorAddressActive => _sdi12changesensoraddressactive;

        public bool SDI12AskForASensorAddressActive => _sdi12askforasensoraddressactive;

        /// <summary>
        /// True only when mrl-sdi-12-transparency is a command item. A value item with that index
        /// leaves this false.
        /// </summary>
        public bool SDI12CommunicationActive => _sdi12communicationactive;

        // items combo
        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorSupply5V12VComboItems => _sensorsupply5v12vcomboitems;

        /// <summary>
        /// Returns the list entry whose key matches the current value. If the value is not in the
        /// list, for example while the list is still empty, it builds a pair whose label comes from
        /// the converter, so the view still has text to show.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorSupply5V12V
        {
            // The loop compares keys one by one instead of using a keyed lookup. The first
            // matching entry is returned with the label stored in the list.
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorsupply5v12vcomboitems)
                {
                    if (temp.Key == _sensorsupply5v12v)
                    {
                        return temp;
                    }
                }

                // A new converter is built on each fallback. The label for a value outside the
                // list is therefore always recomputed from the enum and never cached.
                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                // Passes null as the converter parameter. Only SelectedSwitchUsage passes the
                // schema.
                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorsupply5v12v,
                    (string)converter.Convert(_sensorsupply5v12v, null, null, null));
            }
            // A view that writes back a pair with a wrong label still sets the right value,
            // because the setter reads only the key.
            set
            {
                // Only the key is used. The label of an incoming pair is ignored.
                SensorSupply5V12V = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorSupply5VComboItems => _sensorsupply5vcomboitems;

        /// <summary>
        /// Looks up SensorSupply5V in its own list. The fallback uses the same sensor-supply
        /// converter as the five other supply settings.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorSupply5V
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorsupply5vcomboitems)
                {
                    if (temp.Key == _sensorsupply5v)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorsupply5v,
                    (string)converter.Convert(_sensorsupply5v, null, null, null));
            }
            set
            {
                SensorSupply5V = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorSupply12VComboItems => _sensorsupply12Vcomboitems;

        /// <summary>
        /// Same lookup pattern as SelectedSensorSupply5V12V, applied to SensorSupply12V and its
        /// list.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorSupply12V
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorsupply12Vcomboitems)
                {
                    if (temp.Key == _sensorsupply12v)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorsupply12v,
                    (string)converter.Convert(_sensorsupply12v, null, null, null));
            }
            set
            {
                SensorSupply12V = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorSupplySW2ComboItems => _sensorsupplysw2comboitems;

        /// <summary>
        /// Same lookup pattern, applied to SensorSupplySW2.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorSupplySW2
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorsupplysw2comboitems)
                {
                    if (temp.Key == _sensorsupplysw2)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorsupplysw2,
                    (string)converter.Convert(_sensorsupplysw2, null, null, null));
            }
            set
            {
                SensorSupplySW2 = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorSupply12V14VComboItems => _sensorsupply12V14Vcomboitems;

        /// <summary>
        /// Same lookup pattern, applied to SensorSupply12V14V.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorSupply12V14V
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorsupply12V14Vcomboitems)
                {
                    if (temp.Key == _sensorsupply12v14v)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorsupply12v14v,
                    (string)converter.Convert(_sensorsupply12v14v, null, null, null));
            }
            set
            {
                SensorSupply12V14V = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSensorSupplies, string> SensorReference2_5VComboItems => _sensorreference2_5vcomboitems;

        /// <summary>
        /// Same lookup pattern, using the sensor-supply converter for the 2.5 V reference.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSensorSupplies, string> SelectedSensorReference2_5V
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSensorSupplies, string> temp in _sensorreference2_5vcomboitems)
                {
                    if (temp.Key == _sensorreference2_5v)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterSensorSupplies, string>(_sensorreference2_5v,
                    (string)converter.Convert(_sensorreference2_5v, null, null, null));
            }
            set
            {
                SensorReference2_5V = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterExtendedSupplies, string> ExtendedSupplyComboItems => _extendedsupplycomboitems;

        /// <summary>
        /// Uses the extended-supply converter for the fallback, the same as SelectedSupply12VOr14V.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterExtendedSupplies, string> SelectedExtendedSupply
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterExtendedSupplies, string> temp in _extendedsupplycomboitems)
                {
                    if (temp.Key == _extendedsupply)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterExtendedSupplyValueConverter converter = new AnalogSettingsParameterExtendedSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterExtendedSupplies, string>(_extendedsupply,
                    (string)converter.Convert(_extendedsupply, null, null, null));
            }
            set
            {
                ExtendedSupply = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterExtendedSupplies, string> Supply12VOr14VComboItems => _supply12vor14vcomboitems;

        /// <summary>
        /// The lookup runs over Supply12VOr14VComboItems. Until UpdateParameter fills it, the
        /// default U12V gets its label from the converter fallback.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterExtendedSupplies, string> SelectedSupply12VOr14V
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterExtendedSupplies, string> temp in _supply12vor14vcomboitems)
                {
                    if (temp.Key == _supply12vor14v)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterExtendedSupplyValueConverter converter = new AnalogSettingsParameterExtendedSupplyValueConverter();

                return new KeyValuePair<AnalogSettingsParameterExtendedSupplies, string>(_supply12vor14v,
                    (string)converter.Convert(_supply12vor14v, null, null, null));
            }
            set
            {
                Supply12VOr14V = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterOnOff, string> SensorSupplyExternalComboItems => _sensorsupplyexternalcomboitems;

        /// <summary>
        /// The On/Off fallback label comes from the common setting converter, so an empty list
        /// still shows On or Off text.
        /// </summary>
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedSensorSupplyExternal
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> temp in _sensorsupplyexternalcomboitems)
                {
                    if (temp.Key == _sensorsupplyexternal)
                    {
                        return temp;
                    }
                }

                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();

                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_sensorsupplyexternal,
                    (string)converter.Convert(_sensorsupplyexternal, null, null, null));
            }
            set
            {
                SensorSupplyExternal = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterSwitchUsages, string> SwitchUsageComboItems => _switchusagecomboitems;

        /// <summary>
        /// The fallback is converted with _schema as parameter, the same argument UpdateParameter
        /// uses when filling this list. Fallback and list labels therefore come from the same
        /// schema.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterSwitchUsages, string> SelectedSwitchUsage
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSwitchUsages, string> temp in _switchusagecomboitems)
                {
                    if (temp.Key == _switchusage)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterSwitchUsageValueConverter converter = new AnalogSettingsParameterSwitchUsageValueConverter();

                // If _schema is null here, the converter receives null as parameter. What it
                // returns then depends on that converter.
                return new KeyValuePair<AnalogSettingsParameterSwitchUsages, string>(_switchusage,
                    (string)converter.Convert(_switchusage, null, _schema, null));
            }
            set
            {
                SwitchUsage = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterADCRates, string> ADCRateComboItems => _adcratecomboitems;

        /// <summary>
        /// Same lookup pattern, applied to ADCRate with the ADC rate converter.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterADCRates, string> SelectedADCRate
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterADCRates, string> temp in _adcratecomboitems)
                {
                    if (temp.Key == _adcrate)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterADCRateValueConverter converter = new AnalogSettingsParameterADCRateValueConverter();

                return new KeyValuePair<AnalogSettingsParameterADCRates, string>(_adcrate,
                    (string)converter.Convert(_adcrate, null, null, null));
            }
            set
            {
                ADCRate = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterADCFilters, string> ADCFilterComboItems => _adcfiltercomboitems;

        /// <summary>
        /// Same lookup pattern, applied to ADCFilter.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterADCFilters, string> SelectedADCFilter
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterADCFilters, string> temp in _adcfiltercomboitems)
                {
                    if (temp.Key == _adcfilter)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterADCFilterValueConverter converter = new AnalogSettingsParameterADCFilterValueConverter();

                return new KeyValuePair<AnalogSettingsParameterADCFilters, string>(_adcfilter,
                    (string)converter.Convert(_adcfilter, null, null, null));
            }
            set
            {
                ADCFilter = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterAnalogTypes, string> An3NTypeComboItems => _an3ntypecomboitems;

        /// <summary>
        /// Looks up AN3 in its own list. Labels come from the analog type converter, the same one
        /// the eight signal types use.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAn3NType
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _an3ntypecomboitems)
                {
                    if (temp.Key == _an3ntype)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_an3ntype,
                    (string)converter.Convert(_an3ntype, null, null, null));
            }
            set
            {
                An3NType = value.Key;
            }
        }

        public Dictionary<AnalogSettingsParameterAnalogTypes, string> An4DTypeComboItems => _an4dtypecomboitems;

        /// <summary>
        /// Looks up AN4 in its own list, with the same converter as AN3.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAn4DType
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _an4dtypecomboitems)
                {
                    if (temp.Key == _an4dtype)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_an4dtype,
                    (string)converter.Convert(_an4dtype, null, null, null));
            }
            set
            {
                An4DType = value.Key;
            }
        }

        /// <summary>
        /// One shared list serves all eight analog inputs. UpdateParameter fills it only from
        /// mrl-ain-signal-type-1.
        /// </summary>
        public Dictionary<AnalogSettingsParameterAnalogTypes, string> AnalogTypeComboItems => _analogtypecomboitems;

        /// <summary>
        /// Reads the shared analog type list. A value missing from the list falls back to the
        /// converter label.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType1
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype1)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype1,
                    (string)converter.Convert(_analogtype1, null, null, null));
            }
            set
            {
                AnalogType1 = value.Key;
            }
        }

        /// <summary>
        /// Signal type 2 has no list of its own. If its value is not among the entries built from
        /// signal type 1, the converter fallback supplies the label.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType2
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype2)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype2,
                    (string)converter.Convert(_analogtype2, null, null, null));
            }
            set
            {
                AnalogType2 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup as SelectedAnalogType2.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType3
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype3)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype3,
                    (string)converter.Convert(_analogtype3, null, null, null));
            }
            set
            {
                AnalogType3 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup as SelectedAnalogType2.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType4
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype4)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype4,
                    (string)converter.Convert(_analogtype4, null, null, null));
            }
            set
            {
                AnalogType4 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup, applied to AnalogType5.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType5
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype5)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype5,
                    (string)converter.Convert(_analogtype5, null, null, null));
            }
            set
            {
                AnalogType5 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup, applied to AnalogType6.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType6
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype6)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype6,
                    (string)converter.Convert(_analogtype6, null, null, null));
            }
            set
            {
                AnalogType6 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup, applied to AnalogType7.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType7
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype7)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype7,
                    (string)converter.Convert(_analogtype7, null, null, null));
            }
            set
            {
                AnalogType7 = value.Key;
            }
        }

        /// <summary>
        /// Same shared-list lookup, applied to AnalogType8.
        /// </summary>
        public KeyValuePair<AnalogSettingsParameterAnalogTypes, string> SelectedAnalogType8
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterAnalogTypes, string> temp in _analogtypecomboitems)
                {
                    if (temp.Key == _analogtype8)
                    {
                        return temp;
                    }
                }

                AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                return new KeyValuePair<AnalogSettingsParameterAnalogTypes, string>(_analogtype8,
                    (string)converter.Convert(_analogtype8, null, null, null));
            }
            set
            {
                AnalogType8 = value.Key;
            }
        }

        /// <summary>
        /// Notifies the view and broadcasts MEDIATOR_SETUPASSISTANTSTEP_MODIFIED only when the flag
        /// actually flips, so repeated sets cause no extra messages.
        /// </summary>
        public bool Modified
        {
            // True after any value setter stored a change, until one of the reset points (Clear,
            // CopyParameter, CopyParameterToEditor, UpdateParameter, UpdateSchema) clears it.
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;

                    RaisePropertyChanged(() => Modified);

                    // The message carries a null payload. Listeners learn only that a flip
                    // happened, not its direction or which setting changed.
                    Mediator.NotifyColleagues(MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        #endregion

        #region public

        /// <summary>
        /// Resets every value to its default and clears every active flag. The choice-typed values
        /// go through their setters, which raise change notifications and may set Modified along
        /// the way. The final direct write then leaves Modified false without a mediator message.
        /// </summary>
        public void Clear()
        {
            // item active
            SensorSupply5V12V = AnalogSettingsParameterSensorSupplies.Off;
            // Each flag is cleared right after its value is reset. The order does not matter,
            // because no setter reads the flags.
            _sensorsupply5v12vactive = false;
            SensorSupply5V = AnalogSettingsParameterSensorSupplies.Off;
            _sensorsupply5vactive = false;
            SensorSupply12V = AnalogSettingsParameterSensorSupplies.Off;
            _sensorsupply12vactive = false;
            SensorSupplySW2 = AnalogSettingsParameterSensorSupplies.Off;
            _sensorsupplysw2active = false;
            SensorSupply12V14V = AnalogSettingsParameterSensorSupplies.Off;
            _sensorsupply12v14vactive = false;
            SensorReference2_5V = AnalogSettingsParameterSensorSupplies.Off;
            _sensorreference2_5vactive = false;
            ExtendedSupply = AnalogSettingsParameterExtendedSupplies.Off;
            _extendedsupplyactive = false;
            // U12V is restored here instead of Off, matching the field initializer and the
            // UpdateSchema fallback for mrl-12v-or-14v.
            Supply12VOr14V = AnalogSettingsParameterExtendedSupplies.U12V;
            _supply12vor14vactive = false;
            SensorSupplyExternal = CommonSettingsParameterOnOff.Off;
            _sensorsupplyexternalactive = false;
            // This setter raises SelectedSwitchUsage, whose label uses _schema. When Clear runs
            // from CreateParameter, _schema already holds the new schema.
            SwitchUsage = AnalogSettingsParameterSwitchUsages.Off;
            _switchusageactive = false;
            // Set through the field, so no change notification is raised and the value is not
            // clamped.
            _holdbacktime = 0.1;
            _holdbacktimeactive = false;
            // Restores the same rate as the field initializer.
            ADCRate = AnalogSettingsParameterADCRates.Frequency_62Hz;
            _adcrateactive = false;
            ADCFilter = AnalogSettingsParameterADCFilters.Off;
            _adcfilteractive = false;
            An3NType = AnalogSettingsParameterAnalogTypes.U2_5V;
            _an3ntypeactive = false;
            An4DType = AnalogSettingsParameterAnalogTypes.U2_5V;
            _an4dtypeactive = false;
            AnalogType1 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype1active = false;
            AnalogType2 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype2active = false;
            AnalogType3 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype3active = false;
            AnalogType4 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype4active = false;
            AnalogType5 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype5active = false;
            AnalogType6 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype6active = false;
            AnalogType7 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype7active = false;
            AnalogType8 = AnalogSettingsParameterAnalogTypes.U2_5V;
            _analogtype8active = false;
            // Set through the field, so no change notification is raised for the duration either.
            _sdi12maxmeasurementduration = 20;
            // The duration bounds are left untouched, so the next setter call still clamps against
            // the last schema's minimum and maximum.
            _sdi12maxmeasurementdurationactive = false;
            _sdi12sensorsearchactive = false;
            _sdi12changesensoraddressactive = false;
            _sdi12askforasensoraddressactive = false;
            // Clear does not empty the choice lists. Entries from an earlier UpdateParameter
            // remain until the matching combo item is loaded again.
            _sdi12communicationactive = false;

            // The choice-list dictionaries and _holdbacktimemaximum also survive Clear.
            _modified = false;
        }

        /// <summary>
        /// The order matters. Choice lists come first, so that the Selected* notifications raised
        /// by CopyParameter resolve against the source's entries. HoldbackTime and the SDI-12
        /// duration are clamped against the source's bounds, because CopyInformation copies them
        /// first. Modified is then forced to false, and the mediator is told only if that changes
        /// the flag.
        /// </summary>
        public void CopyParameterToEditor(AnalogSettingsObject item)
        {
            // Lists are taken over first, so that the Selected notifications raised by
            // CopyParameter already resolve against the shared lists.
            CopyComboItems(item);

            // Flags and bounds come next. The setters in CopyParameter then clamp against the
            // source's ranges rather than this object's old ones.
            CopyInformation(item);

            // CopyParameter already ends with Modified = false when item is not null.
            CopyParameter(item);

            // With a null item, the three calls above do nothing, and this line still clears
            // Modified.
            Modified = false;
        }

        /// <summary>
        /// Takes values back from an editor only when the editor reports a change. CopyParameter
        /// then leaves this object unmodified.
        /// </summary>
        public void CopyParameterFromEditor(AnalogSettingsObject item)
        {
            // An unmodified editor transfers nothing. Values that differ because of clamping or
            // defaults stay as they are in this object.
            if (item.Modified)
            {
                // CopyParameter resets Modified on this object only. The editor's own flag is left
                // as it was.
                CopyParameter(item);
            }
        }

        /// <summary>
        /// A null item is ignored. Every value goes through its setter, so the ranges in
        /// HoldbackTime and SDI12MaxMeasurementDuration apply to copied values too. Active flags
        /// and choice lists are not copied here.
        /// </summary>
        public void CopyParameter(AnalogSettingsObject item)
        {
            // A null item leaves every value and the Modified flag unchanged.
            if (item != null)
            {
                // Each assignment goes through a setter. Only values that differ raise
                // notifications and set Modified along the way.
                SensorSupply5V12V = item.SensorSupply5V12V;
                SensorSupply5V = item.SensorSupply5V;
                SensorSupply12V = item.SensorSupply12V;
                SensorSupplySW2 = item.SensorSupplySW2;
                SensorSupply12V14V = item.SensorSupply12V14V;
                SensorReference2_5V = item.SensorReference2_5V;
                ExtendedSupply = item.ExtendedSupply;
                Supply12VOr14V = item.Supply12VOr14V;
                SensorSupplyExternal = item.SensorSupplyExternal;
                SwitchUsage = item.SwitchUsage;
                // The clamp uses this object's maximum. If this object's maximum is 60 and the
                // source holds 100, the copy stores 60.
                HoldbackTime = item.HoldbackTime;
                ADCRate = item.ADCRate;
                ADCFilter = item.ADCFilter;
                An3NType = item.An3NType;
                An4DType = item.An4DType;
                AnalogType1 = item.AnalogType1;
                AnalogType2 = item.AnalogType2;
                AnalogType3 = item.AnalogType3;
                AnalogType4 = item.AnalogType4;
                AnalogType5 = item.AnalogType5;
                AnalogType6 = item.AnalogType6;
                AnalogType7 = item.AnalogType7;
                AnalogType8 = item.AnalogType8;
                // The SDI-12 value is clamped against this object's bounds. Via
                // CopyParameterToEditor those bounds were just copied from item, so the source
                // value passes unchanged.
                SDI12MaxMeasurementDuration = item.SDI12MaxMeasurementDuration;

                // The setters above may have set Modified. The copy itself is not counted as a
                // user change.
                Modified = false;
            }
        }

        /// <summary>
        /// Copies dictionary references, not entries. Both objects then share the same lists, so a
        /// later UpdateParameter on either one rebuilds the lists the other sees.
        /// </summary>
        private void CopyComboItems(AnalogSettingsObject item)
        {
            // A null item leaves the current lists in place.
            if (item != null)
            {
                // After this line both objects hold the same dictionary instance. A later
                // CopyComboItems on either side replaces that reference and ends the sharing for
                // that setting.
                _sensorsupply5v12vcomboitems = item.SensorSupply5V12VComboItems;
                _sensorsupply5vcomboitems = item.SensorSupply5VComboItems;
                _sensorsupply12Vcomboitems = item.SensorSupply12VComboItems;
                _sensorsupplysw2comboitems = item.SensorSupplySW2ComboItems;
                _sensorsupply12V14Vcomboitems = item.SensorSupply12V14VComboItems;
                _sensorreference2_5vcomboitems = item.SensorReference2_5VComboItems;
                _extendedsupplycomboitems = item.ExtendedSupplyComboItems;
                _supply12vor14vcomboitems = item.Supply12VOr14VComboItems;
                _sensorsupplyexternalcomboitems = item.SensorSupplyExternalComboItems;
                _switchusagecomboitems = item.SwitchUsageComboItems;
                _adcratecomboitems = item.ADCRateComboItems;
                _adcfiltercomboitems = item.ADCFilterComboItems;
                _an3ntypecomboitems = item.An3NTypeComboItems;
                _an4dtypecomboitems = item.An4DTypeComboItems;
                // The single shared analog type list is taken over as well, so all eight Selected
                // properties on this object follow the source's list.
                _analogtypecomboitems = item.AnalogTypeComboItems;
            }
        }

        /// <summary>
        /// Copies flags and numeric bounds only. Values go through CopyParameter, and lists through
        /// CopyComboItems.
        /// </summary>
        private void CopyInformation(AnalogSettingsObject item)
        {
            // A null item leaves flags and bounds unchanged.
            if (item != null)
            {
                // item active
                _sensorsupply5v12vactive = item.SensorSupply5V12VActive;
                _sensorsupply5vactive = item.SensorSupply5VActive;
                _sensorsupply12vactive = item.SensorSupply12VActive;
                _sensorsupplysw2active = item.SensorSupplySW2Active;
                _sensorsupply12v14vactive = item.SensorSupply12V14VActive;
                _sensorreference2_5vactive = item.SensorReference2_5VActive;
                _extendedsupplyactive = item.ExtendedSupplyActive;
                _supply12vor14vactive = item.Supply12VOr14VActive;
                _sensorsupplyexternalactive = item.SensorSupplyExternalActive;
                _switchusageactive = item.SwitchUsageActive;
                // Flags are assigned to fields directly, so no change notification is raised for
                // the Active properties.
                _holdbacktimeactive = item.HoldbackTimeActive;
                // Private bounds are read straight from the other instance because they have no
                // public accessors.
                _holdbacktimemaximum = item._holdbacktimemaximum;
                // Continues copying flags through the public getters. Only the bounds and the
                // SDI-12 command flags further down read private fields.
                _adcrateactive = item.ADCRateActive;
                _adcfilteractive = item.ADCFilterActive;
                _an3ntypeactive = item.An3NTypeActive;
                _an4dtypeactive = item.An4DTypeActive;
                _analogtype1active = item.AnalogType1Active;
                _analogtype2active = item.AnalogType2Active;
                _analogtype3active = item.AnalogType3Active;
                _analogtype4active = item.AnalogType4Active;
                _analogtype5active = item.AnalogType5Active;
                _analogtype6active = item.AnalogType6Active;
                _analogtype7active = item.AnalogType7Active;
                _analogtype8active = item.AnalogType8Active;
                _sdi12maxmeasurementdurationactive = item.SDI12MaxMeasurementDurationActive;
                // Example: a source with bounds 5..100 gives this object the same range. A value
                // later copied as 3 then becomes 5.
                _sdi12maxmeasurementdurationminimum = item._sdi12maxmeasurementdurationminimum;
                _sdi12maxmeasurementdurationmaximum = item._sdi12maxmeasurementdurationmaximum;
                // These four flags are read through the private fields, which hold the same values
                // as their public getters.
                _sdi12sensorsearchactive = item._sdi12sensorsearchactive;
                _sdi12changesensoraddressactive = item._sdi12changesensoraddressactive;
                _sdi12askforasensoraddressactive = item._sdi12askforasensoraddressactive;
                _sdi12communicationactive = item._sdi12communicationactive;
            }
        }

        /// <summary>
        /// Rebuilds the active flags from scratch. Clear runs first, so any item missing from this
        /// schema stays inactive. Only presence is checked here. Values and choice lists are loaded
        /// by UpdateParameter.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            // _schema is replaced before Clear runs. Notifications raised inside Clear, such as
            // SelectedSwitchUsage, already convert with the new schema.
            _schema = schema;

            // Clear resets values and flags, but not the choice lists or the bounds that the code
            // below may overwrite.
            Clear();

            // A null schema argument throws here on the MainMenu access, after _schema has already
            // been set to null.
            SchemaItem main = _schema.MainMenu;

            // Without a menu root, everything stays in the cleared state.
            if ((main != null) && main is SchemaItemMenu)
            {
                // Reused for each index lookup. Each block below looks up one index and sets one
                // flag.
                SchemaItem temp;

                // item active

                // mrl-5-12v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-5-12v-sensor-supply");

                // Only presence is checked. A non-combo item still becomes active, while
                // UpdateParameter loads its value only from a combo, so such a setting shows the
                // Clear default.
                if (temp != null)
                {
                    _sensorsupply5v12vactive = true;
                }

                // mrl-5v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-5v-sensor-supply");

                // Same presence check, for the 5 V supply.
                if (temp != null)
                {
                    _sensorsupply5vactive = true;
                }

                // mrl-12v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-sensor-supply");

                // Same presence check, for the 12 V supply.
                if (temp != null)
                {
                    _sensorsupply12vactive = true;
                }

                // mrl-sensor-supply-sw2
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-sw2");

                // Same presence check, for the SW2 supply.
                if (temp != null)
                {
                    _sensorsupplysw2active = true;
                }

                // mrl-sensor-supply-12v-14v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-12v-14v");

                // Same presence check, for the 12 V/14 V supply.
                if (temp != null)
                {
                    _sensorsupply12v14vactive = true;
                }

                // mrl-sensor-reference-2.5v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-reference-2.5v");

                // Same presence check, for the 2.5 V reference.
                if (temp != null)
                {
                    _sensorreference2_5vactive = true;
                }

                // mrl-extended-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-extended-supply");

                // Same presence check. The active flag for the extended supply is independent of
                // the one for mrl-12v-or-14v.
                if (temp != null)
                {
                    _extendedsupplyactive = true;
                }

                // mrl-12v-or-14v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-or-14v");

                // Presence of mrl-12v-or-14v alone enables this setting, whatever the state of
                // mrl-extended-supply.
                if (temp != null)
                {
                    _supply12vor14vactive = true;
                }

                // mrl-external-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-external-sensor-supply");

                // Same presence check, for the external supply switch.
                if (temp != null)
                {
                    _sensorsupplyexternalactive = true;
                }

                // mrl-switch-usage
                temp = SchemaHelper.ItemOfIndex(main, "mrl-switch-usage");

                // Same presence check, for switch usage.
                if (temp != null)
                {
                    _switchusageactive = true;
                }

                // generic-warm-up-time
                temp = SchemaHelper.ItemOfIndex(main, "generic-warm-up-time");

                if (temp != null)
                {
                    // The flag is set before the type check, so the warm-up time counts as
                    // available even when its bound cannot be read.
                    _holdbacktimeactive = true;

                    // The maximum is taken only from integer or float items. An item of another
                    // type leaves the bound at its current value, which after Clear is either the
                    // initial 250 or whatever an earlier schema set. The 250 passed in is the
                    // fallback when Maximum cannot be read.
                    if (temp is SchemaItemInteger)
                    {
                        // The HoldbackTime helper turns the item's Maximum into a double, with 250
                        // passed as fallback. Example: an integer item with Maximum "60" would cap
                        // the setter at 60.
                        _holdbacktimemaximum = AnalogSettingsParameterHelpers.HoldbackTime(((SchemaItemInteger)temp).Maximum, 250, schema);
                    }
                    else if (temp is SchemaItemFloat)
                    {
                        // Same conversion for float items.
                        _holdbacktimemaximum = AnalogSettingsParameterHelpers.HoldbackTime(((SchemaItemFloat)temp).Maximum, 250, schema);
                    }
                }

                // mrl-adc-conversion-rate
                temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-conversion-rate");

                if (temp != null)
                {
                    // Same presence check, for the ADC rate.
                    _adcrateactive = true;
                }

                // mrl-adc-filter
                temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-filter");

                if (temp != null)
                {
                    // Same presence check, for the ADC filter.
                    _adcfilteractive = true;
                }

                // mrl-an3-type
                temp = SchemaHelper.ItemOfIndex(main, "mrl-an3-type");

                if (temp != null)
                {
                    // AN3 and AN4 are checked separately from the eight signal types, and each has
                    // its own index.
                    _an3ntypeactive = true;
                }

                // mrl-an4-type
                temp = SchemaHelper.ItemOfIndex(main, "mrl-an4-type");

                if (temp != null)
                {
                    // Same presence check, for AN4.
                    _an4dtypeactive = true;
                }

                // mrl-ain-signal-type-1
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-1");

                if (temp != null)
                {
                    // Signal type 1 is checked like the others here. Only UpdateParameter gives it
                    // the extra role of filling the shared list.
                    _analogtype1active = true;
                }

                // mrl-ain-signal-type-2
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-2");

                if (temp != null)
                {
                    // Type 2 can be active while signal type 1 is absent. Its combo then uses
                    // whatever the shared list holds: empty on a fresh object, or entries from an
                    // earlier schema.
                    _analogtype2active = true;
                }

                // mrl-ain-signal-type-3
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-3");

                if (temp != null)
                {
                    // Same presence check, for signal type 3.
                    _analogtype3active = true;
                }

                // mrl-ain-signal-type-4
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-4");

                if (temp != null)
                {
                    // Same presence check, for signal type 4.
                    _analogtype4active = true;
                }

                // mrl-ain-signal-type-5
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-5");

                if (temp != null)
                {
                    // Same presence check, for signal type 5.
                    _analogtype5active = true;
                }

                // mrl-ain-signal-type-6
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-6");

                if (temp != null)
                {
                    // Same presence check, for signal type 6.
                    _analogtype6active = true;
                }

                // mrl-ain-signal-type-7
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-7");

                if (temp != null)
                {
                    // Same presence check, for signal type 7.
                    _analogtype7active = true;
                }

                // mrl-ain-signal-type-8
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-8");

                if (temp != null)
                {
                    // Same presence check, for signal type 8.
                    _analogtype8active = true;
                }

                // generic-sdi-12-max-measurement-duration
                temp = SchemaHelper.ItemOfIndex(main, "generic-sdi-12-max-measurement-duration");

                if (temp != null)
                {
                    // A duration item that is not an integer item leaves the option inactive, and
                    // its bounds are not read.
                    SchemaItemInteger temp2 = temp as SchemaItemInteger;

                    if (temp2 != null)
                    {
                        // The flag is set only inside the integer branch, so it reflects both
                        // presence and type.
                        _sdi12maxmeasurementdurationactive = true;

                        // Unreadable bounds fall back to 1 and 250, the same as the field
                        // defaults.
                        _sdi12maxmeasurementdurationminimum = ValueHelper.StringToInt(temp2.Minimum, 1);
                        // The current duration is not re-clamped when the bounds change here. A
                        // value of 20 with new bounds 30..100 stays 20 until UpdateParameter
                        // passes it through the setter.
                        _sdi12maxmeasurementdurationmaximum = ValueHelper.StringToInt(temp2.Maximum, 250);
                    }
                }

                // generic-sdi-12-sensor-search
                temp = SchemaHelper.ItemOfIndex(main, "generic-sdi-12-sensor-search");

                if (temp != null)
                {
                    // These entries count as available only when they are command items. A value
                    // item with the same index is ignored.
                    if (temp is SchemaItemCommand)
                    {
                        // A sensor-search entry with another item type leaves the flag false.
                        _sdi12sensorsearchactive = true;
                    }
                }

                // generic-sdi-12-change-sensor-address
                temp = SchemaHelper.ItemOfIndex(main, "generic-sdi-12-change-sensor-address");

                if (temp != null)
                {
                    if (temp is SchemaItemCommand)
                    {
                        // Same command-type check, for changing a sensor address.
                        _sdi12changesensoraddressactive = true;
                    }
                }

                // generic-ask-sensor-address
                temp = SchemaHelper.ItemOfIndex(main, "generic-ask-sensor-address");

                if (temp != null)
                {
                    if (temp is SchemaItemCommand)
                    {
                        // Same command-type check, for asking a sensor address.
                        _sdi12askforasensoraddressactive = true;
                    }
                }

                // mrl-sdi-12-transparency
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sdi-12-transparency");

                if (temp != null)
                {
                    if (temp is SchemaItemCommand)
                    {
                        // Same command-type check, for the transparency entry that backs
                        // SDI12CommunicationActive.
                        _sdi12communicationactive = true;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the choice lists and current values from the schema. It expects CreateParameter to
        /// have set the active flags already. For each combo, the list is filled before the value
        /// is set, so the Selected* property raised by the setter finds its label. Modified is
        /// reset only when a menu root exists.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // Unlike CreateParameter, no Clear runs first. Settings whose items are missing keep
            // their current values and lists.
            _schema = schema;

            // A null schema argument throws here, after _schema has already been replaced.
            SchemaItem main = _schema.MainMenu;

            // items and itemscombo
            if ((main != null) && main is SchemaItemMenu)
            {
                SchemaItem temp;

                // item

                // mrl-5-12v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-5-12v-sensor-supply");

                // Lookups are repeated here instead of reusing the flags, so this method also
                // works when the flags are stale.
                if (temp != null)
                {
                    // A non-combo item skips both the list refill and the value, leaving them as
                    // they were.
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Cleared before refilling. Because the lists can be shared with another
                        // object through CopyComboItems, this also changes that object's list.
                        _sensorsupply5v12vcomboitems.Clear();

                        // One converter instance serves the whole loop and produces the label for
                        // every distinct enum value.
                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            // Only the item's ID is used. Any text the schema item carries for
                            // display is ignored, and labels come from the converter instead.
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            // Different item IDs can map to the same enum value. Dictionary.Add
                            // would throw on the duplicate, so the first label wins.
                            if (!_sensorsupply5v12vcomboitems.ContainsKey(sensorsupply))
                            {
                                // The label depends only on the enum value, so two schema entries
                                // that map to the same value would show the same text anyway.
                                _sensorsupply5v12vcomboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        // The stored value is mapped through the same helper as the item IDs, so
                        // it matches a key in the list.
                        SensorSupply5V12V = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-5v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-5v-sensor-supply");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern as for the 5/12 V supply.
                        _sensorsupply5vcomboitems.Clear();

                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            if (!_sensorsupply5vcomboitems.ContainsKey(sensorsupply))
                            {
                                _sensorsupply5vcomboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        // The value is set after the list is rebuilt. A value that differs raises
                        // Modified here, which the reset at the end of the method clears.
                        SensorSupply5V = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-12v-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-sensor-supply");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the 12 V supply.
                        _sensorsupply12Vcomboitems.Clear();

                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            if (!_sensorsupply12Vcomboitems.ContainsKey(sensorsupply))
                            {
                                _sensorsupply12Vcomboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        SensorSupply12V = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-sensor-supply-sw2
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-sw2");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the SW2 supply.
                        _sensorsupplysw2comboitems.Clear();

                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            if (!_sensorsupplysw2comboitems.ContainsKey(sensorsupply))
                            {
                                _sensorsupplysw2comboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        SensorSupplySW2 = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-sensor-supply-12v-14v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-12v-14v");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the 12 V/14 V supply.
                        _sensorsupply12V14Vcomboitems.Clear();

                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            if (!_sensorsupply12V14Vcomboitems.ContainsKey(sensorsupply))
                            {
                                _sensorsupply12V14Vcomboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        SensorSupply12V14V = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-sensor-reference-2.5v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-reference-2.5v");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the 2.5 V reference.
                        _sensorreference2_5vcomboitems.Clear();

                        AnalogSettingsParameterSensorSupplyValueConverter converter = new AnalogSettingsParameterSensorSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSensorSupplies sensorsupply = AnalogSettingsParameterHelpers.SensorSupply(item.ID, _schema);

                            if (!_sensorreference2_5vcomboitems.ContainsKey(sensorsupply))
                            {
                                _sensorreference2_5vcomboitems.Add(sensorsupply, (string)converter.Convert(sensorsupply, null, null, null));
                            }
                        }

                        SensorReference2_5V = AnalogSettingsParameterHelpers.SensorSupply(temp.Value, schema);
                    }
                }

                // mrl-extended-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-extended-supply");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Rebuilds the extended-supply list with the extended-supply helper and
                        // converter.
                        _extendedsupplycomboitems.Clear();

                        AnalogSettingsParameterExtendedSupplyValueConverter converter = new AnalogSettingsParameterExtendedSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterExtendedSupplies extendedsupply = AnalogSettingsParameterHelpers.ExtendedSupply(item.ID, _schema);

                            if (!_extendedsupplycomboitems.ContainsKey(extendedsupply))
                            {
                                _extendedsupplycomboitems.Add(extendedsupply, (string)converter.Convert(extendedsupply, null, null, null));
                            }
                        }

                        ExtendedSupply = AnalogSettingsParameterHelpers.ExtendedSupply(temp.Value, schema);
                    }
                }

                // mrl-12v-or-14v
                temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-or-14v");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Rebuilt separately from the extended-supply list, even though both use
                        // the same helper and converter.
                        _supply12vor14vcomboitems.Clear();

                        AnalogSettingsParameterExtendedSupplyValueConverter converter = new AnalogSettingsParameterExtendedSupplyValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterExtendedSupplies extendedsupply = AnalogSettingsParameterHelpers.ExtendedSupply(item.ID, _schema);

                            if (!_supply12vor14vcomboitems.ContainsKey(extendedsupply))
                            {
                                _supply12vor14vcomboitems.Add(extendedsupply, (string)converter.Convert(extendedsupply, null, null, null));
                            }
                        }

                        // If the stored value maps to an entry missing from this list,
                        // SelectedSupply12VOr14V falls back to the converter label.
                        Supply12VOr14V = AnalogSettingsParameterHelpers.ExtendedSupply(temp.Value, schema);
                    }
                }

                // mrl-external-sensor-supply
                temp = SchemaHelper.ItemOfIndex(main, "mrl-external-sensor-supply");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // The on/off list is filled through the common settings helper and
                        // converter.
                        _sensorsupplyexternalcomboitems.Clear();

                        CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            CommonSettingsParameterOnOff onoff = CommonSettingsParameterHelpers.OnOff(item.ID, _schema);

                            if (!_sensorsupplyexternalcomboitems.ContainsKey(onoff))
                            {
                                _sensorsupplyexternalcomboitems.Add(onoff, (string)converter.Convert(onoff, null, null, null));
                            }
                        }

                        // The value mapping uses the schema argument, which is the same object as
                        // _schema after the first line of this method.
                        SensorSupplyExternal = CommonSettingsParameterHelpers.OnOff(temp.Value, schema);
                    }
                }

                // mrl-switch-usage
                temp = SchemaHelper.ItemOfIndex(main, "mrl-switch-usage");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for switch usage.
                        _switchusagecomboitems.Clear();

                        AnalogSettingsParameterSwitchUsageValueConverter converter = new AnalogSettingsParameterSwitchUsageValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterSwitchUsages switchusage = AnalogSettingsParameterHelpers.SwitchUsage(item.ID, _schema);

                            if (!_switchusagecomboitems.ContainsKey(switchusage))
                            {
                                // Passes _schema as the converter parameter, matching the fallback
                                // in SelectedSwitchUsage.
                                _switchusagecomboitems.Add(switchusage, (string)converter.Convert(switchusage, null, _schema, null));
                            }
                        }

                        SwitchUsage = AnalogSettingsParameterHelpers.SwitchUsage(temp.Value, schema);
                    }
                }

                // generic-warm-up-time
                temp = SchemaHelper.ItemOfIndex(main, "generic-warm-up-time");

                // No type check here. Any item with this index has its Value read, unlike the
                // combo settings.
                if (temp != null)
                {
                    // Goes through the setter, so the value read from the schema is clamped to the
                    // maximum found in CreateParameter. 0.1 is the fallback when the value cannot
                    // be read.
                    HoldbackTime = AnalogSettingsParameterHelpers.HoldbackTime(temp.Value, 0.1, _schema);
                }

                // mrl-adc-conversion-rate
                temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-conversion-rate");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the ADC rate.
                        _adcratecomboitems.Clear();

                        AnalogSettingsParameterADCRateValueConverter converter = new AnalogSettingsParameterADCRateValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterADCRates adcrate = AnalogSettingsParameterHelpers.ADCRate(item.ID, _schema);

                            if (!_adcratecomboitems.ContainsKey(adcrate))
                            {
                                _adcratecomboitems.Add(adcrate, (string)converter.Convert(adcrate, null, null, null));
                            }
                        }

                        // Assigned after the list is filled, so SelectedADCRate finds its entry
                        // when the setter raises it.
                        ADCRate = AnalogSettingsParameterHelpers.ADCRate(temp.Value, schema);
                    }
                }

                // mrl-adc-filter
                temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-filter");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, for the ADC filter.
                        _adcfiltercomboitems.Clear();

                        AnalogSettingsParameterADCFilterValueConverter converter = new AnalogSettingsParameterADCFilterValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterADCFilters adcfilter = AnalogSettingsParameterHelpers.ADCFilter(item.ID, _schema);

                            if (!_adcfiltercomboitems.ContainsKey(adcfilter))
                            {
                                _adcfiltercomboitems.Add(adcfilter, (string)converter.Convert(adcfilter, null, null, null));
                            }
                        }

                        ADCFilter = AnalogSettingsParameterHelpers.ADCFilter(temp.Value, schema);
                    }
                }

                // mrl-an3-type
                temp = SchemaHelper.ItemOfIndex(main, "mrl-an3-type");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, using the An3NType helper.
                        _an3ntypecomboitems.Clear();

                        AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            // IDs map through An3NType, not AnalogType, so AN3 can interpret
                            // schema IDs differently from signal types 1 to 8.
                            AnalogSettingsParameterAnalogTypes analogtype = AnalogSettingsParameterHelpers.An3NType(item.ID, _schema);

                            if (!_an3ntypecomboitems.ContainsKey(analogtype))
                            {
                                _an3ntypecomboitems.Add(analogtype, (string)converter.Convert(analogtype, null, null, null));
                            }
                        }

                        An3NType = AnalogSettingsParameterHelpers.An3NType(temp.Value, schema);
                    }
                }

                // mrl-an4-type
                temp = SchemaHelper.ItemOfIndex(main, "mrl-an4-type");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // Same refill pattern, using the An4DType helper.
                        _an4dtypecomboitems.Clear();

                        AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            AnalogSettingsParameterAnalogTypes analogtype = AnalogSettingsParameterHelpers.An4DType(item.ID, _schema);

                            if (!_an4dtypecomboitems.ContainsKey(analogtype))
                            {
                                _an4dtypecomboitems.Add(analogtype, (string)converter.Convert(analogtype, null, null, null));
                            }
                        }

                        An4DType = AnalogSettingsParameterHelpers.An4DType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-1
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-1");

                if (temp != null)
                {
                    SchemaItemCombo combo = temp as SchemaItemCombo;

                    if (combo != null)
                    {
                        // This list is shared by all eight analog type properties. Signal types 2
                        // to 8 only read their values and do not rebuild it.
                        _analogtypecomboitems.Clear();

                        AnalogSettingsParameterAnalogTypeValueConverter converter = new AnalogSettingsParameterAnalogTypeValueConverter();

                        foreach (ComboItem item in combo.ComboItems)
                        {
                            // Signal types 1 to 8 map through this same AnalogType helper, both
                            // here and in UpdateSchema.
                            AnalogSettingsParameterAnalogTypes analogtype = AnalogSettingsParameterHelpers.AnalogType(item.ID, _schema);

                            if (!_analogtypecomboitems.ContainsKey(analogtype))
                            {
                                _analogtypecomboitems.Add(analogtype, (string)converter.Convert(analogtype, null, null, null));
                            }
                        }

                        // Set after the shared list is rebuilt. The later signal types then also
                        // resolve against the refreshed entries.
                        AnalogType1 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-2
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-2");

                if (temp != null)
                {
                    // Only the value is taken here, and only when the item is a combo.
                    if (temp is SchemaItemCombo)
                    {
                        // If signal type 1 was missing or not a combo, the shared list keeps its
                        // earlier contents, and this value is shown against those or through the
                        // converter fallback.
                        AnalogType2 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-3
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-3");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 3.
                        AnalogType3 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-4
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-4");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 4.
                        AnalogType4 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-5
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-5");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 5.
                        AnalogType5 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-6
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-6");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 6.
                        AnalogType6 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-7
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-7");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 7.
                        AnalogType7 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // mrl-ain-signal-type-8
                temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-8");

                if (temp != null)
                {
                    if (temp is SchemaItemCombo)
                    {
                        // Same value-only load, for signal type 8.
                        AnalogType8 = AnalogSettingsParameterHelpers.AnalogType(temp.Value, schema);
                    }
                }

                // generic-sdi-12-max-measurement-duration
                temp = SchemaHelper.ItemOfIndex(main, "generic-sdi-12-max-measurement-duration");

                // Example with the default bounds 1..250: an unreadable Value and a ValueDefault
                // of "30" store 30, while a ValueDefault of "400" is clamped to 250.
                if (temp != null)
                {
                    // Fallback order is the item value, then the item's ValueDefault, then 20. The
                    // setter then clamps the result to the schema bounds.
                    SDI12MaxMeasurementDuration = ValueHelper.StringToInt(temp.Value, ValueHelper.StringToInt(temp.ValueDefault, 20));
                }

                // Loading values through the setters is not a user edit, so the flag is cleared
                // after all of them.
                Modified = false;
            }
        }

        /// <summary>
        /// Writes each value back into the items of the schema that has a matching index. A null
        /// argument skips the whole write.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            // Only the argument is null-checked. _schema is dereferenced below, so it must be
            // non-null as well.
            if (schema != null)
            {
                // The items are looked up in the stored _schema, while the value mappings below
                // use the argument.
                SchemaItem main = _schema.MainMenu;

                // Without a menu root in _schema, nothing is written and Modified keeps its value.
                if ((main != null) && main is SchemaItemMenu)
                {
                    SchemaItem temp;

                    // items
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-5-12v-sensor-supply");

                    // The write happens whether or not the object is modified. Every value is
                    // written again on each call.
                    if (temp != null)
                    {
                        // Each enum is mapped to its schema ID and written as a string. The second
                        // argument is the text for the Off value, which ByteToString uses as its
                        // fallback.
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorSupply5V12V, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    // Same write-back pattern, for the 5 V supply.
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-5v-sensor-supply");

                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorSupply5V, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    // Same write-back pattern, for the 12 V supply.
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-sensor-supply");

                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorSupply12V, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    // Same write-back pattern, for the SW2 supply.
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-sw2");

                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorSupplySW2, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    // Same write-back pattern, for the 12 V/14 V supply.
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-supply-12v-14v");

                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorSupply12V14V, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    // Same write-back pattern, for the 2.5 V reference.
                    temp = SchemaHelper.ItemOfIndex(main, "mrl-sensor-reference-2.5v");

                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SensorSupply(SensorReference2_5V, schema), AnalogSettingsParameterHelpers.SensorSupply(AnalogSettingsParameterSensorSupplies.Off, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-extended-supply");

                    // The extended supply falls back to the ID of Off.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.ExtendedSupply(ExtendedSupply, schema), AnalogSettingsParameterHelpers.ExtendedSupply(AnalogSettingsParameterExtendedSupplies.Off, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-12v-or-14v");

                    if (temp != null)
                    {
                        // For this item the fallback is U12V rather than Off, matching the field
                        // default.
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.ExtendedSupply(Supply12VOr14V, schema), AnalogSettingsParameterHelpers.ExtendedSupply(AnalogSettingsParameterExtendedSupplies.U12V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-external-sensor-supply");

                    // The external supply maps through the common OnOff helper, with the ID of Off
                    // as fallback.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(SensorSupplyExternal, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-switch-usage");

                    // Switch usage maps back through the SwitchUsage helper, with the ID of Off as
                    // fallback.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.SwitchUsage(SwitchUsage, schema), AnalogSettingsParameterHelpers.SwitchUsage(AnalogSettingsParameterSwitchUsages.Off, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "generic-warm-up-time");

                    // The warm-up value is written through another HoldbackTime overload that
                    // takes the double and returns what Value holds, using _schema instead of the
                    // argument.
                    if (temp != null)
                    {
                        // 0.1 matches the default warm-up time used in Clear and UpdateParameter.
                        temp.Value = AnalogSettingsParameterHelpers.HoldbackTime(HoldbackTime, 0.1, _schema);
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-conversion-rate");

                    // The fallback here is the ID of Frequency_62Hz, the rate default, not an Off
                    // value.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.ADCRate(ADCRate, schema), AnalogSettingsParameterHelpers.ADCRate(AnalogSettingsParameterADCRates.Frequency_62Hz, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-adc-filter");

                    // Same write-back pattern, for the ADC filter.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.ADCFilter(ADCFilter, schema), AnalogSettingsParameterHelpers.ADCFilter(AnalogSettingsParameterADCFilters.Off, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-an3-type");

                    // AN3 maps back through the An3NType helper, keeping read and write
                    // symmetrical for this item.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.An3NType(An3NType, schema), AnalogSettingsParameterHelpers.An3NType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-an4-type");

                    // AN4 maps back through the An4DType helper.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.An4DType(An4DType, schema), AnalogSettingsParameterHelpers.An4DType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-1");

                    // Signal types 1 to 8 map back through the AnalogType helper, with the ID of
                    // U2_5V as fallback.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType1, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-2");

                    // Same write-back as signal type 1, under its own index.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType2, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-3");

                    // Same write-back, for signal type 3.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType3, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-4");

                    // Same write-back, for signal type 4.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType4, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-5");

                    // Same write-back, for signal type 5.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType5, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-6");

                    // Same write-back, for signal type 6.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType6, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-7");

                    // Same write-back, for signal type 7.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType7, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "mrl-ain-signal-type-8");

                    // Same write-back, for signal type 8.
                    if (temp != null)
                    {
                        temp.Value = ValueHelper.ByteToString(AnalogSettingsParameterHelpers.AnalogType(AnalogType8, schema), AnalogSettingsParameterHelpers.AnalogType(AnalogSettingsParameterAnalogTypes.U2_5V, schema).ToString());
                    }

                    temp = SchemaHelper.ItemOfIndex(main, "generic-sdi-12-max-measurement-duration");

                    // The duration is written whenever the item exists, even when it is not an
                    // integer item and the setting was therefore inactive. The value is already
                    // inside the bounds, because the setter clamped it.
                    if (temp != null)
                    {
                        // "20" is the fallback text, matching the default duration.
                        temp.Value = ValueHelper.IntToString(SDI12MaxMeasurementDuration, 20.ToString());
                    }

                    // After a write-back the schema and this object agree, so the object no longer
                    // counts as modified.
                    Modified = false;
                }
            }
        }

        #endregion
    }
}
