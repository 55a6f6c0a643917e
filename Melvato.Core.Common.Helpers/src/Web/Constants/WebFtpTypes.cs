namespace Melvato.Core.Common.Helpers.Web.Constants
{
	/// <summary>
	/// FTP transport: plain, implicit TLS (FTPS), explicit TLS (FTPES) or SSH (SFTP).
	/// </summary>
	public enum WebFtpTypes
	{
		None,
		Ftp,
		Ftps,
		Ftpes,
		Sftp
	}
}
