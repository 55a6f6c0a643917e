/*
 * Maps each amplifier type, except None and Both, to display text from the matching value
 * converter. The result is held in one shared instance that is created on first use and can be
 * rebuilt by Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQAmplifierTypesList
	/// </summary>
	public sealed class TQAmplifierTypesList : Dictionary<TQAmplifierTypes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQAmplifierTypesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQAmplifierTypesList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TQAmplifierTypesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQAmplifierTypesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			// Clearing first lets repeated calls rebuild the dictionary without Add failing on
			// keys that are already present.
			Clear();
			TQAmplifierTypeValueConverter converter = new TQAmplifierTypeValueConverter();
			foreach (TQAmplifierTypes amplifierType in System.Enum.GetValues(typeof(TQAmplifierTypes)))
			{
				switch (amplifierType)
				{
					// None and Both are never added as keys; every other member is added with its
					// converted text.
					case TQAmplifierTypes.None:
						break;
					case TQAmplifierTypes.Both:
						break;
					default:
						Add(amplifierType, (string)converter.Convert(amplifierType, null, null, null));
						break;
				}
			}
		}
	}
}
