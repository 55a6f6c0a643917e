/*
 * Holds one tracer sensor with its measurement list, a port (1 by default), an active flag and
 * index, and a string indexer that returns the localized text for a key.
 */
#region Using Directives

using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.ViewModels;
using Commander.Core.Lng;

#endregion

namespace Commander.Core.Communication.Helpers.Tracer
{
    public class TracerSensorMeasurementsObject : MvxNotifyPropertyChanged
    {
        #region Public Member

        public TQSensorObject Sensor { get; set; } = new TQSensorObject();
        public TQSensorMeasurementsListObject SensorMeasurementsList { get; set; } = new TQSensorMeasurementsListObject();
        public byte Port { get; set; } = 0x01;
        public bool Active { get; set; }
        public int ActiveIndex { get; set; }
        public string this[string index] { get { return LanguageMng.Instance.GetString(index); } }

        #endregion

    }
}
