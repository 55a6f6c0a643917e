/*
 * Holds string flags for overlay modes and colours, where each string equals its own constant
 * name.
 */
namespace Commander.Core.Base.Helpers.Overlay
{
	public static class OverlayFlagsConstants
	{
		//---> Overlay Modes <---//
		public const string OVERLAY_MODE_DEVICESCANNED = "OVERLAY_MODE_DEVICESCANNED";
		public const string OVERLAY_MODE_PARAMETERLOADED = "OVERLAY_MODE_PARAMETERLOADED";
		public const string OVERLAY_MODE_SETUP = "OVERLAY_MODE_SETUP";
		//---> Overlay Colors <---//
		public const string OVERLAY_COLOR_RED = "OVERLAY_COLOR_RED";
		public const string OVERLAY_COLOR_YELLOW = "OVERLAY_COLOR_YELLOW";
		/// <summary>
		/// The _MODIFIED forms are separate flags beside plain yellow and green, not bit
		/// combinations, since all the values are strings.
		/// </summary>
		public const string OVERLAY_COLOR_YELLOW_MODIFIED = "OVERLAY_COLOR_YELLOW_MODIFIED";
		public const string OVERLAY_COLOR_GREEN = "OVERLAY_COLOR_GREEN";
		public const string OVERLAY_COLOR_GREEN_MODIFIED = "OVERLAY_COLOR_GREEN_MODIFIED";
		public const string OVERLAY_COLOR_WHITE = "OVERLAY_COLOR_WHITE";
	}
}
