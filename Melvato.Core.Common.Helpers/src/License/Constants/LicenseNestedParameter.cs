namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// What the licence dialog is opened with: the step to show and the module it is about.
	/// </summary>
	public class LicenseNestedParameter
	{
		public LicenseSteps Step { get; set; }
		public LicenseModuleObject Module { get; set; }
	}
}
