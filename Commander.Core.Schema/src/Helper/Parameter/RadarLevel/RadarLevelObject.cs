/*
 * Holds the editable values of a radar level parameter group for an MvvmCross view. It reads these
 * values from a schema menu, looking each item up by a fixed string id, and writes them back
 * there. CreateParameter must run first: it decides which settings the schema offers by setting
 * the active flags, and it reads their allowed ranges. UpdateParameter then loads the current
 * values and combo choices, and UpdateSchema writes edited values back into the schema items; both
 * act only on settings that are marked active. Each value setter clamps to its range, raises a
 * property change only on a real change and sets Modified, which also sends a notice through the
 * mediator. CopyParameterToEditor and CopyParameterFromEditor move values between a stored
 * instance and an editing instance.
 */
namespace Commander.Core.Schema.Helper.Parameter.RadarLevel
{
    using MvvmCross.ViewModels;
    using Melvato.Core.Common.Helpers.Values;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    using Commander.Core.Base.Helpers.Mediators;
    using Commander.Core.Schema.Converters.Parameter.CommonSettings;
    using Commander.Core.Schema.Converters.Parameter.Radar;
    using Commander.Core.Schema.Helper.Lists;
    using Commander.Core.Schema.Helper.Parameter.CommonSettings;
    using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
    using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
    using Commander.Core.Schema.Helper.Parameter.RadarLevel.Constants;
    using Commander.Core.Schema.Helper.Schema;
    using Commander.Core.Schema.Models;
    using Commander.Core.Schema.Models.Items;

    /// <summary>
    /// Bindable object whose property notifications go through MvxNotifyPropertyChanged using
    /// expression lambdas, so a renamed property keeps its notification in step with its name.
    /// </summary>
    public class RadarLevelObject : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Each setting uses up to four fields. The active flag is set by CreateParameter only when
        /// the schema has a matching item of the expected type. The other fields are the current
        /// value and the minimum and maximum that the setter clamps against. The initializers hold
        /// until a schema is read: CreateParameter replaces the ranges with values from the schema,
        /// and Clear never resets them.
        /// </summary>
        private bool _meanvaluenumberactive;
        private byte _meanvaluenumber = 1;
        private byte _meanvaluenumberminimum = 1;
        /// <summary>
        /// Byte ranges can never exceed 0..255 because of the type, so a byte setter's clamp only
        /// matters when the schema narrows the range.
        /// </summary>
        private byte _meanvaluenumbermaximum = 120;
        private bool _filtertypeactive;
        private RadarCommonParameterFilterType _filtertype = RadarCommonParameterFilterType.MedianValue;
        private bool _wq_fixationlevelactive;
        private double _wq_fixationlevel;
        /// <summary>
        /// Every double range starts at -9999999.0 .. 99999999.0, so clamping has no effect in
        /// practice until CreateParameter reads limits from the schema.
        /// </summary>
        private double _wq_fixationlevelminimum = -9999999.0;
        private double _wq_fixationlevelmaximum = 99999999.0;
        private bool _wma_maximumlevelactive;
        private double _wma_maximumlevel;
        private double _wma_maximumlevelminimum = -9999999.0;
        private double _wma_maximumlevelmaximum = 99999999.0;
        private bool _wll_lowlevelborderactive;
        private double _wll_lowlevelborder;
        private double _wll_lowlevelborderminimum = -9999999.0;
        private double _wll_lowlevelbordermaximum = 99999999.0;
        private bool _wcf_ceasetoflowlevelactive;
        private double _wcf_ceasetoflowlevel;
        private double _wcf_ceasetoflowlevelminimum = -9999999.0;
        private double _wcf_ceasetoflowlevelmaximum = 99999999.0;
        private bool _wxt_4malevelactive;
        private double _wxt_4malevel;
        private double _wxt_4malevelminimum = -9999999.0;
        private double _wxt_4malevelmaximum = 99999999.0;
        private bool _supplyactive;
        private CommonSettingsParameterSupply _supply = CommonSettingsParameterSupply.AlwaysOn;
        private bool _warmuptimeactive;
        private byte _warmuptime = 60;
        private byte _warmuptimeminimum = 0;
        private byte _warmuptimeemaximum = 255;
        private bool _inputspanactive;
        /// <summary>
        /// The same starting figure of -35 is used by Clear and by UpdateParameter.
        /// </summary>
        private double _inputspan = -35.000f;
        private double _inputspanminimum = -9999999.0;
        private double _inputspanmaximum = 99999999.0;
        private bool _measurementspercycleactive;
        private byte _measurementspercycle = 3;
        private byte _measurementspercycleminimum = 1;
        private byte _measurementspercyclemaximum = 50;
        private bool _levelsourceactive;
        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until Clear sets Internal.
        /// </summary>
        private RadarLevelParameterLevelSource _levelsource;
        private bool _devicenumberactive;
        private byte _devicenumber = 1;
        private byte _devicenumberminimum = 0;
        private byte _devicenumbermaximum = 99;
        private bool _channelnumberactive;
        private byte _channelnumber = 1;
        private byte _channelnumberminimum = 0;
        private byte _channelnumbermaximum = 99;
        private bool _adjustmentvalueactive;
        private double _adjustmentvalue;
        private double _adjustmentvalueminimum = -9999999.0;
        private double _adjustmentvaluemaximum = 99999999.0;

