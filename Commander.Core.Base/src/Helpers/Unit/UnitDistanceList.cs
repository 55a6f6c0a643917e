using System;
using Melvato.Core.Common.Helpers.Unit;

namespace Commander.Core.Base.Helpers.Unit
{
	using Constants = Melvato.Core.Common.Helpers.Unit.Constants;
	/// <summary>
	/// Liste aller vorhandenen Einheiten in Distanz
	/// </summary>
	public class UnitDistanceList : UnitList
	{
		/// <summary>
		/// Distance units with the metre as the base; each factor is the number of metres in one
		/// unit.
		/// </summary>
		private static UnitDistanceList instance;

		public string Unit
		{
			get
			{
				// Unlike discharge, distance always uses Config.UnitTypeDistance, whatever the
				// program session.
				if (UnitDictionary.ContainsKey(Config.UnitTypeDistance))
					return UnitDictionary[Config.UnitTypeDistance].Unit;
				return "";
			}
		}

		public double Factor
		{
			get
			{
				// The fallbacks match the discharge list: factor 1, offset 0, empty caption and 2
				// decimals.
				if (UnitDictionary.ContainsKey(Config.UnitTypeDistance))
					return UnitDictionary[Config.UnitTypeDistance].Factor;
				return 1;
			}
		}

		public double Offset
		{
			get
			{
				if (UnitDictionary.ContainsKey(Config.UnitTypeDistance))
					return UnitDictionary[Config.UnitTypeDistance].Offset;
				return 0;
			}
		}

		public int DecimalPlaces
		{
			get
			{
				if (UnitDictionary.ContainsKey(Config.UnitTypeDistance))
					return UnitDictionary[Config.UnitTypeDistance].DecimalPlaces;
				return 2;
			}
		}

