namespace Melvato.Core.Common.Helpers.Web.Constants
{
	/// <summary>
	/// FTP data connection mode; Default leaves the choice to the platform.
	/// </summary>
	public enum WebFtpModes
	{
		Default,
		Active,
		Passive
	}
}
