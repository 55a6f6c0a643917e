/*
 * Holds the translated texts for common buttons, file dialog titles and filters, option page
 * titles and one confirmation question, reached as Resources.LngResources.Name. Every getter calls
 * LanguageMng.Instance.GetString again on each read, so nothing is cached and the culture current
 * at the moment of reading applies.
 */
namespace Commander.Core.Lng
{
    /// <summary>
    ///     Resources of the language lookup.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        ///     Strongly typed texts of LanguageMng: each property gives the text of the key of its name
        ///     in the current culture, through LanguageMng.GetString.
        /// </summary>
        public static class LngResources
        {
            public static string ButtonCancel => LanguageMng.Instance.GetString(nameof(ButtonCancel));
            public static string ButtonOk => LanguageMng.Instance.GetString(nameof(ButtonOk));
            /// <summary>
            /// The profile dialogs read these same keys directly through GetString and append the
            /// pattern, such as " (*.xml)", to the returned text.
            /// </summary>
            public static string DlgFileFilterAll => LanguageMng.Instance.GetString(nameof(DlgFileFilterAll));
            public static string DlgFileFilterXml => LanguageMng.Instance.GetString(nameof(DlgFileFilterXml));
            public static string DlgTitleOpenFile => LanguageMng.Instance.GetString(nameof(DlgTitleOpenFile));
            public static string DlgTitleSaveFile => LanguageMng.Instance.GetString(nameof(DlgTitleSaveFile));
            public static string DlgTitleSelectFolder => LanguageMng.Instance.GetString(nameof(DlgTitleSelectFolder));
            public static string MsgTitleConfirmation => LanguageMng.Instance.GetString(nameof(MsgTitleConfirmation));
            public static string OptionsTitleCalibration => LanguageMng.Instance.GetString(nameof(OptionsTitleCalibration));
            public static string OptionsTitleConnection => LanguageMng.Instance.GetString(nameof(OptionsTitleConnection));
            public static string OptionsTitleEvaluation => LanguageMng.Instance.GetString(nameof(OptionsTitleEvaluation));
            public static string OptionsTitleMeasurement => LanguageMng.Instance.GetString(nameof(OptionsTitleMeasurement));
            public static string OptionsTitleUncertainty => LanguageMng.Instance.GetString(nameof(OptionsTitleUncertainty));
            /// <summary>
            /// As with the others, the key is the identifier itself via nameof, so renaming the
            /// property changes the key that is looked up.
            /// </summary>
            public static string QstOptionsSetPageDefault => LanguageMng.Instance.GetString(nameof(QstOptionsSetPageDefault));
        }
    }
}
