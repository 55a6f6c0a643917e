using System.Globalization;
using Melvato.Core.Lng;

namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// The texts of the licence code, from the common language manager (MelvatoLngMng).
	/// </summary>
	public static class LngMng
	{
		public static CultureInfo CultureInfo
		{
			get { return MelvatoLngMng.Instance.CultureInfo; }
		}

		public static string GetString(string key)
		{
			return MelvatoLngMng.Instance.GetString(key);
		}
	}
}
