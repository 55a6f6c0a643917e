/*
 * Maps each configured fluorescence increase value to a display string, keyed by the number
 * itself. The pairs are kept in one shared dictionary built on first access to Instance and
 * refilled by Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQTracerRequirementCalculationIncreaseFluorescenceList
	/// </summary>
	public sealed class TQTracerRequirementCalculationIncreaseFluorescenceList : Dictionary<double, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQTracerRequirementCalculationIncreaseFluorescenceList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQTracerRequirementCalculationIncreaseFluorescenceList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQTracerRequirementCalculationIncreaseFluorescenceList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQTracerRequirementCalculationIncreaseFluorescenceList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();

			// The strings come from VoltageValueConverter rather than an enum converter, so each
			// entry's text is that converter's rendering of the number.
			VoltageValueConverter converter = new VoltageValueConverter();
			// A repeated value in the configured list would make Add throw ArgumentException, and
			// an empty list leaves no entries.
			foreach (double increasePercent in ConfigConstants.CONFIG_LIST_TRACERREQUIREMENTCALCULATION_INCREASE_FLUORESCENCE)
			{
				Add(increasePercent, (string)converter.Convert(increasePercent, null, null, null));
			}
		}
	}
}
