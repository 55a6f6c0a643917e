#pragma warning disable 1591

namespace TELMELIN.UI.Droid {
	public partial class Resource {

		public partial class Style {

			// aapt resource value: 0x7f100000
			public const int DialogFullScreenTheme = 2131755008;

			// aapt resource value: 0x7f100001
			public const int DialogTheme = 2131755009;

			// aapt resource value: 0x7f100002
			public const int Dialog_FullScreen = 2131755010;

			// aapt resource value: 0x7f100003
			public const int FullscreenThemeLight = 2131755011;

			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
