/*
 * Holds the general station settings of one wizard step as bindable properties and moves them
 * between a device schema and an editor copy. CreateParameter resets the object, then reads from
 * the schema's main menu which optional settings exist and what limits they have. UpdateParameter
 * must follow it, because it loads values and choice lists only for the settings CreateParameter
 * activated. An editor is prepared with CopyParameterToEditor, and a modified editor's values come
 * back through CopyParameterFromEditor. UpdateSchema then writes them into the stored schema's
 * menu items. Each value setter sets Modified and raises notifications whenever the stored value
 * changes, and Modified reports each flip to the wizard through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Visibility;

namespace Commander.Core.Schema.Helper.Parameter.CommonSettings
{
    /// <summary>
    /// View model for the general station settings of one wizard step. One instance is filled from
    /// the device schema, and an editor copy is bound to the UI. Edits are clamped to the limits
    /// read from the schema, flagged through Modified, and written back by UpdateSchema.
    /// </summary>
    public class CommonSettingsObject : MvxNotifyPropertyChanged
    {
        #region "private"

        /// <summary>
        /// The Active flags record which optional settings the loaded schema offers. Only
        /// CreateParameter, CopyInformation and Clear change them, and they are exposed through
        /// read-only properties. For most options they decide what UpdateParameter reads and what
        /// UpdateSchema writes back.
        /// </summary>
        private bool _stationactive = false;
        private bool _measurementtriggeractive = false;
        /// <summary>
        /// Chosen in UpdateParameter from the overlay mode and the software version, set to Visible
        /// by Clear, and carried to an editor by CopyInformation.
        /// </summary>
        private VisibilityModes _measurementtriggervisibilitymode;
        private bool _storageintervalactive = false;
        private bool _intervalstatisticsfunctionactive = false;
        /// <summary>
        /// Backing field of MelvatoID. Together with _sommeridminimum and _sommeridmaximum it forms
        /// the range the MelvatoID setter clamps to. Unlike the other numeric settings, the ID has
        /// no Active flag, so it is read and written whenever its schema item exists.
        /// </summary>
        private int _sommerid = 0;
        private int _sommeridminimum = 0;
        private bool _blocksizedataloadactive = false;
        private bool _internallowvoltagedisconnectactive = false;
        private bool _sommerxfwithbomactive = false;
        private bool _exposurelockactive = false;
        private bool _lcdcontrastactive = false;
        private bool _lcdbrightnessactive = false;
        /// <summary>
        /// Lower brightness limit. With _lcdbrightnessmaximum it gives a range of 0 to 3000 until
        /// CreateParameter finds an integer brightness item and takes that item's limits.
        /// </summary>
        private int _lcdbrightnessminimum = 0;
        private bool _networkscanextensionactive = false;

        /// <summary>
        /// Both strings start empty and stay empty after Clear. UpdateParameter fills them from the
        /// station items, and the setters shorten them to 8 and 255 characters.
        /// </summary>
        private string _stationnumber = "";
        private string _stationlabel = "";

        /// <summary>
        /// Holds the enum's default value until Clear sets Interval or UpdateParameter maps the
        /// device value.
        /// </summary>
        private CommonSettingsParameterMeasurementTriggers _measurementtrigger;
        private string _measurementinterval = "";
        /// <summary>
        /// The interval limits are kept as text in the same form as the interval values. The
        /// setters convert both sides to time spans at each comparison. CreateParameter replaces a
        /// pair of limits with a time item's Minimum and Maximum, but only when a matching time
        /// item exists.
        /// </summary>
        private string _measurementintervalminimum = "00:00:01";
        private string _measurementintervalmaximum = "12:00:00";
        private string _storageinterval = "";
        private string _storageintervalminimum = "00:00:10";
        private string _storageintervalmaximum = "12:00:00";
        private string _intervalstatisticsfunction = "";
        private string _intervalstatisticsfunctionminimum = "00:00:10";
        private string _intervalstatisticsfunctionmaximum = "12:00:00";
        /// <summary>
        /// Starting value only. Clear sets CommonSettingsConstants.LANGUAGE_DEFAULT, and
        /// UpdateParameter passes 1 as the fallback when it reads the device's language.
        /// </summary>
        private byte _language = 1;
        private CommonSettingsParameterDecimalSeparator _decimalseparator = CommonSettingsParameterDecimalSeparator.Dot;
        /// <summary>
        /// Same number as the fallback CreateParameter passes for the ID maximum, so the range
        /// stays 0 to 99999999 when the schema gives no usable limit.
        /// </summary>
        private int _sommeridmaximum = 99999999;
        private CommonSettingsParameterExposureLock _exposurelock;
        /// <summary>
        /// Start value and range for the private block size. Clear assigns
        /// BLOCKSIZEDATALOAD_DEFAULT through the setter, so that constant is clamped into whatever
        /// range is current.
        /// </summary>
        private int _blocksizedataload = 250;
        private int _blocksizedataloadminimum = 50;
        private int _blocksizedataloadmaximum = 250;
        /// <summary>
        /// 9.5 is also the fallback UpdateParameter passes when it reads the voltage, and it lies
        /// inside the default 5.0 to 11.0 range.
        /// </summary>
        private double _internallowvoltagedisconnect = 9.5;
        private double _internallowvoltagedisconnectminimum = 5.0;
        private double _internallowvoltagedisconnectmaximum = 11.0;
        private CommonSettingsParameterOnOff _sommerxfwithbom = CommonSettingsParameterOnOff.On;
        private CommonSettingsParameterLCDContrast _lcdcontrast = CommonSettingsParameterLCDContrast.Low;
        /// <summary>
        /// 40 is also the fallback UpdateParameter passes when reading brightness, and the fallback
        /// text UpdateSchema passes when writing it.
        /// </summary>
        private int _lcdbrightness = 40;
        private int _lcdbrightnessmaximum = 3000;
        private CommonSettingsParameterOnOff _networkscanextension;

        /// <summary>
        /// Each choice list maps an enum value, or a raw device ID for languages, to the label
        /// shown in a combo box. The constructor creates them empty and UpdateParameter clears and
        /// refills them in place. CopyComboItems hands the same instances to an editor.
        /// </summary>
        private Dictionary<CommonSettingsParameterMeasurementTriggers, String> _measurementtriggercomboitems;
        private Dictionary<byte, String> _languagecomboitems;
        private Dictionary<CommonSettingsParameterDecimalSeparator, String> _decimalseparatorcomboitems;
        private Dictionary<CommonSettingsParameterOnOff, String> _sommerxfwithbomcomboitems;
        private Dictionary<CommonSettingsParameterExposureLock, String> _exposurelockcomboitems;
        private Dictionary<CommonSettingsParameterLCDContrast, String> _lcdcontrastcomboitems;
        private Dictionary<CommonSettingsParameterOnOff, String> _networkscanextensioncomboitems;

        /// <summary>
        /// Dirty flag for the whole object. It is normally changed through the Modified property,
        /// so that each flip is announced. Clear is the exception, because it writes the field
        /// directly.
        /// </summary>
        private bool _modified = false;

        /// <summary>
        /// The schema this object reads from and writes to. The MeasurementInterval setter and
        /// UpdateParameter query its overlay mode. CopyParameterFromEditor and UpdateSchema write
        /// into it.
        /// </summary>
        private SchemaObject _schema;

        #endregion

        #region "properties"

        /// <summary>
        /// True once CreateParameter finds the station ID item. UpdateParameter loads the station
        /// number and name only when this is set.
        /// </summary>
        public bool StationActive
        {
            get
            {
                return _stationactive;
            }
        }

        public String StationNumber
        {
            get
            {
                return _stationnumber;
            }
            set
            {
                // Ordinal string equality decides whether anything happens. Because the cut comes
                // after this test, a new value can be shortened back to the current text and still
                // be stored. For example, with the current value "12345678", the new value
                // "123456789" differs, is cut to "12345678" and still sets Modified.
                if (_stationnumber != value)
                {
                    // Values longer than 8 characters are cut to their first 8. The length check
                    // runs after the equality test, so a null value that differs from the current
                    // one throws here.
                    if (value.Length > 8)
                    {
                        value = value.Substring(0, 8);
                    }
                    _stationnumber = value;
                    Modified = true;
                    // Modified is set before this notification, so listeners on Modified see the
                    // dirty state before StationNumber's own change event arrives.
                    RaisePropertyChanged(() => StationNumber);
                }
            }
        }

        public String StationLabel
        {
            get
            {
                return _stationlabel;
            }
            set
            {
                // As with StationNumber, a value that differs from the current one only after
                // character 255 is cut back to the current text but still marks the object as
                // modified.
                if (_stationlabel != value)
                {
                    // Values longer than 255 characters are cut to their first 255. A null that
                    // differs from the current value throws on the Length check.
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }
                    _stationlabel = value;
                    Modified = true;
                    RaisePropertyChanged(() => StationLabel);
                }
            }
        }

        /// <summary>
        /// Set when CreateParameter finds the trigger item. UpdateParameter and UpdateSchema touch
        /// the trigger only while this is true.
        /// </summary>
        public bool MeasurementTriggerActive
        {
            get
            {
                return _measurementtriggeractive;
            }
        }

        /// <summary>
        /// Lets the view show or collapse the trigger control. The field changes without a change
        /// notification, so a bound view sees a new mode only when it reads the property again.
        /// </summary>
        public VisibilityModes MeasurementTriggerVisibilityMode
        {
            get
            {
                return _measurementtriggervisibilitymode;
            }
        }

        public CommonSettingsParameterMeasurementTriggers MeasurementTrigger
        {
            get
            {
                return _measurementtrigger;
            }
            set
            {
                // When the value is unchanged, no event is raised. When it changes, the enum and
                // its combo pair are both announced, because SelectedMeasurementTrigger is
                // computed from this field.
                if (_measurementtrigger != value)
                {
                    _measurementtrigger = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementTrigger);
                    RaisePropertyChanged(() => SelectedMeasurementTrigger);
                }
            }
        }

        public String MeasurementInterval
        {
            get
            {
                return _measurementinterval;
            }
            set
            {
                // Null or empty is accepted as is, without clamping. Anything else is compared as
                // a time span, so "00:00:00" becomes the minimum "00:00:01" and "13:00:00" becomes
                // the maximum "12:00:00".
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_measurementintervalminimum))
                    {
                        value = _measurementintervalminimum;
                    }
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_measurementintervalmaximum))
                    {
                        value = _measurementintervalmaximum;
                    }
                }
                // The comparison runs after clamping, so an input that clamps to the stored value
                // changes nothing. For example, with "12:00:00" stored and the default maximum,
                // setting "13:00:00" clamps to "12:00:00" and raises no event.
                if (_measurementinterval != value)
                {
                    _measurementinterval = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementInterval);
                    // In overlay modes 1 to 3 the statistics interval follows the measurement
                    // interval. The value passes through the IntervalStatisticsFunction setter and
                    // is clamped again to that property's own limits, so the two fields can still
                    // differ after the copy.
                    switch (SchemaHelper.OverlayMode(_schema))
                    {
                        case 1:
                        case 2:
                        case 3:
                            // The copy runs only when MeasurementInterval actually changed, and it
                            // uses the already clamped field. With default limits, "00:00:05" is
                            // stored here and then raised to "00:00:10" by the statistics setter.
                            IntervalStatisticsFunction = _measurementinterval;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Set only when CreateParameter finds the storage interval as a time item. It decides
        /// whether UpdateParameter reads the value and UpdateSchema writes it.
        /// </summary>
        public bool StorageIntervalActive
        {
            get
            {
                return _storageintervalactive;
            }
        }

        public String StorageInterval
        {
            get
            {
                return _storageinterval;
            }
            set
            {
                // Clamped the same way as the measurement interval. The default range runs from
                // "00:00:10" to "12:00:00", and null or empty is kept unclamped.
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_storageintervalminimum))
                    {
                        value = _storageintervalminimum;
                    }
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_storageintervalmaximum))
                    {
                        value = _storageintervalmaximum;
                    }
                }
                // Uses the same compare-after-clamp as MeasurementInterval. Unlike that property,
                // a change here copies nothing into another setting.
                if (_storageinterval != value)
                {
                    _storageinterval = value;
                    Modified = true;
                    RaisePropertyChanged(() => StorageInterval);
                }
            }
        }

        /// <summary>
        /// True only outside overlay modes 1 to 3 and only for a time item. Unlike most Active
        /// flags, it does not gate reading or writing the value.
        /// </summary>
        public bool IntervalStatisticsFunctionActive
        {
            get
            {
                return _intervalstatisticsfunctionactive;
            }
        }

        public String IntervalStatisticsFunction
        {
            get
            {
                return _intervalstatisticsfunction;
            }
            set
            {
                // Clamped to its own limits, from "00:00:10" to "12:00:00" by default. Values
                // copied in from MeasurementInterval are clamped again here.
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_intervalstatisticsfunctionminimum))
                    {
                        value = _intervalstatisticsfunctionminimum;
                    }
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_intervalstatisticsfunctionmaximum))
                    {
                        value = _intervalstatisticsfunctionmaximum;
                    }
                }
                // Direct edits and the follow-up copy from MeasurementInterval both end here, and
                // a change on either path sets Modified.
                if (_intervalstatisticsfunction != value)
                {
                    _intervalstatisticsfunction = value;
                    Modified = true;
                    RaisePropertyChanged(() => IntervalStatisticsFunction);
                }
            }
        }

        /// <summary>
        /// There is no range check and no check against the language list. Any byte is stored and
        /// later written back by UpdateSchema.
        /// </summary>
        public byte Language
        {
            get
            {
                return _language;
            }
            set
            {
                if (_language != value)
                {
                    _language = value;
                    Modified = true;
                    RaisePropertyChanged(() => Language);
                    // SelectedLanguage is announced as well, so the combo shows the matching pair
                    // or its fallback.
                    RaisePropertyChanged(() => SelectedLanguage);
                }
            }
        }

        /// <summary>
        /// Choice setting without a range check. SelectedDecimalSeparator is announced with it,
        /// because that pair is computed from this field.
        /// </summary>
        public CommonSettingsParameterDecimalSeparator DecimalSeparator
        {
            get
            {
                return _decimalseparator;
            }
            set
            {
                if (_decimalseparator != value)
                {
                    _decimalseparator = value;
                    Modified = true;
                    RaisePropertyChanged(() => DecimalSeparator);
                    RaisePropertyChanged(() => SelectedDecimalSeparator);
                }
            }
        }

        public int MelvatoID
        {
            get
            {
                return _sommerid;
            }
            set
            {
                // The ID is kept within the limits read from the device, 0 to 99999999 unless the
                // schema says otherwise. For example, -5 becomes the minimum.
                if (value < _sommeridminimum)
                {
                    value = _sommeridminimum;
                }
                else if (value > _sommeridmaximum)
                {
                    value = _sommeridmaximum;
                }
                // With the default limits, 123456789 is clamped to 99999999. If 99999999 is
                // already stored, nothing changes and no event is raised.
                if (_sommerid != value)
                {
                    _sommerid = value;
                    Modified = true;
                    RaisePropertyChanged(() => MelvatoID);
                }
            }
        }

        /// <summary>
        /// Set only when the block size item exists as an integer item. Only then is
        /// BlockSizeDataLoad read from and written to the schema.
        /// </summary>
        public bool BlockSizeDataLoadActive
        {
            get
            {
                return _blocksizedataloadactive;
            }
        }

        /// <summary>
        /// This property is private, but it is still copied between objects and written back when
        /// the option is active.
        /// </summary>
        private int BlockSizeDataLoad
        {
            get
            {
                return _blocksizedataload;
            }
            set
            {
                // The value is clamped to the device limits, 50 to 250 by default. For example,
                // 1000 is stored as 250.
                if (value < _blocksizedataloadminimum)
                {
                    value = _blocksizedataloadminimum;
                }
                else if (value > _blocksizedataloadmaximum)
                {
                    value = _blocksizedataloadmaximum;
                }
                if (_blocksizedataload != value)
                {
                    _blocksizedataload = value;
                    Modified = true;
                    // The notification is raised even though the property is private, in the same
                    // way as for the public settings.
                    RaisePropertyChanged(() => BlockSizeDataLoad);
                }
            }
        }

        /// <summary>
        /// Set when CreateParameter finds the voltage as a float item. It decides whether the
        /// voltage is read and written back.
        /// </summary>
        public bool InternalLowVoltageDisconnectActive
        {
            get
            {
                return _internallowvoltagedisconnectactive;
            }
        }

        public double InternalLowVoltageDisconnect
        {
            get
            {
                return _internallowvoltagedisconnect;
            }
            set
            {
                // The voltage is clamped to the device range, 5.0 to 11.0 by default. For example,
                // 4.2 becomes 5.0.
                if (value < _internallowvoltagedisconnectminimum)
                {
                    value = _internallowvoltagedisconnectminimum;
                }
                else if (value > _internallowvoltagedisconnectmaximum)
                {
                    value = _internallowvoltagedisconnectmaximum;
                }
                // Exact double comparison on the clamped value. An input that clamps to the stored
                // voltage, such as 3.0 while 5.0 is stored, raises nothing.
                if (_internallowvoltagedisconnect != value)
                {
                    _internallowvoltagedisconnect = value;
                    Modified = true;
                    RaisePropertyChanged(() => InternalLowVoltageDisconnect);
                }
            }
        }

        /// <summary>
        /// True only when the matching item is a combo item, since UpdateParameter builds the
        /// choice list from that combo.
        /// </summary>
        public bool MelvatoXFWithBomActive
        {
            get
            {
                return _sommerxfwithbomactive;
            }
        }

        /// <summary>
        /// Choice setting without a range check. SelectedMelvatoXFWithBom is announced with it so
        /// the combo refreshes.
        /// </summary>
        public CommonSettingsParameterOnOff MelvatoXFWithBom
        {
            get
            {
                return _sommerxfwithbom;
            }
            set
            {
                if (_sommerxfwithbom != value)
                {
                    _sommerxfwithbom = value;
                    Modified = true;
                    RaisePropertyChanged(() => MelvatoXFWithBom);
                    RaisePropertyChanged(() => SelectedMelvatoXFWithBom);
                }
            }
        }

        /// <summary>
        /// Set when the exposure lock item exists, whatever its type. The list and value load only
        /// from a combo item, so for another type the value keeps its Clear default, and
        /// UpdateSchema still writes that default.
        /// </summary>
        public bool ExposureLockActive
        {
            get
            {
                return _exposurelockactive;
            }
        }

        public CommonSettingsParameterExposureLock ExposureLock
        {
            get
            {
                return _exposurelock;
            }
            set
            {
                if (_exposurelock != value)
                {
                    _exposurelock = value;
                    Modified = true;
                    RaisePropertyChanged(() => ExposureLock);
                    RaisePropertyChanged(() => SelectedExposureLock);
                }
            }
        }

        /// <summary>
        /// Follows the same rule as ExposureLockActive. Any item type activates it, but values load
        /// only from a combo item.
        /// </summary>
        public bool LCDContrastActive
        {
            get
            {
                return _lcdcontrastactive;
            }
        }

        /// <summary>
        /// Choice setting without a range check. SelectedLCDContrast is announced with it.
        /// </summary>
        public CommonSettingsParameterLCDContrast LCDContrast
        {
            get
            {
                return _lcdcontrast;
            }
            set
            {
                if (_lcdcontrast != value)
                {
                    _lcdcontrast = value;
                    Modified = true;
                    RaisePropertyChanged(() => LCDContrast);
                    RaisePropertyChanged(() => SelectedLCDContrast);
                }
            }
        }

        /// <summary>
        /// Set only for an integer brightness item, whose Minimum and Maximum then bound
        /// LCDBrightness.
        /// </summary>
        public bool LCDBrightnessActive
        {
            get
            {
                return _lcdbrightnessactive;
            }
        }

        public int LCDBrightness
        {
            get
            {
                return _lcdbrightness;
            }
            set
            {
                // The brightness is clamped to the device range, 0 to 3000 unless the schema gives
                // other limits.
                if (value < _lcdbrightnessminimum)
                {
                    value = _lcdbrightnessminimum;
                }
                else if (value > _lcdbrightnessmaximum)
                {
                    value = _lcdbrightnessmaximum;
                }
                // With the default range, 5000 is stored as 3000 and -1 as 0.
                if (_lcdbrightness != value)
                {
                    _lcdbrightness = value;
                    Modified = true;
                    RaisePropertyChanged(() => LCDBrightness);
                }
            }
        }

        /// <summary>
        /// Stays false in overlay modes 1 to 3 even when the item exists. It decides whether the
        /// setting is read and written back.
        /// </summary>
        public bool NetworkScanExtensionActive
        {
            get
            {
                return _networkscanextensionactive;
            }
        }

        /// <summary>
        /// Choice setting without a range check. SelectedNetworkScanExtension is announced with it.
        /// </summary>
        public CommonSettingsParameterOnOff NetworkScanExtension
        {
            get
            {
                return _networkscanextension;
            }
            set
            {
                if (_networkscanextension != value)
                {
                    _networkscanextension = value;
                    Modified = true;
                    RaisePropertyChanged(() => NetworkScanExtension);
                    RaisePropertyChanged(() => SelectedNetworkScanExtension);
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. After CopyComboItems it is the same instance as
        /// the source's, so changing it through one object changes the list for both.
        /// </summary>
        public Dictionary<CommonSettingsParameterMeasurementTriggers, String> MeasurementTriggerComboItems
        {
            get
            {
                return _measurementtriggercomboitems;
            }
        }

        public KeyValuePair<CommonSettingsParameterMeasurementTriggers, string> SelectedMeasurementTrigger
        {
            get
            {
                // Linear scan by key. The stored enum is the source of truth, and the pair is only
                // computed from it on each read.
                foreach (KeyValuePair<CommonSettingsParameterMeasurementTriggers, string> pair in _measurementtriggercomboitems)
                {
                    if (pair.Key == _measurementtrigger)
                    {
                        return pair;
                    }
                }
                // If the current value is not among the device's choices, a pair is built from the
                // converter's label, so the combo still shows something.
                CommonSettingsParameterMeasurementTriggerValueConverter converter = new CommonSettingsParameterMeasurementTriggerValueConverter();
                // The converter is called with null target type, parameter and culture, and its
                // result is cast to string. This path is taken, for example, on a new object whose
                // list is still empty.
                return new KeyValuePair<CommonSettingsParameterMeasurementTriggers, string>(_measurementtrigger, (string)converter.Convert(_measurementtrigger, null, null, null));
            }
            set
            {
                // Only the key is used and the label in the pair is ignored, so the stored value
                // always comes from the enum.
                MeasurementTrigger = value.Key;
            }
        }

        public Dictionary<byte, String> LanguageComboItems
        {
            get
            {
                return _languagecomboitems;
            }
        }

        public KeyValuePair<byte, string> SelectedLanguage
        {
            get
            {
                // Matches on the byte ID stored in Language, which is the raw device ID used as
                // the key in this list.
                foreach (KeyValuePair<byte, string> pair in _languagecomboitems)
                {
                    if (pair.Key == _language)
                    {
                        return pair;
                    }
                }
                // Unlike the other combos, there is no converter fallback here. If the language is
                // not in the list, the first entry is shown. When the list is empty, for example
                // before UpdateParameter has filled it, a pair is built from the language number.
                if (_languagecomboitems.Count == 0)
                {
                    return new KeyValuePair<byte, string>(_language, _language.ToString());
                }
                // The first entry is only displayed. _language keeps its old value, and
                // UpdateSchema writes that value, not the one shown.
                return _languagecomboitems.First();
            }
            set
            {
                Language = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterDecimalSeparator, String> DecimalSeparatorComboItems
        {
            get
            {
                return _decimalseparatorcomboitems;
            }
        }

        public KeyValuePair<CommonSettingsParameterDecimalSeparator, string> SelectedDecimalSeparator
        {
            get
            {
                // Same lookup as SelectedMeasurementTrigger: a match by key, otherwise a pair
                // built from the converter's label.
                foreach (KeyValuePair<CommonSettingsParameterDecimalSeparator, string> pair in _decimalseparatorcomboitems)
                {
                    if (pair.Key == _decimalseparator)
                    {
                        return pair;
                    }
                }
                CommonSettingsParameterDecimalSeparatorValueConverter converter = new CommonSettingsParameterDecimalSeparatorValueConverter();
                return new KeyValuePair<CommonSettingsParameterDecimalSeparator, string>(_decimalseparator, (string)converter.Convert(_decimalseparator, null, null, null));
            }
            set
            {
                // Only the key is passed on, so the label is not stored.
                DecimalSeparator = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterOnOff, String> MelvatoXFWithBomComboItems
        {
            get
            {
                return _sommerxfwithbomcomboitems;
            }
        }


        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedMelvatoXFWithBom
        {
            get
            {
                // Searches this setting's own On/Off list. The network scan extension uses the
                // same key type but keeps a separate dictionary.
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> pair in _sommerxfwithbomcomboitems)
                {
                    if (pair.Key == _sommerxfwithbom)
                    {
                        return pair;
                    }
                }
                // The On/Off converter is shared with the network scan extension, so both fall
                // back to the same labels.
                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_sommerxfwithbom, (string)converter.Convert(_sommerxfwithbom, null, null, null));
            }
            set
            {
                MelvatoXFWithBom = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterExposureLock, String> ExposureLockComboItems
        {
            get
            {
                return _exposurelockcomboitems;
            }
        }

        public KeyValuePair<CommonSettingsParameterExposureLock, string> SelectedExposureLock
        {
            get
            {
                // Same lookup pattern: match by key, otherwise fall back to the exposure lock
                // converter's label.
                foreach (KeyValuePair<CommonSettingsParameterExposureLock, string> pair in _exposurelockcomboitems)
                {
                    if (pair.Key == _exposurelock)
                    {
                        return pair;
                    }
                }
                CommonSettingsParameterExposureLockValueConverter converter = new CommonSettingsParameterExposureLockValueConverter();
                return new KeyValuePair<CommonSettingsParameterExposureLock, string>(_exposurelock, (string)converter.Convert(_exposurelock, null, null, null));
            }
            set
            {
                ExposureLock = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterLCDContrast, String> LCDContrastComboItems
        {
            get
            {
                return _lcdcontrastcomboitems;
            }
        }

        public KeyValuePair<CommonSettingsParameterLCDContrast, string> SelectedLCDContrast
        {
            get
            {
                // Same lookup pattern: match by key, otherwise fall back to the contrast
                // converter's label.
                foreach (KeyValuePair<CommonSettingsParameterLCDContrast, string> pair in _lcdcontrastcomboitems)
                {
                    if (pair.Key == _lcdcontrast)
                    {
                        return pair;
                    }
                }
                CommonSettingsParameterLCDContrastValueConverter converter = new CommonSettingsParameterLCDContrastValueConverter();
                return new KeyValuePair<CommonSettingsParameterLCDContrast, string>(_lcdcontrast, (string)converter.Convert(_lcdcontrast, null, null, null));
            }
            set
            {
                LCDContrast = value.Key;
            }
        }

        public Dictionary<CommonSettingsParameterOnOff, String> NetworkScanExtensionComboItems
        {
            get
            {
                return _networkscanextensioncomboitems;
            }
        }

        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedNetworkScanExtension
        {
            get
            {
                // Searches the network scan extension's own list, separate from the list used for
                // MelvatoXFWithBom.
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> pair in _networkscanextensioncomboitems)
                {
                    if (pair.Key == _networkscanextension)
                    {
                        return pair;
                    }
                }
                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_networkscanextension, (string)converter.Convert(_networkscanextension, null, null, null));
            }
            set
            {
                NetworkScanExtension = value.Key;
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Setting the same state does nothing. Many setters assign true in a row, but only
                // the first flip from false sends a mediator message.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // The wizard is notified whenever the dirty state flips either way, including
                    // when it is reset to false.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        #endregion

        #region "constructors"

        /// <summary>
        /// Only stores the schema and creates empty choice lists. Values start at the field
        /// initializers, because Clear is not called, and no Active flag is set until
        /// CreateParameter or CopyParameterToEditor runs.
        /// </summary>
        public CommonSettingsObject(SchemaObject schema)
        {
            _schema = schema;
            _measurementtriggercomboitems = new Dictionary<CommonSettingsParameterMeasurementTriggers, string>();
            _languagecomboitems = new Dictionary<byte, string>();
            _decimalseparatorcomboitems = new Dictionary<CommonSettingsParameterDecimalSeparator, string>();
            _sommerxfwithbomcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _exposurelockcomboitems = new Dictionary<CommonSettingsParameterExposureLock, string>();
            _lcdcontrastcomboitems = new Dictionary<CommonSettingsParameterLCDContrast, string>();
            _networkscanextensioncomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
        }

        #endregion

        #region "methods"

        /// <summary>
        /// Values are reset through their setters. So each value that actually changes is clamped
        /// against the current limits, raises its notifications and can set Modified. The Active
        /// flags are written directly and raise nothing. Limits and choice lists are left as they
        /// are.
        /// </summary>
        public void Clear()
        {
            _stationactive = false;
            StationNumber = "";
            StationLabel = "";
            _measurementtriggeractive = false;
            _measurementtriggervisibilitymode = VisibilityModes.Visible;
            // Only the value is reset and the trigger list is not emptied, so the displayed pair
            // comes from the existing list or from the converter.
            MeasurementTrigger = CommonSettingsParameterMeasurementTriggers.Interval;
            // An empty string skips the range clamp, so the intervals can legitimately be empty
            // after Clear.
            MeasurementInterval = "";
            _storageintervalactive = false;
            StorageInterval = "";
            _intervalstatisticsfunctionactive = false;
            // Set explicitly because the copy from MeasurementInterval happens only in overlay
            // modes 1 to 3 and only when the interval changed.
            IntervalStatisticsFunction = "";
            Language = CommonSettingsConstants.LANGUAGE_DEFAULT;
            DecimalSeparator = CommonSettingsParameterDecimalSeparator.Dot;
            // 0 passes through the ID clamp. If a minimum above 0 is still in place from an
            // earlier schema, that minimum is stored instead.
            MelvatoID = 0;
            _blocksizedataloadactive = false;
            // The default constant is clamped to the current block size range, which may still be
            // the range read from an earlier schema.
            BlockSizeDataLoad = CommonSettingsConstants.BLOCKSIZEDATALOAD_DEFAULT;
            _internallowvoltagedisconnectactive = false;
            // The default voltage constant is clamped to the current voltage limits in the same
            // way.
            InternalLowVoltageDisconnect = CommonSettingsConstants.INTERNALLOWVOLTAGEDISCONNECT_DEFAULT;
            _sommerxfwithbomactive = false;
            MelvatoXFWithBom = CommonSettingsParameterOnOff.On;
            _exposurelockactive = false;
            ExposureLock = CommonSettingsParameterExposureLock.Off;
            _lcdcontrastactive = false;
            LCDContrast = CommonSettingsParameterLCDContrast.Low;
            _lcdbrightnessactive = false;
            // The default brightness constant is clamped to the current brightness limits.
            LCDBrightness = CommonSettingsConstants.LCDBRIGHTNESS_DEFAULT;
            _networkscanextensionactive = false;
            NetworkScanExtension = CommonSettingsParameterOnOff.Off;
            // The backing field is set directly so that Clear raises no Modified notification and
            // sends no mediator message. The setters above may already have sent one.
            _modified = false;
        }

        /// <summary>
        /// Prepares this editor from a loaded object: choice lists, values, then the limits and
        /// Active flags.
        /// </summary>
        public void CopyParameterToEditor(CommonSettingsObject item)
        {
            // The order matters. The combo lists and the Active flags must be in place before
            // Modified is reset. Parameters are copied after CopyInformation brings over the
            // limits, so the setters clamp against the source's limits.
            CopyComboItems(item);
            // Limits and Active flags come from the source. The editor keeps its own _schema,
            // which is what the MeasurementInterval setter asks for the overlay mode during the
            // copy.
            CopyInformation(item);
            // In CopyParameter the statistics interval is copied after the measurement interval.
            // So the source's statistics value replaces any follow-up copy made by the
            // MeasurementInterval setter.
            CopyParameter(item);
            // The setters called during the copy mark the editor as modified. Resetting here makes
            // a freshly opened editor count as unchanged.
            Modified = false;
        }

        /// <summary>
        /// The item must not be null, because its Modified flag is read first. Only values are
        /// copied. This object's limits, choice lists and Active flags stay as they are, and the
        /// incoming values are clamped against them.
        /// </summary>
        public void CopyParameterFromEditor(CommonSettingsObject item)
        {
            // An unmodified editor is ignored, so cancelling or not touching the wizard step
            // leaves this object unchanged.
            if (item.Modified)
            {
                // The setters mark this object as modified when any value differs. That dirty
                // state is what lets a later UpdateSchema write the values out.
                CopyParameter(item);
                // The storage interval is also pushed directly into the schema's storage interval
                // table. This way the table sees the edited value without waiting for
                // UpdateSchema. It reads the field, so it takes the value the editor already
                // clamped.
                _schema.Parameter.StorageIntervalTableList.StorageInterval = item._storageinterval;
            }
        }

        /// <summary>
        /// A null item is ignored. Each assignment goes through a setter, so values are clamped to
        /// this object's limits and any change sets Modified. The order matters for the two linked
        /// intervals.
        /// </summary>
        private void CopyParameter(CommonSettingsObject item)
        {
            if (item != null)
            {
                StationNumber = item.StationNumber;
                StationLabel = item.StationLabel;
                MeasurementTrigger = item.MeasurementTrigger;
                MeasurementInterval = item.MeasurementInterval;
                StorageInterval = item.StorageInterval;
                // Must follow MeasurementInterval. In overlay modes 1 to 3 that setter may just
                // have overwritten the statistics interval, and this line puts back the source's
                // value, clamped again to this object's statistics limits.
                IntervalStatisticsFunction = item.IntervalStatisticsFunction;
                Language = item.Language;
                DecimalSeparator = item.DecimalSeparator;
                MelvatoID = item.MelvatoID;
                // The property is private, but it belongs to the same class, so it can be read on
                // the other instance.
                BlockSizeDataLoad = item.BlockSizeDataLoad;
                InternalLowVoltageDisconnect = item.InternalLowVoltageDisconnect;
                MelvatoXFWithBom = item.MelvatoXFWithBom;
                ExposureLock = item.ExposureLock;
                LCDContrast = item.LCDContrast;
                LCDBrightness = item.LCDBrightness;
                NetworkScanExtension = item.NetworkScanExtension;
            }
        }

        private void CopyComboItems(CommonSettingsObject item)
        {
            // A null item is ignored, and the editor keeps its own lists.
            if (item != null)
            {
                // The dictionaries are shared by reference, not copied, so the editor and the
                // source see the same choice lists. A later UpdateParameter on either object
                // changes both.
                _measurementtriggercomboitems = item.MeasurementTriggerComboItems;
                _languagecomboitems = item.LanguageComboItems;
                _decimalseparatorcomboitems = item.DecimalSeparatorComboItems;
                _sommerxfwithbomcomboitems = item.MelvatoXFWithBomComboItems;
                // Fields and properties are used interchangeably here, because these getters only
                // return their fields.
                _exposurelockcomboitems = item._exposurelockcomboitems;
                _lcdcontrastcomboitems = item._lcdcontrastcomboitems;
                _networkscanextensioncomboitems = item.NetworkScanExtensionComboItems;
            }
        }

        /// <summary>
        /// Copies the Active flags, the visibility and the limits. Later edits on the editor are
        /// then clamped as the device requires.
        /// </summary>
        private void CopyInformation(CommonSettingsObject item)
        {
            // A null item is ignored. Fields are written directly, so nothing is announced and the
            // current values are not re-clamped to the new limits. Only values set afterwards are
            // clamped.
            if (item != null)
            {
                _stationactive = item.StationActive;
                _measurementtriggeractive = item.MeasurementTriggerActive;
                _measurementtriggervisibilitymode = item.MeasurementTriggerVisibilityMode;
                _measurementintervalminimum = item._measurementintervalminimum;
                _measurementintervalmaximum = item._measurementintervalmaximum;
                _storageintervalactive = item.StorageIntervalActive;
                _storageintervalminimum = item._storageintervalminimum;
                _storageintervalmaximum = item._storageintervalmaximum;
                _intervalstatisticsfunctionactive = item.IntervalStatisticsFunctionActive;
                _intervalstatisticsfunctionminimum = item._intervalstatisticsfunctionminimum;
                _intervalstatisticsfunctionmaximum = item._intervalstatisticsfunctionmaximum;
                // The ID limits are copied even though the ID has no Active flag, because they
                // bound MelvatoID on the editor.
                _sommeridminimum = item._sommeridminimum;
                _sommeridmaximum = item._sommeridmaximum;
                _blocksizedataloadactive = item._blocksizedataloadactive;
                _blocksizedataloadminimum = item._blocksizedataloadminimum;
                _blocksizedataloadmaximum = item._blocksizedataloadmaximum;
                _internallowvoltagedisconnectactive = item._internallowvoltagedisconnectactive;
                _internallowvoltagedisconnectminimum = item._internallowvoltagedisconnectminimum;
                _internallowvoltagedisconnectmaximum = item._internallowvoltagedisconnectmaximum;
                _sommerxfwithbomactive = item._sommerxfwithbomactive;
                _exposurelockactive = item._exposurelockactive;
                _lcdcontrastactive = item._lcdcontrastactive;
                _lcdbrightnessactive = item._lcdbrightnessactive;
                _lcdbrightnessminimum = item._lcdbrightnessminimum;
                _lcdbrightnessmaximum = item._lcdbrightnessmaximum;
                _networkscanextensionactive = item._networkscanextensionactive;
            }
        }

        /// <summary>
        /// Resets everything, then decides which options the device offers and reads their limits.
        /// When a schema item is missing or has the wrong type, the option stays inactive and the
        /// default limits remain. Values themselves are loaded later by UpdateParameter.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            // _schema is assigned before Clear, so the overlay mode checked by the
            // MeasurementInterval setter during Clear already comes from the new schema.
            _schema = schema;
            // Clear goes through the setters, so it raises change notifications. It runs while the
            // limits from the previous schema are still in place, and before this method reads the
            // new limits.
            Clear();
            // When the main menu is missing or is not a menu item, the method ends after Clear and
            // every Active flag stays false.
            SchemaItem item = _schema.MainMenu;
            if (item != null && item is SchemaItemMenu)
            {
                // The ID item alone activates the station fields. The station name item is not
                // looked up here.
                SchemaItem sitem = SchemaHelper.ItemOfIndex(item, "mrl-station-id");
                if (sitem != null)
                {
                    _stationactive = true;
                }
                // Any item type activates the trigger. UpdateParameter loads its list and value
                // only from a combo item.
                sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-trigger");
                if (sitem != null)
                {
                    _measurementtriggeractive = true;
                }
                // Only the limits are taken here. The measurement interval has no Active flag and
                // is read and written whenever the item exists.
                sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-interval");
                if (sitem != null && sitem is SchemaItemTime schemaItem)
                {
                    _measurementintervalminimum = schemaItem.Minimum;
                    _measurementintervalmaximum = schemaItem.Maximum;
                }
                // A storage interval item of another type leaves the option inactive and does not
                // change its limits.
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-storage-interval");
                if (sitem != null && sitem is SchemaItemTime schemaItemtime)
                {
                    _storageintervalactive = true;
                    _storageintervalminimum = schemaItemtime.Minimum;
                    _storageintervalmaximum = schemaItemtime.Maximum;
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-interval-statistics-function");
                if (sitem != null)
                {
                    // In overlay modes 1 to 3 the statistics interval stays inactive and keeps its
                    // default limits. Its value is driven by MeasurementInterval instead.
                    switch (SchemaHelper.OverlayMode(_schema))
                    {
                        case 1:
                        case 2:
                        case 3:
                            break;
                        default:
                            // A statistics item that is not a time item leaves the option
                            // inactive, even outside overlay modes 1 to 3.
                            if (sitem is SchemaItemTime schemaItemtimeinterval)
                            {
                                _intervalstatisticsfunctionactive = true;
                                _intervalstatisticsfunctionminimum = schemaItemtimeinterval.Minimum;
                                _intervalstatisticsfunctionmaximum = schemaItemtimeinterval.Maximum;
                            }
                            break;
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "generic-melvato-id");
                if (sitem != null)
                {
                    if (sitem is SchemaItemInteger schemaIteminteger)
                    {
                        // The limits are parsed from the item's Minimum and Maximum text, with 0
                        // and 99999999 passed as fallbacks. No Active flag is set, because the ID
                        // has none.
                        _sommeridminimum = ValueHelper.StringToInt(schemaIteminteger.Minimum, 0);
                        _sommeridmaximum = ValueHelper.StringToInt(schemaIteminteger.Maximum, 99999999);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-block-size-data-load");
                if (sitem != null)
                {
                    if (sitem is SchemaItemInteger schemaIteminteger)
                    {
                        // Only an integer item activates the block size. The fallbacks 50 and 250
                        // match the field defaults.
                        _blocksizedataloadactive = true;
                        _blocksizedataloadminimum = ValueHelper.StringToInt(schemaIteminteger.Minimum, 50);
                        _blocksizedataloadmaximum = ValueHelper.StringToInt(schemaIteminteger.Maximum, 250);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-internal-low-volt-disconnect");
                if (sitem != null)
                {
                    if (sitem is SchemaItemFloat schemaItemfloat)
                    {
                        // Only a float item activates the voltage. The fallbacks 5.0 and 11.0
                        // match the field defaults.
                        _internallowvoltagedisconnectactive = true;
                        _internallowvoltagedisconnectminimum = ValueHelper.DecimalStringToFloat(schemaItemfloat.Minimum, 5.0);
                        _internallowvoltagedisconnectmaximum = ValueHelper.DecimalStringToFloat(schemaItemfloat.Maximum, 11.0);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-sommerxf-starts-with-bom");
                if (sitem != null)
                {
                    if (sitem is SchemaItemCombo)
                    {
                        // Only a combo item activates this option, because its choice list is
                        // built from the combo.
                        _sommerxfwithbomactive = true;
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-exposure-lock");
                if (sitem != null)
                {
                    // Activated by the item's presence alone. See ExposureLockActive for what this
                    // means for non-combo items.
                    _exposurelockactive = true;
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-contrast");
                if (sitem != null)
                {
                    _lcdcontrastactive = true;
                }
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-brightness");
                if (sitem != null)
                {
                    if (sitem is SchemaItemInteger schemaIteminteger)
                    {
                        // Only an integer item activates brightness. The fallbacks 0 and 3000
                        // match the field defaults.
                        _lcdbrightnessactive = true;
                        _lcdbrightnessminimum = ValueHelper.StringToInt(schemaIteminteger.Minimum, 0);
                        _lcdbrightnessmaximum = ValueHelper.StringToInt(schemaIteminteger.Maximum, 3000);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "generic-rs-485-port-network-scan-extension");
                if (sitem != null)
                {
                    if (sitem is SchemaItemCombo)
                    {
                        // The network scan extension is offered only outside overlay modes 1 to 3,
                        // and only when the item is a combo.
                        switch (SchemaHelper.OverlayMode(_schema))
                        {
                            case 1:
                            case 2:
                            case 3:
                                _networkscanextensionactive = false;
                                break;
                            default:
                                _networkscanextensionactive = true;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the current values and choice lists from the schema. Options that CreateParameter
        /// did not activate are skipped, so CreateParameter must run first.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // The stored schema is replaced, so the overlay check below and later writes use this
            // object. The Active flags and limits are not read again and still come from the
            // schema CreateParameter was given.
            _schema = schema;
            SchemaItem item = _schema.MainMenu;
            // When the main menu is missing or is not a menu item, no values or lists are loaded,
            // and Modified is left as it was. Only the trigger visibility below is recomputed.
            if (item != null && item is SchemaItemMenu)
            {
                SchemaItem sitem;
                if (_stationactive) {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-station-id");
                    if (sitem != null)
                    {
                        // The device text goes through the setter, so it is cut to 8 characters.
                        StationNumber = sitem.Value;
                    }
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-station-name");
                    if (sitem != null)
                    {
                        // The name is loaded only under the station flag, but UpdateSchema writes
                        // it back without checking that flag.
                        StationLabel = sitem.Value;
                    }
                }
                if (_measurementtriggeractive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-trigger");
                    if (sitem != null)
                    {
                        if (sitem is SchemaItemCombo schemaitemcombo)
                        {
                            // The list is rebuilt from the device's choices. Several device IDs
                            // can map to the same enum value, so duplicates are skipped to keep
                            // the first label.
                            _measurementtriggercomboitems.Clear();
                            CommonSettingsParameterMeasurementTriggerValueConverter converter = new CommonSettingsParameterMeasurementTriggerValueConverter();
                            foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                            {
                                // Each device ID is mapped to an enum value. The label comes from
                                // the converter, not from the device's combo item.
                                CommonSettingsParameterMeasurementTriggers id = CommonSettingsParameterHelpers.MeasurementTrigger(ci.ID, _schema);
                                if (!_measurementtriggercomboitems.ContainsKey(id))
                                {
                                    _measurementtriggercomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            // The current value is mapped through the schema passed in, while the
                            // combo IDs above are mapped through _schema. The two are the same
                            // object here, because _schema was just assigned.
                            MeasurementTrigger = CommonSettingsParameterHelpers.MeasurementTrigger(sitem.Value, schema);
                        }
                    }
                }
                // The measurement interval is read without an Active check. CreateParameter only
                // narrows its limits and never gates it.
                sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-interval");
                if (sitem != null)
                {
                    // The value goes through the clamp. In overlay modes 1 to 3 the setter also
                    // copies it into IntervalStatisticsFunction.
                    MeasurementInterval = sitem.Value;
                }
                if (_storageintervalactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-storage-interval");
                    if (sitem != null)
                    {
                        StorageInterval = sitem.Value;
                    }
                }
                // Read whenever the item exists, even in overlay modes where the option is
                // inactive. In those modes the value is later overwritten by MeasurementInterval
                // changes.
                sitem = SchemaHelper.ItemOfIndex(item, "mrl-interval-statistics-function");
                if (sitem != null)
                {
                    // This read runs after MeasurementInterval, so the device's statistics value
                    // replaces the copy made just above. It is still clamped to the statistics
                    // limits.
                    IntervalStatisticsFunction = sitem.Value;
                }
                sitem = SchemaHelper.ItemOfIndex(item, "generic-language");
                if (sitem != null)
                {
                    if (sitem is SchemaItemCombo schemaitemcombo)
                    {
                        // The list is cleared and refilled in place, so an editor that shares this
                        // dictionary sees the new entries.
                        _languagecomboitems.Clear();
                        foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                        {
                            // Language IDs are added without a duplicate check, so a repeated ID
                            // in the device list makes Add throw.
                            _languagecomboitems.Add(ci.ID, ci.Label);
                        }
                        // A value that cannot be parsed falls back to language 1.
                        Language = ValueHelper.StrToByte(sitem.Value, 1);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "generic-decimals-character");
                if (sitem != null)
                {
                    if (sitem is SchemaItemCombo schemaitemcombo)
                    {
                        _decimalseparatorcomboitems.Clear();
                        CommonSettingsParameterDecimalSeparatorValueConverter converter = new CommonSettingsParameterDecimalSeparatorValueConverter();
                        foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                        {
                            // As with the trigger, device IDs are mapped to enum values,
                            // duplicates are dropped and the labels come from the converter.
                            CommonSettingsParameterDecimalSeparator id = CommonSettingsParameterHelpers.DecimalSeparator(ci.ID, _schema);
                            if (!_decimalseparatorcomboitems.ContainsKey(id))
                            {
                                _decimalseparatorcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                            }
                        }
                        DecimalSeparator = CommonSettingsParameterHelpers.DecimalSeparator(sitem.Value, schema);
                    }
                }
                sitem = SchemaHelper.ItemOfIndex(item, "generic-melvato-id");
                if (sitem != null)
                {
                    // Unreadable text becomes 0, and the setter then clamps that to the ID limits.
                    MelvatoID = ValueHelper.StringToInt(sitem.Value, 0);
                }
                if (_blocksizedataloadactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-block-size-data-load");
                    if (sitem != null)
                    {
                        // Unreadable text becomes 250, and the setter then clamps that to the
                        // block size limits.
                        BlockSizeDataLoad = ValueHelper.StringToInt(sitem.Value, 250);
                    }
                }
                if (_internallowvoltagedisconnectactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-internal-low-volt-disconnect");
                    if (sitem != null)
                    {
                        // Unreadable text becomes 9.5, and the setter then clamps that to the
                        // voltage limits.
                        InternalLowVoltageDisconnect = ValueHelper.DecimalStringToFloat(sitem.Value, 9.5);
                    }
                }
                if (_sommerxfwithbomactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-sommerxf-starts-with-bom");
                    if (sitem != null)
                    {
                        if (sitem is SchemaItemCombo schemaitemcombo)
                        {
                            // The list is rebuilt in the same way as the trigger list, but into
                            // this option's own On/Off dictionary.
                            _sommerxfwithbomcomboitems.Clear();
                            CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                            foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                            {
                                CommonSettingsParameterOnOff id = CommonSettingsParameterHelpers.OnOff(ci.ID, _schema);
                                if (!_sommerxfwithbomcomboitems.ContainsKey(id))
                                {
                                    _sommerxfwithbomcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            MelvatoXFWithBom = CommonSettingsParameterHelpers.OnOff(sitem.Value, schema);
                        }
                    }
                }
                if (_exposurelockactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-exposure-lock");
                    if (sitem != null)
                    {
                        if (sitem is SchemaItemCombo schemaitemcombo)
                        {
                            // The exposure lock list is rebuilt in place with converter labels,
                            // dropping duplicate enum values.
                            _exposurelockcomboitems.Clear();
                            CommonSettingsParameterExposureLockValueConverter converter = new CommonSettingsParameterExposureLockValueConverter();
                            foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                            {
                                CommonSettingsParameterExposureLock id = CommonSettingsParameterHelpers.ExposureLock(ci.ID, _schema);
                                if (!_exposurelockcomboitems.ContainsKey(id))
                                {
                                    _exposurelockcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            ExposureLock = CommonSettingsParameterHelpers.ExposureLock(sitem.Value, schema);
                        }
                    }
                }
                if (_lcdcontrastactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-contrast");
                    if (sitem != null)
                    {
                        if (sitem is SchemaItemCombo schemaitemcombo)
                        {
                            // The contrast list is rebuilt in place with converter labels,
                            // dropping duplicate enum values.
                            _lcdcontrastcomboitems.Clear();
                            CommonSettingsParameterLCDContrastValueConverter converter = new CommonSettingsParameterLCDContrastValueConverter();
                            foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                            {
                                CommonSettingsParameterLCDContrast id = CommonSettingsParameterHelpers.LCDContrast(ci.ID, _schema);
                                if (!_lcdcontrastcomboitems.ContainsKey(id))
                                {
                                    _lcdcontrastcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            LCDContrast = CommonSettingsParameterHelpers.LCDContrast(sitem.Value, schema);
                        }
                    }
                }
                if (_lcdbrightnessactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-brightness");
                    if (sitem != null)
                    {
                        // Unreadable text becomes 40, and the setter then clamps that to the
                        // brightness limits.
                        LCDBrightness = ValueHelper.StringToInt(sitem.Value, 40);
                    }
                }
                if (_networkscanextensionactive)
                {
                    sitem = SchemaHelper.ItemOfIndex(item, "generic-rs-485-port-network-scan-extension");
                    if (sitem != null)
                    {
                        if (sitem is SchemaItemCombo schemaitemcombo)
                        {
                            // This list is rebuilt separately from the MelvatoXFWithBom list,
                            // though both use On/Off keys and the same converter.
                            _networkscanextensioncomboitems.Clear();
                            CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                            foreach (Commander.Core.Schema.Helper.Lists.ComboItem ci in schemaitemcombo.ComboItems)
                            {
                                CommonSettingsParameterOnOff id = CommonSettingsParameterHelpers.OnOff(ci.ID, _schema);
                                if (!_networkscanextensioncomboitems.ContainsKey(id))
                                {
                                    _networkscanextensioncomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            NetworkScanExtension = CommonSettingsParameterHelpers.OnOff(sitem.Value, schema);
                        }
                    }
                }
                // The values just loaded come from the device, so they do not count as user edits.
                Modified = false;
            }
            // Runs even when the main menu is missing, so the trigger visibility is always
            // recomputed. In overlay modes 1 to 3 the trigger is hidden when SoftwareVersionID is
            // below 30800, for example 30799, and shown from 30800 upward. In every other mode it
            // is always visible.
            switch (SchemaHelper.OverlayMode(_schema))
            {
                case 1:
                case 2:
                case 3:
                    if (_schema.SoftwareVersionID < 30800)
                    {
                        // The field is written without a change notification, unlike the values
                        // loaded above.
                        _measurementtriggervisibilitymode = VisibilityModes.Collapsed;
                    }
                    else
                    {
                        _measurementtriggervisibilitymode = VisibilityModes.Visible;
                    }
                    break;
                default:
                    _measurementtriggervisibilitymode = VisibilityModes.Visible;
                    break;
            }
        }

        /// <summary>
        /// Writes the edited values back into the schema's menu items, then clears the dirty flag.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            // Nothing is written unless something changed. Clearing Modified at the end means a
            // second call is a no-op until the next edit.
            if (Modified)
            {
                // A null schema writes nothing and leaves Modified set, so the edits stay pending
                // for a later call.
                if (schema != null)
                {
                    // The values are written into the stored _schema's menu, not into the schema
                    // passed in. The passed schema is only checked for null and used to map enum
                    // values to device IDs.
                    SchemaItem item = _schema.MainMenu;
                    // When the stored schema has no menu, nothing is written and Modified stays
                    // true.
                    if (item != null && item is SchemaItemMenu)
                    {
                        // The station fields are written back without checking _stationactive,
                        // unlike most options here.
                        SchemaItem sitem = SchemaHelper.ItemOfIndex(item, "mrl-station-id");
                        if (sitem != null)
                        {
                            // The strings are written as they are, including empty ones after
                            // Clear.
                            sitem.Value = StationNumber;
                        }
                        sitem = SchemaHelper.ItemOfIndex(item, "mrl-station-name");
                        if (sitem != null)
                        {
                            sitem.Value = StationLabel;
                        }
                        if (_measurementtriggeractive)
                        {
                            // Written only when the trigger was activated, and only when the item
                            // still exists.
                            sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-trigger");
                            if (sitem != null)
                            {
                                // The enum is mapped back to the device's byte ID. If that fails,
                                // the ID of Interval is used as the fallback text.
                                sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.MeasurementTrigger(MeasurementTrigger, schema), CommonSettingsParameterHelpers.MeasurementTrigger(CommonSettingsParameterMeasurementTriggers.Interval, schema).ToString());
                            }
                        }
                        sitem = SchemaHelper.ItemOfIndex(item, "generic-language");
                        if (sitem != null)
                        {
                            // The byte is written as text with "1" as the fallback. The language
                            // list is not consulted.
                            sitem.Value = ValueHelper.ByteToString(Language, ((byte)1).ToString());
                        }
                        sitem = SchemaHelper.ItemOfIndex(item, "generic-measurement-interval");
                        if (sitem != null)
                        {
                            // Written whenever the item exists, including an empty value left by
                            // Clear.
                            sitem.Value = MeasurementInterval;
                        }
                        if (_storageintervalactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-storage-interval");
                            if (sitem != null)
                            {
                                sitem.Value = StorageInterval;
                            }
                        }
                        // Written without checking IntervalStatisticsFunctionActive. In overlay
                        // modes 1 to 3 this is how the value copied from MeasurementInterval
                        // reaches the schema.
                        sitem = SchemaHelper.ItemOfIndex(item, "mrl-interval-statistics-function");
                        if (sitem != null)
                        {
                            sitem.Value = IntervalStatisticsFunction;
                        }
                        sitem = SchemaHelper.ItemOfIndex(item, "generic-decimals-character");
                        if (sitem != null)
                        {
                            // The enum is mapped back to the device byte, and Dot's device ID
                            // serves as the fallback text.
                            sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.DecimalSeparator(DecimalSeparator, schema), CommonSettingsParameterHelpers.DecimalSeparator(CommonSettingsParameterDecimalSeparator.Dot, schema).ToString());
                        }
                        sitem = SchemaHelper.ItemOfIndex(item, "generic-melvato-id");
                        if (sitem != null)
                        {
                            // The ID is written whenever the item exists, with "0" as the fallback
                            // text.
                            sitem.Value = ValueHelper.IntToString(MelvatoID, 0.ToString());
                        }
                        if (_blocksizedataloadactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-block-size-data-load");
                            if (sitem != null)
                            {
                                // "250" is the fallback text, matching the default maximum.
                                sitem.Value = ValueHelper.IntToString(BlockSizeDataLoad, 250.ToString());
                            }
                        }
                        if (_internallowvoltagedisconnectactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-internal-low-volt-disconnect");
                            if (sitem != null)
                            {
                                // The voltage is written through FloatToString with the arguments
                                // 10 and true. Their meaning is defined by ValueHelper.
                                sitem.Value = ValueHelper.FloatToString(InternalLowVoltageDisconnect, 10, true);
                            }
                        }
                        if (_sommerxfwithbomactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-sommerxf-starts-with-bom");
                            if (sitem != null)
                            {
                                // On's device ID serves as the fallback text, matching the Clear
                                // default.
                                sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(MelvatoXFWithBom, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.On, schema).ToString());
                            }
                        }
                        if (_exposurelockactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-exposure-lock");
                            if (sitem != null)
                            {
                                // Off's device ID serves as the fallback text, matching the Clear
                                // default.
                                sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.ExposureLock(ExposureLock, schema), CommonSettingsParameterHelpers.ExposureLock(CommonSettingsParameterExposureLock.Off, schema).ToString());
                            }
                        }
                        if (_lcdcontrastactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-contrast");
                            if (sitem != null)
                            {
                                // Low's device ID serves as the fallback text, matching the Clear
                                // default.
                                sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.LCDContrast(LCDContrast, schema), CommonSettingsParameterHelpers.LCDContrast(CommonSettingsParameterLCDContrast.Low, schema).ToString());
                            }
                        }
                        if (_lcdbrightnessactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "mrl-lcd-brightness");
                            if (sitem != null)
                            {
                                sitem.Value = ValueHelper.IntToString(LCDBrightness, 40.ToString());
                            }
                        }
                        if (_networkscanextensionactive)
                        {
                            sitem = SchemaHelper.ItemOfIndex(item, "generic-rs-485-port-network-scan-extension");
                            if (sitem != null)
                            {
                                // Off's device ID serves as the fallback text, matching the Clear
                                // default.
                                sitem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(NetworkScanExtension, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                            }
                        }
                        // Reset only after the writes. The flip to false also sends the mediator
                        // message to the wizard.
                        Modified = false;
                    }
                }
            }
        }

        #endregion

    }
}
