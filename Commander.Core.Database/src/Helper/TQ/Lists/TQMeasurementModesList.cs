/*
 * Builds a shared lookup from measurement mode to display text for every mode except None. Update
 * fills it when Instance is first read and can refill it later.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQMeasurementModesList
	/// </summary>
	public sealed class TQMeasurementModesList : Dictionary<TQMeasurementModes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQMeasurementModesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQMeasurementModesList Instance
		{
			get
			{
				// The dictionary is created only once; later reads skip construction and return
				// the existing object.
				if (instance == null)
				{
					instance = new TQMeasurementModesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQMeasurementModesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			TQMeasurementModesValueConverter converter = new TQMeasurementModesValueConverter();
			foreach (TQMeasurementModes measurementMode in System.Enum.GetValues(typeof(TQMeasurementModes)))
			{
				// None is skipped, and every other mode is added with the converter's result cast
				// to string.
				if (measurementMode != TQMeasurementModes.None)
				{
					Add(measurementMode, (string)converter.Convert(measurementMode, null, null, null));
				}
			}
		}
	}
}
