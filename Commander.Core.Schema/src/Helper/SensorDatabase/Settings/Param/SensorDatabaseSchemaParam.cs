/*
 * One schema parameter whose Value prefers ID and falls back to Text when ID is null or empty.
 * Index reads "NOT_SET" until assigned.
 */
using System;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseSchemaParam
    {
        public string ID { get; set; }
        public string Text { get; set; }
        public string Value
        {
            get
            {
                if (!String.IsNullOrEmpty(ID))
                {
                    return ID;
                }
                return Text;
            }
        }
        public String Index { get; set; } = "NOT_SET";
    }
}
