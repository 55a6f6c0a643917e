/*
 * Default language, font size and proxy type, held in static fields that can be reassigned at run
 * time.
 */
using Constants = Melvato.Core.Common.Helpers.Web.Constants;

namespace Melvato.Core.Common.Models
{
	public static class CommonConstants
	{
		public static string COMMON_DEF_LANGUAGE = "en";
		public static int COMMON_DEF_FONTSIZE = 12;
		public static Constants.ProxyTypes COMMON_DEF_PROXYTYPE = Constants.ProxyTypes.GlobalProxy;
	}
}
