using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Melvato.Core.Common.Helpers.Dialog
{
	/// <summary>
	/// Content of a list dialog: a header, an info text and the entries. Without MultiSelect,
	/// checking one entry unchecks the others.
	/// </summary>
	public class DialogListObject
	{
		public string Header { get; set; } = string.Empty;

		public string Info { get; set; } = string.Empty;

		public bool MultiSelect { get; set; } = true;

		public ObservableCollection<DialogListItem> List { get; } = new ObservableCollection<DialogListItem>();

		public void AddItem(DialogListItem item)
		{
			item.PropertyChanged += ItemPropertyChanged;
			List.Add(item);
		}

		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			DialogListItem item = sender as DialogListItem;
			if (MultiSelect || item == null || !item.Checked || e.PropertyName != nameof(DialogListItem.Checked))
			{
				return;
			}
			foreach (DialogListItem other in List)
			{
				if (other != item)
				{
					other.Checked = false;
				}
			}
		}
	}
}
