/*
 * Holds one unit's symbol, factor, offset and decimal places, fixed at construction. The
 * three-argument constructor sets the offset to 0.
 */
namespace Melvato.Core.Common.Helpers.Unit.Items {
    public class UnitObject {
        /// <summary>
        /// Both constructors assign all four fields, so these initial values are always replaced by
        /// what the caller passes.
        /// </summary>
        private readonly string _unit = "";
        public string Unit {
            get { return _unit; }
        }

        private readonly double _factor = 1;
        public double Factor {
            get { return _factor; }
        }

        private readonly double _offset;
        public double Offset {
            get { return _offset; }
        }

        private readonly int _decimalplaces = 3;
        public int DecimalPlaces {
            get { return _decimalplaces; }
        }

        public UnitObject(string unit, double factor, int decimalplaces) {
            _unit = unit;
            _factor = factor;
            _offset = 0;
            _decimalplaces = decimalplaces;
        }

        public UnitObject(string unit, double factor, double offset, int decimalplaces) {
            _unit = unit;
            _factor = factor;
            _offset = offset;
            _decimalplaces = decimalplaces;
        }
    }
}
