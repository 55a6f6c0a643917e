/*
 * Maps the Percent and PointVelocity profiler calculation types to their display text from
 * ProfilerCalculationTypeValueConverter. The map is held in one shared instance that is built on
 * the first read of Instance, and its private constructor fills it through Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Converters.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Lists
{
    public sealed class ProfilerCalculationTypesList : Dictionary<ProfilerCalculationTypes, string>
    {
        #region Member
        private static ProfilerCalculationTypesList instance;
        #endregion

        #region Properties
        public static ProfilerCalculationTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilerCalculationTypesList();
                }
                return instance;
            }
        }
        #endregion

        #region Constructor
        private ProfilerCalculationTypesList()
        {
            Update();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clear runs first because Dictionary.Add throws on a key that is already present, so
        /// calling Update again rebuilds the map instead of failing. Only the two values listed
        /// here get an entry, and a converter result that is not a string makes the cast throw.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new ProfilerCalculationTypeValueConverter();

            Add(ProfilerCalculationTypes.Percent, (string)converter.Convert(ProfilerCalculationTypes.Percent, null, null, null));
            Add(ProfilerCalculationTypes.PointVelocity, (string)converter.Convert(ProfilerCalculationTypes.PointVelocity, null, null, null));
        }
        #endregion
    }
}
