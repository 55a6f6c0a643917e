/*
 * Holds one spectrum record: a type, the scalars Start, Step, Number and Temperature, and an
 * ordered list of integer point values. AddPoint appends to the same collection that Points
 * exposes, so anyone observing Points sees each added value.
 */
using System.Collections.ObjectModel;

namespace Commander.Core.Schema.Helper.Spectrum
{
    public class USHSpectrumObject
    {
        private Constants.USHSpectrumType _type;
        private double _start;
        private double _step;
        private uint _number;
        /// <summary>
        /// Temperature reads NaN until it is assigned, while the other numeric fields start at
        /// zero.
        /// </summary>
        private double _temperature = double.NaN;
        /// <summary>
        /// Created once in the constructor. The reference never changes after that; only its
        /// contents do.
        /// </summary>
        private readonly ObservableCollection<int> _points;

        public Constants.USHSpectrumType Type
        {
            get => _type;
            set => _type = value;
        }

        public double Start
        {
            get => _start;
            set => _start = value;
        }

        public double Step
        {
            get => _step;
            set => _step = value;
        }

        public uint Number
        {
            get => _number;
            set => _number = value;
        }

        public double Temperature
        {
            get => _temperature;
            set => _temperature = value;
        }

        public ObservableCollection<int> Points => _points;

        public USHSpectrumObject()
        {
            _points = new ObservableCollection<int>();
        }

        public void AddPoint(int value)
        {
            _points.Add(value);
        }
    }
}
