/*
 * Adds nothing to SchemaViewModelBase beyond passing the navigation service to its constructor.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Schema.ViewModels
{
    public class DevicesViewModel
        : SchemaViewModelBase
    {
        public DevicesViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice) { }
    }
}
