/*
 * Refresh helpers for the tracer options view model. Each one forwards to the shared singleton
 * models, and the list and plot refreshes also broadcast a mediator message so that measurement
 * colleagues can redraw.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Database.Models;
using Commander.Core.Base.ViewModels;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
    {
        #region Methods

        private void UpdateLists()
        {
            Config.UpdateLists();
            DatabaseListModel.Instance.UpdateLists();
            SynchronizeObject.Instance.UpdateLists();
            // The broadcast is sent after all three list refreshes, so any colleague that reads
            // those shared lists in response sees the updated contents.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS, null);
        }

        private void UpdateValues()
        {
            DatabaseListModel.Instance.UpdateValues();
        }

        private void UpdatePlots(object args)
        {
            DatabaseListModel.Instance.UpdateListsPlots();
            // Notifies colleagues only after the plot lists have been rebuilt.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, null);
        }

        private void UpdateCalculation()
        {
            DatabaseListModel.Instance.UpdateCalculations(null);
        }        
               
        #endregion
    }
}
