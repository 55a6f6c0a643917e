/*
 * Schema commands view model that adds nothing to its base class except one initialization step,
 * which awaits the base initialization and then calls RegisterCommands.
 */
using System.Threading.Tasks;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connection;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile;

namespace Commander.Core.Schema.ViewModels
{
    public class SchemaCommandsViewModel : SchemaViewModelBase
    {
        /// <summary>
        /// The navigation service is only passed on to the base class; this constructor sets up
        /// nothing of its own.
        /// </summary>
        public SchemaCommandsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Commands are registered once the base initialization has completed.
            RegisterCommands();
        }
    }
}
