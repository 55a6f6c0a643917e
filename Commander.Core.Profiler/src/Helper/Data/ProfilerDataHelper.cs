/*
 * Resolves which measurement and which profile profiler code should work on. The choice depends on
 * the global program mode and, in Data mode, on the session's data type. Both methods return null
 * when no case matches, and callers such as the converters then fall back to other sources.
 */
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profiler.Models;

namespace Commander.Core.Profiler.Helper.Data
{
    public class ProfilerDataHelper
    {
        /// <summary>
        /// Gets the current active measurement object
        /// </summary>
        public static ProfilerMeasurementObject ActiveMeasurement()
        {
            // Data mode yields the copied measurement only when the session data type is a
            // profiler measurement; Profiler mode yields the dialog singleton's measurement.
            switch (ConfigObject.Instance.ProgramMode)
            {
                case ProgramMode.Data:
                    if (ConfigSession.Instance.DataType == DataTypes.ProfilerMeasurement) return DatabaseListModel.Instance.ProfilerMeasurementsList.CopiedMeasurement;
                    break;
                case ProgramMode.Profiler:
                    return ProfilerMeasurementDialogObject.Instance.Measurement;
            }
            return null;
        }

        /// <summary>
        /// Gets the current active profile object
        /// </summary>
        public static ProfilerProfileObject ActiveProfile()
        {
            switch (ConfigObject.Instance.ProgramMode)
            {
                case ProgramMode.Data:
                    switch (ConfigSession.Instance.DataType)
                    {
                        case DataTypes.ProfilerMeasurement:
                            // The profile is read through CopiedMeasurement, so that measurement
                            // must be set whenever this case applies.
                            return DatabaseListModel.Instance.ProfilerMeasurementsList.CopiedMeasurement.Profile;
                        case DataTypes.ProfilerProfile:
                            return DatabaseListModel.Instance.ProfilerProfilesList.CopiedProfile;
                    }
                    break;
                case ProgramMode.Profiler:
                    // In Profiler mode the dialog's Measurement must be non-null, since its
                    // Profile is read directly.
                    return ProfilerMeasurementDialogObject.Instance.Measurement.Profile;
            }
            return null;
        }
    }
}
