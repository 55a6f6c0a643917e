namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// Why the last licence request gave no licence file.
	/// </summary>
	public enum LicenseInfos
	{
		None,
		ContentMissing,
		ContentTypeWrong
	}
}
