/*
 * Provides one lazily created list of discharge (flow) units that maps each unit type to a
 * translated label and a factor relative to m³/s. The active unit type is looked up again on every
 * access by UnitTypeSession: the TQ-specific config setting when the program session is TQ, and
 * the general discharge setting otherwise. Unit, Factor, Offset, DecimalPlaces and the
 * one-argument conversion methods all pass this type on to the two-argument overloads. Update
 * rebuilds the dictionary, and the overrides resolve unit types from factors, unit text and types,
 * with fixed values for types the dictionary lacks.
 */
using System;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit;

namespace Commander.Core.Base.Helpers.Unit
{
	using Constants = Melvato.Core.Common.Helpers.Unit.Constants;
	public class UnitDischargeList : UnitList
	{
		/// <summary>
		/// Set on the first read of Instance and returned on every later read.
		/// </summary>
		private static UnitDischargeList instance;

		public string Unit
		{
			get
			{
				// The type is read from config on every get, so a changed setting or session takes
				// effect without rebuilding the list. A type missing from the dictionary gives ""
				// here, factor 1, offset 0 and 2 decimal places in the properties below.
				Constants.UnitTypes unit = UnitTypeSession();
				if (UnitDictionary.ContainsKey(unit))
					return UnitDictionary[unit].Unit;
				return "";
			}
		}

		public double Factor
		{
			get
			{
				Constants.UnitTypes unit = UnitTypeSession();
				if (UnitDictionary.ContainsKey(unit))
					return UnitDictionary[unit].Factor;
				return 1;
			}
		}

		public double Offset
		{
			get
			{
				Constants.UnitTypes unit = UnitTypeSession();
				if (UnitDictionary.ContainsKey(unit))
					return UnitDictionary[unit].Offset;
				return 0;
			}
		}

		public int DecimalPlaces
		{
			get
			{
				Constants.UnitTypes unit = UnitTypeSession();
				if (UnitDictionary.ContainsKey(unit))
					return UnitDictionary[unit].DecimalPlaces;
				return 2;
			}
		}

