/*
 * Keeps one shared dictionary from each discharge line display mode to its display text, produced
 * by DischargeLinesModeValueConverter rather than looked up directly in the language manager.
 * Instance creates the dictionary on first access, and the constructor runs Update so it is filled
 * at once. Update can be called again later to rebuild the texts.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Constants;
using System.Collections.Generic;

namespace Commander.Core.Profile.Helper.Lists
{
  //******************************************************************************

  /// <summary>
  /// Seznam s informacemi o režimech zobrazení průtokových čar
  /// </summary>
  public sealed class ProfileDischargeLinesModesList : Dictionary<DischargeLinesModes, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileDischargeLinesModesList Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new ProfileDischargeLinesModesList();
        }
        return _instance;
      }
    }

    #endregion Public properties

    #region Public methods

    /// <summary>
    /// Aktualizuje listu na základě jazyka
    /// </summary>
    public void Update()
    {
      // Emptied first so a repeated call does not hit Add's duplicate-key exception.
      Clear();

      var converter = new DischargeLinesModeValueConverter();

      // Doplní položky
      Add(DischargeLinesModes.Standard, (string)converter.Convert(DischargeLinesModes.Standard, null, null, null));
      // Only these two modes are entered, and the cast requires the converter to return a string
      // or null.
      Add(DischargeLinesModes.MouseMove, (string)converter.Convert(DischargeLinesModes.MouseMove, null, null, null));
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileDischargeLinesModesList() : base()
    {
      // Nastaví list
      Update();
    }

    #endregion Private constructors

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileDischargeLinesModesList _instance;

    #endregion Private fields
  }

  //******************************************************************************
}
