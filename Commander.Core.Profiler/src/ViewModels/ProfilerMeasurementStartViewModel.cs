namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementStartViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementStartViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementStartViewModel" /> class.
        /// </summary>
        public ProfilerMeasurementStartViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
    }
}
