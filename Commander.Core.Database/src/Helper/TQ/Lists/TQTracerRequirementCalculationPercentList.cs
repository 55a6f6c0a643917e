/*
 * Converts each configured percent value into text with FloatValueConverter and stores the pairs
 * in a single lazily created dictionary keyed by the numeric value. Update rebuilds it.
 */
using System.Collections.Generic;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Converters;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQTracerRequirementCalculationPercentList
	/// </summary>
	public sealed class TQTracerRequirementCalculationPercentList : Dictionary<double, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQTracerRequirementCalculationPercentList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQTracerRequirementCalculationPercentList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQTracerRequirementCalculationPercentList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQTracerRequirementCalculationPercentList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();

			FloatValueConverter converter = new FloatValueConverter();
			// Double keys are matched by exact equality, so lookups must use the same value taken
			// from the configured list rather than a recomputed one.
			foreach (double increasePercent in ConfigConstants.CONFIG_LIST_TRACERREQUIREMENTCALCULATION_PERCENT)
			{
				Add(increasePercent, (string)converter.Convert(increasePercent, null, null, null));
			}
		}
	}
}
