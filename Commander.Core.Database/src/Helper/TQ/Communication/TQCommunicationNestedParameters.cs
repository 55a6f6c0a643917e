/*
 * Bundles a navigation service, a measurement, a sensor and a connection type into one object so
 * they travel together as one value. Every property is a plain settable auto-property with no
 * checks, so reference-typed ones may be null.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.Navigation;

namespace Commander.Core.Database.Helper.TQ.Communication
{
    public class TQCommunicationNestedParameters
    {
        /// <summary>
        /// Navigation-Service
        /// </summary>
        public IMvxNavigationService NavigationService { get; set; }

        /// <summary>
        /// Messung
        /// </summary>
        public TQMeasurementObject Measurement { get; set; }

        /// <summary>
        /// Sensor
        /// </summary>
        public TQSensorObject Sensor { get; set; }

        /// <summary>
        /// Verbindungstyp
        /// </summary>
        public TQConnectionTypes ConnectionType { get; set; }
    }
}