		public static UnitDischargeList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UnitDischargeList();
				}
				return instance;
			}
		}

		/// <summary>
		/// The constructor is private, so Instance is the only way to get the list, and Update
		/// fills the dictionary before its first use.
		/// </summary>
		private UnitDischargeList()
		{
			// alle Einheiten werden erzeugt
			Update();
		}

		/// <summary>
		/// ermittelt je nach Programm den Unit-Typen
		/// </summary>
		/// <returns></returns>
		private Constants.UnitTypes UnitTypeSession()
		{
			// TQ-Projekte haben eine andere Config
			if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ)
				return Config.UnitTypeTQDischarge;
			// Any session other than TQ falls through to the general discharge setting.
			return Config.UnitTypeDischarge;
		}

		/// <summary>
		/// Umwandeln der Flow-Einheit in die gegebene als double
		/// </summary>
		/// <param name="value">der Flow der Zielgröße</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public double ValueFromBaseAsFloat(double value)
		{
			return ValueFromBaseAsFloat(value, UnitTypeSession());
		}

		/// <summary>
		/// Umwandeln der Flow-Einheit in die gegebene als double
		/// </summary>
		/// <param name="value">der double-Wert des Flow</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public double ValueFromBaseAsFloat(string value)
		{
			return ValueFromBaseAsFloat(value, UnitTypeSession());
		}

		/// <summary>
		/// Umwandeln der Flow-Einheit in die gegebene als Stringraw
		/// </summary>
		/// <param name="value">der Flow der Zielgröße</param>
		/// <returns>der Wert in der Zieleinheit</returns>
		public string ValueFromBaseAsString(double value)
		{
			return ValueFromBaseAsString(value, UnitTypeSession());
		}

		/// <summary>
		/// Umwandeln der gegebenen Flow-Einheit als double in die intern genutzte m3/s als double
		/// </summary>
		/// <param name="value">der Wert des Flow-Wertes in der gegebenen Einheit</param>
		/// <returns>der double der m3/s</returns>
		public double ValueToBaseAsFloat(double value)
		{
			return ValueToBaseAsFloat(value, UnitTypeSession());
		}

		public void Update()
		{
			Type = Constants.UnitListTypes.Discharge;
			// Only seven flow types are added here; FlowAcftH, FlowUsGalSec and FlowEnGalSec get
			// their factors and labels from FactorOfType and StandardUnitOfType.
			UnitDictionary.Clear();
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowM3Sec, LngMng.GetString("UnitDischarge_m3_per_s"), 1.0, 3);
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowLtSec, LngMng.GetString("UnitDischarge_l_per_s"), 0.0010000000000000002, 1);
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowLtMin, LngMng.GetString("UnitDischarge_l_per_min"), 1.666666666666667e-05, 3);
			// Each factor is the size of one unit in m³/s, for example 1 m³/h = 1/3600 ≈ 0.000278
			// m³/s and 1 ft³/s = 0.3048³ ≈ 0.0283 m³/s.
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowM3H, LngMng.GetString("UnitDischarge_m3_per_h"), 1.0/3600, 1);
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowFt3Sec, LngMng.GetString("UnitDischarge_ft3_per_s"), 0.3048*0.3048*0.3048, 3);
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowMegallonsDay, LngMng.GetString("UnitDischarge_megal_per_day"), 0.011574074074074077, 3);
			UnitDictionary.AddUnit(Constants.UnitTypes.FlowUsGalMin, LngMng.GetString("UnitDischarge_usgal_per_min"), 3.785411784*1E-3/60, 3);
			// Runs after the dictionary is refilled, so the properties above are read again with
			// the new labels and factors.
			RaiseAllPropertiesChanged();
		}

		/// <summary>
		/// Ermittelt die Einheit anhand des Faktors aus der Liste
		/// </summary>
		/// <returns>liefert den Typen aus der Einheit</returns>
		public override Constants.UnitTypes TypeFromFactor(double value)
		{
			Constants.UnitTypes version;
			// The base lookup gives NONE when no entry has this factor; m³/s is then returned, so
			// this method never returns NONE.
			version = base.TypeFromFactor(value);
			if (version != Constants.UnitTypes.NONE)
				return version;
			return Constants.UnitTypes.FlowM3Sec;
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

			// im allgemeinen gibt es keine Einheitsdarstellung in verschiedener
			// Schreibweise, hier gibt es aber verschiedene
			switch (value)
			{
				case "m³/s":
					return Constants.UnitTypes.FlowM3Sec;
				case "l/s":
					return Constants.UnitTypes.FlowLtSec;
				case "l/min":
					return Constants.UnitTypes.FlowLtMin;
				case "ft³/s":
					return Constants.UnitTypes.FlowFt3Sec;
				case "ML/d":
					return Constants.UnitTypes.FlowMegallonsDay;
				case "m³/h":
					return Constants.UnitTypes.FlowM3H;
				case "ac-ft/h":
					return Constants.UnitTypes.FlowAcftH;
				case "USgal/s":
					return Constants.UnitTypes.FlowUsGalSec;
				case "ENgal/s":
					return Constants.UnitTypes.FlowEnGalSec;
				case "GPM":
					return Constants.UnitTypes.FlowUsGalMin;
			}
			// Normalises the text before the second switch, for example " M3 / S " becomes "m3/s",
			// which maps to FlowM3Sec.
			value = value.Trim().ToLower().Replace(" ", "");
			switch (value)
			{
				case "l/s":
					return Constants.UnitTypes.FlowLtSec;

				case "m^3/s":
				case "m\u00B3/s":
				case "m3/s":
					return Constants.UnitTypes.FlowM3Sec;

				case "ft3/s":
				case "ft\u00B3/s":
				case "ft^3/s":
				case "ft.\u00B3/s":
				case "ft.3/s":
				case "ft.^3/s":
					return Constants.UnitTypes.FlowFt3Sec;

				case "ac-ft/h":
					return Constants.UnitTypes.FlowAcftH;

				case "usgal/s":
				case "us.gal./s":
				case "us.gal/s":
				case "usgal./s":
					return Constants.UnitTypes.FlowUsGalSec;

				case "engal/s":
				case "en.gal./s":
				case "en.gal/s":
				case "engal./s":
					return Constants.UnitTypes.FlowEnGalSec;

				case "ml/d":
				case "megal/d":
					return Constants.UnitTypes.FlowMegallonsDay;

				case "m^3/h":
				case "m\u00B3/h":
				case "m3/h":
					return Constants.UnitTypes.FlowM3H;

				case "GPM":
				case "usgal/min":
				case "us.gal./min":
				case "us.gal/min":
				case "usgal./min":
					return Constants.UnitTypes.FlowUsGalMin;
			}
			// Text matched by neither the base lookup nor either switch gives NONE, which callers
			// must handle.
			return Constants.UnitTypes.NONE;
		}

		public override double FactorOfType(Constants.UnitTypes type)
		{
			// Dictionary entries take precedence. The switch only supplies factors for types that
			// Update did not add, and any other type gets 1.0, the same factor as m³/s.
			if (UnitDictionary.ContainsKey(type))
				return base.FactorOfType(type);

			switch (type)
			{
				case Constants.UnitTypes.FlowM3Sec:
					return 1;
				case Constants.UnitTypes.FlowLtSec:
					return 0.0010000000000000002;
				case Constants.UnitTypes.FlowLtMin:
					return 1.666666666666667e-05;
				case Constants.UnitTypes.FlowFt3Sec:
					return 0.3048 * 0.3048 * 0.3048;
				case Constants.UnitTypes.FlowMegallonsDay:
					return 0.011574074074074077;
				case Constants.UnitTypes.FlowM3H:
					return 1.0 / 3600;
				case Constants.UnitTypes.FlowAcftH:
					// One acre-foot per hour expressed in m³/s.
					return 0.34263384376320005;
				case Constants.UnitTypes.FlowUsGalSec:
					return 3.785411784 * 1E-3;
				case Constants.UnitTypes.FlowEnGalSec:
					return 0.004546090000000002;
			}
			return 1.0;
		}

		public override string StandardUnitOfType(Constants.UnitTypes type)
		{
			// These fixed symbols do not depend on the translated labels, and each one is matched
			// by the first switch in TypeFromUnit. FlowUsGalMin is not listed here and falls
			// through to the base method.
			switch (type)
			{
				case Constants.UnitTypes.FlowM3Sec:
					return "m³/s";
				case Constants.UnitTypes.FlowLtSec:
					return "l/s";
				case Constants.UnitTypes.FlowLtMin:
					return "l/min";
				case Constants.UnitTypes.FlowFt3Sec:
					return "ft³/s";
				case Constants.UnitTypes.FlowMegallonsDay:
					return "ML/d";
				case Constants.UnitTypes.FlowM3H:
					return "m³/h";
				case Constants.UnitTypes.FlowAcftH:
					return "ac-ft/h";
				case Constants.UnitTypes.FlowUsGalSec:
					return "USgal/s";
				case Constants.UnitTypes.FlowEnGalSec:
					return "ENgal/s";
			}
			return base.StandardUnitOfType(type);
		}

	}
}
