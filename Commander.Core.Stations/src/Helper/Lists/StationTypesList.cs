/*
 * Keeps one shared dictionary that maps each StationType except None to the string
 * StationTypeValueConverter gives for it. The instance is made on first access and filled at once,
 * and Update can rebuild it later.
 */
using Commander.Core.Stations.Converters;
using Commander.Core.Stations.Helper.Constants;
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.Stations.Helper.Lists
{
    public sealed class StationTypesList : Dictionary<StationType, String>
    {
        #region Singleton

        private static StationTypesList instance;

        private StationTypesList()
        {
            this.Update();
        }

        public static StationTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    // The constructor calls Update, so the instance is filled before it is
                    // returned.
                    instance = new StationTypesList();
                }
                return instance;
            }
        }

        #endregion Singleton

        public void Update()
        {
            // Clearing first lets Update run again, since Add throws on a key that is already
            // present.
            Clear();
            var tempConv = new StationTypeValueConverter();
            foreach (StationType stationType in Enum.GetValues(typeof(StationType)))
            {
                // None gets no entry, so lookups for it find nothing.
                if (stationType != StationType.None)
                {
                    // Only the enum value is passed to the converter, with the other three
                    // arguments null, and its result is cast to String.
                    Add(stationType, (String)tempConv.Convert(stationType, null, null, null));
                }
            }
        }
    }
}
