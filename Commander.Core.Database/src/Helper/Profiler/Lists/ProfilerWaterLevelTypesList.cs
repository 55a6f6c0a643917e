/*
 * Maps four profiler water level types (InterpolationTemporal, Mean, StartValue and EndValue) to
 * their display text from ProfilerWaterLevelTypeValueConverter. The map lives in a single shared
 * instance that is built lazily on the first read of Instance. Its private constructor fills it
 * through Update, which can be called again to rebuild the entries.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Converters.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Lists
{
    public sealed class ProfilerWaterLevelTypesList : Dictionary<ProfilerWaterLevelTypes, string>
    {
        #region Member
        private static ProfilerWaterLevelTypesList instance;
        #endregion

        #region Properties
        public static ProfilerWaterLevelTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilerWaterLevelTypesList();
                }
                return instance;
            }
        }
        #endregion

        #region Constructor
        private ProfilerWaterLevelTypesList()
        {
            Update();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clear is needed because Dictionary.Add throws on an existing key. The four entries are
        /// listed by hand, so any other member of ProfilerWaterLevelTypes has no text here, and
        /// looking it up through the indexer throws KeyNotFoundException.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new ProfilerWaterLevelTypeValueConverter();

            Add(ProfilerWaterLevelTypes.InterpolationTemporal, (string)converter.Convert(ProfilerWaterLevelTypes.InterpolationTemporal, null, null, null));
            Add(ProfilerWaterLevelTypes.Mean, (string)converter.Convert(ProfilerWaterLevelTypes.Mean, null, null, null));
            Add(ProfilerWaterLevelTypes.StartValue, (string)converter.Convert(ProfilerWaterLevelTypes.StartValue, null, null, null));
            Add(ProfilerWaterLevelTypes.EndValue, (string)converter.Convert(ProfilerWaterLevelTypes.EndValue, null, null, null));
        }
        #endregion
    }
}