        /// <summary>
        /// Each combo dictionary maps an enum value to its display text. The constructor creates
        /// them empty, UpdateParameter clears and refills them from the schema's combo items, and
        /// CopyComboItems replaces them with the source object's own instances.
        /// </summary>
        private Dictionary<RadarCommonParameterFilterType, string> _filtertypecomboitems = null;
        private Dictionary<CommonSettingsParameterSupply, string> _supplycomboitems = null;
        private Dictionary<RadarLevelParameterLevelSource, string> _levelsourcecomboitems = null;
        /// <summary>
        /// Backing field for Modified. Clear writes it directly, bypassing the setter, so the reset
        /// raises neither a property change nor a mediator notice.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Schema whose main menu is searched for items. It is set by the constructor,
        /// CreateParameter and UpdateParameter. UpdateSchema looks up items in this schema, not in
        /// its own argument.
        /// </summary>
        private SchemaObject _schema = null;

        #endregion

        #region Properties

        /// <summary>
        /// True when any one of three settings (mean value number, filter type, maximum level) is
        /// present. When it is false, UpdateParameter and UpdateSchema skip all their work. For
        /// example, a schema that offers only supply or warm-up items has none of those values read
        /// or written.
        /// </summary>
        public bool LevelActive
        {
            get { return _meanvaluenumberactive || _filtertypeactive || _wma_maximumlevelactive; }
        }

        /// <summary>
        /// The active flags are read-only to callers and change only in CreateParameter, Clear and
        /// CopyInformation. A view can use them to hide inputs for items that the schema does not
        /// contain.
        /// </summary>
        public bool MeanValueNumberActive
        {
            get { return _meanvaluenumberactive; }
        }

        // rq-discharge-mean-value-no
        //
        public byte MeanValueNumber
        {
            get { return _meanvaluenumber; }
            // The value is clamped first and then compared. With the default range 1..120, setting
            // 0 stores 1 and setting 200 stores 120. Setting the value already stored raises
            // nothing and leaves Modified as it is. Every numeric setter below follows this
            // pattern with its own range fields.
            set
            {
                if (value < _meanvaluenumberminimum)
                {
                    value = _meanvaluenumberminimum;
                }
                else if (value > _meanvaluenumbermaximum)
                {
                    value = _meanvaluenumbermaximum;
                }
                // Comparing after the clamp means an out-of-range input that clamps to the stored
                // limit is a no-op. For example, 250 with 120 already stored changes nothing.
                if (_meanvaluenumber != value)
                {
                    _meanvaluenumber = value;
                    // Modified turns true on the first real change and stays true until a load,
                    // copy or save resets it.
                    Modified = true;
                    RaisePropertyChanged(() => MeanValueNumber);
                }
            }
        }

        public bool FilterTypeActive
        {
            get { return _filtertypeactive; }
        }

        // rq-discharge-filter-type-level
        //
        public RadarCommonParameterFilterType FilterType
        {
            get { return _filtertype; }
            // Enum values get no range check. A change also raises SelectedFilterType so that a
            // combo bound to the key/text pair refreshes its selection.
            set
            {
                if (_filtertype != value)
                {
                    _filtertype = value;
                    Modified = true;
                    RaisePropertyChanged(() => FilterType);
                    RaisePropertyChanged(() => SelectedFilterType);
                }
            }
        }

        public bool WQ_FixationLevelActive
        {
            get { return _wq_fixationlevelactive; }
        }

        // rq-discharge-fixation-level
        //
        public double WQ_FixationLevel
        {
            get { return _wq_fixationlevel; }
            // Doubles are compared exactly, so any difference counts as a change. If the schema
            // gave the range -10..10, setting 12.5 stores 10 and setting -10.5 stores -10.
            set
            {
                if (value < _wq_fixationlevelminimum)
                {
                    value = _wq_fixationlevelminimum;
                }
                else if (value > _wq_fixationlevelmaximum)
                {
                    value = _wq_fixationlevelmaximum;
                }
                if (_wq_fixationlevel != value)
                {
                    _wq_fixationlevel = value;
                    Modified = true;
                    RaisePropertyChanged(() => WQ_FixationLevel);
                }
            }
        }

        public bool WMA_MaximumLevelActive
        {
            get { return _wma_maximumlevelactive; }
        }

        // rq-discharge-maximum-level
        //
        public double WMA_MaximumLevel
        {
            get { return _wma_maximumlevel; }
            // Same clamp-then-compare pattern. LevelActive depends on this setting's active flag,
            // not on the stored value.
            set
            {
                if (value < _wma_maximumlevelminimum)
                {
                    value = _wma_maximumlevelminimum;
                }
                else if (value > _wma_maximumlevelmaximum)
                {
                    value = _wma_maximumlevelmaximum;
                }
                if (_wma_maximumlevel != value)
                {
                    _wma_maximumlevel = value;
                    Modified = true;
                    RaisePropertyChanged(() => WMA_MaximumLevel);
                }
            }
        }

        public bool WLL_LowLevelBorderActive
        {
            get { return _wll_lowlevelborderactive; }
        }

        // rq-discharge-low-level-border
        //
        public double WLL_LowLevelBorder
        {
            get { return _wll_lowlevelborder; }
            // Same pattern, using the low level border range read from the schema's float item.
            set
            {
                if (value < _wll_lowlevelborderminimum)
                {
                    value = _wll_lowlevelborderminimum;
                }
                else if (value > _wll_lowlevelbordermaximum)
                {
                    value = _wll_lowlevelbordermaximum;
                }
                if (_wll_lowlevelborder != value)
                {
                    _wll_lowlevelborder = value;
                    Modified = true;
                    RaisePropertyChanged(() => WLL_LowLevelBorder);
                }
            }
        }

        public bool WCF_CeaseToFlowLevelActive
        {
            get { return _wcf_ceasetoflowlevelactive; }
        }

