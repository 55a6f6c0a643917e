// Stand-in for MvvmCross' AppCompat drawer toggle (not served here): the drawer listener that
// tells of the drawer's moves through events. The host draws no indicator.
using System;
using Android.App;
using Android.Content.Res;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;

namespace MvvmCross.Platforms.Android.Views.AppCompat
{
    public class ActionBarDrawerEventArgs : EventArgs
    {
        public ActionBarDrawerEventArgs(View drawerView, float slideOffset = 0, int newState = 0)
        {
            DrawerView = drawerView;
            SlideOffset = slideOffset;
            NewState = newState;
        }

        public View DrawerView { get; }
        public float SlideOffset { get; }
        public int NewState { get; }
    }

    /// <summary>
    /// Ties a drawer to the toolbar of an activity; added to the drawer as its listener, it raises
    /// an event for each move of the drawer.
    /// </summary>
    public class MvxActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        public MvxActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            Activity = activity;
            DrawerLayout = drawerLayout;
            Toolbar = toolbar;
        }

        public Activity Activity { get; }
        public DrawerLayout DrawerLayout { get; }
        public Toolbar Toolbar { get; }

        /// <summary>Whether the toolbar shows the drawer indicator (instead of its up arrow).</summary>
        public bool DrawerIndicatorEnabled { get; set; } = true;

        public event EventHandler<ActionBarDrawerEventArgs> DrawerOpened;
        public event EventHandler<ActionBarDrawerEventArgs> DrawerClosed;
        public event EventHandler<ActionBarDrawerEventArgs> DrawerSlide;
        public event EventHandler<ActionBarDrawerEventArgs> DrawerStateChanged;

        /// <summary>Brings the indicator in step with the drawer; the host draws no indicator.</summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
            SyncState();
        }

        public void OnDrawerOpened(View drawerView)
        {
            DrawerOpened?.Invoke(this, new ActionBarDrawerEventArgs(drawerView));
        }

        public void OnDrawerClosed(View drawerView)
        {
            DrawerClosed?.Invoke(this, new ActionBarDrawerEventArgs(drawerView));
        }

        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
            DrawerSlide?.Invoke(this, new ActionBarDrawerEventArgs(drawerView, slideOffset));
        }

        public void OnDrawerStateChanged(int newState)
        {
            DrawerStateChanged?.Invoke(this, new ActionBarDrawerEventArgs(null, 0, newState));
        }
    }
}
