/*
 * Builds one shared dictionary that maps each SensorDatabaseParamTypes value to the text produced
 * by SensorDatabaseParamTypesValueConverter. The first read of Instance creates it and fills it
 * through Update, and any later Update call rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.Schema.Helper.SensorDatabase.Lists
{
    public sealed class SensorDatabaseParamTypeList : Dictionary<Constants.SensorDatabaseParamTypes, string>
    {
        private static SensorDatabaseParamTypeList instance;
        public static SensorDatabaseParamTypeList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SensorDatabaseParamTypeList();
                }

                return instance;
            }
        }

        private SensorDatabaseParamTypeList()
        {
            Update();
        }

        public void Update()
        {
            // Clearing first lets Update run again, because Add throws on a key that is already
            // present.
            Clear();
            var converter = new Commander.Core.Schema.Converters.SensorDatabase.SensorDatabaseParamTypesValueConverter();
            foreach (Constants.SensorDatabaseParamTypes type in Enum.GetValues(typeof(Constants.SensorDatabaseParamTypes)))
            {
                // Only the value is passed to Convert, and the cast throws if Convert does not
                // return a string.
                Add(type, (string)converter.Convert(type, null, null, null));
            }
        }
    }
}
