using System;
using Android.Widget;
using Commander.Core.App.ViewModels;
using Commander.Tests.P001;
using Melvato.Core.Common.Helpers.Permission;
using TELMELIN.UI.Droid;
using TELMELIN.UI.Droid.Fragments;
using TELMELIN.UI.Droid.Views;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The app's screens build their views from their layout resources.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        private readonly bool _externalstorage = PermissionsObject.Instance.ExternalStorage;

        public void Dispose()
        {
            PermissionsObject.Instance.ExternalStorage = _externalstorage;
        }

        [Fact]
        public void RadarGunStartupInflatesItsLayoutIntoTheHomeView()
        {
            // granted before: the home view asks for nothing
            PermissionsObject.Instance.ExternalStorage = true;
            HomeView home = new HomeView { ViewModel = new HomeViewModel(new RecordingNavigation()) };
            home.PerformCreate(null);

            RadarGunStartupFragment fragment = new RadarGunStartupFragment { ViewModel = new RadarGunStartupViewModel(new RecordingNavigation()) };
            home.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.nav_area_footer_host, fragment, null).Commit();

            Assert.NotNull(fragment.View.FindViewById<Button>(Resource.Id.getparameters_button_getparameters));
            Assert.Same(fragment.View, home.FindViewById<FrameLayout>(Resource.Id.nav_area_footer_host).GetChildAt(0));
        }
    }
}
