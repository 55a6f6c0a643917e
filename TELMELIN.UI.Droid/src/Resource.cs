#pragma warning disable 1591

namespace TELMELIN.UI.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		private Resource()
		{
		}

		public partial class Styleable
		{
			private Styleable()
			{
			}
		}

		public class Xml
		{
			// aapt resource value: 0x7f120000
			public const int FileProvider_Paths = 2131886080;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
