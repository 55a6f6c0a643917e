/*
 * Holds the editable external protocol settings of one input and keeps them bound to a view
 * through MvvmCross property notifications. Each of the start, separator, stop and trigger byte
 * strings, plus a protocol buffer, is kept in four forms at once: hex, escaped text, symbol text
 * and a part list. An edit through the hex or text setter rebuilds all four forms in UpdateHex or
 * UpdateASCII. Most edits set Modified, and edits that change the frame layout rebuild a preview
 * of the protocol and its values through the helper class, unless a bulk load or copy has set
 * _loading. UpdateParameter reads one input's values from the schema, and UpdateSchema writes them
 * back; both finish by clearing Modified. Position values are loaded and saved only for items that
 * CreateParameter or CopyParameterToEditor has created.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Schema.Converters.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Commands;
using Melvato.Core.Common.Helpers.Strings;
using Melvato.Core.Common.Helpers.Strings.Lists;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
  /// <summary>
  /// Each RaisePropertyChanged call below tells bound views to re-read one property. Several
  /// setters announce sibling properties as well, because one edit changes every form of a byte
  /// string.
  /// </summary>
  public class InputSettingsExternalProtocolObject : MvxNotifyPropertyChanged
  {
    /// <summary>
    /// The constructor always overwrites this default. The value selects the key suffix used by
    /// CreateParameter, UpdateParameter and UpdateSchema, and any value other than 1 to 4 matches
    /// none of their switch cases.
    /// </summary>
    private readonly byte _index = 1;

    private InputSettingsParameterExternalProtocolFunction _function;
    /// <summary>
    /// This starting length is not clamped. Only writes through the Length setter are held to the
    /// schema's limits, so 255 stays as is until a value is set.
    /// </summary>
    private       int                                      _length   = 255;

    /// <summary>
    /// The hex, text, symbol and list fields of a string are written together by UpdateHex and
    /// UpdateASCII. Code that set only one of them directly would leave the forms describing
    /// different bytes.
    /// </summary>
    private string                                                              _starthex  = "";
    private string                                                              _startascii = "";
    private string                                                              _startsymbol = "";
    /// <summary>
    /// The list fields are not readonly because each update assigns a new collection. The matching
    /// List property returns whichever collection is current.
    /// </summary>
    private ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> _startlist = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();

    private string                                                              _separatorhex = "";
    private string                                                              _separatorascii = "";
    private string                                                              _separatorsymbol = "";
    private ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> _separatorlist = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();

    private string                                                              _stophex = "";
    private string                                                              _stopascii = "";
    private string                                                              _stopsymbol = "";
    private ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> _stoplist = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();

    /// <summary>
    /// Trigger bytes are stored like the other strings, but changing them switches RequestEnabled
    /// off and does not rebuild the preview.
    /// </summary>
    private string                                                              _triggerhex = "";
    private string                                                              _triggerascii = "";
    private string                                                              _triggersymbol = "";
    private ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> _triggerlist = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();

    /// <summary>
    /// Starting timeout before any load. As with length, only writes through the setter are clamped
    /// to the schema's limits.
    /// </summary>
    private int _receivetimeout = 5;

    /// <summary>
    /// The protocol buffer keeps the same four forms, but its setters leave Modified untouched and
    /// UpdateSchema never writes it.
    /// </summary>
    private string                                                              _protocolhex = "";
    private string                                                              _protocolascii = "";
    private string                                                              _protocolsymbol = "";
    private ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> _protocollist = new ObservableCollection<InputSettingsExternalProtocolProtocolPartObject>();

    private InputSettingsParameterExternalProtocolBinary              _binary;
    /// <summary>
    /// Created once in the constructor and readonly, so PositionTableItems returns the same
    /// collection for the object's whole life. CreateParameter and Clear change only its contents.
    /// </summary>
    private readonly ObservableCollection<InputSettingsExternalProtocolPositionTableItem> _positiontableitems;

    /// <summary>
    /// Keyed by byte and kept sorted, so ValuesList yields the values in ascending key order. For
    /// example, values added under keys 3, 1 and 2 come out in the order 1, 2, 3.
    /// </summary>
    private readonly SortedDictionary<byte, InputSettingsExternalProtocolValueObject> _valuesdictionary = new SortedDictionary<byte, InputSettingsExternalProtocolValueObject>();

    /// <summary>
    /// Starts as null, so the first assignment through ValueLines of any non-null text, even an
    /// empty string, counts as a change and is parsed.
    /// </summary>
    private string   _valueslines;
    private bool     _valuesfromdevice;
    /// <summary>
    /// The two characters are separate choices. InsertControlCharacter uses the protocol one for
    /// the protocol buffer and the other one for start, separator, stop and trigger. Both start as
    /// carriage return, and UpdateSchema writes neither.
    /// </summary>
    private char     _protocolcontrolcharacter = StringConstants.CHAR_CARRIAGERETURN;
    private char     _controlcharacter         = StringConstants.CHAR_CARRIAGERETURN;
    /// <summary>
    /// Starts true. Trigger and timeout edits switch it off, and clearing Modified switches it back
    /// on.
    /// </summary>
    private bool     _requestenabled = true;
    /// <summary>
    /// Holds only this object's own flag. The Modified getter also reads the flag of every position
    /// item.
    /// </summary>
    private bool     _modified;

    /// <summary>
    /// Used by the string indexer to look up localized text for bindings.
    /// </summary>
    private readonly LanguageMng LngMng = LanguageMng.Instance;

    /// <summary>
    /// Replaced by CreateParameter, UpdateParameter and UpdateSchema. The max-length, combo-item,
    /// clamp and show properties read it on every access, so after a swap they follow the new
    /// schema.
    /// </summary>
    private SchemaObject _schema;
    /// <summary>
    /// True only inside UpdateParameter and CopyParameterToEditor. While it is set,
    /// UpdateProtocolList returns without rebuilding the preview or announcing ValuesList.
    /// </summary>
    private bool         _loading;

    /// <summary>
    /// Signature of OnModifiedChanged. The event carries plain EventArgs with no data.
    /// </summary>
    public delegate void ChangedEvent(object sender, EventArgs e);

    /// <summary>
    /// The index selects which of the four inputs this object maps to in the schema. Only values 1
    /// to 4 have schema keys.
    /// </summary>
    public InputSettingsExternalProtocolObject(SchemaObject schema, byte index)
    {
      // The constructor leaves the position table empty. CreateParameter has to fill it before any
      // position values can be loaded or saved.
      _index   = index;
      _schema  = schema;
      _positiontableitems = new ObservableCollection<InputSettingsExternalProtocolPositionTableItem>();
    }

    #region Public Events

    /// <summary>
    /// Listeners receive this object as sender. CallModifiedChanged decides when the event fires.
    /// </summary>
    public event ChangedEvent OnModifiedChanged;

    /// <summary>
    /// The event is raised only while something is modified, so listeners never receive a change
    /// back to unmodified.
    /// </summary>
    public void CallModifiedChanged()
    {
      // Modified here is the combined getter. A modified position item therefore lets the event
      // fire even when this object's own flag is false.
      if (OnModifiedChanged != null && Modified)
        OnModifiedChanged.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Any edit to a position item rebuilds the preview. The modified event is passed on only when
    /// that item reports itself as modified.
    /// </summary>
    private void OnPositionValueChanged(object sender, EventArgs e)
    {
      // Events from any other sender type are ignored completely.
      var positiontableitem = sender as InputSettingsExternalProtocolPositionTableItem;
      if (positiontableitem != null)
      {
        // The Position info type causes a rebuild only when Function is Position. Under Separator
        // or any other function, this call changes nothing except the ValuesList notification.
        UpdateProtocolList(InputSettingsExternalProtocolInfoTypes.Position);
        if (positiontableitem.Modified)
          CallModifiedChanged();
      }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Edits one of the byte strings as if in a text box, working on the hex form so control bytes
    /// stay intact. The selection in param must lie inside the string, because Substring and Remove
    /// throw when it runs past the end. StringTypes not listed in the first switch are ignored.
    /// </summary>
    public void ClipboardCommand(InputSettingsExternalProtocolNestedParameters param)
    {
      // These are local copies of the chosen string. The fields change only at the end, through
      // the property setters.
      string ascii;
      string hex;
      int    maxlength;

      // Any string type not listed here returns at the default branch without touching param or
      // any field.
      switch (param.StringType)
      {
        case InputSettingsExternalProtocolStringTypes.StartASCII:
          ascii    = _startascii;
          hex      = _starthex;
          // Limits are counted in hex digits, two per byte, and are read from the schema on every
          // call.
          maxlength = StartHexMaxLength;
          break;

        case InputSettingsExternalProtocolStringTypes.SeparatorASCII:
          ascii    = _separatorascii;
          hex      = _separatorhex;
          maxlength = SeparatorHexMaxLength;
          break;

        case InputSettingsExternalProtocolStringTypes.StopASCII:
          ascii    = _stopascii;
          hex      = _stophex;
          maxlength = StopHexMaxLength;
          break;

        case InputSettingsExternalProtocolStringTypes.TriggerASCII:
          ascii    = _triggerascii;
          hex      = _triggerhex;
          maxlength = TriggerHexMaxLength;
          break;

        case InputSettingsExternalProtocolStringTypes.ProtocolASCII:
          ascii    = _protocolascii;
          hex      = _protocolhex;
          // The protocol buffer has no schema limit, so a large fixed ceiling in hex characters is
          // used instead.
          maxlength = 65535;
          break;

        default:
          return;
      }

      // Copy only fills the clipboard text. Every other command edits the hex copy and rebuilds
      // the text form from it, so both stay byte-aligned.
      switch (param.CommandType)
      {
        case ClipboardCommands.Copy:
          // Selection offsets count bytes while the hex string holds two digits per byte, so every
          // offset and length is doubled. For example, selecting 2 bytes from byte 3 reads hex
          // characters 6 to 9.
          param.ClipboardText = StringHelpers.HexStringToASCII(hex.Substring(param.SelectionStart * 2, param.SelectionLength * 2));
          break;

        // Cut is Copy followed by removing the same range. It needs no length check because the
        // string can only get shorter.
        case ClipboardCommands.Cut:
          param.ClipboardText = StringHelpers.HexStringToASCII(hex.Substring(param.SelectionStart * 2, param.SelectionLength * 2));
          // Removing from the hex keeps whole bytes. For example, selection start 1 and length 2
          // on 41424344 removes characters 2 to 5 and leaves 4144.
          hex                 = hex.Remove(param.SelectionStart * 2, param.SelectionLength * 2);
          ascii               = StringHelpers.HexStringToASCII(hex);
          break;

        // Paste reads ClipboardText.Length, so param must carry a non-null text. An empty text
        // removes the selection and inserts nothing.
        case ClipboardCommands.Paste:
          // A pasted text replaces the selection, so the selected bytes are removed before the
          // insert.
          if (!string.IsNullOrEmpty(param.SelectedText))
            hex = hex.Remove(param.SelectionStart * 2, param.SelectionLength * 2);

          // The maximum length is counted in hex characters, and each pasted character adds two.
          // Characters are dropped from the end until the text fits. For example, with a maximum
          // of 8 and 4 hex digits already present, "ABC" needs 4 + 6 = 10 and is cut to "AB",
          // giving 8.
          while ((param.ClipboardText.Length > 0) && (hex.Length + (2 * param.ClipboardText.Length) > maxlength))
            param.ClipboardText = param.ClipboardText.Remove(param.ClipboardText.Length - 1, 1);

          // If nothing fits, the string is left unchanged apart from any removed selection.
          if (param.ClipboardText.Length > 0)
            hex = hex.Insert(param.SelectionStart * 2, StringHelpers.ASCIIToHexString(param.ClipboardText));

          ascii = StringHelpers.HexStringToASCII(hex);
          break;

        // Example with no selection: caret at byte 1 on 41424344. The hex has 8 digits, at least 1
        // * 2 + 2 = 4, so digits 2 and 3 are removed and 414344 remains. At the end of the string
        // the check fails and nothing is removed.
        case ClipboardCommands.Delete:
          // With no selection, Delete removes the byte after the caret, but only if a whole byte
          // is still there.
          if (!string.IsNullOrEmpty(param.SelectedText))
            hex = hex.Remove(param.SelectionStart * 2, param.SelectionLength * 2);
          else if (hex.Length >= (param.SelectionStart * 2) + 2)
            hex = hex.Remove(param.SelectionStart * 2, 2);
          ascii = StringHelpers.HexStringToASCII(hex);
          break;

        // Example with no selection: caret at byte 3 on 41424344. Since 8 >= 6, digits 4 and 5,
        // the byte before the caret, are removed and 414244 remains.
        case ClipboardCommands.BackSpace:
          // With no selection, BackSpace removes the byte before the caret. At position 0 nothing
          // happens.
          if (!string.IsNullOrEmpty(param.SelectedText))
            hex = hex.Remove(param.SelectionStart * 2, param.SelectionLength * 2);
          else if (param.SelectionStart > 0 && (hex.Length >= param.SelectionStart * 2))
            hex = hex.Remove((param.SelectionStart - 1) * 2, 2);
          ascii = StringHelpers.HexStringToASCII(hex);
          break;
      }

      // The result is written back through the ASCII setter, so it runs the same filtering, hex
      // and symbol rebuild, Modified flag and notifications as typed input. Copy has changed
      // nothing and is skipped.
      switch (param.CommandType)
      {
        case ClipboardCommands.Cut:
        case ClipboardCommands.Paste:
        case ClipboardCommands.Delete:
        case ClipboardCommands.BackSpace:
          // This inner switch has to list the same string types as the first switch, or an edit
          // would be computed and then dropped.
          switch (param.StringType)
          {
            case InputSettingsExternalProtocolStringTypes.StartASCII:
              StartASCII = ascii;
              break;
            case InputSettingsExternalProtocolStringTypes.SeparatorASCII:
              SeparatorASCII = ascii;
              break;
            case InputSettingsExternalProtocolStringTypes.StopASCII:
              StopASCII = ascii;
              break;
            case InputSettingsExternalProtocolStringTypes.TriggerASCII:
              TriggerASCII = ascii;
              break;
            case InputSettingsExternalProtocolStringTypes.ProtocolASCII:
              ProtocolASCII = ascii;
              break;
          }

          break;
      }
    }

    /// <summary>
    /// The protocol buffer has its own control-character choice, separate from the one used for the
    /// frame strings. The character is then inserted as a normal paste at the caret.
    /// </summary>
    public void InsertControlCharacter(InputSettingsExternalProtocolNestedParameters param)
    {
      // CommandType and ClipboardText in param are overwritten, but the selection fields are kept,
      // so a selected range is replaced by the control character.
      param.CommandType = ClipboardCommands.Paste;
      if (param.StringType == InputSettingsExternalProtocolStringTypes.ProtocolASCII)
        param.ClipboardText = _protocolcontrolcharacter.ToString();
      else
        param.ClipboardText = _controlcharacter.ToString();
      ClipboardCommand(param);
    }

    /// <summary>
    /// A wildcard is inserted as a normal paste, so it obeys the same length cap.
    /// </summary>
    public void InsertWildcard(InputSettingsExternalProtocolNestedParameters param)
    {
      // The selection in param is kept, so any selected bytes are replaced by the wildcard
      // character.
      param.CommandType   = ClipboardCommands.Paste;
      param.ClipboardText = StringConstants.CHAR_WILDCARD.ToString();
      ClipboardCommand(param);
    }

    /// <summary>
    /// Each read returns a new MvxCommand instance that wraps ClearProtocol.
    /// </summary>
    public IMvxCommand ClearProtocolCommand => new MvxCommand(() => ClearProtocol());

    /// <summary>
    /// Clears the received protocol and marks its values as no longer coming from the device.
    /// </summary>
    private void ClearProtocol()
    {
      // Setting the hex to empty goes through UpdateHex, so the protocol's text, symbol and part
      // list are emptied too. Under Position or Separator the preview is rebuilt as well.
      ProtocolHex       = string.Empty;
      ValuesFromDevice = false;
    }
    #endregion

    #region Parameter

    /// <summary>
    /// Read-only; it cannot change after construction.
    /// </summary>
    public byte Index => _index;

    /// <summary>
    /// Function decides which preview builder UpdateProtocolList uses, and whether the separator is
    /// part of the HasNoControls check.
    /// </summary>
    public InputSettingsParameterExternalProtocolFunction Function
    {
      get { return _function; }
      set 
      {
        if (_function != value)
        {
          _function = value;
          Modified  = true;
          UpdateProtocolList(InputSettingsExternalProtocolInfoTypes.Function);

          RaisePropertyChanged(() => Function);
          RaisePropertyChanged(() => SelectedFunction);
          // HasNoControls depends on Function, because the separator is checked only under
          // Separator.
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    /// <summary>
    /// Values are clamped to the schema's minimum and maximum, so out-of-range input is kept at the
    /// nearest limit instead of being rejected.
    /// </summary>
    public int Length
    {
      get { return _length; }
      set
      {
        // Example: with limits 1 to 100, an input of 0 becomes 1 and 300 becomes 100. The equality
        // check then runs on the clamped value, so repeated input past the same limit changes
        // nothing.
        if (value < _schema.Parameter.InputSettings.ExternalProtocolLengthMinimum)
          value = _schema.Parameter.InputSettings.ExternalProtocolLengthMinimum;
        else if (value > _schema.Parameter.InputSettings.ExternalProtocolLengthMaximum)
          value = _schema.Parameter.InputSettings.ExternalProtocolLengthMaximum;

        if (_length != value)
        {
          _length   = value;
          Modified  = true;
          // Length reaches the preview only when Function is Position or Separator.
          UpdateProtocolList(InputSettingsExternalProtocolInfoTypes.Length);
          RaisePropertyChanged(() => Length);
        }
      }
    }

    public string StartHex
    {
      get { return _starthex; }
      set
      {
        // Input is filtered to hex before it is compared, so text that filters to the current
        // value causes no update.
        value = StringHelpers.RegexHexString(value);
        if (_starthex != value)
        {
          // UpdateHex writes the hex, text, symbol and list fields of the start string together.
          UpdateHex(InputSettingsExternalProtocolInfoTypes.Start, value);
          Modified = true;

          // All related properties are announced, because a hex edit also changes the other forms
          // and may change HasNoControls.
          RaisePropertyChanged(() => StartHex);
          RaisePropertyChanged(() => StartASCII);
          RaisePropertyChanged(() => StartSymbol);
          RaisePropertyChanged(() => StartList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    public string StartASCII
    {
      get { return _startascii; }
      set
      {
        // RegexASCII filters the typed text before the compare, just as hex input is filtered by
        // its own helper.
        value = StringHelpers.RegexASCII(value);
        if (_startascii != value)
        {
          // UpdateASCII turns the text into bytes and rebuilds every form of the start string from
          // those bytes.
          UpdateASCII(InputSettingsExternalProtocolInfoTypes.Start, value);
          Modified = true;

          RaisePropertyChanged(() => StartHex);
          RaisePropertyChanged(() => StartASCII);
          RaisePropertyChanged(() => StartSymbol);
          RaisePropertyChanged(() => StartList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    /// <summary>
    /// There is no setter; the symbol changes only through the hex or text setters.
    /// </summary>
    public string StartSymbol => _startsymbol;

    /// <summary>
    /// Two hex digits make one byte, so the text limit is half the hex limit. For example, a hex
    /// limit of 16 gives 8 characters.
    /// </summary>
    public int StartASCIIMaxLength => StartHexMaxLength / 2;
    /// <summary>
    /// Read from the schema on every access, so it follows whichever schema was assigned last.
    /// </summary>
    public int StartHexMaxLength => _schema.Parameter.InputSettings.ExternalProtocolStartMaxLength;
    /// <summary>
    /// The collection instance changes with every start edit. A consumer must re-read this property
    /// after its notification instead of keeping the old collection.
    /// </summary>
    public ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> StartList => _startlist;

    /// <summary>
    /// Same filter, compare, update and notify steps as StartHex, applied to the separator string.
    /// </summary>
    public string SeparatorHex
    {
      get { return _separatorhex; }
      set
      {
        value = StringHelpers.RegexHexString(value);
        if (_separatorhex != value)
        {
          // The separator affects the preview only when Function is Separator.
          UpdateHex(InputSettingsExternalProtocolInfoTypes.Separator, value);
          Modified = true;

          RaisePropertyChanged(() => SeparatorHex);
          RaisePropertyChanged(() => SeparatorASCII);
          RaisePropertyChanged(() => SeparatorSymbol);
          RaisePropertyChanged(() => SeparatorList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    /// <summary>
    /// Same steps as StartASCII, applied to the separator string.
    /// </summary>
    public string SeparatorASCII
    {
      get { return _separatorascii; }
      set
      {
        value = StringHelpers.RegexASCII(value);
        if (_separatorascii != value)
        {
          UpdateASCII(InputSettingsExternalProtocolInfoTypes.Separator, value);
          Modified = true;

          RaisePropertyChanged(() => SeparatorHex);
          RaisePropertyChanged(() => SeparatorASCII);
          RaisePropertyChanged(() => SeparatorSymbol);
          RaisePropertyChanged(() => SeparatorList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    public string SeparatorSymbol => _separatorsymbol;

    /// <summary>
    /// Integer division rounds an odd hex limit down. For example, a limit of 7 gives 3 characters.
    /// </summary>
    public int SeparatorASCIIMaxLength => SeparatorHexMaxLength / 2;
    public int SeparatorHexMaxLength => _schema.Parameter.InputSettings.ExternalProtocolSeparatorMaxLength;

    public ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> SeparatorList => _separatorlist;

    /// <summary>
    /// Same steps as StartHex for the stop string. Stop edits rebuild the preview under both
    /// Position and Separator.
    /// </summary>
    public string StopHex
    {
      get { return _stophex; }
      set
      {
        value = StringHelpers.RegexHexString(value);
        if (_stophex != value)
        {
          UpdateHex(InputSettingsExternalProtocolInfoTypes.Stop, value);
          Modified = true;

          RaisePropertyChanged(() => StopHex);
          RaisePropertyChanged(() => StopASCII);
          RaisePropertyChanged(() => StopSymbol);
          RaisePropertyChanged(() => StopList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    /// <summary>
    /// Same steps as StartASCII, applied to the stop string.
    /// </summary>
    public string StopASCII
    {
      get { return _stopascii; }
      set
      {
        value = StringHelpers.RegexASCII(value);
        if (_stopascii != value)
        {
          UpdateASCII(InputSettingsExternalProtocolInfoTypes.Stop, value);
          Modified = true;

          RaisePropertyChanged(() => StopHex);
          RaisePropertyChanged(() => StopASCII);
          RaisePropertyChanged(() => StopSymbol);
          RaisePropertyChanged(() => StopList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    public string StopSymbol => _stopsymbol;

    public int StopASCIIMaxLength => StopHexMaxLength / 2;
    public int StopHexMaxLength => _schema.Parameter.InputSettings.ExternalProtocolStopMaxLength;
    public ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> StopList => _stoplist;

    /// <summary>
    /// Like StartHex, except that the trigger never reaches the preview.
    /// </summary>
    public string TriggerHex
    {
      get { return _triggerhex; }
      set
      {
        value = StringHelpers.RegexHexString(value);
        if (_triggerhex != value)
        {
          UpdateHex(InputSettingsExternalProtocolInfoTypes.Trigger, value);
          Modified = true;
          // Changing the trigger bytes disables requests until Modified is cleared by a save or
          // reload.
          RequestEnabled = false;

          RaisePropertyChanged(() => TriggerHex);
          RaisePropertyChanged(() => TriggerASCII);
          RaisePropertyChanged(() => TriggerSymbol);
          RaisePropertyChanged(() => TriggerList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    /// <summary>
    /// Same steps as TriggerHex, starting from text.
    /// </summary>
    public string TriggerASCII
    {
      get { return _triggerascii; }
      set
      {
        value = StringHelpers.RegexASCII(value);
        if (_triggerascii != value)
        {
          UpdateASCII(InputSettingsExternalProtocolInfoTypes.Trigger, value);
          Modified       = true;
          // As with TriggerHex, requests stay off until Modified is cleared.
          RequestEnabled = false;

          RaisePropertyChanged(() => TriggerHex);
          RaisePropertyChanged(() => TriggerASCII);
          RaisePropertyChanged(() => TriggerSymbol);
          RaisePropertyChanged(() => TriggerList);
          RaisePropertyChanged(() => HasNoControls);
        }
      }
    }

    public string TriggerSymbol => _triggersymbol;

    public int TriggerASCIIMaxLength => TriggerHexMaxLength / 2;
    public int TriggerHexMaxLength => _schema.Parameter.InputSettings.ExternalProtocolTriggerMaxLength;

    public ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> TriggerList => _triggerlist;

    /// <summary>
    /// Clamped to the schema's limits. A change also disables requests until the settings are saved
    /// or reloaded.
    /// </summary>
    public int ReceiveTimeout
    {
      get { return _receivetimeout; }
      set
      {
        // Example: with limits 1 to 30, a value of 0 is stored as 1 and 90 as 30.
        if (value < _schema.Parameter.InputSettings.ExternalProtocolReceiveTimeoutMinimum)
          value = _schema.Parameter.InputSettings.ExternalProtocolReceiveTimeoutMinimum;
        else if (value > _schema.Parameter.InputSettings.ExternalProtocolReceiveTimeoutMaximum)
          value = _schema.Parameter.InputSettings.ExternalProtocolReceiveTimeoutMaximum;

        if (_receivetimeout != value)
        {
          _receivetimeout = value;
          Modified        = true;
          // Only a real change reaches this branch, so writing the current timeout again leaves
          // requests enabled.
          RequestEnabled  = false;
          RaisePropertyChanged(() => ReceiveTimeout);
        }
      }
    }

    /// <summary>
    /// Binary sets Modified but does not rebuild the preview.
    /// </summary>
    public InputSettingsParameterExternalProtocolBinary Binary
    {
      get { return _binary; }
      set
      {
        if (_binary != value)
        {
          _binary  = value;
          Modified = true;
          RaisePropertyChanged(() => Binary);
          RaisePropertyChanged(() => SelectedBinary);
        }
      }
    }

    /// <summary>
    /// Returns the same collection for the object's whole life. Clear and CreateParameter change
    /// only its contents.
    /// </summary>
    public ObservableCollection<InputSettingsExternalProtocolPositionTableItem> PositionTableItems
    {
      get
      {
        return _positiontableitems;
      }
    }

    /// <summary>
    /// Protocol edits do not set Modified. This buffer is not saved with the parameter set.
    /// </summary>
    public string ProtocolHex
    {
      get {return _protocolhex;}
      set 
      {
        // Filtered like the other hex setters. Because Modified is never set here, ClearProtocol
        // leaves the editor's modified state unchanged.
        value = StringHelpers.RegexHexString(value);
        if (_protocolhex != value)
        {
          // UpdateHex rebuilds the preview for the Protocol type under Position and Separator.
          UpdateHex(InputSettingsExternalProtocolInfoTypes.Protocol, value);

          RaisePropertyChanged(() => ProtocolHex);
          RaisePropertyChanged(() => ProtocolASCII);
          RaisePropertyChanged(() => ProtocolSymbol);
          RaisePropertyChanged(() => ProtocolList);
        }
      }
    }

    /// <summary>
    /// Same steps as the other ASCII setters but, like ProtocolHex, it never sets Modified.
    /// </summary>
    public string ProtocolASCII
    {
      get {return _protocolascii;}
      set 
      {
        value = StringHelpers.RegexASCII(value);
        if (_protocolascii != value)
        {
          UpdateASCII(InputSettingsExternalProtocolInfoTypes.Protocol, value);

          RaisePropertyChanged(() => ProtocolHex);
          RaisePropertyChanged(() => ProtocolASCII);
          RaisePropertyChanged(() => ProtocolSymbol);
          RaisePropertyChanged(() => ProtocolList);
        }
      }
    }

    /// <summary>
    /// Read-only; it changes only through ProtocolHex or ProtocolASCII.
    /// </summary>
    public string ProtocolSymbol => _protocolsymbol;

    public ObservableCollection<InputSettingsExternalProtocolProtocolPartObject> ProtocolList => _protocollist;

    /// <summary>
    /// Setting the same text again is ignored. New text is parsed by the helper into the value
    /// list.
    /// </summary>
    public string ValueLines
    {
      get { return _valueslines; }
      set
      {
        if (_valueslines != value)
        {
          _valueslines = value;
          // The field is assigned before the helper runs, so ValueLines already returns the new
          // text during parsing. Parsing also runs while _loading is set.
          InputSettingsExternalProtocolHelpers.UpdateValuesListFromDevice(this, value);
        }
      }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy. ValuesList takes its snapshot from it.
    /// </summary>
    public SortedDictionary<byte, InputSettingsExternalProtocolValueObject> ValuesDictionary => _valuesdictionary;

    /// <summary>
    /// Builds a new collection in key order on every read. Changes to it do not reach the
    /// dictionary.
    /// </summary>
    public ObservableCollection<InputSettingsExternalProtocolValueObject> ValuesList => new ObservableCollection<InputSettingsExternalProtocolValueObject>(_valuesdictionary.Values);

    /// <summary>
    /// ValuesFromDevice affects neither Modified nor any other property here. ClearProtocol sets it
    /// to false.
    /// </summary>
    public bool ValuesFromDevice
    {
      get { return _valuesfromdevice; } 
      set
      {
        if (_valuesfromdevice != value)
        {
          _valuesfromdevice = value;
          RaisePropertyChanged(() => ValuesFromDevice);
        }
      }
    }
    #endregion  // Parameter

    #region Look&Feel

    #region Protocol Control Character

    /// <summary>
    /// Built from a format string and the abbreviation of the protocol control character. Only the
    /// setter of SelectedProtocolControlCharacter announces a new value.
    /// </summary>
    public string ProtocolControlSymbol => string.Format(StringConstants.STRING_CONTROLCHARACTAR_FORMAT, StringHelpers.ControlAbbrevation(_protocolcontrolcharacter));
    public string ProtocolControlName => StringHelpers.ControlName(_protocolcontrolcharacter);

    /// <summary>
    /// If the stored character is not in the list, the first entry is shown. The stored character
    /// itself is kept unchanged.
    /// </summary>
    public KeyValuePair<char, string> SelectedProtocolControlCharacter
    {
      get
      {
        // Linear search over the shared list; the first pair whose key matches the stored
        // character is returned.
        foreach (KeyValuePair<char, string> kvp in ControlCharactersComboItems)
        {
          if (kvp.Key == _protocolcontrolcharacter)
            return kvp;
        }

        // First() throws when the list is empty, so the control-character list must hold at least
        // one entry.
        return ControlCharactersComboItems.First();
      }
      set
      {
        // Only the two display properties are announced. The choice does not set Modified, and
        // UpdateSchema never writes it.
        _protocolcontrolcharacter = value.Key;
        RaisePropertyChanged(() => ProtocolControlSymbol);
        RaisePropertyChanged(() => ProtocolControlName);
      }
    }
    #endregion

    #region Items

    /// <summary>
    /// Read from the schema on every access, so it changes with the assigned schema.
    /// </summary>
    public Dictionary<InputSettingsParameterExternalProtocolFunction, string>  FunctionComboItems => _schema.Parameter.InputSettings.ExternalProtocolFunctionComboItems;

    /// <summary>
    /// If the function is not one of the schema's combo items, a pair is built from the converter's
    /// text, so the combo still shows a name.
    /// </summary>
    public KeyValuePair<InputSettingsParameterExternalProtocolFunction, string> SelectedFunction
    {
      get
      {
        foreach (KeyValuePair<InputSettingsParameterExternalProtocolFunction, string> kvp in FunctionComboItems)
        {
          // Compares with the Function property, which returns _function.
          if (kvp.Key == Function)
            return kvp;
        }

        // The converter is called with a null target type, parameter and culture. Its result is
        // cast to string, so it must return a string or null.
        var converter = new InputSettingsParameterExternalProtocolFunctionValueConverter();
        return new KeyValuePair<InputSettingsParameterExternalProtocolFunction, string>(_function, (string) converter.Convert(_function, null, null, null));
      }
      // Goes through Function, so choosing a combo item sets Modified and rebuilds the preview
      // just like a direct edit.
      set { Function = value.Key; }
    }

    public Dictionary<InputSettingsParameterExternalProtocolBinary, string> BinaryComboItems => _schema.Parameter.InputSettings.ExternalProtocolBinaryComboItems;

    /// <summary>
    /// Same lookup and converter fallback as SelectedFunction, applied to Binary.
    /// </summary>
    public KeyValuePair<InputSettingsParameterExternalProtocolBinary, string> SelectedBinary
    {
      get
      {
        foreach (KeyValuePair<InputSettingsParameterExternalProtocolBinary, string> kvp in BinaryComboItems)
        {
          if (kvp.Key == Binary)
            return kvp;
        }

        var converter = new InputSettingsParameterExternalProtocolBinaryValueConverter();
        return new KeyValuePair<InputSettingsParameterExternalProtocolBinary, string>(_binary, (string) converter.Convert(_binary, null, null, null));
      }
      // Goes through Binary, so a new choice sets Modified.
      set { Binary = value.Key; }
    }
    #endregion

    #region Controls

    /// <summary>
    /// Same as ProtocolControlSymbol, but for the character inserted into start, separator, stop
    /// and trigger.
    /// </summary>
    public string ControlSymbol => string.Format(StringConstants.STRING_CONTROLCHARACTAR_FORMAT, StringHelpers.ControlAbbrevation(_controlcharacter));
    public string ControlName => StringHelpers.ControlName(_controlcharacter);

    /// <summary>
    /// Both control-character selectors use this one shared list instance.
    /// </summary>
    public Dictionary<char, string> ControlCharactersComboItems => ControlCharactersList.Instance;

    public KeyValuePair<char, string> SelectedControlCharacter
    {
      get
      {
        foreach (KeyValuePair<char, string> kvp in ControlCharactersComboItems)
        {
          if (kvp.Key == _controlcharacter)
            return kvp;
        }

        return ControlCharactersComboItems.First();
      }
      set
      {
        // As with the protocol character, this choice is not part of Modified or of the saved
        // settings.
        _controlcharacter = value.Key;
        RaisePropertyChanged(() => ControlSymbol);
        RaisePropertyChanged(() => ControlName);
      }
    }

    /// <summary>
    /// A field whose text equals its symbol form counts as having no control characters. The
    /// separator is checked only when the function is Separator.
    /// </summary>
    public bool HasNoControls
    {
      get
      {
        // Example: with Function set to Position, a separator holding control bytes is ignored,
        // and the result depends only on start, stop and trigger.
        if (Function == InputSettingsParameterExternalProtocolFunction.Separator
         && !_separatorascii.Equals(_separatorsymbol))
          return false;
        return _startascii.Equals(_startsymbol)
               && _stopascii.Equals(_stopsymbol)
               && _triggerascii.Equals(_triggersymbol);
      }
    }

    public bool ShowControls
    {
      // The flag lives in the schema's input settings, not in this object, so every object sharing
      // that schema sees the same value. It does not set Modified.
      get { return _schema.Parameter.InputSettings.ShowControls; }
      set
      {
        if (ShowControls != value)
        {
          _schema.Parameter.InputSettings.ShowControls = value;
          RaisePropertyChanged(() => ShowControls);
        }
      }
    }

    /// <summary>
    /// Stored in the schema like ShowControls, shared in the same way and with no effect on
    /// Modified.
    /// </summary>
    public bool ShowHex
    {
      get {return _schema.Parameter.InputSettings.ShowHex;}
      set
      {
        if (ShowHex != value)
        {
          _schema.Parameter.InputSettings.ShowHex = value;
          RaisePropertyChanged(() => ShowHex);
        }
      }
    }

    /// <summary>
    /// This class only stores and announces the flag. It is switched by the trigger and timeout
    /// setters and by clearing Modified.
    /// </summary>
    public bool RequestEnabled
    {
      get { return _requestenabled; }
      set
      {
        if (_requestenabled != value)
        {
          _requestenabled = value;
          RaisePropertyChanged(() => RequestEnabled);
        }
      }
    }
    #endregion

    #region State

    /// <summary>
    /// Reads as true if this object or any position item is modified. Setting it only changes this
    /// object's own flag.
    /// </summary>
    public bool Modified
    {
      get
      {
        // Position items are checked before the own flag, so one modified item is enough. For
        // example, an own flag of false with item 2 modified reads as true.
        foreach (InputSettingsExternalProtocolPositionTableItem positiontableitem in _positiontableitems)
        {
          if (positiontableitem.Modified)
            return true;
        }
        return _modified;
      }
      set
      {
        // The compare uses the own flag, not the combined getter. Writing false when only position
        // items are modified therefore changes nothing and raises nothing.
        if (_modified != value)
        {
          _modified = value;
          // Clearing the flag re-enables requests, which trigger and timeout edits switch off.
          if (!_modified)
            RequestEnabled = true;
          RaisePropertyChanged(() => Modified);
          // The event fires when the flag turns true. When it turns false, the event fires only if
          // a position item is still modified, because CallModifiedChanged checks the combined
          // getter.
          CallModifiedChanged();
        }
      }
    }

    /// <summary>
    /// Indexer for bindings: the key is looked up in the language manager and the localized text is
    /// returned.
    /// </summary>
    public string this[string index] => LngMng.GetString(index);

    /// <summary>
    /// Exposes the global config singleton to bindings.
    /// </summary>
    public ConfigObject Config => ConfigObject.Instance;
    #endregion
    #endregion //Look&Feel

    #region Clear

    public void Clear()
    {
      // Only the position table is emptied. Strings, function, flags and the value dictionary keep
      // their contents.
      _positiontableitems.Clear();
    }
    #endregion

    #region Update

    #region UpdateEdit

    /// <summary>
    /// Expects a value already filtered by RegexHexString, which every caller here does first. It
    /// sets the fields directly and raises no notifications, leaving those to the calling setter.
    /// </summary>
    private void UpdateHex(InputSettingsExternalProtocolInfoTypes infotype, string value)
    {
      // Only the byte-string kinds are handled. Any other info type leaves every field unchanged.
      if ((infotype == InputSettingsExternalProtocolInfoTypes.Start)
       || (infotype == InputSettingsExternalProtocolInfoTypes.Separator)
       || (infotype == InputSettingsExternalProtocolInfoTypes.Stop)
       || (infotype == InputSettingsExternalProtocolInfoTypes.Trigger)
       || (infotype == InputSettingsExternalProtocolInfoTypes.Protocol)
      )
      {
        var hex   = value;
        // The text and symbol forms are always derived from the hex, so all three forms describe
        // the same bytes.
        var ascii = StringHelpers.HexStringToASCII(hex);
        // The text form stores the escaped result, so it can differ from the raw bytes.
        // HasNoControls compares this stored text with the symbol form.
        ascii = StringHelpers.EscapeString(ascii);
        var symbol = StringHelpers.HexStringToSymbolString(hex);

        switch (infotype)
        {
          case InputSettingsExternalProtocolInfoTypes.Start:
            _startascii  = ascii;
            _starthex    = hex;
            _startsymbol = symbol;
            // Each update replaces the list with a new collection instead of changing the old one.
            // Views bound to it need the list property notification that the setters raise.
            _startlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_starthex);
            // Called only after all four fields are updated, so the preview builder, which
            // receives this object, sees the new start string.
            UpdateProtocolList(infotype);
            break;
          case InputSettingsExternalProtocolInfoTypes.Separator:
            _separatorascii  = ascii;
            _separatorhex    = hex;
            _separatorsymbol = symbol;
            _separatorlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_separatorhex);
            UpdateProtocolList(infotype);
            break;
          case InputSettingsExternalProtocolInfoTypes.Stop:
            _stopascii    = ascii;
            _stophex      = hex;
            _stopsymbol   = symbol;
            _stoplist     = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_stophex);
            UpdateProtocolList(infotype);
            break;
          // Trigger bytes do not affect the protocol preview, so this case does not rebuild it.
          case InputSettingsExternalProtocolInfoTypes.Trigger:
            _triggerascii  = ascii;
            _triggerhex    = hex;
            _triggersymbol = symbol;
            _triggerlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_triggerhex);
            break;
          case InputSettingsExternalProtocolInfoTypes.Protocol:
            _protocolascii  = ascii;
            _protocolhex    = hex;
            _protocolsymbol = symbol;
            _protocollist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_protocolhex);
            UpdateProtocolList(infotype);
            break;
        }
      }
    }

    /// <summary>
    /// Text input is first unescaped against the current text and hex, so escaped control
    /// characters keep their byte values. The hex is then rebuilt from the result, and the text is
    /// escaped again from that result for display.
    /// </summary>
    private void UpdateASCII(InputSettingsExternalProtocolInfoTypes infotype, string value)
    {
      // The current text and hex of the chosen string, which UnEscapeString needs to resolve the
      // new text.
      string ascii;
      string hex;
      switch (infotype)
      {
        case InputSettingsExternalProtocolInfoTypes.Start:
          ascii = _startascii;
          hex   = _starthex;
          break;
        case InputSettingsExternalProtocolInfoTypes.Separator:
          ascii = _separatorascii;
          hex   = _separatorhex;
          break;
        case InputSettingsExternalProtocolInfoTypes.Stop:
          ascii = _stopascii;
          hex   = _stophex;
          break;
        case InputSettingsExternalProtocolInfoTypes.Trigger:
          ascii = _triggerascii;
          hex   = _triggerhex;
          break;
        case InputSettingsExternalProtocolInfoTypes.Protocol:
          ascii = _protocolascii;
          hex   = _protocolhex;
          break;
        // Any other info type returns without changing anything.
        default:
          return;
      }
      value = StringHelpers.UnEscapeString(value, ascii, hex);
      hex   = StringHelpers.ASCIIToHexString(value);
      ascii = StringHelpers.EscapeString(value);
      var symbol = StringHelpers.HexStringToSymbolString(hex);

      // Stores the results exactly as UpdateHex does: a new list collection for every kind, and a
      // preview rebuild for every kind except Trigger.
      switch (infotype)
      {
        case InputSettingsExternalProtocolInfoTypes.Start:
          _startascii  = ascii;
          _starthex    = hex;
          _startsymbol = symbol;
          _startlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_starthex);
          UpdateProtocolList(infotype);
          break;
        case InputSettingsExternalProtocolInfoTypes.Separator:
          _separatorascii  = ascii;
          _separatorhex    = hex;
          _separatorsymbol = symbol;
          _separatorlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_separatorhex);
          UpdateProtocolList(infotype);
          break;
        case InputSettingsExternalProtocolInfoTypes.Stop:
          _stopascii    = ascii;
          _stophex      = hex;
          _stopsymbol   = symbol;
          _stoplist     = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_stophex);
          UpdateProtocolList(infotype);
          break;
        case InputSettingsExternalProtocolInfoTypes.Trigger:
          _triggerascii  = ascii;
          _triggerhex    = hex;
          _triggersymbol = symbol;
          _triggerlist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_triggerhex);
          break;
        case InputSettingsExternalProtocolInfoTypes.Protocol:
          _protocolascii  = ascii;
          _protocolhex    = hex;
          _protocolsymbol = symbol;
          _protocollist   = InputSettingsExternalProtocolHelpers.HexStringToProtocolList(_protocolhex);
          UpdateProtocolList(infotype);
          break;
      }
    }

    /// <summary>
    /// Rebuilds the preview protocol and value list for the current function. Only info types that
    /// affect its layout trigger a rebuild. While a bulk load or copy is running, nothing is
    /// rebuilt, so the preview is not recomputed after every single field.
    /// </summary>
    private void UpdateProtocolList(InputSettingsExternalProtocolInfoTypes infotype)
    {
      if (!_loading)
      {
        // Which builder runs depends on the current Function. The info type only decides whether
        // that function is affected by the change.
        switch (Function)
        {
          // Under Position the separator and trigger are not listed, so editing them leaves the
          // preview as it is.
          case InputSettingsParameterExternalProtocolFunction.Position:
            switch (infotype)
            {
              case InputSettingsExternalProtocolInfoTypes.All:
              case InputSettingsExternalProtocolInfoTypes.Function:
              case InputSettingsExternalProtocolInfoTypes.Length:
              case InputSettingsExternalProtocolInfoTypes.Start:
              case InputSettingsExternalProtocolInfoTypes.Stop:
              case InputSettingsExternalProtocolInfoTypes.Position:
              case InputSettingsExternalProtocolInfoTypes.Protocol:
                InputSettingsExternalProtocolHelpers.UpdateProtocolListPosition(this);
                break;
            }
            break;
          // Under Separator the position table is not listed, so editing position items leaves
          // this preview unchanged.
          case InputSettingsParameterExternalProtocolFunction.Separator:
            if ((infotype == InputSettingsExternalProtocolInfoTypes.All)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Function)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Length)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Start)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Separator)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Stop)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Protocol))
              InputSettingsExternalProtocolHelpers.UpdateProtocolListSeparator(this);
            break;
          // Any function other than Position or Separator has no preview. It is cleared only when
          // the function itself changes or a full refresh is asked for.
          default:
            if ((infotype == InputSettingsExternalProtocolInfoTypes.All)
             || (infotype == InputSettingsExternalProtocolInfoTypes.Function))
              InputSettingsExternalProtocolHelpers.ClearProtocolAndValuesList(this);
            break;
        }
        // ValuesList returns a new collection on every read, so this notification makes bound
        // views fetch a fresh snapshot.
        RaisePropertyChanged(() => ValuesList);
      }
    }
    #endregion

    #region CopyParameter

    /// <summary>
    /// Copies all settings from another instance into this editor. The preview is rebuilt only
    /// once, at the end. Position items are matched by Index, and an editor item is created for any
    /// index that is missing. Items that exist only here are kept unchanged.
    /// </summary>
    public void CopyParameterToEditor(InputSettingsExternalProtocolObject item)
    {
      // Setting _loading first stops each property assignment below from rebuilding the preview on
      // its own.
      _loading = true;
      // The setters also set Modified whenever a copied value differs, so the editor counts as
      // modified after a copy that changed something.
      CopyParameter(item);
      CopyInformation(item);
      // item must not be null here, because its PositionTableItems collection is read directly.
      foreach (InputSettingsExternalProtocolPositionTableItem source in item.PositionTableItems)
      {
        // Matching uses Equals on Index, so an item with the same Index in both tables is reused
        // instead of added twice.
        bool exists = false;
        foreach (InputSettingsExternalProtocolPositionTableItem target in _positiontableitems)
        {
          if (target.Index.Equals(source.Index))
          {
            exists = true;
            break;
          }
        }
        if (!exists)
        {
          // A new item gets the same change handler as items made in CreateParameter, so edits to
          // it also refresh the preview and the modified state.
          var editor = new InputSettingsExternalProtocolPositionTableItem(_schema)  {Index = source.Index};
          editor.OnValueChanged += OnPositionValueChanged;
          _positiontableitems.Add(editor);
        }

        // This second pass finds the target again, whether it already existed or was just added,
        // and copies the source item into it.
        foreach (InputSettingsExternalProtocolPositionTableItem target in _positiontableitems)
        {
          if (target.Index.Equals(source.Index))
          {
            target.CopyParameterToEditor(source);
            break;
          }
        }
      }

      // Loading must be switched off before the final full refresh, or the refresh would be
      // skipped.
      _loading = false;
      UpdateProtocolList(InputSettingsExternalProtocolInfoTypes.All);
    }

    private void CopyParameter(InputSettingsExternalProtocolObject item)
    {
      if (item != null)
      {
        // Values are assigned through the properties, so clamping, hex filtering and the Modified
        // flag apply just as they do for user input.
        Function       = item.Function;
        Length         = item.Length;
        StartHex       = item.StartHex;
        SeparatorHex   = item.SeparatorHex;
        StopHex        = item.StopHex;
        TriggerHex     = item.TriggerHex;
        ReceiveTimeout = item.ReceiveTimeout;
        Binary         = item.Binary;
      }
    }

    private void CopyInformation(InputSettingsExternalProtocolObject item)
    {
    }
    #endregion
    #endregion

    #region Create

    /// <summary>
    /// Rebuilds the position table from the schema: one item per entry of this input's start
    /// column, with indices starting at 0. An index outside 1 to 4, or a missing column, leaves the
    /// table empty.
    /// </summary>
    public void CreateParameter(SchemaObject schema)
    {
      // The new schema is kept, so later max-length, clamp and combo properties read from it.
      _schema = schema;
      // Emptying the table first means repeated calls rebuild it instead of appending to it.
      Clear();
      var mainmenu = _schema.MainMenu;
      switch (_index)
      {
        case 1:
          // Only the start column sets the size of the table. Loading and saving later address the
          // length column by the same index i.
          var schemaitem = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1");
          // The item must be an integer column; any other item type leaves the table empty for
          // this input.
          if (schemaitem != null && schemaitem is SchemaColumnItemInteger schemaintegerlist)
          {
            for (int i = 0; i < schemaintegerlist.ItemsCount; ++i)
            {
              // Indices run from 0 to ItemsCount minus 1. These are the same positions that
              // UpdateParameter and UpdateSchema use in the schema columns.
              var positiontableitem = new InputSettingsExternalProtocolPositionTableItem(_schema) {Index = i};
              positiontableitem.OnValueChanged += OnPositionValueChanged;
              _positiontableitems.Add(positiontableitem);
            }
          }
          break;
        // Inputs 2 to 4 repeat the same steps with their own start-column key.
        case 2:
          schemaitem = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2");
          if (schemaitem != null && schemaitem is SchemaColumnItemInteger schemalist2)
          {
            for (int i = 0; i < schemalist2.ItemsCount; ++i)
            {
              var positiontableitem = new InputSettingsExternalProtocolPositionTableItem(_schema) {Index = i};
              positiontableitem.OnValueChanged += OnPositionValueChanged;
              _positiontableitems.Add(positiontableitem);
            }
          }
          break;
        case 3:
          schemaitem = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3");
          if (schemaitem != null && schemaitem is SchemaColumnItemInteger schemalist3)
          {
            for (int i = 0; i < schemalist3.ItemsCount; ++i)
            {
              var positiontableitem = new InputSettingsExternalProtocolPositionTableItem(_schema) {Index = i};
              positiontableitem.OnValueChanged += OnPositionValueChanged;
              _positiontableitems.Add(positiontableitem);
            }
          }
          break;
        case 4:
          schemaitem = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4");
          if (schemaitem != null && schemaitem is SchemaColumnItemInteger schemalist4)
          {
            for (int i = 0; i < schemalist4.ItemsCount; ++i)
            {
              var positiontableitem = new InputSettingsExternalProtocolPositionTableItem(_schema) {Index = i};
              positiontableitem.OnValueChanged += OnPositionValueChanged;
              _positiontableitems.Add(positiontableitem);
            }
          }
          break;
      }
    }
    #endregion  // Create

    #region Load & Save

    #region LoadParameterFromSchema / UpdateParameter

    /// <summary>
    /// Loads this input's settings from the device parameter set. Fields that are missing from the
    /// schema keep their current values. Numbers that cannot be parsed fall back to 255 for length,
    /// 5 for timeout, 1 for position start and 0 for position length.
    /// </summary>
    public void UpdateParameter(SchemaObject schema)
    {
      // The given schema replaces the stored one before anything is read, so the clamp limits used
      // by the setters come from it.
      _schema = schema;

      var mainmenu = schema.MainMenu;

      switch (_index)
      {
        // Setters that see a changed value set Modified during this load. That can raise
        // OnModifiedChanged before the final reset clears the flag.
        case 1:
          // Loading suppresses preview rebuilds while the fields are set one by one.
          _loading = true;

          // Because _loading is set, neither this setter nor the following ones rebuild the
          // preview.
          var item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_1");
          // The function is read only from a combo item. Any other item type under this key leaves
          // Function unchanged.
          if (item != null && item is SchemaItemCombo)
            Function = InputSettingsParameterHelpers.ExternalProtocolFunction(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_1");
          if (item != null)
            Length = ValueHelper.StringToInt(item.Value, 255);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_1");
          // Stored hex text is passed to the setters as it is, and the setters filter it down to
          // hex digits.
          if (item != null)
            SeparatorHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_1");
          if (item != null)
            StartHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_1");
          if (item != null)
            StopHex = item.Value;

          // A changed trigger switches RequestEnabled off here, but the final Modified = false
          // switches it back on.
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1");
          if (item != null)
            TriggerHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1");
          // Unparsable text falls back to 5, and the ReceiveTimeout setter then clamps it like any
          // other value.
          if (item != null)
            ReceiveTimeout = ValueHelper.StringToInt(item.Value, 5);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_1");
          // Binary is read only from a combo item, in the same way as the function.
          if (item != null && item is SchemaItemCombo)
            Binary = InputSettingsParameterHelpers.ExternalProtocolBinary(item.Value, schema);

          // Start and length columns are applied by position i. If the schema has more entries
          // than the table has items, the extra entries are skipped.
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                // Schema entries beyond the number of position items are skipped. Each item is
                // marked unmodified after it is loaded, because the Modified getter also counts
                // position items.
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Start    = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 1);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Length   = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 0);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          // Loaded values match the device, so Modified is cleared. This also sets RequestEnabled
          // to true again.
          _loading = false;
          Modified = false;
          break;

        // Input 2 repeats the steps of input 1 with keys ending in 2.
        case 2:
          _loading = true;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_2");
          if (item != null && item is SchemaItemCombo)
            Function = InputSettingsParameterHelpers.ExternalProtocolFunction(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_2");
          if (item != null)
            Length = ValueHelper.StringToInt(item.Value, 255);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_2");
          if (item != null)
            SeparatorHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_2");
          if (item != null)
            StartHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_2");
          if (item != null)
            StopHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_2");
          if (item != null)
            TriggerHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2");
          if (item != null)
            ReceiveTimeout = ValueHelper.StringToInt(item.Value, 5);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_2");
          if (item != null && item is SchemaItemCombo)
            Binary = InputSettingsParameterHelpers.ExternalProtocolBinary(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Start    = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 1);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_2");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Length   = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 0);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          _loading = false;
          Modified = false;
          break;

        // Input 3 repeats the steps of input 1 with keys ending in 3.
        case 3:
          _loading = true;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_3");
          if (item != null && item is SchemaItemCombo)
            Function = InputSettingsParameterHelpers.ExternalProtocolFunction(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_3");
          if (item != null)
            Length = ValueHelper.StringToInt(item.Value, 255);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_3");
          if (item != null)
            SeparatorHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_3");
          if (item != null)
            StartHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_3");
          if (item != null)
            StopHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_3");
          if (item != null)
            TriggerHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_3");
          if (item != null)
            ReceiveTimeout = ValueHelper.StringToInt(item.Value, 5);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_3");
          if (item != null && item is SchemaItemCombo)
            Binary = InputSettingsParameterHelpers.ExternalProtocolBinary(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Start    = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 1);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_3");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Length   = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 0);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          _loading = false;
          Modified = false;
          break;

        // Input 4 repeats the steps of input 1 with keys ending in 4.
        case 4:
          _loading = true;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_4");
          if (item != null && item is SchemaItemCombo)
            Function = InputSettingsParameterHelpers.ExternalProtocolFunction(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_4");
          if (item != null)
            Length = ValueHelper.StringToInt(item.Value, 255);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_4");
          if (item != null)
            SeparatorHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_4");
          if (item != null)
            StartHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_4");
          if (item != null)
            StopHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_4");
          if (item != null)
            TriggerHex = item.Value;

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_4");
          if (item != null)
            ReceiveTimeout = ValueHelper.StringToInt(item.Value, 5);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_4");
          if (item != null && item is SchemaItemCombo)
            Binary = InputSettingsParameterHelpers.ExternalProtocolBinary(item.Value, schema);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Start    = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 1);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_4");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  _positiontableitems[i].Length   = ValueHelper.StringToInt(schemalist.SchemaItems[i].Value, 0);
                  _positiontableitems[i].Modified = false;
                }
              }
            }
          }

          _loading = false;
          Modified = false;
          break;
      }
    }
    #endregion

    #region UpdateSchema
    /// <summary>
    /// Writes the current settings back into this input's schema items. Hex strings are passed
    /// through CorrectHexString first. An index outside 1 to 4 writes nothing.
    /// </summary>
    public void UpdateSchema(SchemaObject schema)
    {
      // Keeps the given schema, as UpdateParameter does.
      _schema = schema;
      var mainmenu = schema.MainMenu;

      // Only the parameter fields are written. The protocol buffer, the control characters and the
      // display flags are not stored in these items.
      switch (_index)
      {
        case 1:
          // Each key is written only if the schema holds it; a missing key is skipped without
          // error.
          var item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_1");
          // The function is stored as a device byte code. The code for Off is given as the
          // fallback text.
          if (item != null) 
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolFunction(Function, schema), InputSettingsParameterHelpers.ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_1");
          // Length is written as a number, with 255 passed to IntToString as the fallback text.
          if (item != null)
            item.Value = ValueHelper.IntToString(Length, "255");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_1");
          // CorrectHexString is applied only on the way out; the hex held in memory keeps its
          // current form.
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(SeparatorHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_1");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StartHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_1");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StopHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(TriggerHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1");
          // The timeout is written as a number, with 5 as the fallback text.
          if (item != null)
            item.Value = ValueHelper.IntToString(ReceiveTimeout, "5");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_1");
          // Binary uses the same byte-code scheme as the function, with the code for its Off value
          // as the fallback.
          if (item != null)
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolBinary(Binary, schema), InputSettingsParameterHelpers.ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary.Off, schema).ToString());

          // Position values go to the columns by index i. Schema rows beyond the table keep their
          // old values, and table items beyond the schema rows are not written.
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  // The fallback text for a start value is 1, and for a length value it is 0.
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Start, "1");
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Length, "0");
                }
              }
            }
          }

          // Once saved, the editor counts as unmodified, and requests are enabled again.
          foreach (InputSettingsExternalProtocolPositionTableItem positiontableitem in _positiontableitems)
            positiontableitem.Modified = false;
          // Position flags are cleared first, so this setter compares only this object's own flag.
          // When that flag changes, RequestEnabled is switched back on.
          Modified = false;
          break;

        // Input 2 writes the same fields as input 1, using keys ending in 2.
        case 2:
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_2");
          if (item != null) 
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolFunction(Function, schema), InputSettingsParameterHelpers.ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_2");
          if (item != null)
            item.Value = ValueHelper.IntToString(Length, "255");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_2");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(SeparatorHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_2");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StartHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_2");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StopHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_2");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(TriggerHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2");
          if (item != null)
            item.Value = ValueHelper.IntToString(ReceiveTimeout, "5");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_2");
          if (item != null)
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolBinary(Binary, schema), InputSettingsParameterHelpers.ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Start, "1");
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_2");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Length, "0");
                }
              }
            }
          }
          foreach (InputSettingsExternalProtocolPositionTableItem positiontableitem in _positiontableitems)
            positiontableitem.Modified = false;
          Modified = false;
          break;

        // Input 3 writes the same fields as input 1, using keys ending in 3.
        case 3:
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_3");
          if (item != null) 
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolFunction(Function, schema), InputSettingsParameterHelpers.ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_3");
          if (item != null)
            item.Value = ValueHelper.IntToString(Length, "255");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_3");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(SeparatorHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_3");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StartHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_3");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StopHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_3");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(TriggerHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_3");
          if (item != null)
            item.Value = ValueHelper.IntToString(ReceiveTimeout, "5");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_3");
          if (item != null)
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolBinary(Binary, schema), InputSettingsParameterHelpers.ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Start, "1");
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_3");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Length, "0");
                }
              }
            }
          }

          foreach (InputSettingsExternalProtocolPositionTableItem positiontableitem in _positiontableitems)
            positiontableitem.Modified = false;
          Modified = false;
          break;

        // Input 4 writes the same fields as input 1, using keys ending in 4.
        case 4:
          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_FUNCTION_4");
          if (item != null) 
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolFunction(Function, schema), InputSettingsParameterHelpers.ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_LENGTH_4");
          if (item != null)
            item.Value = ValueHelper.IntToString(Length, "255");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_4");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(SeparatorHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_4");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StartHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_4");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(StopHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_4");
          if (item != null)
            item.Value = StringHelpers.CorrectHexString(TriggerHex);

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_4");
          if (item != null)
            item.Value = ValueHelper.IntToString(ReceiveTimeout, "5");

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_BINARY_4");
          if (item != null)
            item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.ExternalProtocolBinary(Binary, schema), InputSettingsParameterHelpers.ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary.Off, schema).ToString());

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Start, "1");
                }
              }
            }
          }

          item = SchemaHelper.ItemOfIndex(mainmenu, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_4");
          if (item != null)
          {
            if (item is SchemaColumnItemInteger schemalist)
            {
              for (int i = 0; i < schemalist.ItemsCount; ++i)
              {
                if (i < _positiontableitems.Count)
                {
                  schemalist.SchemaItems[i].Value = ValueHelper.IntToString(_positiontableitems[i].Length, "0");
                }
              }
            }
          }

          foreach (InputSettingsExternalProtocolPositionTableItem positiontableitem in _positiontableitems)
            positiontableitem.Modified = false;
          Modified = false;
          break;
      }
    }
    #endregion

    #endregion  // Load & Save
  }
}
