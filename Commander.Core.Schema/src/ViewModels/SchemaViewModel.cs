/*
 * Backs the main schema view. It exposes the selected station from the inherited station list and
 * keeps the inherited schema list's selection in step with the page the view reports as current.
 * Initialization only runs the base class setup.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connections.Models;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// Schemaview.
    /// </summary>
    public class SchemaViewModel : SchemaViewModelBase
    {
        public StationObject Station
        {
            get
            {
                return StationsList.SelectedStation;
            }
        }

        public SchemaViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }


        public IMvxCommand ItemPageChangedCommand { get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); } }
        /// <summary>
        /// The page must not be null, since its Schema is read directly. The assignment replaces
        /// any earlier selection in the shared list.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }
    }
}
