/*
 * Holds the common radar parameters as a bindable MvvmCross object and moves them between a
 * SchemaObject's main menu and the UI. CreateParameter resets the values and reads limits and
 * feature flags from the schema. UpdateParameter then fills the combo dictionaries and loads the
 * current values, and UpdateSchema writes the values back into the schema items as text. Setters
 * mark the object Modified when a value really changes, and each change of Modified is broadcast
 * through the mediator. An editor copy is made with CopyParameterToEditor, and its edits are taken
 * back with CopyParameterFromEditor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarCommon
{
  /// <summary>
  /// Values live in private fields and change only through the setters, so every path (Clear,
  /// copying, loading from the schema) goes through the same clamping and filtering. The limit
  /// fields start at the same numbers that CreateParameter uses as fallbacks.
  /// </summary>
  public class RadarCommonObject : MvxNotifyPropertyChanged
  {
    #region Properties

    /// <summary>
    /// Raises both the raw property and its Selected pair, so a combo bound to the pair refreshes
    /// together with the value. The enum-backed properties below follow the same two-event pattern.
    /// </summary>
    public RadarCommonParameterMeasurementTrigger MeasurementTrigger
    {
      get => _measurementtrigger;
      set
      {
        // Assigning the current value again is ignored, so it neither marks Modified nor raises
        // events.
        if (_measurementtrigger != value)
        {
          _measurementtrigger = value;
          Modified = true;
          RaisePropertyChanged(() => MeasurementTrigger);
          RaisePropertyChanged(() => SelectedMeasurementTrigger);
        }
      }
    }
    private RadarCommonParameterMeasurementTrigger _measurementtrigger;

    /// <summary>
    /// The interval starts at 20, inside the default range of 1 to 18000. The limits are replaced
    /// by CreateParameter or CopyInformation.
    /// </summary>
    private int _measurementinterval = 20;
    private int _measurementintervalminimum = 1;
    private int _measurementintervalmaximum = 18000;
    public int MeasurementInterval
    {
      get => _measurementinterval;
      set
      {
        // Out-of-range input is clamped, not rejected: with the default limits 0 becomes 1 and
        // 20000 becomes 18000. Clamping happens before the equality test, so setting 25000 while
        // already at 18000 changes nothing and raises no event.
        if (value < _measurementintervalminimum) { value = _measurementintervalminimum; }
        else if (value > _measurementintervalmaximum) { value = _measurementintervalmaximum; }
        if (_measurementinterval != value)
        {
          _measurementinterval = value;
          Modified = true;
          RaisePropertyChanged(() => MeasurementInterval);
        }
      }
    }

    /// <summary>
    /// Defaults to the enum's zero value until Clear sets Open.
    /// </summary>
    public RadarCommonParameterChannelType ChannelType
    {
      get => _channeltype;
      set
      {
        if (_channeltype != value)
        {
          _channeltype = value;
          Modified = true;
          RaisePropertyChanged(() => ChannelType);
          RaisePropertyChanged(() => SelectedChannelType);
        }
      }
    }
    private RadarCommonParameterChannelType _channeltype;

    /// <summary>
    /// The address starts as "0" and may hold one character until CreateParameter reads MaxLength
    /// from the schema item.
    /// </summary>
    private string _sdi12address = "0";
    private int _sdi12addresslength = 1;
    /// <summary>
    /// True only after CreateParameter found the SDI-12 address as a text item, or after
    /// CopyInformation took it over. While it is false, UpdateParameter and UpdateSchema skip the
    /// address.
    /// </summary>
    public bool SDI12Active => _sdi12active;
    public string SDI12Address
    {
      get => _sdi12address;
      set
      {
        // Longer input is cut to the allowed length first: with length 1, "12" becomes "1". A null
        // value would throw a NullReferenceException at the Length access.
        if (value.Length > _sdi12addresslength) { value = value.Substring(0, _sdi12addresslength); }
        if (_sdi12address != value)
        {
          // Text that fails the address pattern is dropped and the old address is kept. The change
          // event below still fires, so bindings re-read the property and show the kept address
          // again.
          if (new Regex(RadarCommonConstants.SDI12ADDRESS_REGEX).IsMatch(value))
          {
            _sdi12address = value;
            Modified = true;
          }
          RaisePropertyChanged(() => SDI12Address);
        }
      }
    }

    private bool _sdi12active;

    /// <summary>
    /// Set only by CreateParameter, when the schema item is a combo, or copied by CopyInformation.
    /// It decides whether UpdateParameter and UpdateSchema touch the WV priority at all.
    /// </summary>
    public bool WVPriorityActive => _wvpriorityactive;
    public CommonSettingsParameterNoYes WVPriority
    {
      get => _wvpriority;
      set
      {
        if (_wvpriority != value)
        {
          _wvpriority = value;
          Modified = true;
          RaisePropertyChanged(() => WVPriority);
          RaisePropertyChanged(() => SelectedWVPriority);
        }
      }
    }

    private bool _wvpriorityactive;
    private CommonSettingsParameterNoYes _wvpriority;

    /// <summary>
    /// The area correction range is -99999.99 to 999999.99 until CreateParameter reads the schema's
    /// float limits.
    /// </summary>
    private double _areacorrectionminimum = -99999.99;
    private double _areacorrectionmaximum = 999999.99;
    public double AreaCorrection
    {
      get => _areacorrection;
      set
      {
        // For example, -100000 is stored as -99999.99, and 1000000 as 999999.99.
        if (value < _areacorrectionminimum) { value = _areacorrectionminimum; }
        else if (value > _areacorrectionmaximum) { value = _areacorrectionmaximum; }
        if (_areacorrection != value)
        {
          _areacorrection = value;
          Modified = true;
          RaisePropertyChanged(() => AreaCorrection);
        }
      }
    }

    private double _areacorrection;

    /// <summary>
    /// Defaults to the enum's zero value until Clear sets HardReset.
    /// </summary>
    public RadarCommonParameterResetBehavior ResetBehavior
    {
      get => _resetbehavior;
      set
      {
        if (_resetbehavior != value)
        {
          _resetbehavior = value;
          Modified = true;
          RaisePropertyChanged(() => ResetBehavior);
          RaisePropertyChanged(() => SelectedResetBehavior);
        }
      }
    }
    private RadarCommonParameterResetBehavior _resetbehavior;

    public RadarCommonParameterSleepMode SleepMode
    {
      get => _sleepmode;
      set
      {
        if (_sleepmode != value)
        {
          _sleepmode = value;
          Modified = true;
          RaisePropertyChanged(() => SleepMode);
          RaisePropertyChanged(() => SelectedSleepMode);
        }
      }
    }
    /// <summary>
    /// Starts at Standard, the same value that Clear sets.
    /// </summary>
    private RadarCommonParameterSleepMode _sleepmode = RadarCommonParameterSleepMode.Standard;
    /// <summary>
    /// A raw byte code rather than an enum. Its display text comes from the schema's combo labels,
    /// not from a converter.
    /// </summary>
    public byte Language
    {
      get => _language;
      set
      {
        if (_language != value)
        {
          _language = value;
          Modified = true;
          RaisePropertyChanged(() => Language);
          RaisePropertyChanged(() => SelectedLanguage);
        }
      }
    }

    /// <summary>
    /// Code 1 is also the Clear value and the fallback used when parsing and writing the language.
    /// </summary>
    private byte _language = 1;
    public CommonSettingsParameterDecimalSeparator DecimalSeparator
    {
      get => _decimalseparator;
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
    /// <summary>
    /// Starts at Dot, the same value that Clear sets.
    /// </summary>
    private CommonSettingsParameterDecimalSeparator _decimalseparator = CommonSettingsParameterDecimalSeparator.Dot;

    /// <summary>
    /// Limits for the integer ID: 0 to 99999999 until the schema supplies its own.
    /// </summary>
    private int _sommerid;
    private int _sommeridminimum;
    private int _sommeridmaximum = 99999999;
    public int MelvatoID
    {
      get => _sommerid;
      set
      {
        // For example, -5 becomes 0 with the default minimum, and 123456789 becomes 99999999.
        if (value < _sommeridminimum) { value = _sommeridminimum; }
        else if (value > _sommeridmaximum) { value = _sommeridmaximum; }
        if (_sommerid != value)
        {
          _sommerid = value;
          Modified = true;
          RaisePropertyChanged(() => MelvatoID);
        }
      }
    }

    /// <summary>
    /// Defaults to the enum's zero value until Clear sets FirstMeasurement.
    /// </summary>
    public RadarCommonParameterInclinationMeasurement InclinationMeasurement
    {
      get => _inclinationmeasurement;
      set
      {
        if (_inclinationmeasurement != value)
        {
          _inclinationmeasurement = value;
          Modified = true;
          RaisePropertyChanged(() => InclinationMeasurement);
          RaisePropertyChanged(() => SelectedInclinationMeasurement);
        }
      }
    }
    private RadarCommonParameterInclinationMeasurement _inclinationmeasurement;

    /// <summary>
    /// Set by CreateParameter whenever the schema holds the discharge-volume status item, whatever
    /// its type. It gates reading and writing that item.
    /// </summary>
    public bool TotalDischargeVolumeStatusActive => _totaldischargevolumestatusactive;
    public CommonSettingsParameterOnOff TotalDischargeVolumeStatus
    {
      get => _totaldischargevolumestatus;
      set
      {
        if (_totaldischargevolumestatus != value)
        {
          _totaldischargevolumestatus = value;
          Modified = true;
          RaisePropertyChanged(() => TotalDischargeVolumeStatus);
          RaisePropertyChanged(() => SelectedTotalDischargeVolumeStatus);
        }
      }
    }

    private bool _totaldischargevolumestatusactive;
    private CommonSettingsParameterOnOff _totaldischargevolumestatus;

    /// <summary>
    /// Combo sources that map each selectable value to its display text. UpdateParameter fills
    /// them, and after CopyComboItems they may be the same instances as another object's.
    /// </summary>
    private Dictionary<RadarCommonParameterMeasurementTrigger, string> _measurementtriggercomboitems;
    private Dictionary<RadarCommonParameterChannelType, string> _channeltypecomboitems;
    private Dictionary<CommonSettingsParameterNoYes, string> _wvprioritycomboitems;
    private Dictionary<RadarCommonParameterResetBehavior, string> _resetbehaviorcomboitems;
    private Dictionary<RadarCommonParameterSleepMode, string> _sleepmodecomboitems;
    private Dictionary<byte, string> _languagecomboitems;
    private Dictionary<CommonSettingsParameterDecimalSeparator, string> _decimalseparatorcomboitems;
    private Dictionary<RadarCommonParameterInclinationMeasurement, string> _inclinationmeasurementcomboitems;
    private Dictionary<CommonSettingsParameterOnOff, string> _totaldischargevolumestatuscomboitems;

    public Dictionary<RadarCommonParameterMeasurementTrigger, string> MeasurementTriggerComboItems => _measurementtriggercomboitems;
    /// <summary>
    /// Exposes the current value as a key/text pair for a combo's selected item.
    /// </summary>
    public KeyValuePair<RadarCommonParameterMeasurementTrigger, string> SelectedMeasurementTrigger
    {
      get
      {
        // Searches the list linearly for the current value. If the value is not listed, for
        // example before UpdateParameter fills the list, a pair is built from the converter's text
        // so the UI still has a label.
        foreach (KeyValuePair<RadarCommonParameterMeasurementTrigger, string> item in _measurementtriggercomboitems)
        {
          if (item.Key == _measurementtrigger) { return item; }
        }
        var converter = new RadarCommonParameterMeasurementTriggerValueConverter();
        return new KeyValuePair<RadarCommonParameterMeasurementTrigger, string>(_measurementtrigger, (string)converter.Convert(_measurementtrigger, null, null, null));
      }
      set
      {
        // Only the key is used, so the pair's text is ignored and the normal setter rules apply.
        MeasurementTrigger = value.Key;
      }
    }

    public Dictionary<RadarCommonParameterChannelType, string> ChannelTypeComboItems => _channeltypecomboitems;
    /// <summary>
    /// Same lookup as SelectedMeasurementTrigger, with the converter text as fallback for unlisted
    /// channel types.
    /// </summary>
    public KeyValuePair<RadarCommonParameterChannelType, string> SelectedChannelType
    {
      get
      {
        foreach (KeyValuePair<RadarCommonParameterChannelType, string> item in _channeltypecomboitems)
        {
          if (item.Key == _channeltype) { return item; }
        }
        var converter = new RadarCommonParameterChannelTypeValueConverter();
        return new KeyValuePair<RadarCommonParameterChannelType, string>(_channeltype, (string)converter.Convert(_channeltype, null, null, null));
      }
      set
      {
        ChannelType = value.Key;
      }
    }

    public Dictionary<CommonSettingsParameterNoYes, string> WVPriorityComboItems => _wvprioritycomboitems;
    /// <summary>
    /// Same lookup, with the shared No/Yes converter as fallback.
    /// </summary>
    public KeyValuePair<CommonSettingsParameterNoYes, string> SelectedWVPriority
    {
      get
      {
        foreach (KeyValuePair<CommonSettingsParameterNoYes, string> item in _wvprioritycomboitems)
        {
          if (item.Key == _wvpriority) { return item; }
        }
        var converter = new CommonSettingsParameterNoYesValueConverter();
        return new KeyValuePair<CommonSettingsParameterNoYes, string>(_wvpriority, (string)converter.Convert(_wvpriority, null, null, null));
      }
      set
      {
        WVPriority = value.Key;
      }
    }

    public Dictionary<RadarCommonParameterResetBehavior, string> ResetBehaviorComboItems => _resetbehaviorcomboitems;
    /// <summary>
    /// Same lookup, with the reset behavior converter as fallback.
    /// </summary>
    public KeyValuePair<RadarCommonParameterResetBehavior, string> SelectedResetBehavior
    {
      get
      {
        foreach (KeyValuePair<RadarCommonParameterResetBehavior, string> item in _resetbehaviorcomboitems)
        {
          if (item.Key == _resetbehavior) { return item; }
        }
        var converter = new RadarCommonParameterResetBehaviorValueConverter();
        return new KeyValuePair<RadarCommonParameterResetBehavior, string>(_resetbehavior, (string)converter.Convert(_resetbehavior, null, null, null));
      }
      set
      {
        ResetBehavior = value.Key;
      }
    }

    public Dictionary<RadarCommonParameterSleepMode, string> SleepModeComboItems => _sleepmodecomboitems;
    /// <summary>
    /// Same lookup, with the sleep mode converter as fallback.
    /// </summary>
    public KeyValuePair<RadarCommonParameterSleepMode, string> SelectedSleepMode
    {
      get
      {
        foreach (KeyValuePair<RadarCommonParameterSleepMode, string> item in _sleepmodecomboitems)
        {
          if (item.Key == _sleepmode) { return item; }
        }
        var converter = new RadarCommonParameterSleepModeValueConverter();
        return new KeyValuePair<RadarCommonParameterSleepMode, string>(_sleepmode, (string)converter.Convert(_sleepmode, null, null, null));
      }
      set
      {
        SleepMode = value.Key;
      }
    }

    /// <summary>
    /// Keys and texts here are the schema's own combo IDs and labels.
    /// </summary>
    public Dictionary<byte, string> LanguageComboItems => _languagecomboitems;
    public KeyValuePair<byte, string> SelectedLanguage
    {
      get
      {
        // There is no converter for bytes, so the fallback below is the first list entry instead
        // of converter text.
        foreach (KeyValuePair<byte, string> item in _languagecomboitems)
        {
          if (item.Key == _language) { return item; }
        }
        // When no entry matches, the first language is shown, but Language itself is left
        // unchanged. An empty list gives the default entry.
        return _languagecomboitems.FirstOrDefault();
      }
      set
      {
        Language = value.Key;
      }
    }

    public Dictionary<CommonSettingsParameterDecimalSeparator, string> DecimalSeparatorComboItems => _decimalseparatorcomboitems;
    /// <summary>
    /// Same lookup, with the decimal separator converter as fallback.
    /// </summary>
    public KeyValuePair<CommonSettingsParameterDecimalSeparator, string> SelectedDecimalSeparator
    {
      get
      {
        foreach (KeyValuePair<CommonSettingsParameterDecimalSeparator, string> item in _decimalseparatorcomboitems)
        {
          if (item.Key == _decimalseparator) { return item; }
        }
        var converter = new CommonSettingsParameterDecimalSeparatorValueConverter();
        return new KeyValuePair<CommonSettingsParameterDecimalSeparator, string>(_decimalseparator, (string)converter.Convert(_decimalseparator, null, null, null));
      }
      set
      {
        DecimalSeparator = value.Key;
      }
    }

    public Dictionary<RadarCommonParameterInclinationMeasurement, string> InclinationMeasurementComboItems => _inclinationmeasurementcomboitems;
    /// <summary>
    /// Same lookup, with the inclination measurement converter as fallback.
    /// </summary>
    public KeyValuePair<RadarCommonParameterInclinationMeasurement, string> SelectedInclinationMeasurement
    {
      get
      {
        foreach (KeyValuePair<RadarCommonParameterInclinationMeasurement, string> item in _inclinationmeasurementcomboitems)
        {
          if (item.Key == _inclinationmeasurement) { return item; }
        }
        var converter = new RadarCommonParameterInclinationMeasurementValueConverter();
        return new KeyValuePair<RadarCommonParameterInclinationMeasurement, string>(_inclinationmeasurement, (string)converter.Convert(_inclinationmeasurement, null, null, null));
      }
      set
      {
        InclinationMeasurement = value.Key;
      }
    }

    public Dictionary<CommonSettingsParameterOnOff, string> TotalDischargeVolumeStatusComboItems => _totaldischargevolumestatuscomboitems;
    /// <summary>
    /// Same lookup, with the shared On/Off converter as fallback.
    /// </summary>
    public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedTotalDischargeVolumeStatus
    {
      get
      {
        foreach (KeyValuePair<CommonSettingsParameterOnOff, string> item in _totaldischargevolumestatuscomboitems)
        {
          if (item.Key == _totaldischargevolumestatus) { return item; }
        }
        var converter = new CommonSettingsParameterOnOffValueConverter();
        return new KeyValuePair<CommonSettingsParameterOnOff, string>(_totaldischargevolumestatus, (string)converter.Convert(_totaldischargevolumestatus, null, null, null));
      }
      set
      {
        TotalDischargeVolumeStatus = value.Key;
      }
    }

    private bool _modified;
    /// <summary>
    /// Setters raise this to true, and loading and copying lower it to false. Clear resets the
    /// field directly, bypassing this setter.
    /// </summary>
    public bool Modified
    {
      get => _modified;
      set
      {
        if (_modified != value)
        {
          _modified = value;
          RaisePropertyChanged(() => Modified);

          // Every real change of the flag, in either direction, is sent to mediator colleagues
          // with a fixed message and no payload.
          Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
        }
      }
    }

    /// <summary>
    /// The schema last given to the constructor, CreateParameter or UpdateParameter. UpdateSchema
    /// reads its items from this one.
    /// </summary>
    private SchemaObject _schema;
    #endregion

    #region Constructors

    /// <summary>
    /// Starts with empty combo dictionaries so the Selected getters can iterate before
    /// UpdateParameter runs. Until then they fall back to converter text, or to the default pair
    /// for the language.
    /// </summary>
    public RadarCommonObject(SchemaObject schema)
    {
      _schema = schema;

      _measurementtriggercomboitems = new Dictionary<RadarCommonParameterMeasurementTrigger, string>();
      _channeltypecomboitems = new Dictionary<RadarCommonParameterChannelType, string>();
      _wvprioritycomboitems = new Dictionary<CommonSettingsParameterNoYes, string>();
      _resetbehaviorcomboitems = new Dictionary<RadarCommonParameterResetBehavior, string>();
      _sleepmodecomboitems = new Dictionary<RadarCommonParameterSleepMode, string>();
      _languagecomboitems = new Dictionary<byte, string>();
      _decimalseparatorcomboitems = new Dictionary<CommonSettingsParameterDecimalSeparator, string>();
      _inclinationmeasurementcomboitems = new Dictionary<RadarCommonParameterInclinationMeasurement, string>();
      _totaldischargevolumestatuscomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
    }

    #endregion

    #region Functions

    /// <summary>
    /// Resets every value to its default through the setters, so clamps and the address filter
    /// apply and events fire. Limits, active flags and combo lists are left as they are.
    /// </summary>
    public void Clear()
    {
      MeasurementTrigger = RadarCommonParameterMeasurementTrigger.Interval;
      MeasurementInterval = RadarCommonConstants.MEASUREMENTINTERVAL_DEFAULT;
      ChannelType = RadarCommonParameterChannelType.Open;
      // Goes through the address setter, so "0" is kept only if it matches the address pattern;
      // otherwise the previous address stays.
      SDI12Address = "0";
      WVPriority = CommonSettingsParameterNoYes.No;
      ResetBehavior = RadarCommonParameterResetBehavior.HardReset;
      SleepMode = RadarCommonParameterSleepMode.Standard;
      AreaCorrection = RadarCommonConstants.AREACORRECTION_DEFAULT;
      Language = 1;
      DecimalSeparator = CommonSettingsParameterDecimalSeparator.Dot;
      MelvatoID = 0;
      InclinationMeasurement = RadarCommonParameterInclinationMeasurement.FirstMeasurement;
      TotalDischargeVolumeStatus = CommonSettingsParameterOnOff.Off;
      // The flag is reset on the field directly. Unlike the setter, this sends no change event or
      // mediator message; any messages from the setters above have already gone out.
      _modified = false;
    }

    /// <summary>
    /// Prepares this object as an editor for item. The order matters: combo lists, then limits and
    /// flags, then values, and finally a cleared Modified flag.
    /// </summary>
    public void CopyParameterToEditor(RadarCommonObject item)
    {
      // Combo lists come first, so the Selected events raised by the value setters below find
      // their entries.
      CopyComboItems(item);
      // Limits come before values because CopyParameter uses the clamping setters. For example, if
      // item's interval maximum is 36000 and its interval is 30000, copying the value first would
      // clamp it to this object's default 18000.
      CopyInformation(item);
      CopyParameter(item);
      // CopyParameter already clears the flag for a non-null item; this line also covers a null
      // item, for which nothing is copied.
      Modified = false;
    }

    /// <summary>
    /// Takes the values back only when the editor copy was changed, so an untouched editor leaves
    /// this object and its Modified flag alone. item must not be null, because its Modified is read
    /// directly.
    /// </summary>
    public void CopyParameterFromEditor(RadarCommonObject item)
    {
      if (item.Modified) { CopyParameter(item); }
    }

    /// <summary>
    /// Copies through this object's setters, so each value is clamped to this object's limits and
    /// the address is filtered again. The final step clears the Modified flag that those setters
    /// raised.
    /// </summary>
    private void CopyParameter(RadarCommonObject item)
    {
      if (item != null)
      {
        MeasurementTrigger = item.MeasurementTrigger;
        MeasurementInterval = item.MeasurementInterval;
        ChannelType = item.ChannelType;
        SDI12Address = item.SDI12Address;
        WVPriority = item.WVPriority;
        MeasurementInterval = item.MeasurementInterval;
        ResetBehavior = item.ResetBehavior;
        SleepMode = item.SleepMode;
        AreaCorrection = item.AreaCorrection;
        Language = item.Language;
        DecimalSeparator = item.DecimalSeparator;
        MelvatoID = item.MelvatoID;
        InclinationMeasurement = item.InclinationMeasurement;
        TotalDischargeVolumeStatus = item.TotalDischargeVolumeStatus;
        Modified = false;
      }
    }

    /// <summary>
    /// Assigns the source's dictionary instances, not copies, so both objects share them. A later
    /// UpdateParameter on either object clears and refills the lists seen by both.
    /// </summary>
    private void CopyComboItems(RadarCommonObject item)
    {
      if (item != null)
      {
        _measurementtriggercomboitems = item.MeasurementTriggerComboItems;
        _channeltypecomboitems = item.ChannelTypeComboItems;
        _wvprioritycomboitems = item.WVPriorityComboItems;
        _resetbehaviorcomboitems = item.ResetBehaviorComboItems;
        _sleepmodecomboitems = item.SleepModeComboItems;
        _languagecomboitems = item.LanguageComboItems;
        _decimalseparatorcomboitems = item.DecimalSeparatorComboItems;
        _inclinationmeasurementcomboitems = item.InclinationMeasurementComboItems;
        _totaldischargevolumestatuscomboitems = item.TotalDischargeVolumeStatusComboItems;
      }
    }

    /// <summary>
    /// Reads the source's private fields directly, which C# allows within the same class. This
    /// takes over the limits, the address length and the active flags that CreateParameter derived
    /// from the schema.
    /// </summary>
    private void CopyInformation(RadarCommonObject item)
    {
      if (item != null)
      {
        _measurementintervalminimum = item._measurementintervalminimum;
        _measurementintervalmaximum = item._measurementintervalmaximum;

        _sdi12active = item._sdi12active;
        _sdi12addresslength = item._sdi12addresslength;

        _wvpriorityactive = item._wvpriorityactive;

        _areacorrectionminimum = item._areacorrectionminimum;
        _areacorrectionmaximum = item._areacorrectionmaximum;

        _sommeridminimum = item._sommeridminimum;
        _sommeridmaximum = item._sommeridmaximum;

        _totaldischargevolumestatusactive = item._totaldischargevolumestatusactive;
      }
    }

    /// <summary>
    /// Must run before UpdateParameter. It sets the limits that the setters clamp against and the
    /// flags that decide which optional items UpdateParameter and UpdateSchema handle. Clear runs
    /// first so values start from their defaults.
    /// </summary>
    public void CreateParameter(SchemaObject schema)
    {
      _schema = schema;
      Clear();

      // Items are searched only when the main menu is a SchemaItemMenu. Otherwise the values stay
      // at their cleared defaults and the limits stay as they were.
      SchemaItem schemadata = _schema.MainMenu;
      if ((schemadata != null) && (schemadata is SchemaItemMenu))
      {
        SchemaItem SchemaItem;

        // The limits come from the item's Minimum and Maximum text, paired with 1 and 18000, the
        // same numbers as the field defaults.
        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-measurement-interval");
        if (SchemaItem != null)
        {
          // An item of another type leaves the limits unchanged.
          var item = SchemaItem as SchemaItemInteger;
          if (item != null)
          {
            _measurementintervalminimum = ValueHelper.StringToInt(item.Minimum, 1);
            _measurementintervalmaximum = ValueHelper.StringToInt(item.Maximum, 18000);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-sdi-12-address");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemText;
          if (item != null)
          {
            // The address is enabled only when its item is text. MaxLength sets how many
            // characters the setter keeps, paired with 1 as the default.
            _sdi12active = true;
            _sdi12addresslength = ValueHelper.StringToInt(item.MaxLength, 1);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-w-v-priority");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            // Only the presence of a combo matters here; its entries are read later by
            // UpdateParameter.
            _wvpriorityactive = true;
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-area-correction");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemFloat;
          if (item != null)
          {
            // Float limits are read with DecimalStringToFloat, paired with the same defaults as
            // the field initializers.
            _areacorrectionminimum = ValueHelper.DecimalStringToFloat(item.Minimum, -99999.99);
            _areacorrectionmaximum = ValueHelper.DecimalStringToFloat(item.Maximum, 999999.99);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-melvato-id");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemInteger;
          if (item != null)
          {
            // ID limits are paired with 0 and 99999999, matching the field defaults.
            _sommeridminimum = ValueHelper.StringToInt(item.Minimum, 0);
            _sommeridmaximum = ValueHelper.StringToInt(item.Maximum, 99999999);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-status-discharge-volume");
        if (SchemaItem != null)
        {
          // Unlike the checks above, any item type under this key enables the status.
          // UpdateParameter and UpdateSchema still read or write it only under this flag.
          _totaldischargevolumestatusactive = true;
        }
      }
    }

    /// <summary>
    /// Loads the current values and combo lists from the given schema's main menu and stores that
    /// schema for UpdateSchema. For each combo, the list is rebuilt before the value is set, so the
    /// Selected event raised by the setter finds its entry. Clamps and the address filter use the
    /// limits from CreateParameter.
    /// </summary>
    public void UpdateParameter(SchemaObject schema)
    {
      _schema = schema;

      SchemaItem schemadata = _schema.MainMenu;
      if ((schemadata != null) && (schemadata is SchemaItemMenu))
      {
        SchemaItem SchemaItem;

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-measurement-trigger");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            // Each schema combo ID is mapped to the enum by the helper. IDs that map to the same
            // enum value keep only the first entry, and the text comes from the converter, not
            // from the schema label.
            _measurementtriggercomboitems.Clear();
            RadarCommonParameterMeasurementTriggerValueConverter converter = new RadarCommonParameterMeasurementTriggerValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              RadarCommonParameterMeasurementTrigger measurementtrigger = RadarCommonParameterHelpers.MeasurementTrigger(comboitem.ID, _schema);
              if (!_measurementtriggercomboitems.ContainsKey(measurementtrigger))
              {
                _measurementtriggercomboitems.Add(measurementtrigger, (string)converter.Convert(measurementtrigger, null, null, null));
              }
            }
            // The current value is mapped the same way from the item's Value text.
            MeasurementTrigger = RadarCommonParameterHelpers.MeasurementTrigger(SchemaItem.Value, schema);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-measurement-interval");
        if (SchemaItem != null)
        {
          // Parsed with 20 as the paired default, then clamped by the setter; for example, 0 with
          // a minimum of 5 gives 5.
          MeasurementInterval = ValueHelper.StringToInt(SchemaItem.Value, 20);
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-channel-type");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _channeltypecomboitems.Clear();
            RadarCommonParameterChannelTypeValueConverter converter = new RadarCommonParameterChannelTypeValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              RadarCommonParameterChannelType channeltype = RadarCommonParameterHelpers.ChannelType(comboitem.ID, _schema);
              if (!_channeltypecomboitems.ContainsKey(channeltype))
              {
                _channeltypecomboitems.Add(channeltype, (string)converter.Convert(channeltype, null, null, null));
              }
            }
            ChannelType = RadarCommonParameterHelpers.ChannelType(SchemaItem.Value, schema);
          }
        }

        // Skipped unless CreateParameter found a text item, and the item type is checked again
        // here.
        if (_sdi12active)
        {
          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-sdi-12-address");
          if ((SchemaItem != null) && (SchemaItem is SchemaItemText))
          {
            // The setter truncates the text to the allowed length and keeps the previous address
            // if the pattern does not match.
            SDI12Address = SchemaItem.Value;
          }
        }

        // Read only when CreateParameter saw this item as a combo.
        if (_wvpriorityactive)
        {
          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-w-v-priority");
          if (SchemaItem != null)
          {
            var item = SchemaItem as SchemaItemCombo;
            if (item != null)
            {
              _wvprioritycomboitems.Clear();
              CommonSettingsParameterNoYesValueConverter converter = new CommonSettingsParameterNoYesValueConverter();
              foreach (ComboItem comboitem in item.ComboItems)
              {
                CommonSettingsParameterNoYes wvpriority = CommonSettingsParameterHelpers.NoYes(comboitem.ID, _schema);
                if (!_wvprioritycomboitems.ContainsKey(wvpriority))
                {
                  _wvprioritycomboitems.Add(wvpriority, (string)converter.Convert(wvpriority, null, null, null));
                }
              }
              WVPriority = CommonSettingsParameterHelpers.NoYes(SchemaItem.Value, schema);
            }
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-area-correction");
        if (SchemaItem != null)
        {
          // Parsed with 0.0 as the paired default, then clamped to the area correction limits.
          AreaCorrection = ValueHelper.DecimalStringToFloat(SchemaItem.Value, 0.0);
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-reset-behavior");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _resetbehaviorcomboitems.Clear();
            RadarCommonParameterResetBehaviorValueConverter converter = new RadarCommonParameterResetBehaviorValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              RadarCommonParameterResetBehavior resetbehavior = RadarCommonParameterHelpers.ResetBehavior(comboitem.ID, _schema);
              if (!_resetbehaviorcomboitems.ContainsKey(resetbehavior))
              {
                _resetbehaviorcomboitems.Add(resetbehavior, (string)converter.Convert(resetbehavior, null, null, null));
              }
            }
            ResetBehavior = RadarCommonParameterHelpers.ResetBehavior(SchemaItem.Value, schema);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-sleep-mode");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _sleepmodecomboitems.Clear();
            RadarCommonParameterSleepModeValueConverter converter = new RadarCommonParameterSleepModeValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              RadarCommonParameterSleepMode sleepmode = RadarCommonParameterHelpers.SleepMode(comboitem.ID, _schema);
              if (!_sleepmodecomboitems.ContainsKey(sleepmode))
              {
                _sleepmodecomboitems.Add(sleepmode, (string)converter.Convert(sleepmode, null, null, null));
              }
            }
            SleepMode = RadarCommonParameterHelpers.SleepMode(SchemaItem.Value, schema);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-language");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _languagecomboitems.Clear();
            // Unlike the other lists, keys and texts come straight from each combo item's ID and
            // Label. A repeated ID would make Dictionary.Add throw an ArgumentException.
            foreach (ComboItem comboItem in item.ComboItems)
            {
              _languagecomboitems.Add(comboItem.ID, comboItem.Label);
            }
            // Parsed to a byte with 1 as the paired default. A code missing from the list still
            // becomes Language, and SelectedLanguage then shows the first entry.
            Language = ValueHelper.StrToByte(SchemaItem.Value, 1);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-decimals-character");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _decimalseparatorcomboitems.Clear();
            CommonSettingsParameterDecimalSeparatorValueConverter converter = new CommonSettingsParameterDecimalSeparatorValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              CommonSettingsParameterDecimalSeparator decimalseparator = CommonSettingsParameterHelpers.DecimalSeparator(comboitem.ID, _schema);
              if (!_decimalseparatorcomboitems.ContainsKey(decimalseparator))
              {
                _decimalseparatorcomboitems.Add(decimalseparator, (string)converter.Convert(decimalseparator, null, null, null));
              }
            }
            DecimalSeparator = CommonSettingsParameterHelpers.DecimalSeparator(SchemaItem.Value, schema);
          }
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-melvato-id");
        if (SchemaItem != null)
        {
          // Parsed with 0 as the paired default, then clamped to the ID limits.
          MelvatoID = ValueHelper.StringToInt(SchemaItem.Value, 0);
        }

        SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-inclination-measurement");
        if (SchemaItem != null)
        {
          var item = SchemaItem as SchemaItemCombo;
          if (item != null)
          {
            _inclinationmeasurementcomboitems.Clear();
            RadarCommonParameterInclinationMeasurementValueConverter converter = new RadarCommonParameterInclinationMeasurementValueConverter();
            foreach (ComboItem comboitem in item.ComboItems)
            {
              RadarCommonParameterInclinationMeasurement inclinationmeasurement = RadarCommonParameterHelpers.InclinationMeasurement(comboitem.ID, _schema);
              if (!_inclinationmeasurementcomboitems.ContainsKey(inclinationmeasurement))
              {
                _inclinationmeasurementcomboitems.Add(inclinationmeasurement, (string)converter.Convert(inclinationmeasurement, null, null, null));
              }
            }
            InclinationMeasurement = RadarCommonParameterHelpers.InclinationMeasurement(SchemaItem.Value, schema);
          }
        }

        // Read only when CreateParameter found the item, and only if it is a combo.
        if (_totaldischargevolumestatusactive)
        {
          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-status-discharge-volume");
          if (SchemaItem != null)
          {
            var item = SchemaItem as SchemaItemCombo;
            if (item != null)
            {
              _totaldischargevolumestatuscomboitems.Clear();
              CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
              foreach (ComboItem comboitem in item.ComboItems)
              {
                CommonSettingsParameterOnOff totaldischargevolumestatus = CommonSettingsParameterHelpers.OnOff(comboitem.ID, _schema);
                if (!_totaldischargevolumestatuscomboitems.ContainsKey(totaldischargevolumestatus))
                {
                  _totaldischargevolumestatuscomboitems.Add(totaldischargevolumestatus, (string)converter.Convert(totaldischargevolumestatus, null, null, null));
                }
              }
              TotalDischargeVolumeStatus = CommonSettingsParameterHelpers.OnOff(SchemaItem.Value, schema);
            }
          }
        }
      }

      // Clears the flag raised by the setters above, so a freshly loaded object counts as
      // unmodified. This runs even when the main menu was missing or not a menu.
      Modified = false;
    }

    /// <summary>
    /// Writes the current values back as text into the schema items. Items are looked up in the
    /// main menu of the stored _schema, while the argument must be non-null for anything to happen
    /// and is what the enum-to-code helpers receive.
    /// </summary>
    public void UpdateSchema(SchemaObject schema)
    {
      if (schema != null)
      {
        SchemaItem schemadata = _schema.MainMenu;
        if ((schemadata != null) && (schemadata is SchemaItemMenu))
        {
          SchemaItem SchemaItem;

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-measurement-trigger");
          if (SchemaItem != null)
          {
            // The enum-taking helper overload turns the value back into its schema code. The
            // second argument is built the same way from the default value, Interval here,
            // following the value/default pairing of the parse calls.
            SchemaItem.Value = ValueHelper.ByteToString(RadarCommonParameterHelpers.MeasurementTrigger(MeasurementTrigger, schema), RadarCommonParameterHelpers.MeasurementTrigger(RadarCommonParameterMeasurementTrigger.Interval, schema).ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-measurement-interval");
          if (SchemaItem != null)
          {
            // Written with "20" as the paired default text, matching the parse fallback in
            // UpdateParameter.
            SchemaItem.Value = ValueHelper.IntToString(MeasurementInterval, 20.ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-channel-type");
          if (SchemaItem != null)
          {
            SchemaItem.Value = ValueHelper.ByteToString(RadarCommonParameterHelpers.ChannelType(ChannelType, schema), RadarCommonParameterHelpers.ChannelType(RadarCommonParameterChannelType.Open, schema).ToString());
          }

          // The address is written only when CreateParameter enabled it.
          if (_sdi12active)
          {
            SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-sdi-12-address");
            if (SchemaItem != null)
            {
              // Stored as is; the text already passed the length and pattern filter in the setter.
              SchemaItem.Value = _sdi12address;
            }
          }

          if (_wvpriorityactive)
          {
            SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-w-v-priority");
            if (SchemaItem != null)
            {
              // Written only under the flag set by CreateParameter, with No's code as the paired
              // default.
              SchemaItem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.NoYes(WVPriority, schema), CommonSettingsParameterHelpers.NoYes(CommonSettingsParameterNoYes.No, schema).ToString());
            }
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-area-correction");
          if (SchemaItem != null)
          {
            SchemaItem.Value = ValueHelper.FloatToString(AreaCorrection, 10, true);
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-reset-behavior");
          if (SchemaItem != null)
          {
            // HardReset's code, the Clear default, is the paired default here.
            SchemaItem.Value = ValueHelper.ByteToString(RadarCommonParameterHelpers.ResetBehavior(ResetBehavior, schema), RadarCommonParameterHelpers.ResetBehavior(RadarCommonParameterResetBehavior.HardReset, schema).ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-sleep-mode");
          if (SchemaItem != null)
          {
            SchemaItem.Value = ValueHelper.ByteToString(RadarCommonParameterHelpers.SleepMode(SleepMode, schema), RadarCommonParameterHelpers.SleepMode(RadarCommonParameterSleepMode.Standard, schema).ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-language");
          if (SchemaItem != null)
          {
            // Language is written as its raw byte, with "1" as the paired default text; no helper
            // mapping is involved.
            SchemaItem.Value = ValueHelper.ByteToString(Language, 1.ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-decimals-character");
          if (SchemaItem != null)
          {
            SchemaItem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.DecimalSeparator(DecimalSeparator, schema), CommonSettingsParameterHelpers.DecimalSeparator(CommonSettingsParameterDecimalSeparator.Dot, schema).ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "generic-melvato-id");
          if (SchemaItem != null)
          {
            // Written with "0" as the paired default, matching the parse fallback.
            SchemaItem.Value = ValueHelper.IntToString(MelvatoID, 0.ToString());
          }

          SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-inclination-measurement");
          if (SchemaItem != null)
          {
            SchemaItem.Value = ValueHelper.ByteToString(RadarCommonParameterHelpers.InclinationMeasurement(InclinationMeasurement, schema), RadarCommonParameterHelpers.InclinationMeasurement(RadarCommonParameterInclinationMeasurement.FirstMeasurement, schema).ToString());
          }

          if (_totaldischargevolumestatusactive)
          {
            SchemaItem = SchemaHelper.ItemOfIndex(schemadata, "rq-discharge-status-discharge-volume");
            if (SchemaItem != null)
            {
              // Written only when CreateParameter found the item, with Off's code as the paired
              // default.
              SchemaItem.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(TotalDischargeVolumeStatus, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
            }
          }
        }

        // Reached only for a non-null argument, even when the menu lookup failed. Afterwards the
        // object counts as matching the schema.
        Modified = false;
      }
    }

    #endregion
  }
}
