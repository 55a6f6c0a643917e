/*
 * Maps every SynchronizeModes value except None to the text its value converter returns, held in
 * one shared dictionary that is built on first access and can be rebuilt later by calling Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Database.Converters.Synchronize;

namespace Commander.Core.Database.Helper.Synchronize.Lists
{
    public sealed class SynchronizeModesList : Dictionary<SynchronizeModes, string>
    {
        /*
        * Singleton.
        */

        private static SynchronizeModesList _instance;

        public static SynchronizeModesList Instance
        {
            get
            {
                return _instance ?? (_instance = new SynchronizeModesList());
            }
        }

        private SynchronizeModesList()
        {
            Update();
        }

        public void Update()
        {
            // Clearing first lets Update run again without Add failing on keys that are already
            // present.
            Clear();

            var Converter = new SynchronizeModesValueConverter();

            // Insert all.
            foreach (SynchronizeModes Mode in System.Enum.GetValues(typeof(SynchronizeModes)))
            {
                // None gets no entry, so looking it up fails.
                if (Mode != SynchronizeModes.None)
                {
                    // Only the mode itself is passed; the converter's target type, parameter and
                    // culture are null.
                    Add(Mode, (string)Converter.Convert(Mode, null, null, null));
                }
            }
        }
    }
}
