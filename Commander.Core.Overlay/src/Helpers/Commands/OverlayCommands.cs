/*
 * Opens the calculation input dialog for a chosen calculation type while the session's PopupMode
 * flag is raised. A new analog input object, built on an empty schema, carries the type into
 * navigation. The method completes once the navigation call returns.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Commander.Core.Overlay.ViewModels;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Calculation;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Overlay.Helpers.Commands
{
    public class OverlayCommands
    {
        #region Methods

        public async static Task SensorCalculation(IMvxNavigationService navigationservice, SensorDatabaseCalculationTypes calculationtype)
        {
            // The finally block lowers PopupMode again even if navigation throws. The dialog's
            // result is not used here.
            try {
                ConfigSession.Instance.PopupMode = true;
                SensorDatabaseInputAnalogObject inputparam = new SensorDatabaseInputAnalogObject(new SchemaObject()) {
                    CalculationType = calculationtype
                };
                await navigationservice.Navigate<OverlayDialogInputCalculationViewModel, SensorDatabaseBaseInputObject, SensorDatabaseCalculationObject>(inputparam);
            } finally {
                ConfigSession.Instance.PopupMode = false;
            }
        }
        #endregion
}
}
