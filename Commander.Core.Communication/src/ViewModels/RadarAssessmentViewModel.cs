/*
 * Binds the assistant's navigation buttons, dialog-mode choice, file commands and parameter help
 * to the view. Each command property builds a new command on every read. Every command forwards to
 * the assistant object, except Back, which chooses between cancelling a running job and closing
 * the screen.
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.RadarAssessment.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
    /// <summary>
    /// Screen model for the radar assessment assistant; navigation commands forward to the
    /// RadarAssessment object, which is created and started in the constructor and disposed when
    /// the view is destroyed.
    /// </summary>
    public class RadarAssessmentViewModel : ViewModelBase
    {
        readonly RadarAssessmentObject _radarassessment;
        public RadarAssessmentObject RadarAssessment { get => _radarassessment; }

        ParameterInfoItem _parameterinfo;
        public ParameterInfoItem ParameterInfo
        {
            get { return _parameterinfo; }
            set
            {
                _parameterinfo = value;
                RaisePropertyChanged(() => ParameterInfo);
            }
        }


        public RadarAssessmentViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
            // Start runs in the constructor, so the step list is built as soon as the view model
            // exists.
            _radarassessment = new RadarAssessmentObject(NavigationService);
            RadarAssessment.Start();
        }


        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
        }


        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Disposes only when the view is finishing; a destroy with viewFinishing false keeps
            // the assistant alive.
            if (viewFinishing)
            {
                _radarassessment.Dispose();
            }
            base.ViewDestroy(viewFinishing);
        }


        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(Back);

        /// <summary>
        /// When no job is in progress, Back asks CheckClose, disconnects only when
        /// InitialConnection is false and the connection is up, then closes this view model. During
        /// a job it only cancels the job and the screen stays open.
        /// </summary>
        async Task Back()
        {
            if (!RadarAssessment.IsProgress)
            {
                if (await RadarAssessment.CheckClose())
                {
                    if (!RadarAssessment.InitialConnection && RadarAssessment.Connection.IsConnected)
                    {
                        await RadarAssessment.Disconnect();
                    }
                    await NavigationService.Close(this);
                }
            }
            else
            {
                await CancelJob();
            }
        }


        public IMvxAsyncCommand StepBackCommand => new MvxAsyncCommand(StepBack);

        async Task StepBack()
        {
            await RadarAssessment.StepBackAsync();
        }


        public IMvxAsyncCommand StepNextCommand => new MvxAsyncCommand(StepNext);

        async Task StepNext()
        {
            await RadarAssessment.StepNextAsync();
        }


        public IMvxAsyncCommand StepHomeCommand => new MvxAsyncCommand(StepHome);

        async Task StepHome()
        {
            await RadarAssessment.StepHome();
        }


        public IMvxAsyncCommand<RadarAssessmentDialogModes> DialogModeCommand => new MvxAsyncCommand<RadarAssessmentDialogModes>(DialogMode);

        /// <summary>
        /// Stores the chosen mode first, then advances one step through the async path.
        /// </summary>
        async Task DialogMode(RadarAssessmentDialogModes dialogmode)
        {
            RadarAssessment.DialogMode = dialogmode;
            await RadarAssessment.StepNextAsync();
        }


        public IMvxAsyncCommand CancelJobCommand => new MvxAsyncCommand(CancelJob);

        async Task CancelJob()
        {
            await RadarAssessment.CancelJob();
        }


        public IMvxAsyncCommand OpenFileCommand => new MvxAsyncCommand(OpenFile);

        async Task OpenFile()
        {
            await RadarAssessment.OpenFile();
        }


        public IMvxCommand SaveFileCommand => new MvxCommand(SaveFile);

        void SaveFile()
        {
            RadarAssessment.SaveFile();
        }


        public IMvxCommand<string> ParamInfoCommand => new MvxCommand<string>(ParamInfo);

        /// <summary>
        /// A null or empty id clears the help; otherwise the info comes from the parameter info
        /// list of the currently selected schema.
        /// </summary>
        void ParamInfo(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                ParameterInfo = SchemaListObject.Instance.SelectedSchema.Parameter.ParameterInfoList.ParameterInfo(id);
            }
            else
            {
                ParameterInfo = null;
            }
        }
    }
}
