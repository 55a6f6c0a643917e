/*
 * After base initialization, registers the save handler with the mediator so
 * MEDIATOR_SAVECONNECTION messages run SaveConnection from the shared base class.
 */
using System.Threading.Tasks;
using MvvmCross.Navigation;


namespace Commander.Core.Connections.ViewModels
{
    public class ConnectionsCommandsViewModel : ConnectionsViewModelBase
    {
        public ConnectionsCommandsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }


        public override async Task Initialize()
        {
            await base.Initialize();

            RegisterCommands();
        }
    }
}
