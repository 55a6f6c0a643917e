/*
 * Holds display strings for each fluorescence mode except None, keyed by the mode and produced by
 * its value converter. The single instance is created when Instance is first read.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQFluorescenceModesList
	/// </summary>
	public sealed class TQFluorescenceModesList : Dictionary<TQFluorescenceModes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQFluorescenceModesList instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQFluorescenceModesList Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TQFluorescenceModesList();
				}
				return instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQFluorescenceModesList()
		{
			// Update runs in the constructor, so the first read of Instance returns an already
			// filled dictionary.
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			TQFluorescenceModesValueConverter converter = new TQFluorescenceModesValueConverter();
			foreach (TQFluorescenceModes fluorescenceMode in System.Enum.GetValues(typeof(TQFluorescenceModes)))
			{
				// None is filtered out, so callers that list the keys never see it.
				if (fluorescenceMode != TQFluorescenceModes.None)
				{
					Add(fluorescenceMode, (string)converter.Convert(fluorescenceMode, null, null, null));
				}
			}
		}
	}
}
