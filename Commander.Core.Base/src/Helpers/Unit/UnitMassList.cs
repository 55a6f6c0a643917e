/*
 * Holds the mass units kilogram, gram and milligram in one lazily created instance built on the
 * shared UnitList base. Each type lookup asks the base first. If the base finds nothing, a factor
 * falls back to kilograms and unit text is matched against fixed symbols.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	public class UnitMassList : UnitList
	{
		static UnitMassList instance;

		/// <summary>
		/// The object is created on first access, and the constructor is private, so this property
		/// is the only way to get it.
		/// </summary>
		public static UnitMassList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitMassList ();
				}
				return instance;
			}
		}

		UnitMassList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.Mass;

			this.UnitDictionary.Clear();

			// Kilogram sits at factor 1.0, so each factor is that unit's size in kilograms.
			// Milligram is shown with 1 decimal place, against 3 for kg and g.
			this.UnitDictionary.AddUnit(UnitTypes.Kg, LngMng.GetString("UnitMass_kg"), 1.0, 3);
			this.UnitDictionary.AddUnit(UnitTypes.G, LngMng.GetString("UnitMass_g"), 0.001, 3);
			this.UnitDictionary.AddUnit(UnitTypes.Mg, LngMng.GetString("UnitMass_mg"), 0.000001, 1);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			if (type != 0) return type;

			return UnitTypes.Kg;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			// This switch uses exact, case-sensitive string matching, so "KG" or " kg" falls
			// through to NONE.
			switch (value) {
			case "kg":
				return UnitTypes.Kg;
			case "g":
				return UnitTypes.G;
			case "mg":
				return UnitTypes.Mg;
			}

			return UnitTypes.NONE;
		}
	}
}
