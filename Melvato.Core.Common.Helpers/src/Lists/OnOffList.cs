using System.Collections.Generic;
using Melvato.Core.Lng;

namespace Melvato.Core.Common.Helpers.Lists
{
	/// <summary>
	/// A switch's two states with their texts (true: on), for choosing one in a list.
	/// </summary>
	public sealed class OnOffList : Dictionary<bool, string>
	{
		private static OnOffList instance;

		public static OnOffList Instance => instance ?? (instance = new OnOffList());

		private OnOffList()
		{
			Add(true, MelvatoLngMng.Instance.GetString("BaseOn"));
			Add(false, MelvatoLngMng.Instance.GetString("BaseOff"));
		}
	}
}