		public static UnitDistanceList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UnitDistanceList();
				}
				return instance;
			}
		}

		private UnitDistanceList()
		{
			// alle Einheiten werden erzeugt
			Update();
		}

		/// <summary>
		/// Umwandeln der Distanz-Einheit in die gegebene als double
		/// </summary>
		/// <param name="value">der Distance der Zielgröße</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public double ValueFromBaseAsFloat(double value)
		{
			return ValueFromBaseAsFloat(value, Config.UnitTypeDistance);
		}

		/// <summary>
		/// Umwandeln der Distanz-Einheit in die gegebene als double
		/// </summary>
		/// <param name="value">der double-Wert des Distance</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public double ValueFromBaseAsFloat(string value)
		{
			return ValueFromBaseAsFloat(value, Config.UnitTypeDistance);
		}

		/// <summary>
		/// Umwandeln der Distanz-Einheit in die gegebene als Stringraw
		/// </summary>
		/// <param name="value">der Distance der Zielgröße</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public string ValueFromBaseAsString(double value)
		{
			return ValueFromBaseAsString(value, Config.UnitTypeDistance);
		}

		/// <summary>
		/// Umwandeln der gegebenen Distanz-Einheit als double in die intern genutzte m als double
		/// </summary>
		/// <param name="value">der Wert des Distance-Wertes in der gegebenen Einheit</param>
		/// <returns>der double in m</returns>
		public double ValueToBaseAsFloat(double value)
		{
			return ValueToBaseAsFloat(value, Config.UnitTypeDistance);
		}

		/// <summary>
		/// Umwandeln der gegebenen Distanz-Einheit aus einem String als double in die intern genutzte m als double
		/// </summary>
		/// <param name="value">der Wert des Distance-Wertes in der gegebenen Einheit</param>
		/// <returns>der double in m</returns>
		public double ValueToBaseAsFloat(string value)
		{
			return ValueToBaseAsFloat(value, Config.UnitTypeDistance);
		}

		/// <summary>
		/// Update der Liste mit den Übersetzungen aus Lng
		/// </summary>
		public void Update()
		{
			Type = Constants.UnitListTypes.Distance;
			// Clearing before adding keeps repeated Update calls from duplicating entries when
			// captions are re-read from LngMng.
			UnitDictionary.Clear();
			UnitDictionary.AddUnit(Constants.UnitTypes.Meter, LngMng.GetString("UnitDistance_m"), 1.0, 3);
			// Decimal places grow with unit size. 1.2345 km keeps millimetre resolution.
			UnitDictionary.AddUnit(Constants.UnitTypes.Kilometer, LngMng.GetString("UnitDistance_km"), 1000, 4);
			UnitDictionary.AddUnit(Constants.UnitTypes.Decimeter, LngMng.GetString("UnitDistance_dm"), 0.1, 2);
			UnitDictionary.AddUnit(Constants.UnitTypes.Centimeter, LngMng.GetString("UnitDistance_cm"), 0.01, 1);
			// The millimetre caption is stored under MillimeterWS. The "mmws" and "mmwc" spellings
			// resolve to the same type.
			UnitDictionary.AddUnit(Constants.UnitTypes.MillimeterWS, LngMng.GetString("UnitDistance_mm"), 0.001, 0);
			UnitDictionary.AddUnit(Constants.UnitTypes.Feet, LngMng.GetString("UnitDistance_ft"), 0.3048, 3);
			UnitDictionary.AddUnit(Constants.UnitTypes.Inches, LngMng.GetString("UnitDistance_in"), 0.0254, 1);
			// 3 ft × 0.3048 m = 0.9144 m per yard.
			UnitDictionary.AddUnit(Constants.UnitTypes.Yards, LngMng.GetString("UnitDistance_yd"), 0.3048 * 3, 3);
			UnitDictionary.AddUnit(Constants.UnitTypes.Miles, LngMng.GetString("UnitDistance_mi"), 1609.344, 4);
			RaiseAllPropertiesChanged();
		}

		/// <summary>
		/// Ermittelt die Einheit anhand des Faktors aus der Liste
		/// </summary>
		/// <returns>liefert den Typen aus der Einheit</returns>
		public override Constants.UnitTypes TypeFromFactor(double value)
		{
			Constants.UnitTypes version;
			version = base.TypeFromFactor(value);
			if (version != Constants.UnitTypes.NONE)
				return version;
			// An unmatched factor maps to metres, never None.
			return Constants.UnitTypes.Meter;
		}

		/// <summary>
		/// Liefert den Typen des Units
		/// </summary>
		/// <param name="value">das Unit</param>
		/// <returns></returns>
		public override Constants.UnitTypes TypeFromUnit(string value)
		{
			Constants.UnitTypes unitType;
			unitType = base.TypeFromUnit(value);
			if (unitType != Constants.UnitTypes.NONE)
				return unitType;

			// Exact symbols are checked before normalising.
			switch (value)
			{
				case "m":
					return Constants.UnitTypes.Meter;
				case "km":
					return Constants.UnitTypes.Kilometer;
				case "dm":
					return Constants.UnitTypes.Decimeter;
				case "cm":
					return Constants.UnitTypes.Centimeter;
				case "mm":
					return Constants.UnitTypes.MillimeterWS;
				case "ft":
					return Constants.UnitTypes.Feet;
				case "in":
					return Constants.UnitTypes.Inches;
				case "yd":
					return Constants.UnitTypes.Yards;
				case "mi":
					return Constants.UnitTypes.Miles;
			}
			// After lowercasing and removing spaces, a trailing dot is accepted. For example, "
			// Ft. " becomes "ft." and maps to Feet.
			value = value.Trim().ToLower().Replace(" ", "");
			switch (value)
			{
				case "mmws":
				case "mmwc":
					return Constants.UnitTypes.MillimeterWS;

				case "in":
				case "in.":
					return Constants.UnitTypes.Inches;

				case "ft":
				case "ft.":
					return Constants.UnitTypes.Feet;

				case "yd":
				case "yd.":
					return Constants.UnitTypes.Yards;

				case "mi":
				case "mi.":
					return Constants.UnitTypes.Miles;
			}

			return Constants.UnitTypes.NONE;
		}

		public override double FactorOfType(Constants.UnitTypes type)
		{
			// The switch repeats the factors from Update so a type still resolves when it is
			// missing from the list. Unknown types give 1, the same as metres.
			if (UnitDictionary.ContainsKey(type))
				return base.FactorOfType(type);

			switch (type)
			{
				case Constants.UnitTypes.Meter:
					return 1;
				case Constants.UnitTypes.Kilometer:
					return 1000;
				case Constants.UnitTypes.Decimeter:
					return 0.1;
				case Constants.UnitTypes.Centimeter:
					return 0.01;
				case Constants.UnitTypes.MillimeterWS:
					return 0.001;
				case Constants.UnitTypes.Feet:
					return 0.30480;
				case Constants.UnitTypes.Inches:
					return 0.025400;
				case Constants.UnitTypes.Yards:
					return 0.3048 * 3;
				case Constants.UnitTypes.Miles:
					return 1609.344;
			}
			return 1.0;
		}

		/// <summary>
		/// These symbols do not depend on language. Any other type goes to the base.
		/// </summary>
		public override string StandardUnitOfType(Constants.UnitTypes type)
		{
			switch (type)
			{
				case Constants.UnitTypes.Meter:
					return "m";
				case Constants.UnitTypes.Kilometer:
					return "km";
				case Constants.UnitTypes.Decimeter:
					return "dm";
				case Constants.UnitTypes.Centimeter:
					return "cm";
				case Constants.UnitTypes.MillimeterWS:
					return "mm";
				case Constants.UnitTypes.Feet:
					return "ft";
				case Constants.UnitTypes.Inches:
					return "in";
				case Constants.UnitTypes.Yards:
					return "yd";
				case Constants.UnitTypes.Miles:
					return "mi";
			}
			return base.StandardUnitOfType(type);
		}

	}
}
