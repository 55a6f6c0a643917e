/*
 * Builds a shared dictionary that maps each calibration calculation type other than None to the
 * string its value converter returns. The dictionary is created on first use of Instance and can
 * be refilled through Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQCalibrationCalculationTypesList
	/// </summary>
	public sealed class TQCalibrationCalculationTypesList : Dictionary<TQCalibrationCalculationTypes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQCalibrationCalculationTypesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQCalibrationCalculationTypesList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TQCalibrationCalculationTypesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQCalibrationCalculationTypesList()
		{
			// Filling the dictionary here means the object handed out by Instance already holds
			// its entries.
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			TQCalibrationCalculationTypesValueConverter converter = new TQCalibrationCalculationTypesValueConverter();
			foreach (TQCalibrationCalculationTypes calibrationCalculationType in System.Enum.GetValues(typeof(TQCalibrationCalculationTypes)))
			{
				// Enum.GetValues yields members sorted by their underlying values. None is
				// skipped, so indexing the dictionary with it throws KeyNotFoundException.
				if (calibrationCalculationType != TQCalibrationCalculationTypes.None)
				{
					Add(calibrationCalculationType, (string)converter.Convert(calibrationCalculationType, null, null, null));
				}
			}
		}
	}
}
