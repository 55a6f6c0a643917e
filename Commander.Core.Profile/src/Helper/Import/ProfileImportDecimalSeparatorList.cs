using System.Collections.Generic;
using Commander.Core.Lng;

namespace Commander.Core.Profile.Helper.Import
{
  /// <summary>
  /// Seznam s informacemi o desetinných oddělovačích
  /// </summary>
  public sealed class ProfileImportDecimalSeparatorList : Dictionary<string, string>
  {
    #region Public properties

    /// <summary>
    /// Instance třídy
    /// </summary>
    public static ProfileImportDecimalSeparatorList Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ProfileImportDecimalSeparatorList();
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
      // Keys are the literal characters handed to the import, and only the display text is
      // localized.
      var lang = LanguageMng.Instance;
      Clear();

      // The localized template receives the symbol as {0}. A template without {0} leaves the
      // symbol out of the text, and one that refers to {1} throws FormatException.
      Add(".", string.Format(lang.GetString("BaseSeparatorPoint"), "."));
      Add(",", string.Format(lang.GetString("BaseSeparatorComma"), ","));
    }

    #endregion Public methods

    #region Private constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    private ProfileImportDecimalSeparatorList() : base()
    {
      Update();
    }

    #endregion Private constructors

    #region Private fields

    /// <summary>
    /// Instance třídy
    /// </summary>
    private static ProfileImportDecimalSeparatorList instance;

    #endregion Private fields
  }
}
