/*
 * Builds a lookup from four wind measurement types to the text its converter returns; the
 * constructor fills it, and Update can rebuild it.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableWindTypesList : Dictionary<MeasurementTableWindTypes, string>
    {
        public MeasurementTableWindTypesList()
        {
            Update();
        }

        #region --- Public methods ---

        public void Update()
        {
            // Clearing first lets Update run again without Add throwing on keys already present.
            Clear();
            var converter = new MeasurementTableWindTypesValueConverter();

            // The four types are listed explicitly rather than read from the enum, so any other
            // enum value gets no entry, and the entries are added in this order.
            Add(MeasurementTableWindTypes.SpeedAndDirection, (string)converter.Convert(MeasurementTableWindTypes.SpeedAndDirection, null, null, null));
            Add(MeasurementTableWindTypes.MaxSpeedAndDirection, (string)converter.Convert(MeasurementTableWindTypes.MaxSpeedAndDirection, null, null, null));
            Add(MeasurementTableWindTypes.Speed, (string)converter.Convert(MeasurementTableWindTypes.Speed, null, null, null));
            Add(MeasurementTableWindTypes.Direction, (string)converter.Convert(MeasurementTableWindTypes.Direction, null, null, null));
        }

        #endregion

    }

}
