/*
 * Adds nothing to SchemaViewModelBase; all spectrum commands and singleton properties come from
 * inheritance.
 */
namespace Commander.Core.Schema.ViewModels
{
    using MvvmCross.Navigation;

    public class SpectrumInfoViewModel : SchemaViewModelBase
    {
        public SpectrumInfoViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
