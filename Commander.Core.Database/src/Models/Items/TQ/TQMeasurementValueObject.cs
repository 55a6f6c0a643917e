using System;
using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    ///     Object to store values belonging to one measurement point
    /// </summary>
    public class TQMeasurementValueObject
    {
        /// <summary>
        /// NaN marks a value not yet set; readers must test with double.IsNaN, since NaN never
        /// equals itself.
        /// </summary>
        private double _value = double.NaN;

        /// <summary>
        ///     Type of values
        ///     - Original values (data from file or serial device)
        ///     - Intermediate values (result of calculation such as Cumulation, Instant Load, Load, ...)
        ///     - HW register values
        /// </summary>
        public TQValuesTypes ValuesType { get; set; }

        /// <summary>
        ///     Timestamp
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        ///     Value
        /// </summary>
        public double Value
        {
            get => _value;
            set
            {
                // Setting Value also resets CalculationValue, so any processed value is lost
                // whenever the raw value is reassigned.
                _value = value;
                CalculationValue = value;
            }
        }

        /// <summary>
        ///     Temperature along with the value
        /// </summary>
        public double Temperature { get; set; } = double.NaN;

        /// <summary>
        ///     Calculation value (Processing change)
        /// </summary>
        public double CalculationValue = double.NaN;

        /// <summary>
        ///     Base value
        /// </summary>
        public double BaseValue = double.NaN;
        
        /// <summary>
        ///     Ctor
        /// </summary>
        public TQMeasurementValueObject()
        { }

        /// <summary>
        ///     Ctor
        /// </summary>
        public TQMeasurementValueObject(TQValuesTypes valuestype, DateTime timeStamp, double value, double temp)
        {
            ValuesType = valuestype;
            TimeStamp = timeStamp;
            // Goes through the Value setter, so CalculationValue starts equal to the given value.
            Value = value;
            Temperature = temp;
        }

        /// <summary>
        /// Copies every field from the reference; a null reference leaves this object unchanged.
        /// </summary>
        public void CopyFrom(TQMeasurementValueObject reference)
        {
            if (reference != null)
            {
                ValuesType = reference.ValuesType;
                TimeStamp = reference.TimeStamp;
                Value = reference.Value;
                // Must follow the Value assignment, which overwrites CalculationValue; reversing
                // the order would lose the reference's processed value.
                CalculationValue = reference.CalculationValue;
                BaseValue = reference.BaseValue;
                Temperature = reference.Temperature;
            }
        }
    }
}
