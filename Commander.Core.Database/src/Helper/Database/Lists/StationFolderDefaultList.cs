/*
 * Builds one lazily created dictionary that maps each StationFolderDefault enum value to the
 * string its value converter returns. The constructor fills it through Update, and later Update
 * calls clear and rebuild the entries.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Converters.Database;
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.Database.Helper.Database.Lists
{
    public sealed class StationFolderDefaultList : Dictionary<StationFolderDefault, string>
    {
        #region Properties

        private static StationFolderDefaultList instance;

        public static StationFolderDefaultList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StationFolderDefaultList();
                }

                return instance;
            }
        }

        #endregion Properties

        private StationFolderDefaultList()
        {
            Update();
        }

        public void Update()
        {
            // Clearing first lets Update run repeatedly, since Add would throw on keys that are
            // already present.
            Clear();

            StationFolderDefaultValueConverter converter = new StationFolderDefaultValueConverter();

            foreach (StationFolderDefault item in Enum.GetValues(typeof(StationFolderDefault)))
            {
                // The converter gets null type, parameter and culture, and its result is cast to
                // string.
                Add(item, (string)converter.Convert(item, null, null, null));
            }
        }
    }
}
