namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// State of a licence. Valid are Demo, Unlimited, Limited, Warning (Limited or Warning:
	/// time-limited, Warning when the end is near) and Project (a licence issued for a project);
	/// the others are not. ModuleDemo (a module's own demo) and DemoExpired (its end) are modes of
	/// a module's licence.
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
		Exceeded,
		Project,
		ModuleDemo,
		DemoExpired
	}
}
