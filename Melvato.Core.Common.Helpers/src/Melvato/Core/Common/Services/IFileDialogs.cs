namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Open/save dialogs of the platform: set up with Clear, Title, filters..., then shown with
	/// OpenFile, OpenFiles, OpenFolder or SaveFile, which return the chosen path(s) or null.
	/// </summary>
	public interface IFileDialogs
	{
		void Clear();
		void Title(string title);
		void Description(string description);
		void AddFilter(string label, string extension);
		void FilterIndex(int index);
		void FilterIndex(string extension);
		void DefaultExtension(string extension);
		void OverwritePrompt(bool value);
		void NewFolderButton(bool value);
		string OpenFile(string filename);
		string[] OpenFiles(string filename);
		string OpenFolder(string path);
		string SaveFile(string filename);
	}
}
