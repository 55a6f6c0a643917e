using System.Collections.Generic;
using Melvato.Core.Lng;

namespace Melvato.Core.Common.Helpers.Lists
{
	/// <summary>
	/// Show (true) or hide (false) with their texts, for choosing one in a list.
	/// </summary>
	public sealed class ShowHideList : Dictionary<bool, string>
	{
		private static ShowHideList instance;

		public static ShowHideList Instance => instance ?? (instance = new ShowHideList());

		private ShowHideList()
		{
			Update();
		}

		/// <summary>
		/// Takes the texts again, after a change of language.
		/// </summary>
		public void Update()
		{
			Clear();
			Add(true, MelvatoLngMng.Instance.GetString("BaseShow"));
			Add(false, MelvatoLngMng.Instance.GetString("BaseHide"));
		}
	}
}
