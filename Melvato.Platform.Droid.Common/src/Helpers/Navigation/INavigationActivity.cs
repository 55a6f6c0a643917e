/*
 * Lets other code get or set the activity's navigation DrawerLayout.
 */
using Android.Content;
using Android.OS;
using AndroidX.DrawerLayout.Widget;

namespace Melvato.Platform.Droid.Common.Helpers.Navigation
{
    public interface INavigationActivity
    {
        DrawerLayout DrawerLayout { get; set; }
    }
}
