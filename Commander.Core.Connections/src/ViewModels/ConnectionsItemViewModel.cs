/*
 * Adds nothing to ConnectionsViewModelBase; it exposes only the shared connection state and
 * commands.
 */
using MvvmCross.Navigation;


namespace Commander.Core.Connections.ViewModels
{
    public class ConnectionsItemViewModel : ConnectionsViewModelBase
    {
        public ConnectionsItemViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
