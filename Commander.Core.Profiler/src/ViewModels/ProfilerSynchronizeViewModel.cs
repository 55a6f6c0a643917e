/*
 * Adapts the shared synchronize screen to profiler data. It exposes the synchronize object's
 * measurements and profiles lists and forwards the profile-import command. After a successful
 * update of either profiler type, it selects the updated item by ID and refreshes that list before
 * the base handling runs.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Database;

using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.ViewModels;

namespace Commander.Core.Profiler.ViewModels
{
    public class ProfilerSynchronizeViewModel : DatabaseSynchronizeViewModel
    {

        public ProfilerMeasurementsListObject SynchronizeProfilerMeasurementsList => SynchronizeObject.ProfilerMeasurementsList;

        public ProfilerProfilesListObject SynchronizeProfilerProfilesList => SynchronizeObject.ProfilerProfilesList;

        public ProfilerSynchronizeViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        #region Import Commander Profile

        public IMvxCommand OpenImportCommanderProfileCommand
        {
            get => new MvxCommand(() => OpenImportCommanderProfile());
        }

        void OpenImportCommanderProfile()
        {
            SynchronizeObject.OpenImportCommanderProfile();
        }

        #endregion

        #region Update

        /// <summary>
        /// Only `result` 0 triggers the profiler-specific work. The selection moves only when
        /// `data` has the matching type, but the list's properties are refreshed either way. Other
        /// data types fall straight through, and `base.DoUpdate` is always called.
        /// </summary>
        public override void DoUpdate(DataTypes datatype, DatabaseBaseObject data, int result)
        {
            if (result == 0)
            {
                switch (datatype)
                {
                    case DataTypes.ProfilerMeasurement:
                        if (data != null && data is ProfilerMeasurementObject)
                            SynchronizeProfilerMeasurementsList.SelectedID = (data as ProfilerMeasurementObject).ID;
                        SynchronizeProfilerMeasurementsList.UpdateProperties();
                        break;
                    case DataTypes.ProfilerProfile:
                        if (data != null && data is ProfilerProfileObject)
                            SynchronizeProfilerProfilesList.SelectedID = (data as ProfilerProfileObject).ID;
                        SynchronizeProfilerProfilesList.UpdateProperties();
                        break;
                }
            }

            base.DoUpdate(datatype, data, result);
        }
        #endregion
    }
}
