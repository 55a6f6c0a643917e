namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// State of a licence. Valid are Demo, Unlimited, Limited and Warning (Limited or Warning:
	/// time-limited, Warning when the end is near); the others are not.
	/// </summary>
	public enum LicenseModes
	{
		Checking,
		NotValid,
		NotPossible,
		DemoNotActivated,
		Demo,
		Unlimited,
		Limited,
		Warning,
		Expired,
		Exceeded
	}
}