        // rq-discharge-cease-to-flow-level
        //
        public double WCF_CeaseToFlowLevel
        {
            get { return _wcf_ceasetoflowlevel; }
            // Same pattern, using the cease-to-flow range read from the schema's float item.
            set
            {
                if (value < _wcf_ceasetoflowlevelminimum)
                {
                    value = _wcf_ceasetoflowlevelminimum;
                }
                else if (value > _wcf_ceasetoflowlevelmaximum)
                {
                    value = _wcf_ceasetoflowlevelmaximum;
                }
                if (_wcf_ceasetoflowlevel != value)
                {
                    _wcf_ceasetoflowlevel = value;
                    Modified = true;
                    RaisePropertyChanged(() => WCF_CeaseToFlowLevel);
                }
            }
        }

        public bool WXT_4mALevelActive
        {
            get { return _wxt_4malevelactive; }
        }

        // rq-discharge-wxt-4ma-value
        //
        public double WXT_4mALevel
        {
            get { return _wxt_4malevel; }
            // Same pattern, using the range that CreateParameter reads for the 4 mA value item.
            set
            {
                if (value < _wxt_4malevelminimum)
                {
                    value = _wxt_4malevelminimum;
                }
                else if (value > _wxt_4malevelmaximum)
                {
                    value = _wxt_4malevelmaximum;
                }
                if (_wxt_4malevel != value)
                {
                    _wxt_4malevel = value;
                    Modified = true;
                    RaisePropertyChanged(() => WXT_4mALevel);
                }
            }
        }

        public bool SupplyActive
        {
            get { return _supplyactive; }
        }

        // rq-discharge-supply
        //
        public CommonSettingsParameterSupply Supply
        {
            get { return _supply; }
            // Like FilterType, this also raises SelectedSupply so that a bound combo follows the
            // new key.
            set
            {
                if (_supply != value)
                {
                    _supply = value;
                    Modified = true;
                    RaisePropertyChanged(() => Supply);
                    RaisePropertyChanged(() => SelectedSupply);
                }
            }
        }

        public bool WarmUpTimeActive
        {
            get { return _warmuptimeactive; }
        }

        // rq-discharge-warm-up-time
        //
        public byte WarmUpTime
        {
            get { return _warmuptime; }
            // With the default range 0..255, no byte input is ever clamped here. Only a narrower
            // schema range can change an incoming value.
            set
            {
                if (value < _warmuptimeminimum)
                {
                    value = _warmuptimeminimum;
                }
                else if (value > _warmuptimeemaximum)
                {
                    value = _warmuptimeemaximum;
                }
                if (_warmuptime != value)
                {
                    _warmuptime = value;
                    Modified = true;
                    RaisePropertyChanged(() => WarmUpTime);
                }
            }
        }

        public bool InputSpanActive
        {
            get { return _inputspanactive; }
        }

        // rq-analog-in-input-span
        //
        public double InputSpan
        {
            get { return _inputspan; }
            // The starting value of -35 lies inside the wide default range, so it survives the
            // clamp until the schema supplies tighter limits.
            set
            {
                if (value < _inputspanminimum)
                {
                    value = _inputspanminimum;
                }
                else if (value > _inputspanmaximum)
                {
                    value = _inputspanmaximum;
                }
                if (_inputspan != value)
                {
                    _inputspan = value;
                    Modified = true;
                    RaisePropertyChanged(() => InputSpan);
                }
            }
        }

        public bool MeasurementsPerCycleActive
        {
            get { return _measurementspercycleactive; }
        }

