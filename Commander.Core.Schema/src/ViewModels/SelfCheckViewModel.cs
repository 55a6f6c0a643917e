/*
 * Adds nothing to SchemaViewModelBase and takes all shared schema commands through inheritance.
 */
namespace Commander.Core.Schema.ViewModels
{
    using MvvmCross.Navigation;

    public class SelfCheckViewModel : SchemaViewModelBase
    {
        public SelfCheckViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
