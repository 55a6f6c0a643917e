/*
 * Maps every calibration display type, with no exclusions, to the text its value converter
 * produces. The map is kept in one lazily built instance that Update can refill.
 */
using Commander.Core.Base.Helpers.TQ;
using System.Collections.Generic;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQCalibrationDisplayTypesList
	/// </summary>
	public sealed class TQCalibrationDisplayTypesList : Dictionary<TQCalibrationDisplayTypes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQCalibrationDisplayTypesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQCalibrationDisplayTypesList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TQCalibrationDisplayTypesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQCalibrationDisplayTypesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			// The dictionary is emptied before it is refilled, so a second call replaces the
			// entries instead of hitting duplicate keys in Add.
			Clear();
			TQCalibrationDisplayTypeValueConverter converter = new TQCalibrationDisplayTypeValueConverter();
			foreach (TQCalibrationDisplayTypes calibrationDisplayType in System.Enum.GetValues(typeof(TQCalibrationDisplayTypes)))
			{
				// The converter result is cast to string, so a non-string result would throw
				// InvalidCastException here.
				Add(calibrationDisplayType, (string)converter.Convert(calibrationDisplayType, null, null, null));
			}
		}
	}
}
