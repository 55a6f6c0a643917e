/*
 * Maps each measurement gap mode other than None to its converted display string. The map lives in
 * a lazily created shared dictionary that Update can clear and refill.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQMeasurementGapModesList
	/// </summary>
	public sealed class TQMeasurementGapModesList : Dictionary<TQMeasurementGapModes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQMeasurementGapModesList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQMeasurementGapModesList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQMeasurementGapModesList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQMeasurementGapModesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			// Clearing first keeps repeated calls from failing on keys that already exist.
			Clear();
			TQMeasurementGapModesValueConverter converter = new TQMeasurementGapModesValueConverter();
			// If two enum members shared a value, Enum.GetValues would yield that value twice and
			// Add would throw ArgumentException.
			foreach (TQMeasurementGapModes intermediateFlushMode in System.Enum.GetValues(typeof(TQMeasurementGapModes)))
			{
				if (intermediateFlushMode != TQMeasurementGapModes.None)
				{
					Add(intermediateFlushMode, (string)converter.Convert(intermediateFlushMode, null, null, null));
				}
			}
		}
	}
}
