/*
 * Element names shared by the time series XML load and save code, so a name changed here changes
 * both what is written and what is read.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.TimeSeries.Xml
{
    internal class XmlTQTimeSeriesConstants
    {
        #region Fields

        internal const string XML_ROOT_TIMESERIES = "TimeSeries";

        internal const string XML_TIMESERIES_AMPLIFIERTYPE = "AmplifierType";
        internal const string XML_TIMESERIES_CURVETYPE = "CurveType";
        internal const string XML_TIMESERIES_INFO = "Info";
        internal const string XML_TIMESERIES_ID = "ID";
        internal const string XML_TIMESERIES_ITEM = "Item";
        internal const string XML_TIMESERIES_ITEMS = "Items";
        internal const string XML_TIMESERIES_OFFSET = "Offset";
        internal const string XML_TIMESERIES_MEASUREMENTID = "MeasurementID";
        /// <summary>
        /// Wraps Item elements that each hold a MeasurementID and a StartTime.
        /// </summary>
        internal const string XML_TIMESERIES_SENSORMEASUREMENTS = "SensorMeasurements";

        internal const string XML_TIMESERIES_ACTIVE = "Active";
        internal const string XML_TIMESERIES_SENSORID = "SensorID";
        internal const string XML_TIMESERIES_STARTTIME = "StartTime";
        internal const string XML_TIMESERIES_TIME = "Time";
        /// <summary>
        /// Ts, V and T are the timestamp, value and temperature children of each value Item under
        /// Items.
        /// </summary>
        internal const string XML_TIMESERIES_TIMESTAMP = "Ts";

        internal const string XML_TIMESERIES_VALUE = "V";
        internal const string XML_TIMESERIES_TEMPERATURE = "T";

        /// <summary>
        /// When loading, Version is read both inside Info and directly under the root; save writes
        /// it only under the root.
        /// </summary>
        internal const string XML_TIMESERIES_VERSION = "Version";

        #endregion Fields
    }
}
