/*
 * Provides watts per square metre as the only radiation unit through one lazily created instance.
 * Factor and offset lookups that the base cannot match fall back to W/m², and unmatched unit text
 * yields NONE.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitRadiationList : UnitList
	{
		static UnitRadiationList instance;

		public static UnitRadiationList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitRadiationList ();
				}
				return instance;
			}
		}

		UnitRadiationList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.Radiation;

			this.UnitDictionary.Clear();

			// Registered with factor 1.0, offset 0.0 and no decimal places, so readings are shown
			// as whole numbers.
			this.UnitDictionary.AddUnit(UnitTypes.WPerSqM, LngMng.GetString("UnitRadiation_W_per_m2"), 1.0, 0.0, 0);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			if (type != 0) return type;

			return UnitTypes.WPerSqM;
		}

		public override UnitTypes TypeFromOffset (double value)
		{
			UnitTypes type = base.TypeFromOffset(value);	
			if (type != 0) return type;

			return UnitTypes.WPerSqM;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			return UnitTypes.NONE;
		}
	}
}
