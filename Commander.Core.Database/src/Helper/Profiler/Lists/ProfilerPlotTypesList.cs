/*
 * Maps every defined profiler plot type to its display text from ProfilerPlotTypeValueConverter,
 * in one shared instance created on the first read of Instance. New enum members are picked up
 * without editing Update.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Converters.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Lists
{
    public sealed class ProfilerPlotTypesList : Dictionary<ProfilerPlotTypes, string>
    {
        #region Member
        private static ProfilerPlotTypesList instance;
        #endregion

        #region Properties
        public static ProfilerPlotTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilerPlotTypesList();
                }
                return instance;
            }
        }
        #endregion

        #region Constructor
        private ProfilerPlotTypesList()
        {
            Update();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clear runs before refilling so a repeated call does not hit Add's duplicate-key
        /// exception. Enum.GetValues returns the members sorted by their underlying value, so the
        /// entries are added in that order.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new ProfilerPlotTypeValueConverter();

            foreach (ProfilerPlotTypes plotType in Enum.GetValues(typeof(ProfilerPlotTypes)))
            {
                Add(plotType, (string) converter.Convert(plotType, null, null, null));
            }
        }
        #endregion
    }
}
