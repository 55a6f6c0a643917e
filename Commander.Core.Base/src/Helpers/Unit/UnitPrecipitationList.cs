/*
 * Provides precipitation amounts in millimetres through one lazily created instance. Factor and
 * offset lookups that the base cannot match fall back to mm, while unmatched unit text yields
 * NONE.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitPrecipitationList : UnitList
	{
		static UnitPrecipitationList instance;

		public static UnitPrecipitationList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitPrecipitationList ();
				}
				return instance;
			}
		}

		UnitPrecipitationList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.Precipitation;

			this.UnitDictionary.Clear();

			// Reuses the distance label for mm. Factor 0.001 is one millimetre expressed in
			// metres, and values are shown with no decimal places.
			this.UnitDictionary.AddUnit(UnitTypes.Mm, LngMng.GetString("UnitDistance_mm"), 0.001, 0);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			if (type != 0) return type;

			return UnitTypes.Mm;
		}

		public override UnitTypes TypeFromOffset (double value)
		{
			UnitTypes type = base.TypeFromOffset(value);	
			if (type != 0) return type;

			return UnitTypes.Mm;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			return UnitTypes.NONE;
		}
	}
}
