using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Database.Helper.TQ.Events
{
    /// <summary>
    /// Aktivieren eines Sensors im Storage.
    /// </summary>
    public class TQSensorActivationArgs
    {
        /// <summary>
        /// Sensor-ID
        /// </summary>
        public string SensorId;

        /// <summary>
        /// Sensor im Storage aktivieren/deaktivieren.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Prüfen ob ein Sensor Hintergrund-Daten enthält und die Kurve im Hintergrund dargestellt werden soll.
        /// </summary>
        public bool IsBackground {
            // The module switch is checked first, so with the background module off no curve type
            // counts as background.
            get {
                if (!ConfigSession.Instance.ModuleTracerBackground) {
                    return false;
                }

                // Only the Background curve type qualifies. Primary, the field default, never
                // does.
                if (CurveType == TQMeasurementCurveTypes.Background) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Art der Kurven, die angezeigt werden sollen. 
        /// </summary>
        public TQMeasurementCurveTypes CurveType = TQMeasurementCurveTypes.Values;
    }
}
