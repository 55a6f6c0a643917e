/*
 * A callback that receives the dialog type, an int id and the entered value as a string.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    public interface IValueDialogListener
    {
        void OnFinishValueDialog(DialogTypes dialogtype, int id, string value);
    }
}
