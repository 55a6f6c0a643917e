/*
 * Extends the trigger-based protocol object with descriptive properties for one device, and
 * forwards streaming responses to subscribers as plain strings through its own event.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Progress;
using Commander.Core.Protocol.Models.BatchMode;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using Commander.Core.Protocol.Models.TQ;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Connection;

namespace Commander.Core.Protocol
{
    public class ProtocolTQObject : ProtocolBaseTriggerObject
    {
        public event DataStreamingEvent OnStreamingResponse;
        public delegate void DataStreamingEvent(object sender, string response);
        /// <summary>
        /// Raises OnStreamingResponse with the response string unchanged; if nothing is subscribed,
        /// the call does nothing.
        /// </summary>
        internal override void DoStreamingResponse(string response)
        {
            OnStreamingResponse?.Invoke(this, response);
        }

        public uint DeviceID { get; set; }
        public TQConnectionTypes ConnectionType { get; set; }
        public TQMeasurementModes SensorType { get; set; }
        public TQDeviceStatus DeviceStatus { get; set; }
        public TQFluorescenceModes FluorescenceMode { get; set; }
        public TQStatusCodes StatusCode { get; set; }
        public TQErrorCodes ErrorCode { get; set; }

        /// <summary>
        /// Reset writes the same "x" back, so change both places together.
        /// </summary>
        public string Address { get; set; } = "x";
        public string Label { get; set; } = String.Empty;
        public string RadioChannel { get; set; } = String.Empty;

        /// <summary>
        /// Stores the given wrapper in the inherited field used for sending.
        /// </summary>
        public ProtocolTQObject(Melvato.Core.Connection.IStreamWrapper streamwrapper)
        {
            _streamwrapper = streamwrapper;
        }

        /// <summary>
        /// Only delegates to the base Init, so the per-request reset comes entirely from the base
        /// class.
        /// </summary>
        internal override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Clears the identity fields and sets the measurement mode. ConnectionType, DeviceStatus,
        /// FluorescenceMode, StatusCode and ErrorCode keep their current values.
        /// </summary>
        public void Reset(TQMeasurementModes sensortype)
        {
            Address = "x";
            Label = string.Empty;
            DeviceID = 0u;
            SensorType = sensortype;
            RadioChannel = string.Empty;
        }
    }
}
