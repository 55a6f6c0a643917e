/*
 * Holds the settings of the plot range dialog: a minimum and maximum plot value, and a plot time
 * range that is kept inside configured bounds. Initialize loads the two plot values from
 * ConfigSession and the time range from the shared TracerMeasurementDialogObject singleton.
 * ApplyCommand writes all three back to the same places and closes with true. BackCommand closes
 * with false and writes nothing. If the view is destroyed while a close completion source is still
 * pending, that source is cancelled.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Tracer.Models;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// The bool parameter from the opener becomes TimeRange, and the bool result tells the caller
    /// whether Apply (true) or Back (false) closed the dialog.
    /// </summary>
    public class TracerDialogRangeViewModel : ViewModelBase, IMvxViewModel<ValueReference<bool>, ValueReference<bool>>
    {
        private int _plotvalueminimum;
        public int PlotValueMinimum
        {
            get { return _plotvalueminimum; }
            set
            {
                if (_plotvalueminimum != value)
                {
                    _plotvalueminimum = value;
                    RaisePropertyChanged(() => PlotValueMinimum);
                }
            }
        }

        /// <summary>
        /// The 1000 default only applies until Initialize replaces it with the session value.
        /// </summary>
        private int _plotvaluemaximum = 1000;
        public int PlotValueMaximum
        {
            get { return _plotvaluemaximum; }
            set
            {
                if (_plotvaluemaximum != value)
                {
                    _plotvaluemaximum = value;
                    RaisePropertyChanged(() => PlotValueMaximum);
                }
            }
        }

        private bool _timerange;
        public bool TimeRange
        {
            get { return _timerange; }
        }

        private int _plottimerange = ConfigConstants.CONFIG_DEF_PLOT_TIMERANGE;
        public int PlotTimeRange
        {
            get { return _plottimerange; }
            set
            {
                // The value is stored first and then clamped, so an entry outside the configured
                // bounds becomes the nearest bound. The change event fires on every set, even when
                // the value is unchanged.
                _plottimerange = value;
                if (_plottimerange < ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE)
                {
                    _plottimerange = ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE;
                }
                else if (_plottimerange > ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE)
                {
                    _plottimerange = ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE;
                }
                RaisePropertyChanged(() => PlotTimeRange);
            }
        }

        public TracerDialogRangeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// MvvmCross calls Prepare before Initialize. TimeRange has no setter, so this is the only
        /// place it is assigned.
        /// </summary>
        public void Prepare(ValueReference<bool> parameter)
        {
            _timerange = parameter.Value;
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            this.PlotValueMinimum = this.ConfigSession.PlotValueMinimum;
            this.PlotValueMaximum = this.ConfigSession.PlotValueMaximum;

            // This goes through the clamping setter, so an out-of-range value stored on the
            // singleton is corrected when the dialog opens.
            this.PlotTimeRange = TracerMeasurementDialogObject.Instance.PlotTimeRange;
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Cancelling the pending completion when the view finishes means anything awaiting it
            // does not wait forever.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        public IMvxAsyncCommand ApplyCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Apply(); });
            }
        }

        private async Task Apply()
        {
            // The values are written back before Close, so the caller sees them as soon as it
            // receives the true result.
            this.ConfigSession.PlotValueMinimum = this.PlotValueMinimum;
            this.ConfigSession.PlotValueMaximum = this.PlotValueMaximum;

            TracerMeasurementDialogObject.Instance.PlotTimeRange = this.PlotTimeRange;

            await this.NavigationService.Close(this, new ValueReference<bool>(true));
        }

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Back(); });
            }
        }

        /// <summary>
        /// Closes with false and leaves ConfigSession and the dialog singleton untouched, so any
        /// edits are discarded.
        /// </summary>
        private async Task Back()
        {
            await this.NavigationService.Close(this, new ValueReference<bool>(false));
        }
    }
}
