/*
 * Maps the LeftToRight and RightToLeft profiler passage directions to their display text from
 * ProfilerPassageDirectionValueConverter. The map is held in one shared instance that is created
 * when Instance is first read, and the private constructor fills it by calling Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Converters.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Lists
{
    public sealed class ProfilerPassageDirectionsList : Dictionary<ProfilerPassageDirections, string>
    {
        #region Member
        private static ProfilerPassageDirectionsList instance;
        #endregion

        #region Properties
        public static ProfilerPassageDirectionsList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilerPassageDirectionsList();
                }
                return instance;
            }
        }
        #endregion

        #region Constructor
        private ProfilerPassageDirectionsList()
        {
            Update();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clearing first lets Update run again without Add throwing on duplicate keys. The
        /// converter gets null for its target type, parameter and culture, so only the direction
        /// value itself decides the text.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new ProfilerPassageDirectionValueConverter();

            Add(ProfilerPassageDirections.LeftToRight, (string)converter.Convert(ProfilerPassageDirections.LeftToRight, null, null, null));
            Add(ProfilerPassageDirections.RightToLeft, (string)converter.Convert(ProfilerPassageDirections.RightToLeft, null, null, null));
        }
        #endregion
    }
}
