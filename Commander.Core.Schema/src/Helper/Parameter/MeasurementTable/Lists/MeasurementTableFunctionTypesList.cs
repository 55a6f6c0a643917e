/*
 * Lists every MeasurementTableFunctionTypes member except None with its converter label. The two
 * lookup-table members are added only while the matching lookup table list in the schema
 * parameters is Active. Update clears first, so calling it again reflects changed Active flags.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableFunctionTypesList : Dictionary<MeasurementTableFunctionTypes, string>
    {
        public MeasurementTableFunctionTypesList(SchemaObject schema)
        {
            Update(schema);
        }

        public void Update(SchemaObject schema)
        {
            Clear();

            var converter = new MeasurementTableFunctionTypesValueConverter();

            // Enum.GetValues yields each declared member, so a member added to the enum gets an
            // entry through the default branch unless it is given its own case.
            foreach (MeasurementTableFunctionTypes type in Enum.GetValues(typeof(MeasurementTableFunctionTypes)))
            {
                switch (type)
                {
                    case MeasurementTableFunctionTypes.LookupTableA:
                        if (schema.Parameter.LookupTableListA.Active)
                            Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                    case MeasurementTableFunctionTypes.LookupTableB:
                        if (schema.Parameter.LookupTableListB.Active)
                            Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                    // None is skipped here, so it never receives an entry.
                    case MeasurementTableFunctionTypes.None:
                        break;
                    default:
                        Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                }
            }
        }
    }
}
