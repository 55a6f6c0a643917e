namespace Commander.Core.Database.Helper.Profiler.Profile.Constants
{
  /// <summary>
  /// <see cref="ProfilerProfileObject"/> Konstanten
  /// </summary>
  internal class ProfilerProfileConstants
  {
    // Konstante für die ProfilerProfile-Version (Q-Profile) 
    internal const string PROFILE_VERSION = "3.0";

    /// <summary>
    /// Prefix used for profile names.
    /// </summary>
    internal const string PREFIX_PROFILE = "P";
  }

}
