/*
 * Keeps one shared dictionary pairing every ProfileManualCalibrationMode value with its display
 * text from ProfileManualCalibrationModeValueConverter. The first read of Instance creates it, its
 * constructor calls Update to fill it, and later Update calls rebuild it in place.
 */
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Constants;
using System;
using System.Collections.Generic;

namespace Commander.Core.Profile.Helper.Lists
{
  /// <summary>
  /// Seznam s informacemi o režimech manuální kalibrace
  /// </summary>
  public sealed class ProfileManualCalibrationModesList : Dictionary<ProfileManualCalibrationMode, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileManualCalibrationModesList Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ProfileManualCalibrationModesList();
        }
        return instance;
      }
    }

    #endregion Public properties

    #region Public methods

    /// <summary>
    /// Aktualizuje seznam na základě jazyka
    /// </summary>
    public void Update()
    {
      // Clearing first keeps a repeated Update from failing on Add's duplicate-key check.
      Clear();

      var lang = new ProfileManualCalibrationModeValueConverter();
      // Enum.GetValues walks the declared members, so a new calibration mode gets an entry without
      // editing this method. Its text comes from the converter and is cast to string.
      foreach (ProfileManualCalibrationMode css in Enum.GetValues(typeof(ProfileManualCalibrationMode)))
      {
        Add(css, (string)lang.Convert(css, null, null, null));
      }
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileManualCalibrationModesList() : base()
    {
      Update();
    }

    #endregion Private constructors

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileManualCalibrationModesList instance;

    #endregion Private fields
  }
}
