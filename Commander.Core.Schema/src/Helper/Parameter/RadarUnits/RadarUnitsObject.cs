/*
 * Holds the unit and decimal-place settings of six measurement groups (aux, level, velocity,
 * discharge, total discharge volume, area) as bindable properties and moves them between a schema
 * and an editor copy. CreateParameter reads which groups the schema's main menu offers, together
 * with their combo choices and decimal bounds. UpdateParameter then loads the current values, and
 * UpdateSchema writes edited values back. CopyParameterToEditor fills an editor instance from a
 * source, and CopyParameterFromEditor returns the editor's values only if it was modified. A
 * property change that alters a value sets Modified, which notifies the mediator whenever the flag
 * flips.
 */
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarUnits
{
  /// <summary>
  /// Each group follows one pattern: a read-only Active flag set from the schema, a unit (a byte
  /// key into the group's combo dictionary, or free text for aux) and a decimals value clamped into
  /// bounds taken from the schema.
  /// </summary>
  public class RadarUnitsObject : MvxNotifyPropertyChanged
  {
    #region Eigenschaften

    #region Aux

    /// <summary>
    /// _auxactive and the other Active flags gate UpdateParameter and UpdateSchema, so a group
    /// whose schema items were not found is neither read nor written.
    /// </summary>
    private bool _auxactive;
    private string _auxunit = "";
    /// <summary>
    /// Length that AuxUnit is cut to; CreateParameter replaces it with the schema item's MaxLength,
    /// parsed with 6 as the default.
    /// </summary>
    private int _auxunitmaxlength = 6;
    private byte _auxdecimals = 1;
    /// <summary>
    /// Decimal bounds start at 0..6 and are replaced from the schema's integer item. The setters
    /// clamp against whatever bounds are current at the time of the call.
    /// </summary>
    private byte _auxdecimalsminimum;
    private byte _auxdecimalsmaximum = 6;

    /// <summary>
    /// Read-only. Only CreateParameter and CopyInformation switch it on, and Clear switches it off.
    /// </summary>
    public bool AuxActive { get { return _auxactive; } }
    public string AuxUnit
    {
      get { return _auxunit; }
      set
      {
        // Text longer than the limit is cut: with a limit of 6, "kilometre" becomes "kilome". The
        // value must not be null, since Length is read before any other check.
        if (value.Length > _auxunitmaxlength)
        {
          value = value.Substring(0, _auxunitmaxlength);
        }

        // Assigning the same text does nothing, so Modified and change notifications fire only on
        // a real change.
        if (_auxunit != value)
        {
          _auxunit = value;
          Modified = true;
          RaisePropertyChanged(() => AuxUnit);
        }
      }
    }
    public int AuxUnitMaxLength { get { return _auxunitmaxlength; } }
    public byte AuxDecimals
    {
      get { return _auxdecimals; }
      set
      {
        // Out-of-range input is clamped, not rejected: with bounds 0..6, setting 9 stores 6.
        // Because the field is a byte, the lower branch only matters when the schema supplies a
        // minimum above 0.
        if (value < _auxdecimalsminimum)
        {
          value = _auxdecimalsminimum;
        }
        else if (value > _auxdecimalsmaximum)
        {
          value = _auxdecimalsmaximum;
        }

        if (_auxdecimals != value)
        {
          _auxdecimals = value;
          Modified = true;
          RaisePropertyChanged(() => AuxDecimals);
        }
      }
    }

    #endregion

    #region level

    private bool _levelactive;
    /// <summary>
    /// Unit key 2 is the default used by Clear and the fallback passed to StrToByte in
    /// UpdateParameter. It is a key into _levelunitcomboitems, which need not contain it.
    /// </summary>
    private byte _levelunit = 2;
    private byte _leveldecimals = 1;
    private byte _leveldecimalsminimum;
    private byte _leveldecimalsmaximum = 6;
    /// <summary>
    /// Maps combo IDs to labels as listed by the schema combo item. It is empty until
    /// CreateParameter fills it or CopyParameterToEditor replaces it.
    /// </summary>
    private Dictionary<byte, string> _levelunitcomboitems;

    public bool LevelActive { get { return _levelactive; } }
    public byte LevelUnit
    {
      get { return _levelunit; }
      set
      {
        if (_levelunit != value)
        {
          _levelunit = value;
          Modified = true;
          RaisePropertyChanged(() => LevelUnit);
          // SelectedLevelUnit is derived from LevelUnit, so its change is raised too, keeping a
          // bound combo box in step.
          RaisePropertyChanged(() => SelectedLevelUnit);
        }
      }
    }
    public UnitTypes LevelUnitType
    {
      // Translates the current key to its label, then the label to a UnitTypes value through
      // UnitDistanceList. A key not present in the combo items yields UnitTypes.NONE.
      get { return _levelunitcomboitems.ContainsKey(_levelunit) ? UnitDistanceList.Instance.TypeFromUnit(_levelunitcomboitems[_levelunit]) : UnitTypes.NONE; }
      set
      {
        // Every entry is checked and LevelUnit is set on each match. If several labels map to the
        // same type, the last one enumerated wins. With no match, the unit stays as it was.
        foreach (KeyValuePair<byte, string> item in _levelunitcomboitems)
        {
          if (UnitDistanceList.Instance.TypeFromUnit(item.Value) == value)
          {
            LevelUnit = item.Key;
          }
        }
      }
    }
    public byte LevelDecimals
    {
      get { return _leveldecimals; }
      set
      {
        if (value < _leveldecimalsminimum)
        {
          value = _leveldecimalsminimum;
        }
        else if (value > _leveldecimalsmaximum)
        {
          value = _leveldecimalsmaximum;
        }

        if (_leveldecimals != value)
        {
          _leveldecimals = value;
          Modified = true;
          RaisePropertyChanged(() => LevelDecimals);
        }
      }
    }
    /// <summary>
    /// Read-only. It follows the schema's Maximum after CreateParameter, or the source's bound
    /// after CopyInformation.
    /// </summary>
    public byte LevelDecimalsMaximum { get { return _leveldecimalsmaximum; } }

    #endregion

    #region Velocity

    private bool _velocityactive;
    private byte _velocityunit = 2;
    private byte _velocitydecimals = 3;
    private byte _velocitydecimalsminimum;
    private byte _velocitydecimalsmaximum = 6;
    private Dictionary<byte, string> _velocityunitcomboitems;

    public bool VelocityActive { get { return _velocityactive; } }
    public byte VelocityUnit
    {
      get { return _velocityunit; }
      set
      {
        if (_velocityunit != value)
        {
          _velocityunit = value;
          Modified = true;
          RaisePropertyChanged(() => VelocityUnit);
          RaisePropertyChanged(() => SelectedVelocityUnit);
        }
      }
    }
    public UnitTypes VelocityUnitType
    {
      // Same lookup as LevelUnitType, but through UnitVelocityList.
      get { return _velocityunitcomboitems.ContainsKey(_velocityunit) ? UnitVelocityList.Instance.TypeFromUnit(_velocityunitcomboitems[_velocityunit]) : UnitTypes.NONE; }
      set
      {
        // Same last-match rule as LevelUnitType; no match leaves VelocityUnit unchanged.
        foreach (KeyValuePair<byte, string> item in _velocityunitcomboitems)
        {
          if (UnitVelocityList.Instance.TypeFromUnit(item.Value) == value)
          {
            VelocityUnit = item.Key;
          }
        }
      }
    }
    public byte VelocityDecimals
    {
      get { return _velocitydecimals; }
      set
      {
        if (value < _velocitydecimalsminimum)
        {
          value = _velocitydecimalsminimum;
        }
        else if (value > _velocitydecimalsmaximum)
        {
          value = _velocitydecimalsmaximum;
        }

        if (_velocitydecimals != value)
        {
          _velocitydecimals = value;
          Modified = true;
          RaisePropertyChanged(() => VelocityDecimals);
        }
      }
    }
    public byte VelocityDecimalsMaximum { get { return _velocitydecimalsmaximum; } }

    #endregion

    #region Discharge

    private bool _dischargeactive;
    private byte _dischargeunit = 2;
    private byte _dischargedecimals = 3;
    private byte _dischargedecimalsminimum;
    private byte _dischargedecimalsmaximum = 6;
    private Dictionary<byte, string> _dischargeunitcomboitems;

    public bool DischargeActive { get { return _dischargeactive; } }
    public byte DischargeUnit
    {
      get { return _dischargeunit; }
      set
      {
        if (_dischargeunit != value)
        {
          _dischargeunit = value;
          Modified = true;
          RaisePropertyChanged(() => DischargeUnit);
          RaisePropertyChanged(() => SelectedDischargeUnit);
        }
      }
    }
    public UnitTypes DischargeUnitType
    {
      // Write-only. The key is chosen by matching labels through UnitDischargeList; the last match
      // wins, and no match leaves DischargeUnit unchanged.
      set
      {
        foreach (KeyValuePair<byte, string> item in _dischargeunitcomboitems)
        {
          if (UnitDischargeList.Instance.TypeFromUnit(item.Value) == value)
          {
            DischargeUnit = item.Key;
          }
        }
      }
    }
    public byte DischargeDecimals
    {
      get { return _dischargedecimals; }
      set
      {
        if (value < _dischargedecimalsminimum)
        {
          value = _dischargedecimalsminimum;
        }
        else if (value > _dischargedecimalsmaximum)
        {
          value = _dischargedecimalsmaximum;
        }

        if (_dischargedecimals != value)
        {
          _dischargedecimals = value;
          Modified = true;
          RaisePropertyChanged(() => DischargeDecimals);
        }
      }
    }
    public byte DischargeDecimalsMaximum { get { return _dischargedecimalsmaximum; } }

    #endregion

    #region total discharge volume

    private bool _totaldischargevolumeactive;
    private byte _totaldischargevolumeunit = 2;
    /// <summary>
    /// Unlike the other groups, total discharge volume defaults to 0 decimals with an upper bound
    /// of 3. These values match the defaults in Clear, CreateParameter and the Update methods.
    /// </summary>
    private byte _totaldischargevolumedecimals;
    private byte _totaldischargevolumedecimalsmaximum = 3;
    private byte _totaldischargevolumedecimalsminimum;
    private Dictionary<byte, string> _totaldischargevolumeunitcomboitems;

    public bool TotalDischargeVolumeActive { get { return _totaldischargevolumeactive; } }
    public byte TotalDischargeVolumeUnit
    {
      get { return _totaldischargevolumeunit; }
      set
      {
        if (_totaldischargevolumeunit != value)
        {
          _totaldischargevolumeunit = value;
          Modified = true;
          RaisePropertyChanged(() => TotalDischargeVolumeUnit);
          RaisePropertyChanged(() => SelectedTotalDischargeVolumeUnit);
        }
      }
    }
    public UnitTypes TotalDischargeVolumeUnitType
    {
      // Write-only. Matches labels through UnitVolumeList with the same last-match rule.
      set
      {
        foreach (KeyValuePair<byte, string> item in _totaldischargevolumeunitcomboitems)
        {
          if (UnitVolumeList.Instance.TypeFromUnit(item.Value) == value)
          {
            TotalDischargeVolumeUnit = item.Key;
          }
        }
      }
    }
    public byte TotalDischargeVolumeDecimals
    {
      get { return _totaldischargevolumedecimals; }
      set
      {
        if (value < _totaldischargevolumedecimalsminimum)
        {
          value = _totaldischargevolumedecimalsminimum;
        }
        else if (value > _totaldischargevolumedecimalsmaximum)
        {
          value = _totaldischargevolumedecimalsmaximum;
        }

        if (_totaldischargevolumedecimals != value)
        {
          _totaldischargevolumedecimals = value;
          Modified = true;
          RaisePropertyChanged(() => TotalDischargeVolumeDecimals);
        }
      }
    }
    public byte TotalDischargeVolumeDecimalsMaximum { get { return _totaldischargevolumedecimalsmaximum; } }

    #endregion

    #region Area

    private bool _areaactive;
    private byte _areaunit = 2;
    private byte _areadecimals = 2;
    private byte _areadecimalsminimum;
    private byte _areadecimalsmaximum = 6;
    private Dictionary<byte, string> _areaunitcomboitems;

    public bool AreaActive { get { return _areaactive; } }
    public byte AreaUnit
    {
      get { return _areaunit; }
      set
      {
        if (_areaunit != value)
        {
          _areaunit = value;
          Modified = true;
          RaisePropertyChanged(() => AreaUnit);
          RaisePropertyChanged(() => SelectedAreaUnit);
        }
      }
    }
    public UnitTypes AreaUnitType
    {
      // Write-only. Matches labels through UnitAreaList with the same last-match rule.
      set
      {
        foreach (KeyValuePair<byte, string> item in _areaunitcomboitems)
        {
          if (UnitAreaList.Instance.TypeFromUnit(item.Value) == value)
          {
            AreaUnit = item.Key;
          }
        }
      }
    }
    public byte AreaDecimals
    {
      get { return _areadecimals; }
      set
      {
        if (value < _areadecimalsminimum)
        {
          value = _areadecimalsminimum;
        }
        else if (value > _areadecimalsmaximum)
        {
          value = _areadecimalsmaximum;
        }

        if (_areadecimals != value)
        {
          _areadecimals = value;
          Modified = true;
          RaisePropertyChanged(() => AreaDecimals);
        }
      }
    }
    public byte AreaDecimalsMaximum { get { return _areadecimalsmaximum; } }

    #endregion

    #region Comboboxitems

    /// <summary>
    /// Returns the dictionary instance itself; CopyComboItems stores this reference in another
    /// instance.
    /// </summary>
    public Dictionary<byte, string> LevelUnitComboItems { get { return _levelunitcomboitems; } }
    public KeyValuePair<byte, string> SelectedLevelUnit
    {
      get
      {
        // Returns the entry whose key equals the stored unit. If that key is missing, the first
        // enumerated entry is returned without changing LevelUnit. An empty dictionary gives the
        // pair (255, "").
        foreach (KeyValuePair<byte, string> item in _levelunitcomboitems)
        {
          if (item.Key == _levelunit)
          {
            return item;
          }
        }

        if (_levelunitcomboitems.Count > 0)
        {
          return _levelunitcomboitems.First();
        }

        return new KeyValuePair<byte, string>(255, "");
      }
      set
      {
        // Only the key is used; the label of the passed pair is ignored.
        LevelUnit = value.Key;
      }
    }
    public Dictionary<byte, string> VelocityUnitComboItems { get { return _velocityunitcomboitems; } }
    /// <summary>
    /// Same lookup and fallbacks as SelectedLevelUnit, over the velocity items.
    /// </summary>
    public KeyValuePair<byte, string> SelectedVelocityUnit
    {
      get
      {
        foreach (KeyValuePair<byte, string> item in _velocityunitcomboitems)
        {
          if (item.Key == _velocityunit)
          {
            return item;
          }
        }

        if (_velocityunitcomboitems.Count > 0)
        {
          return _velocityunitcomboitems.First();
        }

        return new KeyValuePair<byte, string>(255, "");
      }
      set
      {
        VelocityUnit = value.Key;
      }
    }
    public Dictionary<byte, string> DischargeUnitComboItems { get { return _dischargeunitcomboitems; } }
    /// <summary>
    /// Same lookup and fallbacks as SelectedLevelUnit, over the discharge items.
    /// </summary>
    public KeyValuePair<byte, string> SelectedDischargeUnit
    {
      get
      {
        foreach (KeyValuePair<byte, string> item in _dischargeunitcomboitems)
        {
          if (item.Key == _dischargeunit)
          {
            return item;
          }
        }

        if (_dischargeunitcomboitems.Count > 0)
        {
          return _dischargeunitcomboitems.First();
        }

        return new KeyValuePair<byte, string>(255, "");
      }
      set
      {
        DischargeUnit = value.Key;
      }
    }
    public Dictionary<byte, string> AreaUnitComboItems { get { return _areaunitcomboitems; } }
    /// <summary>
    /// Same lookup and fallbacks as SelectedLevelUnit, over the area items.
    /// </summary>
    public KeyValuePair<byte, string> SelectedAreaUnit
    {
      get
      {
        foreach (KeyValuePair<byte, string> item in _areaunitcomboitems)
        {
          if (item.Key == _areaunit)
          {
            return item;
          }
        }

        if (_areaunitcomboitems.Count > 0)
        {
          return _areaunitcomboitems.First();
        }

        return new KeyValuePair<byte, string>(255, "");
      }
      set
      {
        AreaUnit = value.Key;
      }
    }
    public Dictionary<byte, string> TotalDischargeVolumeUnitComboItems { get { return _totaldischargevolumeunitcomboitems; } }
    /// <summary>
    /// Same lookup and fallbacks as SelectedLevelUnit, over the total discharge volume items.
    /// </summary>
    public KeyValuePair<byte, string> SelectedTotalDischargeVolumeUnit
    {
      get
      {
        foreach (KeyValuePair<byte, string> item in _totaldischargevolumeunitcomboitems)
        {
          if (item.Key == _totaldischargevolumeunit)
          {
            return item;
          }
        }

        if (_totaldischargevolumeunitcomboitems.Count > 0)
        {
          return _totaldischargevolumeunitcomboitems.First();
        }

        return new KeyValuePair<byte, string>(255, "");
      }
      set
      {
        TotalDischargeVolumeUnit = value.Key;
      }
    }

    #endregion

    /// <summary>
    /// Set by the value setters whenever they change a value. It is cleared by Clear,
    /// CopyParameter, CopyParameterToEditor, UpdateParameter and UpdateSchema.
    /// CopyParameterFromEditor reads it on the editor instance to decide whether to copy back.
    /// </summary>
    private bool _modified;
    public bool Modified
    {
      get { return _modified; }
      set
      {
        if (_modified != value)
        {
          _modified = value;
          RaisePropertyChanged(() => Modified);
          // The mediator is notified only when the flag flips. For example, ten edits in a row
          // send one notification for the change from false to true.
          Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
        }
      }
    }

    #endregion

    #region internal

    /// <summary>
    /// The last schema passed to the constructor, CreateParameter or UpdateParameter. UpdateSchema
    /// writes to its own argument instead.
    /// </summary>
    private SchemaObject _schema;

    #endregion

    /// <summary>
    /// The dictionaries start empty so the combo and Selected properties work before any schema has
    /// been read.
    /// </summary>
    public RadarUnitsObject(SchemaObject schema)
    {
      _schema = schema;
      _levelunitcomboitems = new Dictionary<byte, string>();
      _velocityunitcomboitems = new Dictionary<byte, string>();
      _dischargeunitcomboitems = new Dictionary<byte, string>();
      _areaunitcomboitems = new Dictionary<byte, string>();
      _totaldischargevolumeunitcomboitems = new Dictionary<byte, string>();
    }

    /// <summary>
    /// Resets values through the setters, so each assignment is clamped against the current bounds
    /// and may set Modified and raise events. Bounds, the unit length limit and combo items are not
    /// reset. For example, if an earlier schema set the total discharge minimum to 1, assigning 0
    /// here stores 1.
    /// </summary>
    public void Clear()
    {
      _auxactive = false;
      AuxUnit = "";
      AuxDecimals = 1;

      _levelactive = false;
      LevelUnit = 2;
      LevelDecimals = 1;

      _velocityactive = false;
      VelocityUnit = 2;
      VelocityDecimals = 3;

      _dischargeactive = false;
      DischargeUnit = 2;
      DischargeDecimals = 3;

      _totaldischargevolumeactive = false;
      TotalDischargeVolumeUnit = 2;
      TotalDischargeVolumeDecimals = 0;

      _areaactive = false;
      AreaUnit = 2;
      AreaDecimals = 2;

      // Written to the field, not the property, so no Modified change event or mediator
      // notification is raised for this reset.
      _modified = false;
    }

    /// <summary>
    /// Order matters. Combo items and bounds are taken over before CopyParameter runs, because its
    /// setters clamp against this instance's bounds. Copying values first would clamp them to the
    /// old bounds; for example, 5 decimals would be cut to 3 if the old maximum was 3.
    /// </summary>
    public void CopyParameterToEditor(RadarUnitsObject item)
    {
      CopyComboItems(item);
      CopyInformation(item);
      CopyParameter(item);
      Modified = false;
    }
    /// <summary>
    /// Pushes values back only when the editor was edited. This instance's own bounds clamp the
    /// incoming values, and its active flags and combo items are left as they are.
    /// </summary>
    public void CopyParameterFromEditor(RadarUnitsObject item)
    {
      if (item.Modified)
      {
        CopyParameter(item);
      }
    }

    /// <summary>
    /// Copies values only, through the setters, so truncation and clamping use this instance's
    /// limits. A null item leaves everything unchanged.
    /// </summary>
    private void CopyParameter(RadarUnitsObject item)
    {
      if (item != null)
      {
        AuxUnit = item.AuxUnit;
        AuxDecimals = item.AuxDecimals;

        LevelUnit = item.LevelUnit;
        LevelDecimals = item.LevelDecimals;

        VelocityUnit = item.VelocityUnit;
        VelocityDecimals = item.VelocityDecimals;

        DischargeUnit = item.DischargeUnit;
        DischargeDecimals = item.DischargeDecimals;

        AreaUnit = item.AreaUnit;
        AreaDecimals = item.AreaDecimals;

        TotalDischargeVolumeUnit = item.TotalDischargeVolumeUnit;
        TotalDischargeVolumeDecimals = item.TotalDischargeVolumeDecimals;

        Modified = false;
      }
    }
    /// <summary>
    /// Takes over the dictionary references, so afterwards both instances share them. A later
    /// CreateParameter on either instance clears and refills dictionaries that both see.
    /// </summary>
    private void CopyComboItems(RadarUnitsObject item)
    {
      if (item != null)
      {
        _levelunitcomboitems = item.LevelUnitComboItems;
        _velocityunitcomboitems = item.VelocityUnitComboItems;
        _dischargeunitcomboitems = item.DischargeUnitComboItems;
        _areaunitcomboitems = item.AreaUnitComboItems;
        _totaldischargevolumeunitcomboitems = item.TotalDischargeVolumeUnitComboItems;
      }
    }
    /// <summary>
    /// Copies the active flags, the aux text limit and the decimal bounds straight into the fields.
    /// This raises no notifications and does not touch Modified.
    /// </summary>
    private void CopyInformation(RadarUnitsObject item)
    {
      if (item != null)
      {
        //Aux
        _auxactive = item._auxactive;
        _auxunitmaxlength = item._auxunitmaxlength;
        _auxdecimalsminimum = item._auxdecimalsminimum;
        _auxdecimalsmaximum = item._auxdecimalsmaximum;

        _levelactive = item._levelactive;
        _leveldecimalsminimum = item._leveldecimalsminimum;
        _leveldecimalsmaximum = item._leveldecimalsmaximum;

        _velocityactive = item._velocityactive;
        _velocitydecimalsminimum = item._velocitydecimalsminimum;
        _velocitydecimalsmaximum = item._velocitydecimalsmaximum;

        _dischargeactive = item._dischargeactive;
        _dischargedecimalsminimum = item._dischargedecimalsminimum;
        _dischargedecimalsmaximum = item._dischargedecimalsmaximum;

        _areaactive = item._areaactive;
        _areadecimalsminimum = item._areadecimalsminimum;
        _areadecimalsmaximum = item._areadecimalsmaximum;

        _totaldischargevolumeactive = item._totaldischargevolumeactive;
        _totaldischargevolumedecimalsminimum = item._totaldischargevolumedecimalsminimum;
        _totaldischargevolumedecimalsmaximum = item._totaldischargevolumedecimalsmaximum;
      }
    }

    /// <summary>
    /// Rebuilds the group layout from the schema. Clear resets the values, then each group is
    /// switched on if its unit item or its decimals item exists with the expected type. For a group
    /// whose items are missing, the bounds and combo items keep whatever an earlier call left. If
    /// the main menu is missing or not a SchemaItemMenu, every group stays inactive.
    /// </summary>
    public void CreateParameter(SchemaObject schema)
    {
      _schema = schema;

      Clear();

      SchemaItem item = _schema.MainMenu;
      if (item != null && item is SchemaItemMenu)
      {
        //Aux
        SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-aux");
        if (i != null)
        {
          // The aux unit must be a text item; an item of another type under this index is ignored.
          SchemaItemText s = i as SchemaItemText;
          if (s != null)
          {
            _auxactive = true;
            _auxunitmaxlength = ValueHelper.StringToInt(s.MaxLength, 6);
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-aux");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _auxactive = true;
            // Bounds are parsed from the item's Minimum and Maximum strings, with 0 and 6 passed
            // to StrToByte as defaults.
            _auxdecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            _auxdecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 6);
          }
        }
        //Level
        i = SchemaHelper.ItemOfIndex(item, "generic-units-level");
        if (i != null)
        {
          SchemaItemCombo s = i as SchemaItemCombo;
          if (s != null)
          {
            _levelactive = true;
            // Old entries are dropped before refilling. Add throws ArgumentException if the schema
            // lists the same ID twice.
            _levelunitcomboitems.Clear();
            foreach (ComboItem combo in s.ComboItems)
            {
              _levelunitcomboitems.Add(combo.ID, combo.Label);
            }
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-level");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _levelactive = true;
            _leveldecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            _leveldecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 6);
          }
        }
        //Velocity
        i = SchemaHelper.ItemOfIndex(item, "generic-units-velocity");
        if (i != null)
        {
          SchemaItemCombo s = i as SchemaItemCombo;
          if (s != null)
          {
            _velocityactive = true;
            _velocityunitcomboitems.Clear();
            foreach (ComboItem combo in s.ComboItems)
            {
              _velocityunitcomboitems.Add(combo.ID, combo.Label);
            }
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-velocity");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _velocityactive = true;
            _velocitydecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            _velocitydecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 6);
          }
        }
        //Discharge
        i = SchemaHelper.ItemOfIndex(item, "generic-units-discharge");
        if (i != null)
        {
          SchemaItemCombo s = i as SchemaItemCombo;
          if (s != null)
          {
            _dischargeactive = true;
            _dischargeunitcomboitems.Clear();
            foreach (ComboItem combo in s.ComboItems)
            {
              _dischargeunitcomboitems.Add(combo.ID, combo.Label);
            }
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-discharge");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _dischargeactive = true;
            _dischargedecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            _dischargedecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 6);
          }
        }
        //Total discharge volume
        i = SchemaHelper.ItemOfIndex(item, "generic-units-total-discharge");
        if (i != null)
        {
          SchemaItemCombo s = i as SchemaItemCombo;
          if (s != null)
          {
            _totaldischargevolumeactive = true;
            _totaldischargevolumeunitcomboitems.Clear();
            foreach (ComboItem combo in s.ComboItems)
            {
              _totaldischargevolumeunitcomboitems.Add(combo.ID, combo.Label);
            }
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-total-discharge");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _totaldischargevolumeactive = true;
            _totaldischargevolumedecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            // The total discharge volume maximum uses 3 as its default, not 6.
            _totaldischargevolumedecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 3);
          }
        }
        //Area
        i = SchemaHelper.ItemOfIndex(item, "generic-units-area");
        if (i != null)
        {
          SchemaItemCombo s = i as SchemaItemCombo;
          if (s != null)
          {
            _areaactive = true;
            _areaunitcomboitems.Clear();
            foreach (ComboItem combo in s.ComboItems)
            {
              _areaunitcomboitems.Add(combo.ID, combo.Label);
            }
          }
        }
        i = SchemaHelper.ItemOfIndex(item, "generic-decimals-area");
        if (i != null)
        {
          SchemaItemInteger s = i as SchemaItemInteger;
          if (s != null)
          {
            _areaactive = true;
            _areadecimalsminimum = ValueHelper.StrToByte(s.Minimum, 0);
            _areadecimalsmaximum = ValueHelper.StrToByte(s.Maximum, 6);
          }
        }
      }
    }
    /// <summary>
    /// Loads the current values of the active groups from the schema into the properties, where
    /// they are truncated and clamped by the bounds CreateParameter set. It therefore relies on
    /// CreateParameter having run on a matching schema first. Modified is cleared at the end only
    /// when a menu was found.
    /// </summary>
    public void UpdateParameter(SchemaObject schema)
    {
      _schema = schema;

      SchemaItem item = _schema.MainMenu;
      if (item != null && item is SchemaItemMenu)
      {
        //Aux
        if (_auxactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-aux");
          if (i != null)
          {
            // Aux takes the raw item text with no type check; the AuxUnit setter cuts it to the
            // length limit.
            AuxUnit = i.Value;
          }
          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-aux");
          if (i != null)
          {
            // Nested parsing: ValueDefault is parsed with 1 as its default, and that result
            // becomes the default for parsing Value. The setter then clamps the result into the
            // decimal bounds.
            AuxDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 1));
          }
        }
        //Level
        if (_levelactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-level");
          // Unit values are read only from combo items; the stored combo ID is parsed with 2 as
          // the default.
          if (i != null && i is SchemaItemCombo)
          {
            LevelUnit = ValueHelper.StrToByte(i.Value, 2);
          }

          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-level");
          if (i != null)
          {
            LevelDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 1));
          }
        }
        //Velocity
        if (_velocityactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-velocity");
          if (i != null && i is SchemaItemCombo)
          {
            VelocityUnit = ValueHelper.StrToByte(i.Value, 2);
          }
          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-velocity");
          if (i != null)
          {
            VelocityDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 3));
          }
        }
        //Discharge
        if (_dischargeactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-discharge");
          if (i != null && i is SchemaItemCombo)
          {
            DischargeUnit = ValueHelper.StrToByte(i.Value, 2);
          }
          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-discharge");
          if (i != null)
          {
            DischargeDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 3));
          }
        }
        //Total discharge volume
        if (_totaldischargevolumeactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-total-discharge");
          if (i != null && i is SchemaItemCombo)
          {
            TotalDischargeVolumeUnit = ValueHelper.StrToByte(i.Value, 2);
          }
          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-total-discharge");
          if (i != null)
          {
            TotalDischargeVolumeDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 0));
          }
        }
        //Area
        if (_areaactive)
        {
          SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-area");
          if (i != null && i is SchemaItemCombo)
          {
            AreaUnit = ValueHelper.StrToByte(i.Value, 2);
          }
          i = SchemaHelper.ItemOfIndex(item, "generic-decimals-area");
          if (i != null)
          {
            AreaDecimals = ValueHelper.StrToByte(i.Value, ValueHelper.StrToByte(i.ValueDefault, 2));
          }
        }
        // Cleared after all setters have run, so the load itself does not count as an edit. The
        // flips along the way still reach the mediator.
        Modified = false;
      }
    }

    /// <summary>
    /// Writes the active groups back into the given schema, which may differ from the one held in
    /// _schema. Modified is cleared only once a menu is found. A null schema, or one without a
    /// SchemaItemMenu root, is left untouched and Modified stays as it was.
    /// </summary>
    public void UpdateSchema(SchemaObject schema)
    {
      if (schema != null)
      {
        // The values are written into the schema passed in.
        SchemaItem item = schema.MainMenu;
        if (item != null && item is SchemaItemMenu)
        {
          //Aux
          if (_auxactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-aux");
            if (i != null)
            {
              // The aux unit is written as plain text; the other units are written as their combo
              // key converted to a string.
              i.Value = AuxUnit;
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-aux");
            if (i != null)
            {
              // ByteToString gets a fallback string that matches the group's default, here 1 for
              // aux decimals.
              i.Value = ValueHelper.ByteToString(AuxDecimals, 1.ToString());
            }
          }
          if (_levelactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-level");
            if (i != null)
            {
              // Unlike UpdateParameter, no SchemaItemCombo check is made before writing the unit
              // key.
              i.Value = ValueHelper.ByteToString(LevelUnit, 2.ToString());
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-level");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(LevelDecimals, 1.ToString());
            }
          }
          //Velocity
          if (_velocityactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-velocity");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(VelocityUnit, 2.ToString());
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-velocity");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(VelocityDecimals, 3.ToString());
            }
          }
          //Discharge
          if (_dischargeactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-discharge");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(DischargeUnit, 2.ToString());
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-discharge");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(DischargeDecimals, 3.ToString());
            }
          }

          //Total discharge volume
          if (_totaldischargevolumeactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-total-discharge");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(TotalDischargeVolumeUnit, 2.ToString());
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-total-discharge");
            if (i != null)
            {
              // The fallback for total discharge volume decimals is 0, matching its Clear default.
              i.Value = ValueHelper.ByteToString(TotalDischargeVolumeDecimals, 0.ToString());
            }
          }

          //Area
          if (_areaactive)
          {
            SchemaItem i = SchemaHelper.ItemOfIndex(item, "generic-units-area");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(AreaUnit, 2.ToString());
            }
            i = SchemaHelper.ItemOfIndex(item, "generic-decimals-area");
            if (i != null)
            {
              i.Value = ValueHelper.ByteToString(AreaDecimals, 2.ToString());
            }
          }

          // The values now match the schema, so the instance no longer counts as modified.
          Modified = false;
        }
      }
    }
  }
}
