/*
 * Dialog view model that runs the tracer communication task handed over in Prepare and closes
 * itself with an integer result code. Initialize starts the job without awaiting it, so
 * initialization completes while the job is still running.
 */
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
    public class TracerDialogCommunicationViewModel : CommunicationBaseTaskViewModel,
        IMvxViewModel<TracerCommunicationTaskObject, ValueReference<int>>
    {
        public TracerDialogCommunicationViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        { }
        
        public void Prepare(TracerCommunicationTaskObject parameter)
        {
            CommunicationObject = parameter;
        }
        
        public override async Task Initialize()
        {
            await base.Initialize();
            PerformTask();
        }
        
        /// <summary>
        /// A result of 0 stays 0 unless a warning reports SensorCalibrationIDNotFound, in which
        /// case the error helper supplies the code. A failed job that was cancelled returns 98, and
        /// the helper maps any other failure.
        /// </summary>
        async Task PerformTask()
        {
            int result = await CommunicationObject.PerformJob();

            if (result == 0)
            {
                if (CommunicationObject.Infos.HasFlag(Helpers.Constants.CommunicationInfos.Warning)
                  && CommunicationObject.Warnings.HasFlag(Helpers.Constants.CommunicationWarnings.SensorCalibrationIDNotFound))
                {
                    result = CommunicationTaskErrorsHelper.CommunicationErrors(CommunicationObject);
                }
            }
            else if (CommunicationObject.IsCancel())
            {
                result = 98;
            }
            else
            {
                result = CommunicationTaskErrorsHelper.CommunicationErrors(CommunicationObject);
            }

            await NavigationService.Close(this, new ValueReference<int>(result));
        }
    }
}
