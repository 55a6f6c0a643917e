/*
 * Holds the resource keys for the profile shape icons as string constants.
 */
namespace Commander.Core.Profile.Helper.Constants
{
	public class ProfileIcons
    {
        /// <summary>
        /// There is no constant here for points or circle segments. Only these eight shapes have an
        /// icon key.
        /// </summary>
        public const string ICON_PROFILE_CIRCLE = "IconProfileCircle";
        public const string ICON_PROFILE_RECTANGLE = "IconProfileRectangle";
        public const string ICON_PROFILE_TRAPEZE = "IconProfileTrapeze";
        public const string ICON_PROFILE_OVOID = "IconProfileOvoid";
        public const string ICON_PROFILE_OVOIDLINZER = "IconProfileOvoidLinzer";
        public const string ICON_PROFILE_ARCH = "IconProfileArch";
        public const string ICON_PROFILE_HORSESHOE = "IconProfileHorseshoe";
        public const string ICON_PROFILE_ELLIPSE = "IconProfileEllipse";
    }
}
