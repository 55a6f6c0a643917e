/*
 * Provides one shared dictionary from injection mode to its converted display text, leaving out
 * None. It is created on first access to Instance and rebuilt by Update.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;

namespace Commander.Core.Database.Helper.TQ.Lists
{
	/// <summary>
	/// Klasse für TQInjectionModesList
	/// </summary>
	public sealed class TQInjectionModesList : Dictionary<TQInjectionModes, string>
	{
		/// <summary>
		/// Einzelinstanz
		/// </summary>
		private static TQInjectionModesList _instance;

		/// <summary>
		/// Einzelinstanz
		/// </summary>
		public static TQInjectionModesList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TQInjectionModesList();
				}
				return _instance;
			}
		}

		/// <summary>
		/// privater Konstruktor
		/// </summary>
		private TQInjectionModesList()
		{
			Update();
		}

		/// <summary>
		/// Update der Liste
		/// </summary>
		public void Update()
		{
			Clear();
			// A fresh converter is created on each Update. Each mode is passed to it with null for
			// the other three arguments, and the result is cast to string.
			TQInjectionModeValueConverter converter = new TQInjectionModeValueConverter();
			foreach (TQInjectionModes injectionMode in System.Enum.GetValues(typeof(TQInjectionModes)))
			{
				if (injectionMode != TQInjectionModes.None)
				{
					Add(injectionMode, (string)converter.Convert(injectionMode, null, null, null));
				}
			}
		}
	}
}
