/*
 * Base view model for overlay pages that run a job while showing progress. Initialize subscribes
 * to the navigation service's DidNavigate event, and when a navigation reaches this very instance
 * the handler calls StartJob. The subscription is removed only when the view is destroyed with
 * viewFinishing set. StartJob here only turns IsProgress on, and only while DoJob is true.
 * OnCloseJob turns it off again. Derived classes override StartJob, CancelJob and OnCloseJob to do
 * the actual work.
 */
using Commander.Core.Communication;
using Commander.Core.Communication.Helpers.Constants;
using MvvmCross.Commands;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.UserInteraction;
using MvvmCross;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connection;
using Melvato.Core.Common.Helpers.Values;
using System.Net.Sockets;
using System;
using Commander.Core.Communication.Models;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Overlay.Helpers.Events;
using Commander.Core.Base.ViewModels;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Overlay.Models;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayJobBaseViewModel : OverlayBaseViewModel
    {
        #region "private"

        string _progressmessage;
        private bool _isprogress;

        #endregion "private"

        #region "public"

        public string ProgressMessage
        {
            get => _progressmessage;
            set
            {
                _progressmessage = value;
                RaisePropertyChanged(() => ProgressMessage);
            }
        }

        /// <summary>
        /// Setting this updates the field, then mirrors the value into OverlayObject, then raises
        /// OnProgressChanged, then raises the binding notification, in that order.
        /// </summary>
        public bool IsProgress
        {
            get => _isprogress;
            set
            {
                _isprogress = value;

                OverlayObject.IsProgress = value;

                OnProgressChanged?.Invoke(this, new OverlayProgressEventArgs(_isprogress));

                RaisePropertyChanged(() => IsProgress);
            }
        }

        public bool DoJob
        {
            get => _dojob;
            set => _dojob = value;
        }
        /// <summary>
        /// Defaults to true, so the job starts on the first navigation unless DoJob is cleared
        /// before then.
        /// </summary>
        private bool _dojob = true;

        public OverlayJobBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // DidNavigate fires for every navigation, so the handler compares the target view
            // model with this instance before starting anything.
            NavigationService.DidNavigate += DidNavigate;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // The handler is unsubscribed only when the view is finishing. A view destroyed
                // without finishing keeps its subscription.
                NavigationService.DidNavigate -= DidNavigate;
            }

            base.ViewDestroy(viewFinishing);
        }

        void DidNavigate(object sender, MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs e)
        {
            if (e.ViewModel == this)
            {
                StartJob();
            }
        }

        #region RestartJob

        public IMvxCommand RestartJobCommand => new MvxCommand(() => RestartJob());

        /// <summary>
        /// DoJob is forced back to true, so a restart also works after the job was disabled.
        /// </summary>
        void RestartJob()
        {
            if (!DoJob)
            {
                DoJob = true;
            }

            StartJob();
        }

        #endregion RestartJob

        #region CancelJob

        /// <summary>
        /// CancelJob is empty here, so this command does nothing unless a derived class overrides
        /// CancelJob.
        /// </summary>
        public IMvxCommand CancelJobCommand => new MvxCommand(() => CancelJob());

        #endregion CancelJob

        #region Event

        public delegate void ProgressChangedEvent(object sender, OverlayProgressEventArgs e);
        public event ProgressChangedEvent OnProgressChanged;

        #endregion Event

        #region Communitation events

        public virtual void StartJob()
        {
            if (_dojob)
            {
                IsProgress = true;
            }
        }

        /// <summary>
        /// Its signature matches a plain EventHandler, so it can be attached to a job's close
        /// event.
        /// </summary>
        public virtual void OnCloseJob(object sender, System.EventArgs e)
        {
            IsProgress = false;
        }

        public virtual void CancelJob()
        {
        }

        #endregion Communitation events

        #endregion "public"
    }
}
