/*
 * A callback that receives the dialog type and the chosen file name when a file dialog finishes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    public interface IFileDialogListener
    {
        void OnFinishFileDialog(DialogTypes dialogtype, string filename);
    }
}
