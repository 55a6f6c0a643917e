/*
 * A callback that receives the dialog type, an int id and an arbitrary result object when a dialog
 * finishes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    public interface IObjectDialogListener
    {
        void OnFinishObjectDialog(DialogTypes dialogtype, int id, object args);
    }
}
