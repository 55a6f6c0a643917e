namespace TELMELIN.UI.Droid
{
	/// <summary>
	/// The layout resource of the launch screen (the other Resource pieces belong to the Android
	/// UI, which is not built).
	/// </summary>
	public partial class Resource
	{
		public partial class Layout
		{
			// aapt resource value: 0x7f0c001c
			public const int activity_splashscreen = 2131493020;
		}
	}
}
