/*
 * Keeps one shared dictionary pairing every ProfileInputTypes value with the text that
 * ProfileInputTypeValueConverter gives for it. Instance builds it on first access, and the
 * constructor fills it through Update, so the list follows the enum's members without listing them
 * by hand.
 */
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Constants;
using System;
using System.Collections.Generic;

namespace Commander.Core.Profile.Helper.Lists
{
  //******************************************************************************

  /// <summary>
  /// Seznam s informacemi o podporovaných typech inputu pro zadávání podkladů
  /// </summary>
  public sealed class ProfileInputTypesList : Dictionary<ProfileInputTypes, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileInputTypesList Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ProfileInputTypesList();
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
      // Cleared before refilling since Add throws on a key already present, which lets Update be
      // run again to rebuild the texts.
      Clear();

      var lang = new ProfileInputTypeValueConverter();
      foreach (ProfileInputTypes css in Enum.GetValues(typeof(ProfileInputTypes)))
      {
        // The converter's result is cast to string, so it must return a string or null for each
        // value.
        Add(css, (string)lang.Convert(css, null, null, null));
      }
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileInputTypesList() : base()
    {
      Update();
    }

    #endregion Private constructors

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileInputTypesList instance;

    #endregion Private fields
  }

  //******************************************************************************
}
