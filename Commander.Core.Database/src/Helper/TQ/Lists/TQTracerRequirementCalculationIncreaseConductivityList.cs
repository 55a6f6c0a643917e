/*
 * Turns the configured conductivity increase values into a dictionary that maps each number to
 * text from the conductivity value converter. The dictionary is kept in one lazily created
 * instance that Update refills.
 */
using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQTracerRequirementCalculationIncreaseConductivityList
	/// </summary>
	public sealed class TQTracerRequirementCalculationIncreaseConductivityList : Dictionary<double, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQTracerRequirementCalculationIncreaseConductivityList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQTracerRequirementCalculationIncreaseConductivityList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQTracerRequirementCalculationIncreaseConductivityList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQTracerRequirementCalculationIncreaseConductivityList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();

			ConductivityValueConverter converter = new ConductivityValueConverter();
			// Keys come straight from the configured list, which must hold no repeated values
			// because Add throws ArgumentException on a duplicate key. An empty list leaves the
			// dictionary empty.
			foreach (double increasePercent in ConfigConstants.CONFIG_LIST_TRACERREQUIREMENTCALCULATION_INCREASE_CONDUCTIVITY)
			{
				Add(increasePercent, (string)converter.Convert(increasePercent, null, null, null));
			}
		}
	}
}
