/*
 * Drives the overlay screen that shows live measurement values. Initialization prepares a new
 * measurement plot and the screen flags, and the device connection is routed while the view is
 * shown. Commands start and stop value polling, save or clear the data, and stop spectrum mode.
 * While the view is subscribed, each new-values event from the measurement list sets WaitCount to
 * zero and, if no loop is running, starts a background loop that adds one to WaitCount for every
 * full second without another event. Leaving the view unroutes the connection, detaches the
 * handler and cancels that loop; stopping polling also cancels it and puts WaitCount back to 1.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.Commands;

using MvvmCross.Navigation;

using Commander.Core.Communication.Helpers.Commands;

using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Measurement;

using Commander.Core.Base.Helpers.Device;

using Commander.Core.Data.Helper.DataChannels;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayMeasurementValuesViewModel : OverlaySetupBaseViewModel
    {
        /// <summary>
        /// Has no change notification; it starts true and is set only once, in Initialize, where
        /// overlay modes 1, 2 and 3 turn it off.
        /// </summary>
        public bool AdjustActive
        {
            get
            {
                return _adjustactive;
            }
        }
        private bool _adjustactive = true;

        /// <summary>
        /// Read-only flag filled in Initialize from the schema's device type, with no change
        /// notification.
        /// </summary>
        public bool HasTime
        {
            get
            {
                return _hastime;
            }
        }
        private bool _hastime = false;

        #region WaitCount

        /// <summary>
        /// Counts whole seconds since the last new-values event. Example: values arrive, the count
        /// drops to 0, and after three quiet seconds the loop has raised it to 3.
        /// </summary>
        public uint WaitCount
        {
            get
            {
                return _waitcount;
            }
            set
            {
                _waitcount = value;
                RaisePropertyChanged(() => WaitCount);
            }
        }
        /// <summary>
        /// Starts at 1, and StopValuesPolling resets it to 1, so it only reads 0 after values have
        /// arrived.
        /// </summary>
        private uint _waitcount = 1;

        #endregion WaitCount

        #region MeasurementValuesIsVisible

        public Boolean MeasurementValuesIsVisible
        {
            get
            {
                return _measurementvaluesisvisible;
            }
            set
            {
                if (_measurementvaluesisvisible != value)
                {
                    _measurementvaluesisvisible = value;
                    RaisePropertyChanged(() => MeasurementValuesIsVisible);
                }
            }
        }
        private bool _measurementvaluesisvisible = true;

        #endregion MeasurementValuesIsVisible

        #region SelfCheckIsVisible

        public Boolean SelfCheckIsVisible
        {
            get
            {
                return _selfcheckisvisible;
            }
            set
            {
                if (_selfcheckisvisible != value)
                {
                    _selfcheckisvisible = value;
                    RaisePropertyChanged(() => SelfCheckIsVisible);
                }
            }
        }
        private bool _selfcheckisvisible = true;

        #endregion SelfCheckIsVisible

        public OverlayMeasurementValuesViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// The loop sets this before each one-second delay and the event handler clears it, so a
        /// second counts only if no values arrived during it. Example: values arriving halfway
        /// through a tick clear the flag, so that tick adds nothing.
        /// </summary>
        private bool _updatewaitcount;
        /// <summary>
        /// StartNew with an async delegate returns the outer task, which finishes at the delegate's
        /// first await, wrapping the inner task that runs the loop.
        /// </summary>
        private Task<Task> _waittask;
        /// <summary>
        /// A fresh source is created each time the loop is restarted; ViewDisappeared and
        /// StopValuesPolling cancel it.
        /// </summary>
        private CancellationTokenSource _waitcancellationtokensource;

        public override async Task Initialize()
        {
            await base.Initialize();

            Schema.MeasurementList.DataPlot.CreateNewMeasurementPlot(Schema, false);

            OverlayObject.HomeButtonVisible = true;

            // Any overlay mode other than 1, 2 or 3 leaves AdjustActive at its default of true.
            switch (SchemaHelper.OverlayMode(Schema))
            {
                case 1:
                case 2:
                case 3:
                    {
                        _adjustactive = false;
                        break;
                    }
            }

            _hastime = DeviceHelper.DeviceHasTimeSetting(Schema.DeviceTypeID);

            if (Schema != null)
            {
                // Subscribed here and again in ViewAppeared, which detaches first so the handler
                // is never attached twice. It is removed in ViewDisappeared.
                Schema.MeasurementList.OnNewMeasurementValues += DoNewMeasurementValues;
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (Schema != null)
            {
                Schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
                Schema.MeasurementList.OnNewMeasurementValues += DoNewMeasurementValues;
            }

            // Routing and unrouting are done only when a connection is possible, so the two stay
            // paired across appear and disappear.
            if (Connection.IsPossible)
            {
                CommunicationCommands.RouteWithoutBeQuiet(NavigationService);
            }
        }

        public override void ViewDisappeared()
        {
            if (Connection.IsPossible)
            {
                // Wait blocks the calling thread until unrouting has finished, before the handler
                // is detached.
                CommunicationCommands.Unroute(NavigationService).Wait();
            }

            if (Schema != null)
            {
                Schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
            }

            if (_waitcancellationtokensource != null)
            {
                // The loop only checks the token between delays, so it stops up to one second
                // after this call.
                _waitcancellationtokensource.Cancel();
            }

            base.ViewDisappeared();
        }

        public IMvxAsyncCommand StartValuesPollingCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StartValuesPolling());
            }
        }
        private async Task StartValuesPolling()
        {
            // Disables the view while the device call runs; the finally block turns it back on
            // even if the call throws.
            IsEnabled = false;
            try
            {
                switch (Schema.DeviceTypeID)
                {
                    // These three device types pass true as an extra argument; every other type
                    // uses the two-argument call.
                    case DeviceConstants.DEV_BYTE_RX30:
                    case DeviceConstants.DEV_BYTE_RXEX:
                    case DeviceConstants.DEV_BYTE_RXFW4:
                    {
                        await CommunicationCommands.StartValuesPolling(NavigationService, Schema, true);
                        break;
                    }
                    default:
                    {
                        var mode = SchemaHelper.OverlayMode(Schema);

                        await CommunicationCommands.StartValuesPolling(NavigationService, Schema);
                        break;
                    }
                }
            }
            finally
            {
                IsEnabled = true;
            }           
        }

        public IMvxAsyncCommand StopValuesPollingCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StopValuesPolling());
            }
        }
        private async Task StopValuesPolling()
        {
            IsEnabled = false;
            try
            {
                // Resets the counter before the loop is cancelled, so it reads 1 again until new
                // values arrive.
                WaitCount = 1;

                if (_waitcancellationtokensource != null)
                {
                    _waitcancellationtokensource.Cancel();
                }
                
                await CommunicationCommands.StopValuesPolling(NavigationService);
            }
            finally
            {
                IsEnabled = true;
            }
        }

        public IMvxCommand SaveValuesCommand
        {
            get
            {
                return new MvxCommand(() => SaveValues());
            }
        }
        private void SaveValues()
        {
            Schema.MeasurementList.DataFile.Save();
        }

        public MvxCommand ClearValuesCommand
        {
            get
            {
                return new MvxCommand(() => ClearValues());
            }
        }
        /// <summary>
        /// Clears the stored data, then raises a visibility change on each filtered item's legend
        /// series.
        /// </summary>
        private void ClearValues()
        {
            Schema.MeasurementList.ClearData();

            foreach (MeasurementItem item in Schema.MeasurementList.FilteredMeasurementItems)
            {
                item.LegendSeries.RaiseVisibilityChanged();
            }
        }

        public IMvxAsyncCommand StopSpectrumModeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StopSpectrumMode());
            }
        }
        private async Task StopSpectrumMode()
        {
            IsEnabled = false;
            try
            {
                await CommunicationCommands.StopSpectrumMode(NavigationService);
            }
            finally
            {
                IsEnabled = true;
            }
        }

        private void DoNewMeasurementValues(object sender, EventArgs e)
        {
            WaitCount = 0;

            // A new loop starts only if none was ever started or the last one was cancelled;
            // otherwise the running loop keeps counting from the reset value.
            if (_waittask == null || _waitcancellationtokensource == null || _waitcancellationtokensource.IsCancellationRequested)
            {
                _waitcancellationtokensource = new CancellationTokenSource();
                _waittask = Task.Factory.StartNew(() => WaitTimeTask(_waitcancellationtokensource.Token), _waitcancellationtokensource.Token);
            }
            _updatewaitcount = false;
        }
        private async Task WaitTimeTask(CancellationToken cancellationtoken)
        {
            // Each pass waits one second and adds one only if the flag survived the delay, then
            // clears the flag.
            while (cancellationtoken.IsCancellationRequested == false)
            {
                _updatewaitcount = true;
                await Task.Delay(TimeSpan.FromSeconds(1));
                if (_updatewaitcount == true)
                {
                    WaitCount++;
                }
                _updatewaitcount = false;
            }
        }
    }
}
