/*
 * Holds each measurement origin type except None, mapped to the text its value converter returns.
 * The dictionary is created on first access and rebuilt by Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQMeasurementOriginTypesList
	/// </summary>
	public sealed class TQMeasurementOriginTypesList : Dictionary<TQMeasurementOriginTypes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQMeasurementOriginTypesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQMeasurementOriginTypesList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TQMeasurementOriginTypesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQMeasurementOriginTypesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			// Without this Clear, a second Update would call Add for keys already present and
			// throw ArgumentException.
			Clear();
			TQMeasurementOriginValueConverter converter = new TQMeasurementOriginValueConverter();
			foreach (TQMeasurementOriginTypes measurementOriginType in System.Enum.GetValues(typeof(TQMeasurementOriginTypes)))
			{
				// None is excluded from the keys, so it cannot be offered or looked up here.
				if (measurementOriginType != TQMeasurementOriginTypes.None)
				{
					Add(measurementOriginType, (string)converter.Convert(measurementOriginType, null, null, null));
				}
			}
		}
	}
}
