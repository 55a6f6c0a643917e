/*
 * Holds the element and attribute names that the measurement XML readers and writers use. The
 * indentation mirrors where each name sits in the tree; for example, Version, Time, Creation, ID
 * and Copy sit under Info. The first group is the layout of a single measurement. The second is
 * the collection file, which has one Item per measurement carrying a File attribute. The class has
 * no access modifier, so it is internal to this assembly.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.Measurement.Xml
{
    class XmlTQMeasurementConstants
    {
        //Measurement
        public const string XML_ROOT_MEASUREMENT = "Measurement";
            public const string XML_MEASUREMENT_INFO = "Info";
                public const string XML_MEASUREMENT_VERSION = "Version";
                public const string XML_MEASUREMENT_TIME = "Time";
                public const string XML_MEASUREMENT_CREATION = "Creation";
                public const string XML_MEASUREMENT_ID = "ID";
                public const string XML_MEASUREMENT_COPY = "Copy";
                public const string XML_MEASUREMENT_CALCSTART = "CalcStart";
                public const string XML_MEASUREMENT_CALCEND = "CalcEnd";
            public const string XML_MEASUREMENT_TIMESERIES = "TimeSeries";
            public const string XML_MEASUREMENT_RESULT = "Result";
            public const string XML_MEASUREMENT_RESULTS = "Results";
                public const string XML_MEASUREMENT_DISCHARGE = "Discharge";
                public const string XML_MEASUREMENT_WATERLEVEL = "WaterLevel";
                public const string XML_MEASUREMENT_UNCERTAINTY = "Uncertainty";
            public const string XML_MEASUREMENT_LISTS = "Lists";
                public const string XML_MEASUREMENT_ACTIVE = "Active";

        //Collection MeasurementInfos
        public const string XML_ROOT_MEASUREMENTINFOS = "MeasurementInfos";
            /// <summary>
            /// This has the same value as XML_ROOT_MEASUREMENTINFOS, so a root-name check against
            /// either constant matches a root named MeasurementInfos.
            /// </summary>
            public const string XML_MEASUREMENTINFOS_MEASUREMENTINFOS = "MeasurementInfos";
                public const string XML_MEASUREMENTINFOS_ITEM = "Item";
                    public const string XML_MEASUREMENTINFOS_FILENAME = "File";
    }
}
