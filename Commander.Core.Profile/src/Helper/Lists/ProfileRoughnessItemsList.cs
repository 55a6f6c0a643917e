/*
 * Keeps one shared dictionary from surface roughness values to display texts that join the
 * converter's rendering of the value with a localized material name. Instance creates it on first
 * access, and the constructor fills it through Update. Update clears and re-adds all eleven
 * entries, so calling it again rebuilds the texts with the current language.
 */
using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Lng;

namespace Commander.Core.Profile.Helper.Lists
{
  /// <summary>
  /// Seznam s informacemi o položkách drsnosti povrchu
  /// </summary>
  public sealed class ProfileRoughnessItemsList : Dictionary<double, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileRoughnessItemsList Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ProfileRoughnessItemsList();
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
      // Needed before the Add calls, which throw on a key already present.
      Clear();

      Add(0.05, Roughness(0.05) + LanguageMng.Instance.GetString("ProfileRoughnessItemSand"));
      Add(0.1, Roughness(0.1) + LanguageMng.Instance.GetString("ProfileRoughnessItemGravel"));
      Add(0.15, Roughness(0.15) + LanguageMng.Instance.GetString("ProfileRoughnessItemBallast"));
      Add(0.25, Roughness(0.25) + LanguageMng.Instance.GetString("ProfileRoughnessItemStones"));
      // Dictionary keys must differ, so this key sits just above 0.05 rather than equal to it. The
      // same holds for the key 0.10000001 next to 0.1 below.
      Add(0.050000010000000004, Roughness(0.050000010000000004) + LanguageMng.Instance.GetString("ProfileRoughnessItemPlaster"));
      Add(0.002, Roughness(0.002) + LanguageMng.Instance.GetString("ProfileRoughnessItemConcreteClean"));
      Add(0.01, Roughness(0.01) + LanguageMng.Instance.GetString("ProfileRoughnessItemConcreteRaw"));
      Add(0.005, Roughness(0.005) + LanguageMng.Instance.GetString("ProfileRoughnessItemBrickwall"));
      Add(0.02, Roughness(0.02) + LanguageMng.Instance.GetString("ProfileRoughnessItemQuarryStone"));
      Add(0.10000001, Roughness(0.10000001) + LanguageMng.Instance.GetString("ProfileRoughnessItemNaturalStone"));
      Add(0.0001, Roughness(0.0001) + LanguageMng.Instance.GetString("ProfileRoughnessItemPlastic"));
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileRoughnessItemsList() : base()
    {
      // Nasatví list
      Update();
    }

    #endregion Private constructors

    #region Private methods

    /// <summary>
    /// Returns the RoughnessValueConverter text for the value followed by " - ". Update therefore
    /// builds entries such as the text for 0.05, then " - ", then the localized sand name.
    /// </summary>
    private string Roughness(double value)
    {
      return (string)(new RoughnessValueConverter().Convert(value, null, null, null)) + " - ";
    }

    #endregion Private methods

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileRoughnessItemsList instance;

    #endregion Private fields
  }
}
