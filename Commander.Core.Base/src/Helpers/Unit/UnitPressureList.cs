/*
 * Provides hectopascal as the only pressure unit through one lazily created instance. Factor and
 * offset misses fall back to hPa, and unmatched unit text yields NONE.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitPressureList : UnitList
	{
		static UnitPressureList instance;

		public static UnitPressureList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitPressureList ();
				}
				return instance;
			}
		}

		UnitPressureList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.Pressure;

			this.UnitDictionary.Clear();

			// This overload passes an explicit offset of 0.0 between the factor and the decimal
			// places, which here are set to one.
			this.UnitDictionary.AddUnit(UnitTypes.HPa, LngMng.GetString("UnitPressure_hPa"), 1.0, 0.0, 1);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			if (type != 0) return type;

			return UnitTypes.HPa;
		}

		public override UnitTypes TypeFromOffset (double value)
		{
			UnitTypes type = base.TypeFromOffset(value);	
			if (type != 0) return type;

			return UnitTypes.HPa;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			return UnitTypes.NONE;
		}
	}
}
