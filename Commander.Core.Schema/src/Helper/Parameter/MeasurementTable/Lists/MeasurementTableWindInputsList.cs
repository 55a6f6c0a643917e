/*
 * Builds a one-entry lookup that holds the wind measurement kind and its display text from the
 * sensor measurement converter; the constructor fills it through Update.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableWindInputsList : Dictionary<MeasurementTableParameterSensorMeasurements, string>
    {
        public MeasurementTableWindInputsList()
        {
            Update();
        }

        #region --- Public methods ---

        public void Update()
        {
            // Clearing first keeps a repeated Update call from throwing on the Wind key that is
            // already present.
            Clear();
            var converter = new MeasurementTableParameterSensorMeasurementValueConverter();
            Add(MeasurementTableParameterSensorMeasurements.Wind, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Wind, null, null, null));
        }

        #endregion

    }
}
