using MvvmCross.ViewModels;
using Commander.Core.Lng;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.Values;

// a list of units, consisting of type, factor and offset
// used for comboboxes

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitList : MvxNotifyPropertyChanged
    {
        internal readonly LanguageMng LngMng = LanguageMng.Instance;

        internal readonly ConfigObject Config = ConfigObject.Instance;

        // constructors - start

        public UnitList()
        {

        }

        /// <summary>
        /// Builds a list with a single dimensionless unit shown as the given symbol: factor 1,
        /// offset 0, 3 decimal places, so values pass through unchanged.
        /// </summary>
        public UnitList(string unit)
        {
            // clear the dictionary
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.NONE, unit, 1, 0, 3);

            RaiseAllPropertiesChanged();
        }

        // constructors - end

        // get unit list
        private readonly UnitDictionary _unitdictionary = new UnitDictionary();

        public UnitDictionary UnitDictionary
        {
            get { return _unitdictionary; }
        }

        private UnitListTypes _type;

        // get unit list type
        public UnitListTypes Type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        // get value with base units and convert to display units
        public virtual double ValueFromBaseAsFloat(double value, UnitTypes type)
        {
            // prevent NaN
            if (double.IsNaN(value))
                return double.NaN;

            // get converted value
            return  (value + UnitDictionary[type].Offset) / UnitDictionary[type].Factor;
        }

        // ... with string input
        public double ValueFromBaseAsFloat(string value, UnitTypes type)
        {
            // convert to float
            var f = ValueHelper.DecimalStringToFloat(value);
            return ValueFromBaseAsFloat(f, type);
        }
        
        public string ValueFromBaseAsString(double value, UnitTypes type)
        {
            // Trimming is on by default.
            return ValueFromBaseAsString(value, type, true);
        }

        public string ValueFromBaseAsString(double value, UnitTypes type, bool trim)
        {
            // Conversion comes before formatting so the decimal places apply to the display value,
            // not the base value.
            value = ValueFromBaseAsFloat(value, type);

            // convert to decimal string and return
            return ValueHelper.FloatToString(value, UnitDictionary[type].DecimalPlaces, trim);
        }

        //get value with display units and convert to base units
        public virtual double ValueToBaseAsFloat(double value, UnitTypes type)
        {
            //prevent NaN
            if (double.IsNaN(value))
                return double.NaN;

            // get converted value
            return value * UnitDictionary[type].Factor - UnitDictionary[type].Offset;
        }

        // ... with string input
        public double ValueToBaseAsFloat(string value, UnitTypes type)
        {
            // convert to float
            var f = ValueHelper.DecimalStringToFloat(value);
            // Mirrors ValueFromBaseAsFloat: base = display * factor - offset. With factor 2 and
            // offset 10, display 5 gives 0, and base 0 gives (0 + 10) / 2 = 5 back.
            return ValueToBaseAsFloat(f, type);
        }

        // find unit type of factor: chicken and egg problem if there are duplicates in the list, so the first value wins here
        public virtual UnitTypes TypeFromFactor(double value)
        {
            foreach (var item in UnitDictionary)
            {
                // Factors are compared with DoubleEqual, not ==, so a factor computed at run time
                // still matches its stored entry.
                if (ValueHelper.DoubleEqual(item.Value.Factor, value))
                {
                    return item.Key;
                }
            }

            // Nothing is also the type of the single-unit list, so this result cannot tell "no
            // match" from a match on that entry.
            return UnitTypes.NONE;
        }

        // find unit type of offset: chicken and egg problem if there are duplicates in the list, so the first value wins here
        public virtual UnitTypes TypeFromOffset(double value)
        {
            foreach (var item in UnitDictionary)
            {
                if (ValueHelper.DoubleEqual(item.Value.Offset, value))
                {
                    return item.Key;
                }
            }

            return UnitTypes.NONE;
        }

        // find unit type of symbol: chicken and egg problem if there are duplicates in the list, so the first value wins here
        public virtual UnitTypes TypeFromUnit(string value)
        {
            if (value != null)
            {
                foreach (var item in UnitDictionary)
                {
                    // The exact symbol is tried first, so a symbol stored with "^2" or "^3" is
                    // still found as is.
                    if (item.Value.Unit == value)
                    {
                        return item.Key;
                    }
                }

                // Only one substitution is tried: "^2" wins over "^3", so a symbol with both gets
                // only its "^2" turned into "²". A symbol with neither returns Nothing without a
                // second pass.
                if (value.Contains("^2"))
                    value = value.Replace("^2", "²");
                else if (value.Contains("^3"))
                    value = value.Replace("^3", "³");
                else
                    return UnitTypes.NONE;

                foreach (var item in UnitDictionary)
                {
                    if (item.Value.Unit == value)
                    {
                        return item.Key;
                    }
                }
            }
            return UnitTypes.NONE;
        }

        public string UnitOfType(UnitTypes type)
        {
            // The getters of this kind fall back to neutral values for a type not in the list:
            // empty symbol, factor 1, offset 0, 3 decimal places. A conversion with such a type
            // still throws from the indexer.
            return UnitDictionary.ContainsKey(type) ?
                UnitDictionary[type].Unit : "";
        }

        /// <summary>
        /// Virtual so a derived list can return a standard symbol that differs from the display
        /// symbol; here it is the display symbol.
        /// </summary>
        public virtual string StandardUnitOfType(UnitTypes type)
        {
            return UnitOfType(type);
        }
        
        public virtual double FactorOfType(UnitTypes type)
        {
            return UnitDictionary.ContainsKey(type) ?
                UnitDictionary[type].Factor : 1.0;
        }

        public virtual double OffsetOfType(UnitTypes type)
        {
            return UnitDictionary.ContainsKey(type) ?
                UnitDictionary[type].Offset : 0;
        }

        public int DecimalPlacesOfType(UnitTypes type)
        {
            return UnitDictionary.ContainsKey(type) ?
                UnitDictionary[type].DecimalPlaces : 3;
        }
    }
}
