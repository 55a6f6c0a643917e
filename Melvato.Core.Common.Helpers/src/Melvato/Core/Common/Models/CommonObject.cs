using System.Globalization;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Web.Constants;

namespace Melvato.Core.Common.Models
{
	/// <summary>
	/// State of the running program that the common parts read: platform, session, program
	/// kind and name, language, font size, licence folder and proxy. The settings fill it.
	/// </summary>
	public sealed class CommonObject
	{
		private static CommonObject instance;
		private static readonly object _lock = new object();

		public static CommonObject Instance
		{
			get
			{
				lock (_lock)
				{
					if (instance == null)
					{
						instance = new CommonObject();
					}
					return instance;
				}
			}
		}

		private CommonObject()
		{
		}

		public ProgramPlatform ProgramPlatform { get; set; } = ProgramPlatform.Unknown;

		public ProgramSession ProgramSession { get; set; } = ProgramSession.CommanderNotOpen;

		public ProgramTypes ProgramType { get; set; } = ProgramTypes.Unknown;

		public string ProgramName { get; set; } = "";

		public CultureInfo CultureInfo { get; set; } = new CultureInfo(CommonConstants.COMMON_DEF_LANGUAGE);

		public int FontSize { get; set; } = CommonConstants.COMMON_DEF_FONTSIZE;

		public string LicenseDirectory { get; set; } = "";

		public ProxyTypes ProxyType { get; set; } = CommonConstants.COMMON_DEF_PROXYTYPE;
	}
}
