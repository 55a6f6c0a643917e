/*
 * Lists every measurement curve type except None against the string returned by its value
 * converter. The dictionary is built once behind Instance and rebuilt from scratch whenever Update
 * is called.
 */
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	using System.Collections.Generic;
	using Base.Helpers.TQ;
	/// <summary>
	/// Klasse für TQMeasurementCurveTypesList
	/// </summary>
	public sealed class TQMeasurementCurveTypesList : Dictionary<TQMeasurementCurveTypes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQMeasurementCurveTypesList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQMeasurementCurveTypesList Instance
		{
			get
			{
				// The first read constructs and fills the dictionary, and later reads return that
				// same object. An Update from anywhere therefore changes what every caller holding
				// it sees.
				if (_instance == null)
				{
					_instance = new TQMeasurementCurveTypesList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQMeasurementCurveTypesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			TQMeasurementCurveTypesValueConverter converter = new TQMeasurementCurveTypesValueConverter();
			foreach (TQMeasurementCurveTypes MeasurementCurve in System.Enum.GetValues(typeof(TQMeasurementCurveTypes)))
			{
				if (MeasurementCurve != TQMeasurementCurveTypes.None)
				{
					Add(MeasurementCurve, (string) converter.Convert(MeasurementCurve, null, null, null));
				}
			}
		}
	}
}
