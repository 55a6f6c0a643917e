/*
 * Drives the step where the radar velocity parameters of the selected schema are edited for the
 * measurement, using the shared SchemaListObject.Instance.SelectedSchema. Initialize builds a
 * fresh editor on the measurement and loads the schema's current parameters into it. Next writes
 * the edits back and, if the schema is marked modified, opens the communication view to send the
 * parameters before advancing.
 */
using Commander.Core.Schema.Models;
using System.Threading.Tasks;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementSchemaParameterViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementSchemaParameterViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilerMeasurementSchemaParameterViewModel"/> class.
        /// </summary>
        /// <param name="navigationservice">The navigation service.</param>
        public ProfilerMeasurementSchemaParameterViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        /// <summary>
        /// Initialize as an asynchronous operation.
        /// </summary>
        /// <returns>Task.</returns>
        public override async Task Initialize()
        {
            await base.Initialize();

            // A new editor object is created each time the step initializes, replacing any earlier
            // one on the measurement.
            Measurement.RadarVelocity = new Schema.Helper.Parameter.RadarVelocity.RadarVelocityObject(SchemaListObject.Instance.SelectedSchema);
            Measurement.RadarVelocity.CopyParameterToEditor(SchemaListObject.Instance.SelectedSchema.Parameter.RadarVelocity);
        }
        /// <summary>
        /// Nexts this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Next()
        {
            // The edits are written into the schema first, and the Modified flag is checked
            // afterwards.
            Measurement.RadarVelocity.UpdateSchema(SchemaListObject.Instance.SelectedSchema);
            if (SchemaListObject.Instance.SelectedSchema.Modified)
            {
                Communication.Helpers.Constants.CommunicationSpecialParam communicationSpecialParam = Communication.Helpers.Constants.CommunicationSpecialParam.None;
                // The navigation is awaited, so base.Next runs only after the communication view
                // returns; its result is not checked, so the step advances either way.
                await NavigationService.Navigate<Communication.ViewModels.CommunicationSchemaViewModel, Communication.Helpers.Constants.CommunicationParameter>(new Communication.Helpers.Constants.CommunicationParameter()
                {
                    Job = Communication.Helpers.Constants.CommunicationJobs.SendParamDeviceModified,
                    SpecialParam = communicationSpecialParam,
                    Command = ""
                });
            }
            await base.Next();
        }
    }
}
