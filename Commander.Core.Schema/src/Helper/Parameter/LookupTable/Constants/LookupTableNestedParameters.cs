/*
 * Pairs a schema with a lookup table type as two settable properties.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.LookupTable.Constants
{
    public class LookupTableNestedParameters
    {
        #region Properties

        public SchemaObject Schema { get; set; }

        public LookupTableType Type { get; set; }

        #endregion Properties
    }
}
