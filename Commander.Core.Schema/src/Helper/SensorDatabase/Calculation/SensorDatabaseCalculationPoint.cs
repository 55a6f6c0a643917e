/*
 * Bindable index plus input/output value pair that notifies MvvmCross bindings and raises
 * OnValueChanging when a value actually changes. Both values are passed through
 * FloatValueConverter before they are compared, so only changes that survive the converter's text
 * form count. Index changes notify bindings but do not raise OnValueChanging.
 */
using System;
using System.Text;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Converters;

namespace Commander.Core.Schema.Helper.SensorDatabase.Calculation
{
    public class SensorDatabaseCalculationPoint : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// NaN means not yet set; the setters never store NaN, so once a value is set it cannot
        /// return to NaN.
        /// </summary>
        private double _input = double.NaN;
        private double _output = double.NaN;
        private int _index;
        readonly FloatValueConverter floatconverter = new FloatValueConverter();

        public int Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }

        public double Input
        {
            get => _input;
            set
            {
                // A NaN assignment is not stored but still raises PropertyChanged, so a bound view
                // re-reads and shows the previous value.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Input);
                    return;
                }

                // Formatting and parsing back snaps the value to the converter's precision; two
                // numbers that format to the same text compare equal and raise nothing.
                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                if (_input != value)
                {
                    _input = value;
                    RaisePropertyChanged(() => Input);
                    CallValueChanging();
                }
            }
        }

        public double Output
        {
            get => _output;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Output);
                    return;
                }

                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                if (_output != value)
                {
                    _output = value;
                    RaisePropertyChanged(() => Output);
                    CallValueChanging();
                }
            }
        }

        public event ChangingEvent OnValueChanging;
        public delegate void ChangingEvent(object sender, EventArgs e);

        public void CallValueChanging()
        {
            if (OnValueChanging != null)
            {
                OnValueChanging(this, new EventArgs());
            }
        }
    }
}
