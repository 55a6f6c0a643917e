/*
 * Maps every TargetDevices enum value to the string its value converter returns, held in one
 * lazily created shared dictionary that Update can rebuild.
 */
using Commander.Core.Communication.Converters;
using Commander.Core.Communication.Helpers.Constants;
using System;
using System.Collections.Generic;

namespace Commander.Core.Communication.Helpers.Lists
{
    public sealed class TargetDeviceList : Dictionary<TargetDevices, string>
    {
        private static TargetDeviceList instance;

        public static TargetDeviceList Instance
        {
            get
            {
                // Created on first access; the private constructor fills it.
                if (instance == null)
                {
                    instance = new TargetDeviceList();
                }
                return instance;
            }
        }


        private TargetDeviceList()
        {
            Update();
        }


        public void Update()
        {
            // Clearing first matters because Add throws on a key already present.
            Clear();

            TargetDeviceValueConverter converter = new TargetDeviceValueConverter();

            foreach (TargetDevices mode in Enum.GetValues(typeof(TargetDevices)))
            {
                // Only the value is passed; the other converter arguments are null.
                this.Add(mode, (string)converter.Convert(mode, null, null, null));
            }
        }
    }
}
