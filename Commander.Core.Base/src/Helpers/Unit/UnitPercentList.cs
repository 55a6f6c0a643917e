/*
 * Exposes percent and per-mille units through one lazily created instance tied to the unit type
 * named in Config.UnitTypePercent. The read-only properties and the hiding conversion overloads
 * all look up or pass that one type, so callers never name a unit themselves. Update rebuilds the
 * table and then raises change notifications.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitPercentList : UnitList
	{
		public string Unit {
			// Each of these properties returns a default when the configured type is missing from
			// the table: an empty symbol, factor 1.0, offset 0.0 and 2 decimal places.
			get { 
				if (this.UnitDictionary.ContainsKey(Config.UnitTypePercent))
					return this.UnitDictionary [Config.UnitTypePercent].Unit;
				else
					return ""; 
			}
		}

		public double Factor {
			get { 
				if (this.UnitDictionary.ContainsKey(Config.UnitTypePercent))
					return this.UnitDictionary [Config.UnitTypePercent].Factor;
				else
					return 1.0; 
			}
		}

		public double Offset {
			get { 
				if (this.UnitDictionary.ContainsKey(Config.UnitTypePercent))
					return this.UnitDictionary [Config.UnitTypePercent].Offset;
				else
					return 0.0; 
			}
		}

		public int DecimalPlaces {
			get { 
				if (this.UnitDictionary.ContainsKey(Config.UnitTypePercent))
					return this.UnitDictionary [Config.UnitTypePercent].DecimalPlaces;
				else
					return 2; 
			}
		}

		static UnitPercentList instance;

		public static UnitPercentList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitPercentList ();
				}
				return instance;
			}
		}

		UnitPercentList () 
		{
			Update ();
		}

        /// <summary>
        /// These hide the base overloads with versions that always pass Config.UnitTypePercent as
        /// the unit.
        /// </summary>
        new public double ValueFromBaseAsFloat(double value)
        {
			return base.ValueFromBaseAsFloat(value, Config.UnitTypePercent);
        }

        new public double ValueFromBaseAsFloat(string value)
        {
			return base.ValueFromBaseAsFloat(value, Config.UnitTypePercent);
        }

        new public string ValueFromBaseAsString(double value)
        {
			return base.ValueFromBaseAsString(value, Config.UnitTypePercent);
        }

        new public double ValueToBaseAsFloat(double value)
        {
			return base.ValueToBaseAsFloat(value, Config.UnitTypePercent);
		}

		public void Update() 
		{
			this.Type = UnitListTypes.Percent;

			this.UnitDictionary.Clear();

			// The factors give each unit's size as a fraction of the whole: 1 % is 0.01 and 1 ‰ is
			// 0.001. These symbols are literals and are not localized.
			this.UnitDictionary.AddUnit(UnitTypes.PCN, "%", 0.01, 2);
			this.UnitDictionary.AddUnit(UnitTypes.PPM, "‰", 0.001, 1);

			// Runs after the table is rebuilt, because the properties above read their values from
			// it.
			RaiseAllPropertiesChanged();
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			// Unmatched factors fall back to percent. No TypeFromUnit override exists here, so
			// unit text is resolved by the base alone.
			if (type != 0) return type;

			return UnitTypes.PCN;
		}
	}
}
