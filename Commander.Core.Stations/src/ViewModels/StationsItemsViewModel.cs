/*
 * Stations view model that adds only a ZipFile text property to the shared base; it starts empty
 * and is set without change notification.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Stations.ViewModels
{
    public class StationsItemsViewModel : StationsViewModelBase
    {
        private string _zipfile = "";

        public string ZipFile
        {
            get => _zipfile;
            set
            {
                _zipfile = value;
            }
        }

        public StationsItemsViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        { }
    }
}
