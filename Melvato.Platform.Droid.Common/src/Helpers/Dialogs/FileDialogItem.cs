namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    /// <summary>
    /// A row of the file dialogs: a folder (".." for the parent) or a file, with its icon.
    /// </summary>
    public class FileDialogItem
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public int ImageResourceId { get; set; }
        public bool IsFolder { get; set; }
    }
}
