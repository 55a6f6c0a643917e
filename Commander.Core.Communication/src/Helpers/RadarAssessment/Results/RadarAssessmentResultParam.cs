/*
 * Holds the mean, minimum and maximum of one result quantity as change-notifying properties.
 * Calculate recomputes all three over the finite entries of a list, ignoring NaN and infinity, and
 * leaves them NaN when none remain.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;


namespace Commander.Core.Communication.Helpers.RadarAssessment.Results
{
    public class RadarAssessmentResultParam : MvxNotifyPropertyChanged
    {
        #region mean

        private double _mean = double.NaN;

        public double Mean
        {
            get { return _mean; }
            set
            {
                if (_mean != value)
                {
                    _mean = value;
                    RaisePropertyChanged(() => Mean);
                }
            }
        }

        #endregion

        #region minimum

        private double _minimum = double.NaN;

        public double Minimum
        {
            get { return _minimum; }
            set
            {
                if (_minimum != value)
                {
                    _minimum = value;
                    RaisePropertyChanged(() => Minimum);
                }
            }
        }

        #endregion

        #region maximum

        private double _maximum = double.NaN;

        public double Maximum
        {
            get { return _maximum; }
            set
            {
                if (_maximum != value)
                {
                    _maximum = value;
                    RaisePropertyChanged(() => Maximum);
                }
            }
        }

        #endregion

        #region internal

        /// <summary>
        /// calculate result
        /// </summary>
        /// <param name="values"></param>
        public void Calculate(List<double> values)
        {
            // Calculate writes the fields directly, so it raises no PropertyChanged for the new
            // values; only assignments through the setters notify.
            _mean = double.NaN;
            _minimum = double.NaN;
            _maximum = double.NaN;

            // Mittel
            double sum = 0.0;
            int valid = 0;
            foreach (var item in values)
            {
                // Example: [1, NaN, 3, +Infinity] gives valid 2, minimum 1, maximum 3 and mean 2.
                if (!double.IsNaN(item) && !double.IsInfinity(item))
                {
                    sum += item;
                    valid++;
                    // NaN in the field means no value has been taken yet, so the first finite item
                    // sets both minimum and maximum.
                    if (double.IsNaN(_minimum) || _minimum > item)
                    {
                        _minimum = item;
                    }
                    if (double.IsNaN(_maximum) || _maximum < item)
                    {
                        _maximum = item;
                    }
                }
            }
            // An empty or all-invalid list leaves mean, minimum and maximum at NaN instead of
            // dividing by zero.
            if (valid > 0)
            {
                _mean = sum / valid;
            }
        }

        #endregion
    }
}
