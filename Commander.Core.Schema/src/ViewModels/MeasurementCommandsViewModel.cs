/*
 * Extends SchemaViewModelBase only by calling RegisterCommands after the awaited base
 * initialization, so registration runs once the base setup has finished.
 */
using System.Threading.Tasks;

using MvvmCross.Navigation;

namespace Commander.Core.Schema.ViewModels
{
    public class MeasurementCommandsViewModel
        : SchemaViewModelBase
    {
        public MeasurementCommandsViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice) { }

        public override async Task Initialize()
        {
            await base.Initialize();

            RegisterCommands();
        }

    }
}
