/*
 * Builds a lookup with one entry for each value of the time-base enum, each mapped to the text its
 * converter returns; the constructor fills it and Update can rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableTimeBaseTypesList : Dictionary<MeasurementTableTimeBaseTypes, string>
    {

        public MeasurementTableTimeBaseTypesList(SchemaObject schema)
        {
            Update(schema);
        }

        #region --- Public methods ---

        public void Update(SchemaObject schema)
        {
            Clear();

            var converter = new MeasurementTableTimeBaseTypesValueConverter();

            // Enum.GetValues yields every declared value, so a new enum member gets an entry with
            // no change here; two members sharing one number would make Add throw on the duplicate
            // key.
            foreach (var type in Enum.GetValues(typeof(MeasurementTableTimeBaseTypes)).Cast<MeasurementTableTimeBaseTypes>())
            {
                Add(type, (string)converter.Convert(type, null, null, null));
            }
        }

        #endregion

    }

}
