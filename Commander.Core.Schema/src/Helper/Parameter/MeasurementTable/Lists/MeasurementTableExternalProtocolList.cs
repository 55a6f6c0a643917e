/*
 * Maps the Index of each external protocol item to a localized label made of the "BaseProtocol"
 * string, a space and the index. For example, Index 2 yields that text followed by " 2". A
 * repeated Index makes Add throw ArgumentException.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Models;
using Commander.Core.Lng;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableExternalProtocolList : Dictionary<byte, string>
    {
        public MeasurementTableExternalProtocolList(SchemaObject schema)
        {
            Update(schema);
        }

        public void Update(SchemaObject schema)
        {
            Clear();

            var lngMng = LanguageMng.Instance;

            foreach (var value in schema.Parameter.InputSettings.ExternalProtocolItems)
            {
                Add(value.Index, string.Format("{0} {1}", lngMng.GetString("BaseProtocol"), value.Index));
            }
        }
    }
}
