/*
 * Keeps one shared dictionary that maps each field separator symbol used for import to a localized
 * display text. The first read of Instance builds it, and its constructor fills it, so callers
 * never see an empty list.
 */
using System.Collections.Generic;
using Commander.Core.Lng;

namespace Commander.Core.Profile.Helper.Import
{
  /// <summary>
  /// Seznam s informacemi o oddělovačích
  /// </summary>
  public sealed class ProfileImportSeparatorList : Dictionary<string, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileImportSeparatorList Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ProfileImportSeparatorList();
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
      var lang = LanguageMng.Instance;
      // Clear comes first because Add throws on a key that already exists, so a second Update call
      // would otherwise fail. After clearing, each entry is rebuilt with the current language.
      Clear();

      Add(",", string.Format(lang.GetString("BaseSeparatorComma"), ","));
      Add(";", string.Format(lang.GetString("BaseSeparatorSemicolon"), ";"));
      Add("/t", string.Format(lang.GetString("BaseSeparatorTabulator"), "/t"));
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileImportSeparatorList() : base()
    {
      Update();
    }

    #endregion Private constructors

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileImportSeparatorList instance;

    #endregion Private fields
  }
}
