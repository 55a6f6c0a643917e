namespace Commander.Core.Lng.Models
{
    /// <summary>
    ///     Strongly typed texts of the Android screens: each property gives the text of the key of its
    ///     name in the current culture, through LanguageMng.GetString.
    /// </summary>
    public static class LngData
    {
        public static string ButtonCommunication => LanguageMng.Instance.GetString(nameof(ButtonCommunication));
        public static string ButtonModeMeasurement => LanguageMng.Instance.GetString(nameof(ButtonModeMeasurement));
        public static string ButtonModeSchema => LanguageMng.Instance.GetString(nameof(ButtonModeSchema));
    }
}
