/*
 * Maps every uncertainty assessment mode to its converted display text, with Custom added after
 * all the other modes. The map is one shared dictionary created on first access to Instance and
 * rebuilt by Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQUncertaintyAssessmentModesList
	/// </summary>
	public sealed class TQUncertaintyAssessmentModesList : Dictionary<TQUncertaintyAssessmentModes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQUncertaintyAssessmentModesList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQUncertaintyAssessmentModesList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQUncertaintyAssessmentModesList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQUncertaintyAssessmentModesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			TQUncertaintyAssessmentModeValueConverter converter = new TQUncertaintyAssessmentModeValueConverter();
			foreach (TQUncertaintyAssessmentModes measurementMode in System.Enum.GetValues(typeof(TQUncertaintyAssessmentModes)))
			{
				// Custom is held back in the loop so that it is inserted exactly once and after
				// every other mode, wherever its value falls in the enum.
				if (measurementMode != TQUncertaintyAssessmentModes.Custom)
				{
					Add(measurementMode, (string)converter.Convert(measurementMode, null, null, null));
				}
			}

			// Removing this line would leave Custom out of the dictionary entirely.
			Add(TQUncertaintyAssessmentModes.Custom, (string)converter.Convert(TQUncertaintyAssessmentModes.Custom, null, null, null));
		}
	}
}
