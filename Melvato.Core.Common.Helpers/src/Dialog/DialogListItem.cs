using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Melvato.Core.Common.Helpers.Dialog
{
	/// <summary>
	/// One entry of a list dialog: a button (OnClick when chosen) or a check box (Checked). Id is
	/// what the dialog returns for it.
	/// </summary>
	public class DialogListItem : MvxNotifyPropertyChanged
	{
		public DialogListItem(int id)
		{
			Id = id;
		}

		public int Id { get; }

		private string _label = string.Empty;
		public string Label
		{
			get { return _label; }
			set { _label = value; RaisePropertyChanged(() => Label); }
		}

		private string _info = string.Empty;
		public string Info
		{
			get { return _info; }
			set { _info = value; RaisePropertyChanged(() => Info); }
		}

		/// <summary>
		/// Name of the icon resource shown with the entry; empty for none.
		/// </summary>
		private string _icon = string.Empty;
		public string Icon
		{
			get { return _icon; }
			set { _icon = value; RaisePropertyChanged(() => Icon); }
		}

		private bool _checked;
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked != value)
				{
					_checked = value;
					RaisePropertyChanged(() => Checked);
				}
			}
		}

		/// <summary>
		/// Raised with the item as sender when the entry is chosen.
		/// </summary>
		public event EventHandler OnClick;

		/// <summary>
		/// The view's command for choosing the entry.
		/// </summary>
		public IMvxCommand ClickCommand => new MvxCommand(() => OnClick?.Invoke(this, EventArgs.Empty));
	}
}
