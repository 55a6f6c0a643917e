/*
 * Maps the fixed moving-average byte values 1, 5, 12, 24, 48 and 96 to display strings produced by
 * a value converter, held in one lazily created shared dictionary. The constructor fills it, and
 * Update clears and rebuilds the entries from the converter.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableMovingAverageList : Dictionary<byte, string>
    {
        private static MeasurementTableMovingAverageList instance;
        public static MeasurementTableMovingAverageList Instance
        {
            get
            {
                // The instance is created on first access, so the converter first runs when the
                // list is first read.
                if (instance == null)
                {
                    instance = new MeasurementTableMovingAverageList();
                }

                return instance;
            }
        }

        private MeasurementTableMovingAverageList()
        {
            Update();
        }

        public void Update()
        {
            // Dictionary.Add throws on a key that is already present, so without this Clear a
            // second Update would fail at the first Add.
            Clear();

            var converter = new Core.Schema.Converters.Parameter.MeasurementTable.MeasurementTableMovingAverageValueConverter();

            // Only the byte value is passed to the converter; the target type, parameter and
            // culture arguments are null.
            Add(1, (string)converter.Convert((byte)1, null, null, null));
            Add(5, (string)converter.Convert((byte)5, null, null, null));
            Add(12, (string)converter.Convert((byte)12, null, null, null));
            Add(24, (string)converter.Convert((byte)24, null, null, null));
            Add(48, (string)converter.Convert((byte)48, null, null, null));
            Add(96, (string)converter.Convert((byte)96, null, null, null));
        }
    }
}
