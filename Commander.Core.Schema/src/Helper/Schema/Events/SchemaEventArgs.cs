/*
 * Extends DataEventArgs with three public fields, all set by the constructor: an EventTypes value,
 * a string value and the SchemaItem involved.
 */
using System;
using Melvato.Core.Connection;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Schema.Helper.Schema.Events
{
    public class SchemaEventArgs : DataEventArgs
    {
        public EventTypes Type;
        public string Value;
        public SchemaItem Item;

        public SchemaEventArgs(EventTypes type, string value, SchemaItem item)
        {
            Type = type;
            Value = value;
            Item = item;
        }
    }
}
