using System;
using Melvato.Core.Common.Helpers.Unit;

namespace Commander.Core.Base.Helpers.Unit
{
	using Constants = Melvato.Core.Common.Helpers.Unit.Constants;

	/// <summary>
	/// Liste aller vorhandenen Einheiten in Humidity
	/// </summary>
	public class UnitHumidityList : UnitList
	{
		/// <summary>
		/// Only relative humidity exists. With factor 1 and offset 0, values pass through
		/// unchanged.
		/// </summary>
		private static UnitHumidityList instance;

		public static UnitHumidityList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UnitHumidityList();
				}
				return instance;
			}
		}

		private UnitHumidityList()
		{
			// alle Einheiten werden erzeugt
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Type = Constants.UnitListTypes.Humidity;
			UnitDictionary.Clear();
			// This overload also takes an offset, here 0.0, and shows 1 decimal place.
			UnitDictionary.AddUnit(Constants.UnitTypes.HumidityRH, LngMng.GetString("UnitHumidity_RH"), 1.0, 0.0, 1);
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
			// Any factor without a match resolves to RH, so this never returns None.
			return Constants.UnitTypes.HumidityRH;
		}

		/// <summary>
		/// Ermittelt die Einheit anhand des Offsets aus der Liste
		/// </summary>
		/// <returns>liefert den Typen aus der Einheit</returns>
		public override Constants.UnitTypes TypeFromOffset(double value)
		{
			Constants.UnitTypes version;
			version = base.TypeFromOffset(value);
			if (version != Constants.UnitTypes.NONE)
				return version;
			// Offsets are handled the same way: an unmatched offset still maps to RH.
			return Constants.UnitTypes.HumidityRH;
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

			// No alternative spellings are handled. Anything the base does not recognise gives
			// None.
			return Constants.UnitTypes.NONE;

		}

	}

}
