/*
 * Adds nothing to SchemaViewModelBase; its constructor only passes the navigation service on.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Schema.ViewModels
{
    public class MeasurementItemsViewModel
        : SchemaViewModelBase
    {
        public MeasurementItemsViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice) { }
    }
}
