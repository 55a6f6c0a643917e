namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Other programs started by the program, and the clipboard.
	/// </summary>
	public interface IExternalProcess
	{
		void StartProgrammer(string filename, string param);
		void OpenDirectory(string path);
		void OpenImage(string filename);
		void CopyToClipboard(string text);
	}
}