        // rq-discharge-measurements-per-cycle
        //
        public byte MeasurementsPerCycle
        {
            get { return _measurementspercycle; }
            // The default range is 1..50, so 0 is stored as 1 and 51 as 50.
            set
            {
                if (value < _measurementspercycleminimum)
                {
                    value = _measurementspercycleminimum;
                }
                else if (value > _measurementspercyclemaximum)
                {
                    value = _measurementspercyclemaximum;
                }
                if (_measurementspercycle != value)
                {
                    _measurementspercycle = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementsPerCycle);
                }
            }
        }

        /// <summary>
        /// Returns the same flag as LevelSourceActive. UpdateParameter and UpdateSchema use it to
        /// gate device number, channel number and adjustment value as well. Those three are
        /// therefore read and written only when the level source item was found, whatever their own
        /// flags say.
        /// </summary>
        public bool ExternalLevelActive
        {
            get { return _levelsourceactive; }
        }

        public bool LevelSourceActive
        {
            get { return _levelsourceactive; }
        }

        // rq-discharge-level-source
        //
        public RadarLevelParameterLevelSource LevelSource
        {
            get { return _levelsource; }
            // Also raises SelectedLevelSource so that a combo bound to the pair shows the new
            // choice.
            set
            {
                if (_levelsource != value)
                {
                    _levelsource = value;
                    Modified = true;
                    RaisePropertyChanged(() => LevelSource);
                    RaisePropertyChanged(() => SelectedLevelSource);
                }
            }
        }

        public bool DeviceNumberActive
        {
            get { return _devicenumberactive; }
        }

        // rq-discharge-external-device-number
        //
        public byte DeviceNumber
        {
            get { return _devicenumber; }
            // The default range is 0..99, so 150 is stored as 99.
            set
            {
                if (value < _devicenumberminimum)
                {
                    value = _devicenumberminimum;
                }
                else if (value > _devicenumbermaximum)
                {
                    value = _devicenumbermaximum;
                }
                if (_devicenumber != value)
                {
                    _devicenumber = value;
                    Modified = true;
                    RaisePropertyChanged(() => DeviceNumber);
                }
            }
        }

        public bool ChannelNumberActive
        {
            get { return _channelnumberactive; }
        }

        // rq-discharge-external-channel-number
        //
        public byte ChannelNumber
        {
            get { return _channelnumber; }
            // Same clamp as DeviceNumber, with its own range fields, which also default to 0..99.
            set
            {
                if (value < _channelnumberminimum)
                {
                    value = _channelnumberminimum;
                }
                else if (value > _channelnumbermaximum)
                {
                    value = _channelnumbermaximum;
                }
                if (_channelnumber != value)
                {
                    _channelnumber = value;
                    Modified = true;
                    RaisePropertyChanged(() => ChannelNumber);
                }
            }
        }

        public bool AdjustmentValueActive
        {
            get { return _adjustmentvalueactive; }
        }

        // rq-discharge-external-adjustment-value
        //
        public double AdjustmentValue
        {
            get { return _adjustmentvalue; }
            // Same pattern, using the adjustment value range read from the schema's float item.
            set
            {
                if (value < _adjustmentvalueminimum)
                {
                    value = _adjustmentvalueminimum;
                }
                else if (value > _adjustmentvaluemaximum)
                {
                    value = _adjustmentvaluemaximum;
                }
                if (_adjustmentvalue != value)
                {
                    _adjustmentvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => AdjustmentValue);
                }
            }
        }

        // rq-discharge-filter-type-level
        //
        public Dictionary<RadarCommonParameterFilterType, string> FilterTypeComboItems
        {
            // Returns the live dictionary, not a copy. A caller that keeps the reference sees
            // every later clear and refill done by UpdateParameter.
            get { return _filtertypecomboitems; }
        }

        /// <summary>
        /// The getter searches the dictionary for the current FilterType. If the value is absent
        /// (the dictionary is still empty, or the schema's combo lacks that choice), it builds a
        /// new pair labelled by the converter, so the view still gets text. The setter uses only
        /// the key and ignores the pair's text.
        /// </summary>
        public KeyValuePair<RadarCommonParameterFilterType, string> SelectedFilterType
        {
            get
            {
                foreach (KeyValuePair<RadarCommonParameterFilterType, string> item in _filtertypecomboitems)
                {
                    if (item.Key == _filtertype)
                    {
                        return item;
                    }
                }
                RadarCommonParameterFilterTypeValueConverter converter = new RadarCommonParameterFilterTypeValueConverter();
                return new KeyValuePair<RadarCommonParameterFilterType, string>(_filtertype, (string)converter.Convert(_filtertype, null, null, null));
            }
            set
            {
                // Routing through FilterType keeps the change check, Modified and both
                // notifications in one place.
                FilterType = value.Key;
            }
        }

        // rq-discharge-supply
        //
        public Dictionary<CommonSettingsParameterSupply, string> SupplyComboItems
        {
            get { return _supplycomboitems; }
        }

        /// <summary>
        /// Same lookup-or-build pattern as SelectedFilterType, keyed on Supply and labelled by the
        /// supply converter.
        /// </summary>
        public KeyValuePair<CommonSettingsParameterSupply, string> SelectedSupply
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterSupply, string> item in _supplycomboitems)
                {
                    if (item.Key == _supply)
                    {
                        return item;
                    }
                }
                CommonSettingsParameterSupplyValueConverter converter = new CommonSettingsParameterSupplyValueConverter();
                return new KeyValuePair<CommonSettingsParameterSupply, string>(_supply, (string)converter.Convert(_supply, null, null, null));
            }
            set
            {
                // Forwards to Supply, so an unchanged key raises nothing.
                Supply = value.Key;
            }
        }

        // rq-discharge-level-source
        //
        public Dictionary<RadarLevelParameterLevelSource, string> LevelSourceComboItems
        {
            get { return _levelsourcecomboitems; }
        }
        
        /// <summary>
        /// Same lookup-or-build pattern, keyed on LevelSource and labelled by the level source
        /// converter.
        /// </summary>
        public KeyValuePair<RadarLevelParameterLevelSource, string> SelectedLevelSource
        {
            get
            {
                foreach (KeyValuePair<RadarLevelParameterLevelSource, string> item in _levelsourcecomboitems)
                {
                    if (item.Key == _levelsource)
                    {
                        return item;
                    }
                }
                RadarLevelParameterLevelSourceValueConverter converter = new RadarLevelParameterLevelSourceValueConverter();
                return new KeyValuePair<RadarLevelParameterLevelSource, string>(_levelsource, (string)converter.Convert(_levelsource, null, null, null));
            }
            set
            {
                // Forwards to LevelSource, so Modified and both notifications are handled there.
                LevelSource = value.Key;
            }
        }

        /// <summary>
        /// Notices are sent only on a real transition. A run of edits therefore sends one notice
        /// for false to true, and a reset sends one for true to false.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // The payload is null, so colleagues registered under the setup assistant step
                    // key learn only that the modified state flipped, not which value changed.
                    Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the dictionaries empty so that the Selected getters can iterate before
        /// UpdateParameter runs. It does not call CreateParameter, so every active flag stays false
        /// until that call.
        /// </summary>
        public RadarLevelObject(SchemaObject schema)
        {
            _schema = schema;
            _filtertypecomboitems = new Dictionary<RadarCommonParameterFilterType, string>();
            _supplycomboitems = new Dictionary<CommonSettingsParameterSupply, string>();
            _levelsourcecomboitems = new Dictionary<RadarLevelParameterLevelSource, string>();
        }

        /// <summary>
        /// Resets every flag to false and every value to its default through the setters. Those
        /// setters may turn Modified true and send a mediator notice before the final field write
        /// clears it silently. Ranges are left as they are, so each default passes through the
        /// clamp against the current range. For example, if an earlier schema set the device number
        /// range to 5..99, a default below 5 would be stored as 5.
        /// </summary>
        public void Clear()
        {
            _meanvaluenumberactive = false;
            MeanValueNumber = Constants.RadarLevelConstants.MEANVALUENUMBER_DEFAULT;
            _filtertypeactive = false;
            FilterType = RadarCommonParameterFilterType.MedianValue;
            _wq_fixationlevelactive = false;
            WQ_FixationLevel = 0;
            _wma_maximumlevelactive = false;
            WMA_MaximumLevel = 0;
            _wll_lowlevelborderactive = false;
            WLL_LowLevelBorder = 0;
            _wcf_ceasetoflowlevelactive = false;
            WCF_CeaseToFlowLevel = 0;
            _wxt_4malevelactive = false;
            WXT_4mALevel = 0;
            _supplyactive = false;
            Supply = CommonSettingsParameterSupply.AlwaysOn;
            _warmuptimeactive = false;
            WarmUpTime = Constants.RadarLevelConstants.WARMUPTIME_DEFAULT;
            _inputspanactive = false;
            InputSpan = -35.000f;
            _measurementspercycleactive = false;
            MeasurementsPerCycle = Constants.RadarLevelConstants.MEASUREMENTSPERCYCLE_DEFAULT;

            _levelsourceactive = false;
            LevelSource = RadarLevelParameterLevelSource.Internal;
            _devicenumberactive = false;
            DeviceNumber = Constants.RadarLevelConstants.DEVICENUMBER_DEFAULT;
            _channelnumberactive = false;
            ChannelNumber = Constants.RadarLevelConstants.CHANNELNUMBER_DEFAULT;
            _adjustmentvalueactive = false;
            AdjustmentValue = 0;
            // Written to the field rather than the property, so no false notice goes out for the
            // reset.
            _modified = false;
        }

        /// <summary>
        /// The order matters. Combo items come first, so the Selected getters find entries when the
        /// value setters raise notifications. CopyInformation runs next, so the flags and ranges
        /// match the source before values are clamped. For example, a source value of 4 in a -5..5
        /// range would be stored as 2 if the editor still held a 0..2 range.
        /// </summary>
        public void CopyParameterToEditor(RadarLevelObject item)
        {
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);
            // Also covers a null item, where the three helpers do nothing and only this reset
            // runs.
            Modified = false;
        }

        /// <summary>
        /// Copies values back only when the editor reports changes. Flags, ranges and combo
        /// dictionaries are not copied back. The item is dereferenced without a null check, unlike
        /// in the private helpers.
        /// </summary>
        public void CopyParameterFromEditor(RadarLevelObject item)
        {
            if (item.Modified)
            {
                // Values are clamped against this object's own ranges. CopyParameter then clears
                // this object's Modified, so the copied-back values are not left flagged here.
                CopyParameter(item);
            }
        }

        /// <summary>
        /// Copies all fifteen values through their setters. Each one is clamped against this
        /// object's ranges and may turn Modified true with a mediator notice. The last step clears
        /// it again.
        /// </summary>
        private void CopyParameter(RadarLevelObject item)
        {
            if (item != null)
            {
                MeanValueNumber = item.MeanValueNumber;
                FilterType = item.FilterType;
                WQ_FixationLevel = item.WQ_FixationLevel;
                WMA_MaximumLevel = item.WMA_MaximumLevel;
                WLL_LowLevelBorder = item.WLL_LowLevelBorder;
                WCF_CeaseToFlowLevel = item.WCF_CeaseToFlowLevel;
                WXT_4mALevel = item.WXT_4mALevel;
                Supply = item.Supply;
                WarmUpTime = item.WarmUpTime;
                InputSpan = item.InputSpan;
                MeasurementsPerCycle = item.MeasurementsPerCycle;
                LevelSource = item.LevelSource;
                DeviceNumber = item.DeviceNumber;
                ChannelNumber = item.ChannelNumber;
                AdjustmentValue = item.AdjustmentValue;
                Modified = false;
            }
        }

        /// <summary>
        /// Assigns references, so both objects then share the same dictionary instances. A later
        /// UpdateParameter on either object clears and refills the lists seen by both. The combo
        /// properties get no change notification here.
        /// </summary>
        private void CopyComboItems(RadarLevelObject item)
        {
            if (item != null)
            {
                _filtertypecomboitems = item.FilterTypeComboItems;
                _supplycomboitems = item.SupplyComboItems;
                _levelsourcecomboitems = item.LevelSourceComboItems;
            }
        }

        /// <summary>
        /// Copies the active flags and ranges field by field. This bypasses the setters, so no
        /// notifications are raised and the current values are untouched. It can read the other
        /// instance's private fields because both are the same class.
        /// </summary>
        private void CopyInformation(RadarLevelObject item)
        {
            if (item != null)
            {
                _meanvaluenumberactive = item._meanvaluenumberactive;
                _meanvaluenumberminimum = item._meanvaluenumberminimum;
                _meanvaluenumbermaximum = item._meanvaluenumbermaximum;
                _filtertypeactive = item._filtertypeactive;
                _wq_fixationlevelactive = item._wq_fixationlevelactive;
                _wq_fixationlevelminimum = item._wq_fixationlevelminimum;
                _wq_fixationlevelmaximum = item._wq_fixationlevelmaximum;
                _wma_maximumlevelactive = item._wma_maximumlevelactive;
                _wma_maximumlevelminimum = item._wma_maximumlevelminimum;
                _wma_maximumlevelmaximum = item._wma_maximumlevelmaximum;
                _wll_lowlevelborderactive = item._wll_lowlevelborderactive;
                _wll_lowlevelborderminimum = item._wll_lowlevelborderminimum;
                _wll_lowlevelbordermaximum = item._wll_lowlevelbordermaximum;
                _wcf_ceasetoflowlevelactive = item._wcf_ceasetoflowlevelactive;
                _wcf_ceasetoflowlevelminimum = item._wcf_ceasetoflowlevelminimum;
                _wcf_ceasetoflowlevelmaximum = item._wcf_ceasetoflowlevelmaximum;
                _wxt_4malevelactive = item._wxt_4malevelactive;
                _wxt_4malevelminimum = item._wxt_4malevelminimum;
                _wxt_4malevelmaximum = item._wxt_4malevelmaximum;
                _supplyactive = item._supplyactive;
                _warmuptimeactive = item._warmuptimeactive;
                _warmuptimeminimum = item._warmuptimeminimum;
                _warmuptimeemaximum = item._warmuptimeemaximum;
                _inputspanactive = item._inputspanactive;
                _inputspanminimum = item._inputspanminimum;
                _inputspanmaximum = item._inputspanmaximum;
                _measurementspercycleactive = item._measurementspercycleactive;
                _measurementspercycleminimum = item._measurementspercycleminimum;
                _measurementspercyclemaximum = item._measurementspercyclemaximum;
                _levelsourceactive = item._levelsourceactive;
                _devicenumberactive = item._devicenumberactive;
                _devicenumberminimum = item._devicenumberminimum;
                _devicenumbermaximum = item._devicenumbermaximum;
                _channelnumberactive = item._channelnumberactive;
                _channelnumberminimum = item._channelnumberminimum;
                _channelnumbermaximum = item._channelnumbermaximum;
                _adjustmentvalueactive = item._adjustmentvalueactive;
                _adjustmentvalueminimum = item._adjustmentvalueminimum;
                _adjustmentvaluemaximum = item._adjustmentvaluemaximum;
            }
        }

        /// <summary>
        /// The schema must not be null, since its MainMenu is read right away. Clear runs first so
        /// that flags from an earlier schema do not survive. Each id is then looked up once, and a
        /// setting becomes active only if its item exists with the expected type: integer items
        /// give byte ranges, float items give double ranges. Current values are not read here;
        /// UpdateParameter does that.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;
            Clear();
            SchemaItem menu = _schema.MainMenu;
            // If the main menu is missing or is not a SchemaItemMenu, every flag stays false after
            // Clear, and later UpdateParameter and UpdateSchema calls do nothing.
            if (menu != null && menu is SchemaItemMenu)
            {
                SchemaItem item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-mean-value-no");
                if (item != null)
                {
                    SchemaItemInteger integer = item as SchemaItemInteger;
                    if (integer != null)
                    {
                        _meanvaluenumberactive = true;
                        // The limits come from the schema item's Minimum and Maximum strings. The
                        // second arguments match the field initializers.
                        _meanvaluenumberminimum = ValueHelper.StrToByte(integer.Minimum, (byte)1);
                        _meanvaluenumbermaximum = ValueHelper.StrToByte(integer.Maximum, (byte)120);
                    }
                }
                // Filter type needs only the item to be present. UpdateParameter also requires a
                // SchemaItemCombo for it, so an item of another type is marked active but never
                // loaded.
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-filter-type-level");
                if (item != null)
                {
                    _filtertypeactive = true;
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-fixation-level");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _wq_fixationlevelactive = true;
                        // Float items give both limits as decimal strings. The second arguments
                        // match the wide default range.
                        _wq_fixationlevelminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _wq_fixationlevelmaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-maximum-level");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _wma_maximumlevelactive = true;
                        _wma_maximumlevelminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _wma_maximumlevelmaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-low-level-border");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _wll_lowlevelborderactive = true;
                        _wll_lowlevelborderminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _wll_lowlevelbordermaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-cease-to-flow-level");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _wcf_ceasetoflowlevelactive = true;
                        _wcf_ceasetoflowlevelminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _wcf_ceasetoflowlevelmaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-wxt-4ma-value");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _wxt_4malevelactive = true;
                        _wxt_4malevelminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _wxt_4malevelmaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                // Supply is marked active only for a combo item. Its choices are read later by
                // UpdateParameter, not here.
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-supply");
                if (item != null)
                {
                    SchemaItemCombo combo = item as SchemaItemCombo;
                    if (combo != null)
                    {
                        _supplyactive = true;
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-warm-up-time");
                if (item != null)
                {
                    SchemaItemInteger integer = item as SchemaItemInteger;
                    if (integer != null)
                    {
                        _warmuptimeactive = true;
                        // A minimum of 0 and a maximum of 255 together span the whole byte range.
                        _warmuptimeminimum = ValueHelper.StrToByte(integer.Minimum, (byte)0);
                        _warmuptimeemaximum = ValueHelper.StrToByte(integer.Maximum, (byte)255);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-analog-in-input-span");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _inputspanactive = true;
                        _inputspanminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _inputspanmaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-measurements-per-cycle");
                if (item != null)
                {
                    SchemaItemInteger integer = item as SchemaItemInteger;
                    if (integer != null)
                    {
                        _measurementspercycleactive = true;
                        _measurementspercycleminimum = ValueHelper.StrToByte(integer.Minimum, (byte)1);
                        _measurementspercyclemaximum = ValueHelper.StrToByte(integer.Maximum, (byte)50);
                    }
                }
                // This flag also drives ExternalLevelActive, which gates the device, channel and
                // adjustment settings that follow.
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-level-source");
                if (item != null)
                {
                    SchemaItemCombo combo = item as SchemaItemCombo;
                    if (combo != null)
                    {
                        _levelsourceactive = true;
                    }
                }
                // The device number flag is set independently of level source here. The update
                // methods still skip it unless the level source flag is set too.
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-device-number");
                if (item != null)
                {
                    SchemaItemInteger integer = item as SchemaItemInteger;
                    if (integer != null)
                    {
                        _devicenumberactive = true;
                        _devicenumberminimum = ValueHelper.StrToByte(integer.Minimum, (byte)0);
                        _devicenumbermaximum = ValueHelper.StrToByte(integer.Maximum, (byte)99);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-channel-number");
                if (item != null)
                {
                    SchemaItemInteger integer = item as SchemaItemInteger;
                    if (integer != null)
                    {
                        _channelnumberactive = true;
                        _channelnumberminimum = ValueHelper.StrToByte(integer.Minimum, (byte)0);
                        _channelnumbermaximum = ValueHelper.StrToByte(integer.Maximum, (byte)99);
                    }
                }
                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-adjustment-value");
                if (item != null)
                {
                    SchemaItemFloat flt = item as SchemaItemFloat;
                    if (flt != null)
                    {
                        _adjustmentvalueactive = true;
                        _adjustmentvalueminimum = ValueHelper.DecimalStringToFloat(flt.Minimum, -9999999.0);
                        _adjustmentvaluemaximum = ValueHelper.DecimalStringToFloat(flt.Maximum, 99999999.0);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the current values from the schema items into the properties, gated by LevelActive
        /// and by each setting's flag. Items are looked up again by id, since only flags and ranges
        /// were kept. Each value goes through its setter and is clamped against the ranges from
        /// CreateParameter.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;
            if (LevelActive)
            {
                SchemaItem menu = _schema.MainMenu;
                if (menu != null && menu is SchemaItemMenu)
                {
                    SchemaItem item;
                    if (_meanvaluenumberactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-mean-value-no");
                        if (item != null)
                        {
                            // Parses the item's current value string. The second argument matches
                            // the field initializer.
                            MeanValueNumber = ValueHelper.StrToByte(item.Value, (byte)1);
                        }
                    }
                    if (_filtertypeactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-filter-type-level");
                        if (item != null)
                        {
                            SchemaItemCombo combo = item as SchemaItemCombo;
                            if (combo != null)
                            {
                                // Cleared before the refill so that choices from a previous schema
                                // do not remain. This dictionary may be shared with another
                                // instance through CopyComboItems.
                                _filtertypecomboitems.Clear();
                                RadarCommonParameterFilterTypeValueConverter converter = new RadarCommonParameterFilterTypeValueConverter();
                                foreach (ComboItem comboitem in combo.ComboItems)
                                {
                                    // Each combo ID is mapped to an enum value by the helper. The
                                    // ContainsKey guard stops Dictionary.Add from throwing when
                                    // two IDs map to the same value. For example, three items of
                                    // which two map to MedianValue give two entries.
                                    RadarCommonParameterFilterType filtertype = RadarLevelParameterHelpers.FilterType(comboitem.ID, _schema);
                                    if (!_filtertypecomboitems.ContainsKey(filtertype))
                                    {
                                        _filtertypecomboitems.Add(filtertype, (string)converter.Convert(filtertype, null, null, null));
                                    }
                                }
                                // The selection is set after the list is rebuilt, so the
                                // SelectedFilterType notification resolves against the new
                                // entries.
                                FilterType = RadarLevelParameterHelpers.FilterType(item.Value, schema);
                            }
                        }
                    }
                    if (_wq_fixationlevelactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-fixation-level");
                        if (item != null)
                        {
                            // The parsed value is clamped by the setter. For example, 15 read from
                            // an item whose range is 0..10 is stored as 10.
                            WQ_FixationLevel = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                        }
                    }
                    if (_wma_maximumlevelactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-maximum-level");
                        if (item != null)
                        {
                            WMA_MaximumLevel = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                        }
                    }
                    if (_wll_lowlevelborderactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-low-level-border");
                        if (item != null)
                        {
                            WLL_LowLevelBorder = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                        }
                    }
                    if (_wcf_ceasetoflowlevelactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-cease-to-flow-level");
                        if (item != null)
                        {
                            WCF_CeaseToFlowLevel = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                        }
                    }
                    if (_wxt_4malevelactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-wxt-4ma-value");
                        if (item != null)
                        {
                            WXT_4mALevel = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                        }
                    }
                    if (_supplyactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-supply");
                        if (item != null)
                        {
                            SchemaItemCombo combo = item as SchemaItemCombo;
                            if (combo != null)
                            {
                                // Same rebuild as for filter type: clear, map each combo ID, skip
                                // duplicate keys, then select.
                                _supplycomboitems.Clear();
                                CommonSettingsParameterSupplyValueConverter converter = new CommonSettingsParameterSupplyValueConverter();
                                foreach (ComboItem comboitem in combo.ComboItems)
                                {
                                    CommonSettingsParameterSupply supply = CommonSettingsParameterHelpers.Supply(comboitem.ID, _schema);
                                    if (!_supplycomboitems.ContainsKey(supply))
                                    {
                                        _supplycomboitems.Add(supply, (string)converter.Convert(supply, null, null, null));
                                    }
                                }
                                // The selection is parsed from the item's value after the choices
                                // are in place.
                                Supply = CommonSettingsParameterHelpers.Supply(item.Value, schema);
                            }
                        }
                    }
                    if (_warmuptimeactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-warm-up-time");
                        if (item != null)
                        {
                            WarmUpTime = ValueHelper.StrToByte(item.Value, (byte)60);
                        }
                    }
                    if (_inputspanactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-analog-in-input-span");
                        if (item != null)
                        {
                            InputSpan = ValueHelper.DecimalStringToFloat(item.Value, -35.000f);
                        }
                    }
                    if (_measurementspercycleactive)
                    {
                        item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-measurements-per-cycle");
                        if (item != null)
                        {
                            MeasurementsPerCycle = ValueHelper.StrToByte(item.Value, (byte)3);
                        }
                    }
                    // Device number, channel number and adjustment value are read only inside this
                    // gate, so they depend on the level source item being present.
                    if (ExternalLevelActive)
                    {
                        if (_levelsourceactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-level-source");
                            if (item != null)
                            {
                                SchemaItemCombo combo = item as SchemaItemCombo;
                                if (combo != null)
                                {
                                    // Same rebuild pattern as for filter type and supply, using
                                    // the level source helper and converter.
                                    _levelsourcecomboitems.Clear();
                                    RadarLevelParameterLevelSourceValueConverter converter = new RadarLevelParameterLevelSourceValueConverter();
                                    foreach (ComboItem comboitem in combo.ComboItems)
                                    {
                                        RadarLevelParameterLevelSource levelsource = RadarLevelParameterHelpers.LevelSource(comboitem.ID, _schema);
                                        if (!_levelsourcecomboitems.ContainsKey(levelsource))
                                        {
                                            _levelsourcecomboitems.Add(levelsource, (string)converter.Convert(levelsource, null, null, null));
                                        }
                                    }
                                    LevelSource = RadarLevelParameterHelpers.LevelSource(item.Value, schema);
                                }
                            }
                        }
                        if (_devicenumberactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-device-number");
                            if (item != null)
                            {
                                DeviceNumber = ValueHelper.StrToByte(item.Value, (byte)1);
                            }
                        }
                        if (_channelnumberactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-channel-number");
                            if (item != null)
                            {
                                ChannelNumber = ValueHelper.StrToByte(item.Value, (byte)1);
                            }
                        }
                        if (_adjustmentvalueactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-adjustment-value");
                            if (item != null)
                            {
                                AdjustmentValue = ValueHelper.DecimalStringToFloat(item.Value, 0f);
                            }
                        }
                    }
                }
                // This runs only inside the LevelActive branch, so loaded values do not count as
                // edits. When LevelActive is false, Modified is left unchanged.
                Modified = false;
            }
        }

        /// <summary>
        /// Writes the current values back into the schema items, using the same gates as
        /// UpdateParameter. A null schema makes this a no-op and leaves Modified unchanged. Items
        /// are found in the stored schema's menu, while the argument is passed to the helpers that
        /// map enum values to byte IDs.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                if (LevelActive)
                {
                    SchemaItem menu = _schema.MainMenu;
                    if (menu != null && menu is SchemaItemMenu)
                    {
                        SchemaItem item;
                        if (_meanvaluenumberactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-mean-value-no");
                            if (item != null)
                            {
                                // Byte values are written as strings. The second argument is text
                                // matching the field initializer.
                                item.Value = ValueHelper.ByteToString(MeanValueNumber, ((byte)1).ToString());
                            }
                        }
                        if (_filtertypeactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-filter-type-level");
                            if (item != null)
                            {
                                // The enum is mapped back to a byte by the helper. The second
                                // argument is the mapping of MedianValue as text, the same choice
                                // Clear uses.
                                item.Value = ValueHelper.ByteToString(RadarLevelParameterHelpers.FilterType(FilterType, schema), RadarLevelParameterHelpers.FilterType(RadarCommonParameterFilterType.MedianValue, schema).ToString());
                            }
                        }
                        if (_wq_fixationlevelactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-fixation-level");
                            if (item != null)
                            {
                                // Every double setting is written with FloatToString using the
                                // same arguments, 10 and true.
                                item.Value = ValueHelper.FloatToString(WQ_FixationLevel, 10, true);
                            }
                        }
                        if (_wma_maximumlevelactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-maximum-level");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(WMA_MaximumLevel, 10, true);
                            }
                        }
                        if (_wll_lowlevelborderactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-low-level-border");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(WLL_LowLevelBorder, 10, true);
                            }
                        }
                        if (_wcf_ceasetoflowlevelactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-cease-to-flow-level");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(WCF_CeaseToFlowLevel, 10, true);
                            }
                        }
                        if (_wxt_4malevelactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-wxt-4ma-value");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(WXT_4mALevel, 10, true);
                            }
                        }
                        if (_supplyactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-supply");
                            if (item != null)
                            {
                                // Supply is mapped to its byte ID. The AlwaysOn mapping, as text,
                                // is the second argument, matching the value Clear sets.
                                item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.Supply(Supply, schema), CommonSettingsParameterHelpers.Supply(CommonSettingsParameterSupply.AlwaysOn, schema).ToString());
                            }
                        }
                        if (_warmuptimeactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-warm-up-time");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(WarmUpTime, ((byte)60).ToString());
                            }
                        }
                        if (_inputspanactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-analog-in-input-span");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(InputSpan, 10, true);
                            }
                        }
                        if (_measurementspercycleactive)
                        {
                            item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-measurements-per-cycle");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(MeasurementsPerCycle, ((byte)3).ToString());
                            }
                        }
                        // The same gate as on load, so the external settings are written only when
                        // the level source item was present.
                        if (ExternalLevelActive)
                        {
                            if (_levelsourceactive)
                            {
                                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-level-source");
                                if (item != null)
                                {
                                    // Level source is mapped to its byte ID. The Internal mapping,
                                    // as text, is the second argument, matching Clear.
                                    item.Value = ValueHelper.ByteToString(RadarLevelParameterHelpers.LevelSource(LevelSource, schema), RadarLevelParameterHelpers.LevelSource(RadarLevelParameterLevelSource.Internal, schema).ToString());
                                }
                            }
                            if (_devicenumberactive)
                            {
                                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-device-number");
                                if (item != null)
                                {
                                    item.Value = ValueHelper.ByteToString(DeviceNumber, ((byte)1).ToString());
                                }
                            }
                            if (_channelnumberactive)
                            {
                                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-channel-number");
                                if (item != null)
                                {
                                    item.Value = ValueHelper.ByteToString(ChannelNumber, ((byte)1).ToString());
                                }
                            }
                            if (_adjustmentvalueactive)
                            {
                                item = SchemaHelper.ItemOfIndex(menu, "rq-discharge-external-adjustment-value");
                                if (item != null)
                                {
                                    item.Value = ValueHelper.FloatToString(AdjustmentValue, 10, true);
                                }
                            }
                        }
                    }
                }
                // Reached whenever the schema is non-null, so the object counts as saved even when
                // LevelActive was false and nothing was written.
                Modified = false;
            }
        }
    }
}
