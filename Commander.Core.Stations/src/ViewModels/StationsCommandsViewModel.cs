/*
 * Stations view model that registers the save-station mediator handler after base initialization,
 * so a mediator save message saves the copied station.
 */
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace Commander.Core.Stations.ViewModels
{
    public class StationsCommandsViewModel : StationsViewModelBase
    {
        public StationsCommandsViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        { }

        public override async Task Initialize()
        {
            await base.Initialize();

            RegisterCommands();
        }
    }
}
