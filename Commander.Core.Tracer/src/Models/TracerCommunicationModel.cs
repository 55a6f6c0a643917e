/*
 * Routes three mediator messages about tracer sensor communication to the static commands in
 * TracerCommunicationCommands, through one shared instance. Init must run before the mediator can
 * deliver these messages here. Each handler casts its payload to TQCommunicationNestedParameters
 * and does nothing if the cast fails. The edit handler forwards for any connection type, while
 * load and add forward only for Bluetooth Classic, radio and USB.
 */
using System;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Database.Helper.TQ.Communication;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Tracer.Models
{
    public class TracerCommunicationModel
    {
        /// <summary>
        /// Created on the first read of Instance; the private constructor makes Instance the only
        /// way to get an object.
        /// </summary>
        private static TracerCommunicationModel instance;

        public static TracerCommunicationModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TracerCommunicationModel();
                }
                return instance;
            }
        }

        private TracerCommunicationModel()
        {
        }

        /// <summary>
        /// Binds the three message keys to the handlers below; until this runs, these messages do
        /// not reach this object.
        /// </summary>
        public void Init()
        {
            Mediator.Register(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_EDIT_SENSOR, EditSensor);
            Mediator.Register(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_LOAD_MEASUREMENT_ID, LoadMeasurementByID);
            Mediator.Register(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_ADD_SENSOR_MEASUREMENT, AddSensorMeasurement);
        }

        private void EditSensor(Object args)
        {
            TQCommunicationNestedParameters parameters = args as TQCommunicationNestedParameters;
            if (parameters != null)
            {
                // Forwarded whatever the connection type is, unlike the load and add handlers.
                TracerCommunicationCommands.EditCommand(parameters.NavigationService, parameters.Sensor, parameters.ConnectionType);
            }
        }

        private void LoadMeasurementByID(Object args)
        {
            TQCommunicationNestedParameters parameters = args as TQCommunicationNestedParameters;
            if (parameters != null)
            {
                // Only these three connection types are forwarded; any other value falls out of
                // the switch and the message is dropped.
                switch (parameters.ConnectionType)
                {
                    case TQConnectionTypes.BluetoothClassic:
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:
                        TracerCommunicationCommands.LoadSensorMeasurementID(parameters.NavigationService, parameters.Measurement, parameters.Sensor, 
																			parameters.ConnectionType);
                        break;
                }
            }
        }

        private void AddSensorMeasurement(Object args)
        {
            TQCommunicationNestedParameters parameters = args as TQCommunicationNestedParameters;
            if (parameters != null)
            {
                switch (parameters.ConnectionType)
                {
                    case TQConnectionTypes.BluetoothClassic:
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:
                        // Unlike the load call, no sensor is passed, only the measurement and the
                        // connection type.
                        TracerCommunicationCommands.AddSensorMeasurement(parameters.NavigationService, parameters.Measurement, 
																		 parameters.ConnectionType);
                        break;
                }
            }
        }
    }
}
