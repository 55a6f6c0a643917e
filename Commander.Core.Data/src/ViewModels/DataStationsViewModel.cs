/*
 * Gives the data stations page every shared property and command of DataViewModelBase, adding no
 * members of its own.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Commander.Core.Stations.ViewModels;
using Commander.Core.Data.Models;

namespace Commander.Core.Data.ViewModels
{
    public class DataStationsViewModel : DataViewModelBase
    {
        public DataStationsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
    }
}
