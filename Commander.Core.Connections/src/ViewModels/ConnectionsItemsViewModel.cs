/*
 * Has no members of its own; all bindable state and commands come from ConnectionsViewModelBase.
 */
using MvvmCross.Navigation;


namespace Commander.Core.Connections.ViewModels
{
    public class ConnectionsItemsViewModel : ConnectionsViewModelBase
    {
        public ConnectionsItemsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
