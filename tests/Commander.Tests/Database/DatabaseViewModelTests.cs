/*
 * Checks that the database page view model, set to the measurement uncertainty page, exposes the
 * uncertainty parameters of the measurement held as CopiedMeasurement in the TQ measurements list.
 * The list is a shared singleton, so its previous copied measurement is saved and put back in
 * finally.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.ViewModels;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Database
{
    public class DatabaseViewModelTests
    {
        [Fact]
        public void UncertaintyPage_ShowsTheMeasurementUncertaintyParameters()
        {
            DatabaseEnvironment.Init(ProgramSession.TQ, () => DatabaseListModel.Instance.TQMeasurementsList != null);
            TQMeasurementsListObject list = DatabaseListModel.Instance.TQMeasurementsList;
            TQMeasurementObject previous = list.CopiedMeasurement;
            var measurement = new TQMeasurementObject();
            list.CopiedMeasurement = measurement;
            try
            {
                var page = new DatabasePagesViewModel(null) { PageType = DataPageTypes.Measurement_Uncertainty };

                // Assert.Same requires the very object from the measurement's setup, not an equal
                // copy.
                Assert.Same(measurement.MeasurementSetup.UncertaintyParam, page.UncertaintyParamMeasurement);
            }
            finally
            {
                list.CopiedMeasurement = previous;
            }
        }
    }
}
