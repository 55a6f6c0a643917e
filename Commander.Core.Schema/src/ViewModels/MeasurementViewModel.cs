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
    /// <summary>
    /// Klasse für Messwertansicht.
    /// 
    /// Das Measurement controle zeigt die Messung an. Dabei werden die verschiedenen
    /// Messwerte in unterschiedlichen Messgrößen angezeigt (Visueller Messwert und 
    /// einploter Messwert). 
    /// </summary>
    public class MeasurementViewModel : SchemaViewModelBase
    {
        /// <summary>
        /// Ruft den Stationseintrag ab, der der ausgewählten Station in der Stationsliste entspricht.
        /// </summary>
        public StationObject Station
        {
            get
            {
                // Reads the shared stations list each time, so it follows a change of selection
                // without any event from this view model; it is null while no station is selected.
                return StationsList.SelectedStation;
            }
        }


        public MeasurementViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }


        /// <summary>
        /// Each read builds a new command object, so the binding gets a fresh instance every time
        /// it asks.
        /// </summary>
        public IMvxCommand ItemPageChangedCommand { get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); } }
        /// <summary>
        /// Setting the selected schema on the shared list makes the page that was swiped to the
        /// active schema for every other view that reads that list.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }

    }
}
