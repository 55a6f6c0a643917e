/*
 * Plain record for one sensor measurement header: start time, measurement id, sensor and
 * fluorescence type, station details, and an undo/redo mode that InfoMode turns into localized
 * button text.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Lng;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQSensorMeasurementObject
    {
        #region Properties

        public System.DateTime StartTime { get; set; }

        public uint SensorMeasurementID { get; set; }

        public TQMeasurementModes SensorType { get; set; }

        public TQFluorescenceModes FluorescenceType { get; set; }

        #region Station

        public string StationID { get; set; }

        public string StationLocation { get; set; }

        public string StationWater { get; set; }

        public string StationSite { get; set; }

        #endregion Station

        public UndoRedoModes Mode { get; set; }

        public string InfoMode
        {
            get
            {
                // NewMeasurement and NewSensor share one text. Any other mode not listed,
                // including values added to the enum later, falls to the "ParameterUnknown" text.
                switch (Mode)
                {
                    case UndoRedoModes.NewMeasurement:
                    case UndoRedoModes.NewSensor:
                        return LanguageMng.Instance.GetString("OverlayButtonAddSensor");

                    case UndoRedoModes.NewID:
                        return LanguageMng.Instance.GetString("ButtonAdd");

                    case UndoRedoModes.Update:
                        return LanguageMng.Instance.GetString("ButtonUpdate");

                    default:
                        return LanguageMng.Instance.GetString("ParameterUnknown");
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Passes any key straight to the language manager, so bindings can fetch localized strings
        /// by key from the item itself.
        /// </summary>
        public string this[string index] => LanguageMng.Instance.GetString(index);
    }
}
