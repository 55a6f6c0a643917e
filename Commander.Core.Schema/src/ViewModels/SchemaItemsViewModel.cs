using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connections.Models;
using Commander.Core.Connection;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;



namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// Klasse für den ItemsControl.
    /// 
    /// Dieses Steuerungselement denkt sich zusammen aus: SchemaInfo und SchemaCommands. 
    /// Die Methoden hierfür sind in den jeweilien Elementen beschrieben.
    /// </summary>
    public class SchemaItemsViewModel : SchemaViewModelBase
    {
        /// <summary>
        /// Holds no state of its own; the info and command parts come from the base class and the
        /// contained views.
        /// </summary>
        public SchemaItemsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
