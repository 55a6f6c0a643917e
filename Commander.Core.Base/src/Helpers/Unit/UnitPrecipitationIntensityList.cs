/*
 * Provides the single precipitation-intensity unit, millimetres per hour, through one lazily
 * created instance. Every lookup tries the base first. Factor and offset misses fall back to mm/h,
 * and unit text is also checked against the literal "mm/h".
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitPrecipitationIntensityList : UnitList
	{
		static UnitPrecipitationIntensityList instance;

		public static UnitPrecipitationIntensityList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitPrecipitationIntensityList ();
				}
				return instance;
			}
		}

		UnitPrecipitationIntensityList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.PrecipitationIntensity;

			this.UnitDictionary.Clear();

			// 1 mm/h is 0.001 m per 3600 s, which gives a factor of 0.001 / 3600, about 2.78e-7.
			this.UnitDictionary.AddUnit(UnitTypes.MmPerH, LngMng.GetString("UnitPrecipitytionIntensity_mm_per_h"), 1.0/3600.0 * 1.0 * 0.001, 1);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			if (type != 0) return type;

			return UnitTypes.MmPerH;
		}

		public override UnitTypes TypeFromOffset (double value)
		{
			UnitTypes type = base.TypeFromOffset(value);	
			if (type != 0) return type;

			return UnitTypes.MmPerH;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			switch (value) {
			case "mm/h" :
				return UnitTypes.MmPerH;			
			}

			return UnitTypes.NONE;
		}
	}
}
