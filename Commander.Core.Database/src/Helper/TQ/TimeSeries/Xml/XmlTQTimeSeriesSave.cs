/*
 * Writes a TQTimeSeriesObject to XML in the layout the time series loader reads, then marks the
 * object as saved.
 */
using System;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using static Commander.Core.Database.Helper.TQ.TimeSeries.Constants.TQTimeSeriesConstants;
using Commander.Core.Database.Helper.TQ.Convert;
using static Commander.Core.Database.Helper.TQ.TimeSeries.Xml.XmlTQTimeSeriesConstants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.TimeSeries.Xml
{
    internal class XmlTQTimeSeriesSave
    {
        #region Methods

        #region Internal

        /// <summary>
        /// xroot must be non-null because its Name is read at once. If it is not itself a
        /// TimeSeries element, a new TimeSeries child is added and filled. The method returns 0 on
        /// every path.
        /// </summary>
        internal static int SaveTimeSeriesXml(XElement xroot, TQTimeSeriesObject timeseries)
        {
            var xroot1 = xroot;
            if (xroot1.Name != XML_ROOT_TIMESERIES)
            {
                xroot1 = xroot.AddXElement(XML_ROOT_TIMESERIES);
            }

            xroot1.AddXElement(XML_TIMESERIES_VERSION, TIMESERIES_VERSION);
            xroot1.AddXElement(XML_TIMESERIES_ID, timeseries.ID.GuidToXml());
            xroot1.AddXElement(XML_TIMESERIES_SENSORID, timeseries.SensorID);
            xroot1.AddXElement(XML_TIMESERIES_AMPLIFIERTYPE, timeseries.AmplifierType.EnumToXml<TQAmplifierTypes>());
       
            // The measurement ID list is written only for TQAmpV2; other amplifier types write no
            // measurement IDs at all.
            if (timeseries.AmplifierType == TQAmplifierTypes.TQAmpV2)
            {
                var xitems = xroot1.AddXElement(XML_TIMESERIES_SENSORMEASUREMENTS);
                foreach (var measid in timeseries.SensorMeasurementIDs)
                {
                    var xitem1 = xitems.AddXElement(XML_TIMESERIES_ITEM);

                    xitem1.AddXElement(XML_TIMESERIES_MEASUREMENTID, measid.Key.UIntToHexXml());
                    xitem1.AddXElement(XML_TIMESERIES_STARTTIME, measid.Value.DateTimeToXml());
                }
            }

            xroot1.AddXElement(XML_TIMESERIES_ACTIVE, timeseries.IsActive.BooleanToXml());
            xroot1.AddXElement(XML_TIMESERIES_CURVETYPE, timeseries.MeasurementCurveType.EnumToXml<TQMeasurementCurveTypes>());

            XElement xsubitem;
            // Offset is created only when the offset time or the offset value is non-zero.
            // SelectAddXElement reuses an Offset element already added for the time, so both
            // children share one element. Example: time zero and value 5 give an Offset holding
            // only the inner Offset.
            if (timeseries.BackgroundOffsetTime != new TimeSpan())
            {
                xsubitem = xroot1.AddXElement(XML_TIMESERIES_OFFSET);
                xsubitem.AddXElement(XML_TIMESERIES_TIME, timeseries.BackgroundOffsetTime.TimeSpanSecondsToXml());
            }
            if (timeseries.BackgroundOffsetValue != 0)
            {
                xsubitem = xroot1.SelectAddXElement(XML_TIMESERIES_OFFSET);
                xsubitem.AddXElement(XML_TIMESERIES_OFFSET, TQConvertObject.Instance.MeasurementValueToXml(timeseries.BackgroundOffsetValue));
            }

            xsubitem = xroot1.AddXElement(XML_TIMESERIES_ITEMS);
            // Every stored value is written with Ts, V and T children; the temperature uses
            // FloatToXml with argument 2.
            foreach (var data in timeseries.BaseMeasurementValues)
            {
                var xitem = xsubitem.AddXElement(XML_TIMESERIES_ITEM);
                xitem.AddXElement(XML_TIMESERIES_TIMESTAMP, data.Value.TimeStamp.DateTimeToXml());
                xitem.AddXElement(XML_TIMESERIES_VALUE, TQConvertObject.Instance.MeasurementValueToXml(data.Value.Value));
                xitem.AddXElement(XML_TIMESERIES_TEMPERATURE, data.Value.Temperature.FloatToXml(2));
            }

            // Version is set to the version just written and Modified is cleared, so the object
            // matches the XML.
            timeseries.Version = TIMESERIES_VERSION.VersionStringToString();
            timeseries.Modified = false;
            return 0;
        }

        #endregion Internal

        #endregion Methods
    }
}
