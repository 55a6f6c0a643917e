/*
 * Loads a delimited text file into a grid of rows and turns a chosen range of those rows into
 * profile points on a ProfileModel. OpenLines reads the file and calls UpdateLines, which splits
 * each line on the chosen separator and pads every row to the widest column count; changing
 * Separator re-runs that split. Init must receive the target profile first, because the unit and
 * height-input properties forward to it and LoadPoints adds points to it. After the first
 * LoadPoints, the profile's height input and distance unit are remembered and written back onto
 * the profile passed to each later Init.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Commander.Core.Lng;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Import;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Models
{
  /// <summary>
  /// One shared instance (see Instance) keeps separators, columns and flags between imports.
  /// </summary>
  public class ProfileImportModel : MvxNotifyPropertyChanged
  {
    private readonly LanguageMng LngMng = LanguageMng.Instance;
    /// <summary>
    /// Stays true until the first LoadPoints finishes; while true, Init leaves the profile's height
    /// input and distance unit as they are.
    /// </summary>
    private bool _init = true;
    private List<string> _filelines = new List<string>();

    private ProfileModel _profile;
    /// <summary>
    /// Line and column indices are stored zero-based; the public properties expose them one-based.
    /// </summary>
    private int _linestart;
    private int _lineend;
    private int _positionypos;
    /// <summary>
    /// By default Y is read from the first column and Z from the second.
    /// </summary>
    private int _positionzpos = 1;
    private string _separator = ";";
    private string _decimalseparator = ",";
    private bool _sortypos = true;
    private ProfileInputTypes _heightinput;
    private UnitTypes _unitdistance;
    private bool _simplify;
    private int _numbercolumns;
    private readonly ObservableCollection<ProfileImportRow> _datarows = new ObservableCollection<ProfileImportRow>();

    private static ProfileImportModel instance;

    public string FileName { get; set; }

    /// <summary>
    /// A value outside 1..row count is rejected, but the change is still raised so a bound view
    /// shows the stored value again; with 10 rows, setting 11 keeps the old start.
    /// </summary>
    public int LineStart
    {
      get => _linestart + 1;
      set
      {
        if (value < 1 || value > _datarows.Count)
        {
          RaisePropertyChanged(() => LineStart);
          return;
        }

        _linestart = value - 1;
        RaisePropertyChanged(() => LineStart);
      }
    }

    public int LineEnd
    {
      get => _lineend + 1;
      set
      {
        if (value < 1 || value > _datarows.Count)
        {
          RaisePropertyChanged(() => LineEnd);
          return;
        }

        _lineend = value - 1;
        RaisePropertyChanged(() => LineEnd);
      }
    }

    /// <summary>
    /// Checked against _numbercolumns, the widest split row, so before UpdateLines has produced
    /// data every value is rejected.
    /// </summary>
    public int PositionZPos
    {
      get => _positionzpos + 1;
      set
      {
        if (value < 1 || value > _numbercolumns)
        {
          RaisePropertyChanged(() => PositionZPos);
          return;
        }

        _positionzpos = value - 1;
        RaisePropertyChanged(() => PositionZPos);
      }
    }

    public int PositionYPos
    {
      get => _positionypos + 1;
      set
      {
        if (value < 1 || value > _numbercolumns)
        {
          RaisePropertyChanged(() => PositionYPos);
          return;
        }

        _positionypos = value - 1;
        RaisePropertyChanged(() => PositionYPos);
      }
    }

    /// <summary>
    /// A comma as field separator forces the decimal separator to a point; any other separator
    /// leaves it unchanged. The lines are then split again.
    /// </summary>
    public string Separator
    {
      get => _separator;
      set
      {
        _separator = value;
        if (_separator == ",")
        {
          _decimalseparator = ".";
          RaisePropertyChanged(() => DecimalSeparator);
          RaisePropertyChanged(() => SelectedDecimalSeparator);
        }
        UpdateLines();
        RaisePropertyChanged(() => Separator);
        RaisePropertyChanged(() => SelectedSeparator);
      }
    }

    public string DecimalSeparator
    {
      get => _decimalseparator;
      set
      {
        _decimalseparator = value;
        RaisePropertyChanged(() => DecimalSeparator);
        RaisePropertyChanged(() => SelectedDecimalSeparator);
      }
    }

    public bool SortYPos
    {
      get => _sortypos;
      set
      {
        _sortypos = value;
        RaisePropertyChanged(() => SortYPos);
      }
    }

    public bool Simplify
    {
      get => _simplify;
      set
      {
        _simplify = value;
        RaisePropertyChanged(() => Simplify);
      }
    }

    public ObservableCollection<ProfileImportRow> DataRows => _datarows;

    public Dictionary<string, string> SeparatorList => ProfileImportSeparatorList.Instance;

    /// <summary>
    /// Returns the list entry whose key equals Separator; if none matches, a semicolon entry with
    /// localized text is returned, while Separator itself stays unchanged.
    /// </summary>
    public KeyValuePair<string, string> SelectedSeparator
    {
      get
      {
        foreach (var kvp in SeparatorList)
        {
          if (kvp.Key == Separator)
          {
            return kvp;
          }
        }

        return new KeyValuePair<string, string>(";",
          string.Format(LngMng.GetString("BaseSeparatorSemicolon"), ";"));
      }
      set => Separator = value.Key;
    }

    public Dictionary<string, string> DecimalSeparatorList => ProfileImportDecimalSeparatorList.Instance;

    public KeyValuePair<string, string> SelectedDecimalSeparator
    {
      get
      {
        foreach (var kvp in DecimalSeparatorList)
        {
          if (kvp.Key == DecimalSeparator)
          {
            return kvp;
          }
        }

        return new KeyValuePair<string, string>(".",
          string.Format(LngMng.GetString("BaseSeparatorPoint"), "."));
      }
      set => DecimalSeparator = value.Key;
    }

    public Dictionary<UnitTypes, UnitObject> UnitDistanceComboList => _profile.UnitDistanceComboList;

    public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDistance
    {
      get => _profile.SelectedUnitDistance;
      set => _profile.SelectedUnitDistance = value;
    }

    public Dictionary<ProfileInputTypes, string> HeightInputTypesList => _profile.HeightInputTypesList;

    public KeyValuePair<ProfileInputTypes, string> SelectedHeightInputType
    {
      get => _profile.SelectedHeightInputType;
      set => _profile.SelectedHeightInputType = value;
    }

    /// <summary>
    /// Created on first access; all callers share the same settings and rows.
    /// </summary>
    public static ProfileImportModel Instance {
      get
      {
        if (instance == null)
        {
          instance = new ProfileImportModel();
        }
        return instance;
      }
    }

    private ProfileImportModel()
    {
      // The separator lists are refreshed once, when the instance is created.
      ProfileImportSeparatorList.Instance.Update();
      ProfileImportDecimalSeparatorList.Instance.Update();
    }

    internal void Init(ProfileModel profile)
    {
      _profile = profile;
      if (!_init)
      {
        _profile.HeightInput = _heightinput;
        _profile.UnitDistance = _unitdistance;
      }
    }

    /// <summary>
    /// Returns 0 on success, -11 when the file can't be read (the lines become an empty list) and
    /// -17 when it has no lines. Only a successful read resets the range to cover every line.
    /// </summary>
    public int OpenLines()
    {
      _filelines = FileHelper.ReadFileLines(FileName);
      if (_filelines == null)
      {
        _filelines = new List<string>();
        return -11;
      }
      if (_filelines.Count < 1)
      {
        return -17;
      }
      _linestart = 0;
      _lineend = _filelines.Count - 1;

      return UpdateLines();
    }

    internal int UpdateLines()
    {
      _datarows.Clear();
      _numbercolumns = 0;

      foreach (var fileLine in _filelines)
      {
        var item = new ProfileImportRow();
        _datarows.Add(item);

        string[] values;
        // The separator key "/t" is mapped to a real tab character.
        if (_separator.Equals("/t"))
        {
          string[] separators = { ("\t") };
          values = fileLine.Split(separators, StringSplitOptions.None);
        }
        else
        {
          string[] separators = { (_separator) };
          values = fileLine.Split(separators, StringSplitOptions.None);
        }
        foreach (var v in values)
        {
          item.Add(v);
        }
        if (values.Length > _numbercolumns)
        {
          _numbercolumns = values.Length;
        }
      }
      RaiseAllPropertiesChanged();
      RaisePropertyChanged(() => DataRows);

      // Short rows are padded with empty strings so every row has _numbercolumns values; lines
      // "1;2" and "3;4;5" give 3 columns, and the first row gets one "".
      foreach (var data in DataRows)
      {
        while (data.Values.Count < _numbercolumns)
        {
          data.Add("");
        }
        data.RaiseAllPropertiesChanged();
      }

      return 0;
    }

    /// <summary>
    /// Walks rows from start to end inclusive, skipping indices outside the rows and rows too short
    /// for the chosen Z or Y column; if start is past end, no rows are read.
    /// </summary>
    internal int LoadPoints()
    {
      var converter = new ProfileDistanceValueConverter();

      ProfileItemPoint lastpoint = null;
      for (var index = _linestart; index <= _lineend; index++)
      {
        if (index < 0 || index >= _datarows.Count)
        {
          continue;
        }
        var row = _datarows[index];

        if (row.Values.Count <= _positionzpos || row.Values.Count <= _positionypos)
        {
          continue;
        }

        var profileitem = new ProfileItemPoint(_profile);

        var tt = row.Values[_positionzpos];
        // The import decimal separator is swapped for the current culture's before conversion:
        // "1,5" with separator "," under a culture using "." becomes "1.5".
        tt = tt.Replace(_decimalseparator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        profileitem._zpos = (double)converter.ConvertBack(tt, null, null, null);

        tt = row.Values[_positionypos];
        tt = tt.Replace(_decimalseparator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        profileitem._ypos = (double)converter.ConvertBack(tt, null, null, null);

        // A row whose Z or Y converts to NaN adds no point.
        if (double.IsNaN(profileitem._zpos) || double.IsNaN(profileitem._ypos))
        {
          continue;
        }
        // A point is dropped only when it matches the last added point in both Y and Z by
        // DoubleEqual; a repeat further down the file is kept.
        if (lastpoint != null && ((lastpoint.YPos.DoubleEqual(profileitem.YPos)) && (lastpoint.ZPos.DoubleEqual(profileitem.ZPos))))
        {
          continue;
        }
        _profile.ProfileList.AddItem(profileitem, true);
        lastpoint = profileitem;
      }

      if (_sortypos)
      {
        // Sorting replaces the collection with a new one ordered by YPos; OrderBy is stable, so
        // points with equal Y keep their file order.
        _profile.ProfileList.ProfileItems = new ObservableCollection<ProfileItem>(_profile.ProfileList.ProfileItems.OrderBy(item => item.YPos));
      }

      // Within each run of consecutive points with exactly equal Z, the points between the first
      // and last are removed. Z values 5,5,5,5 at indices 0..3: at i=0 indices 1 and 2 are
      // collected; at i=1 the candidate 2 is already listed, so the loop breaks; 0 and 3 remain. A
      // run of two is left as is.
      if (_simplify)
      {
        var removeposition = new List<int>();
        for (var i = 0; i < _profile.ProfileList.ProfileItems.Count - 2; i++)
        {
          if (_profile.ProfileList.ProfileItems[i].ZPos.Equals(_profile.ProfileList.ProfileItems[i + 1].ZPos))
          {
            var count = 1;
            while ((i + 1 + count < _profile.ProfileList.ProfileItems.Count) &&
                   _profile.ProfileList.ProfileItems[i].ZPos.Equals(_profile.ProfileList.ProfileItems[i + 1 + count].ZPos))
            {
              if (removeposition.Contains(i + count))
              {
                break;
              }
              removeposition.Add(i + count);
              count++;
            }
          }
        }

        if (removeposition.Count > 0)
        {
          // Indices are collected in ascending order, so removing from the highest down keeps the
          // remaining indices valid.
          for (var i = removeposition.Count - 1; i >= 0; i--)
          {
            _profile.ProfileList.ProfileItems.RemoveAt(removeposition[i]);
          }
        }
      }

      // Selects the first point when any were imported.
      if (_profile.ProfileList.ProfileItems.Count > 0)
      {
        _profile.ProfileList.SelectedIndex = 0;
      }
      // Marks the first import done and stores the settings that Init reapplies to later profiles.
      _init = false;
      _heightinput = _profile.HeightInput;
      _unitdistance = _profile.UnitDistance;

      return 0;
    }
  }
}
