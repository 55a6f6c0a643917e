/*
 * Relies entirely on ConnectionsViewModelBase for the shared connection list, current connection
 * and commands.
 */
using MvvmCross.Navigation;


namespace Commander.Core.Connections.ViewModels
{
    public class ConnectionsViewModel : ConnectionsViewModelBase
    {
        public ConnectionsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
