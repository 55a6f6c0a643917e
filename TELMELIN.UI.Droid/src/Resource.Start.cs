namespace TELMELIN.UI.Droid
{
	/// <summary>
	/// The layout resource of the launch screen.
	/// </summary>
	public partial class Resource
	{
		public partial class Layout
		{
			// aapt resource value: 0x7f0c009c
			public const int activity_splashscreen = 2131493020;
		}
	}
}
