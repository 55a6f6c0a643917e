/*
 * Backs the radar gun view. It exposes the selected station and the selected connection
 * parameters, read from the inherited lists on every access so they follow the current selection.
 * It also turns a page change reported by the view into a new schema selection.
 */
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connections.Models;
using Commander.Core.Connection;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.ViewModels
{
    public class RadarGunViewModel : SchemaViewModelBase
    {
        /// <summary>
        /// Ruft den Stationseintrag ab, der der ausgewählten Station in der Stationsliste entspricht.
        /// </summary>
        public StationObject Station
        {
            get
            {
                return StationsList.SelectedStation;
            }
        }

        public ConnectionParamObject ConnectionParam
        {
            get
            {
                return ConnectionsList.SelectedConnection;
            }
        }

        #region [Konstruktor]
        public RadarGunViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
        #endregion



        public IMvxCommand ItemPageChangedCommand { get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); } }
        /// <summary>
        /// The only effect is replacing the shared schema list's selection with this page's schema.
        /// A null page fails here, because its Schema is read directly.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }

    }
}
