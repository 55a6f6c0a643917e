/*
 * Provides the parts-per units through one lazily created instance. Update fills the unit table,
 * and each lookup override defers to the base before supplying its own fallback.
 */
using System;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
	/// <summary>
	/// Parts-per units, with ppm at factor 1.0 and ppt at 1000, since 1 ppt = 1000 ppm.
	/// </summary>
	public class UnitPartsPerNotationList : UnitList
	{
		static UnitPartsPerNotationList instance;

		public static UnitPartsPerNotationList Instance
		{
			get
			{
				if (instance == null) {
					instance = new UnitPartsPerNotationList ();
				}
				return instance;
			}
		}

		UnitPartsPerNotationList () 
		{
			Update ();
		}

		public void Update() 
		{
			this.Type = UnitListTypes.PartsPerNotation;

			// Clearing first lets Update run again without duplicate entries, and it re-reads the
			// localized labels from LngMng.
			this.UnitDictionary.Clear();

			this.UnitDictionary.AddUnit(UnitTypes.Ppm, LngMng.GetString("UnitPartsPerNotation_ppm"), 1.0, 1);
			this.UnitDictionary.AddUnit(UnitTypes.Ppt, LngMng.GetString("UnitPartsPerNotation_ppt"), 1000, 1);
		}

		public override UnitTypes TypeFromFactor (double value)
		{
			UnitTypes type = base.TypeFromFactor(value);	
			// A nonzero base result counts as a match. Any factor or offset that the base cannot
			// match maps to ppm.
			if (type != 0) return type;

			return UnitTypes.Ppm;
		}

		public override UnitTypes TypeFromOffset (double value)
		{
			UnitTypes type = base.TypeFromOffset(value);	
			if (type != 0) return type;

			return UnitTypes.Ppm;
		}

		public override UnitTypes TypeFromUnit (string value)
		{
			// Unlike the factor and offset lookups, this one has no fallback of its own, so unit
			// text that the base does not match yields NONE.
			UnitTypes type = base.TypeFromUnit(value);	
			if (type != 0) return type;

			return UnitTypes.NONE;
		}
	}
}
