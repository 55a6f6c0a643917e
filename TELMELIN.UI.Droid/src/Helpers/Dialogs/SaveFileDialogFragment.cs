/*
 * Lets the user browse folders under an internal or an external document root, pick an existing
 * file or type a name, and sends the resulting path to an IFileDialogListener. The shared state is
 * _filedirectory, _filename and _filepath. Folder taps, file taps, the storage toggle and the name
 * dialog each rewrite these fields, and UpdateList rebuilds the list from _filedirectory.
 * OnViewCreated picks the starting folder, the root and the toggle state before OnResume first
 * calls UpdateList. TrimPath reads the toggle at the moment it is called, so the reported path
 * depends on which storage is selected when OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Lng;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;

using TELMELIN.UI.Droid.Helpers.ExternalStorage;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
	/// <summary>
	/// Full-screen dialog for choosing a folder and file name to save to. The chosen path goes to
	/// the listener as DialogTypes.SaveFile. The name is typed in a TextValueDialogFragment, whose
	/// result comes back through IValueDialogListener. The toggle switches between the internal and
	/// external storage roots.
	/// </summary>
	public class SaveFileDialogFragment : DialogFragment, View.IOnClickListener, IValueDialogListener, CompoundButton.IOnCheckedChangeListener
	{
		/// <summary>
		/// The current default and the internal default both start as defaultdirectory. The
		/// external default is only derived in OnViewCreated.
		/// </summary>
		public SaveFileDialogFragment(IFileDialogListener listener, string filepath, string defaultdirectory, string extension) : base()
		{
			_listener = listener;
			_filepath = filepath;
			_defaultdirectory = defaultdirectory;
			_defaultinternaldirectory = defaultdirectory;
			_extension = extension;

			SetStyle((int)DialogStyle.NO_TITLE, Resource.Style.DialogFullScreenTheme);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.dialog_savefile, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_listitems = view.FindViewById<ListView>(Resource.Id.savefile_listitems);
			_textfiledirectory = view.FindViewById<TextView>(Resource.Id.savefile_textfiledirectory);
			_textfilename = view.FindViewById<TextView>(Resource.Id.savefile_textfilename);
			_buttonok = view.FindViewById<Button>(Resource.Id.savefile_buttonok);
			_buttoncancel = view.FindViewById<Button>(Resource.Id.savefile_buttoncancel);
			_buttonexternalstorage = view.FindViewById<ToggleButton>(Resource.Id.savefile_buttonexternalstorage);

			// External Storage
			if (config.ExternalStorage && (uienvironment.IsExternalStorageAvailable()))
			{
				// When this mapping succeeds, _filedirectory stays unset here. It is then chosen
				// below, from the existing file or from the empty-directory branch.
				_defaultexternaldirectory = ExternalStorageHelper.InternalPathToExternalPath(_defaultinternaldirectory);
				if (String.IsNullOrEmpty(_defaultexternaldirectory))
				{
					// application documents directory is not available at external storage at this moment
					// create a dialog in the application documents directory
					_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
					_filedirectory = _defaultinternaldirectory;
					_buttonexternalstorage.Enabled = false;
				}
			}
			else
			{
				// no external storage used
				_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
				_filedirectory = _defaultinternaldirectory;
				_buttonexternalstorage.Visibility = ViewStates.Gone;
			}

			// The name starts empty. Only a path naming an existing file pre-fills the folder and
			// the name and enables OK.
			_filename = "";

			_buttonok.Enabled = false;
			if (!String.IsNullOrEmpty(_filepath) && FileHelper.FileExists(_filepath))
			{
				_filedirectory = Path.GetDirectoryName(_filepath);
				_filename = Path.GetFileName(_filepath);
				_buttonok.Enabled = true;
			}

			// This is reached only with external storage in use and no existing file. A path under
			// config.DocumentDirectory starts in the internal root; anything else, including no
			// path, starts in the external root.
			if (String.IsNullOrEmpty(_filedirectory))
			{
				if (!String.IsNullOrEmpty(_filepath) && _filepath.StartsWith(config.DocumentDirectory))
				{
					_filedirectory = _defaultinternaldirectory;
				}
				else
				{
					_filedirectory = _defaultexternaldirectory;
				}
			}

			// The toggle and the root follow the starting folder. For example, a folder under
			// DocumentDirectory leaves the toggle off and makes the internal default the top
			// level, where no ".." entry is listed.
			if (_filedirectory.StartsWith(config.DocumentDirectory))
			{
				// This is set before the checked-change listener is attached at the end of this
				// method, so it does not run OnCheckedChanged.
				_buttonexternalstorage.Checked = false;
				_defaultdirectory = _defaultinternaldirectory;
			}
			else
			{
				_buttonexternalstorage.Checked = true;
				_defaultdirectory = _defaultexternaldirectory;
			}

			Dialog.SetTitle(lngmng.GetString("DlgTitleSaveFile"));
			_textfilename.Hint = lngmng.GetString("InfoFileName");
			_buttonok.Text = lngmng.GetString("ButtonOk");
			_buttoncancel.Text = lngmng.GetString("ButtonCancel");
			if (_buttonexternalstorage.Checked)
			{
				_buttonexternalstorage.Text = lngmng.GetString("ButtonExternalStorage");
			}
			else
			{
				_buttonexternalstorage.Text = lngmng.GetString("ButtonInternalStorage");
			}
			_buttonexternalstorage.TextOn = lngmng.GetString("ButtonExternalStorage");
			_buttonexternalstorage.TextOff = lngmng.GetString("ButtonInternalStorage");
			_textfilename.Text = _filename;
			_textfiledirectory.Text = _filedirectory;

			_listitems.ItemClick += OnItemClick;

			_textfilename.SetOnClickListener(this);
			_buttonok.SetOnClickListener(this);
			_buttoncancel.SetOnClickListener(this);
			_buttonexternalstorage.SetOnCheckedChangeListener(this);
		}

		public override void OnResume()
		{
			base.OnResume();
			// The list is rebuilt on every resume, so it shows the folder's contents each time the
			// fragment comes back to the foreground.
			UpdateList();
		}

		public void OnClick(View view)
		{
			// OK reports the trimmed path only if a listener is set, but it always closes. The
			// name field opens the text editor. The only other registered view is Cancel, which
			// just closes.
			switch (view.Id)
			{
				case Resource.Id.savefile_buttonok:
					if (_listener != null)
					{
						_filepath = TrimPath(_filepath);
                        _listener.OnFinishFileDialog(DialogTypes.SaveFile, _filepath);
					}
					Dismiss();
					break;
				case Resource.Id.savefile_textfilename:
					TextDialog(view.Id);
					break;
				default:
					Dismiss();
					break;
			}
		}

		/// <summary>
		/// Folder taps change _filedirectory and rebuild the list while keeping the current name.
		/// File taps take over that file's name and path and enable OK without changing folder.
		/// </summary>
		private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			e.View.Selected = true;

			FileDialogItem item = _items[e.Position];

			if (item.IsFolder)
			{
				// The ".." entry is only listed when the current folder differs from
				// _defaultdirectory.
				if (item.Name == "..")
				{
					_filedirectory = Path.GetDirectoryName(_filedirectory);
				}
				else
				{
					_filedirectory = Path.Combine(_filedirectory, item.Name);
				}

				// With the toggle off this may shorten the folder. For example, "/mnt/x/Docs/a"
				// becomes "/Docs/a" when the documents directory is "/Docs".
				_filedirectory = TrimPath(_filedirectory);
				// With an empty name, Path.Combine("/a/b", "") gives "/a/b", so _filepath is then
				// just the folder.
				_filepath = Path.Combine(_filedirectory, _filename);
				_textfiledirectory.Text = _filedirectory;

				UpdateList();
			}
			else
			{
				_filename = item.Name;
				_filepath = item.Path;
				_filepath = TrimPath(_filepath);
				_textfilename.Text = _filename;
				_buttonok.Enabled = true;
			}
		}

		#region CompoundButton.IOnCheckedChangeListener
		/// <summary>
		/// Switching roots maps the current path to the other storage. If the mapped file exists,
		/// its folder and name are kept. Otherwise the dialog resets to the new root with an empty
		/// name and OK disabled.
		/// </summary>
		public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
		{
			switch (buttonView.Id)
			{
				case Resource.Id.savefile_buttonexternalstorage:
					if (isChecked)
					{	// external storage
						_defaultdirectory = _defaultexternaldirectory;
						_filepath = ExternalStorageHelper.InternalPathToExternalPath(_filepath);
					}
					else
					{
						_defaultdirectory = _defaultinternaldirectory;
						_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
					}

					if (!String.IsNullOrEmpty(_filepath) && FileHelper.FileExists(_filepath))
					{
						_filedirectory = Path.GetDirectoryName(_filepath);
						_filename = Path.GetFileName(_filepath);
					}
					else
					{
						_filedirectory = _defaultdirectory;
						_filename = "";
						_filepath = Path.Combine(_filedirectory, _filename);
						_buttonok.Enabled = false;
						_textfiledirectory.Text = _defaultdirectory;
						_textfilename.Text = "";
					}
					UpdateList();
					break;
			}
		}
		#endregion

		#region Private Support
		/// <summary>
		/// Opens the name editor with the current name, limited to 32 characters. Because digits is
		/// empty and multiline is false, TextValueDialogFragment applies only its length filter.
		/// </summary>
		private void TextDialog(int id)
		{
			string title = "";
			string value = "";
			int maxlength = 255;
			string digits = "";

			// Linefeeds (\n) are not allowed
			if (id == Resource.Id.savefile_textfilename)
			{
				title = lngmng.GetString("InfoFileName");
				value = _filename;
				maxlength = 32;
			}

			// This fragment is passed as the listener, so the typed name comes back through
			// OnFinishValueDialog.
			_dialog = new TextValueDialogFragment(this, id, title, value, maxlength, digits, false, 0);
			_dialog.SetStyle((int)DialogStyle.NO_TITLE, Resource.Style.DialogFullScreenTheme);
			_dialog.Show(Activity.SupportFragmentManager, Resources.GetString(Resource.String.DialogFragmentTag));
		}

		/// <summary>
		/// A name without an extension gets _extension, so "report" with ".csv" becomes
		/// "report.csv". A different extension shows a toast, displays the name, disables OK and
		/// returns before the list is refreshed. The comparison ignores case, so "report.CSV"
		/// passes.
		/// </summary>
		public void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
		{
			switch (dialogtype)
			{
				case DialogTypes.Text:
					_filename = value;
					// check the file extension
					if (!String.IsNullOrEmpty(_extension))
					{
						string fileextension = Path.GetExtension(_filename);
						if (String.IsNullOrEmpty(fileextension))
						{
							_filename = Path.ChangeExtension(_filename, _extension);
						}
						else if (!fileextension.Equals(_extension, StringComparison.OrdinalIgnoreCase))
						{
							// file extension mismatch
							Toast.MakeText(Context, lngmng.GetString("MsgFileErrorExtension"), ToastLength.Short).Show();
							_filepath = Path.Combine(_filedirectory, _filename);
							_textfilename.Text = _filename;
							_buttonok.Enabled = false;
							return;
						}
					}

					_filepath = Path.Combine(_filedirectory, _filename);
					_textfilename.Text = _filename;
					// button ok
					if (!String.IsNullOrEmpty(_filename))
					{
						_buttonok.Enabled = true;
					}
					else
					{
						_buttonok.Enabled = false;
					}
					// The list is refreshed so that a listed file matching the new name shows as
					// checked.
					UpdateList();
					break;
			}
		}
		#endregion

		#region List Helper Methods
		/// <summary>
		/// Creates _filedirectory if it is missing. It then lists ".." (only below the root), the
		/// subfolders and the files, in that order. A file whose name equals _filename is checked;
		/// otherwise every choice is cleared.
		/// </summary>
		private void UpdateList()
		{
			// list of all files
			FileHelper.EnsureFolderExists(_filedirectory);
			IEnumerable<string> folderstr = FileHelper.GetFoldersIn(_filedirectory);
			IEnumerable<string> filesstr = FileHelper.GetFilesIn(_filedirectory);

			_items.Clear();

			FileDialogItem item;

			// parent folder
			if (!_filedirectory.Equals(_defaultdirectory, StringComparison.OrdinalIgnoreCase))
			{
				item = new FileDialogItem();
				item.Name = "..";
				item.ImageResourceId = Resource.Drawable.yellowfolder;
				item.IsFolder = true;
				_items.Add(item);
			}

			// folder
			foreach (string foldername in folderstr)
			{
				item = new FileDialogItem();
				item.Path = foldername;
				item.Name = Path.GetFileName(foldername);
				item.ImageResourceId = Resource.Drawable.yellowfolder;
				item.IsFolder = true;
				_items.Add(item);
			}

			// file
			int selecteditemposition = -1;

			foreach (string filename in filesstr)
			{
				// check for filter
				bool displayed = false;
				if (String.IsNullOrEmpty(_extension))
				{
					displayed = true;
				}
				else
				{
					string extension = Path.GetExtension(filename);
					// Both sides are upper-cased, so "a.TXT" matches an _extension of ".txt".
					if (extension.ToUpper().Equals(_extension.ToUpper()))
					{
						displayed = true;
					}
				}
				if (displayed)
				{
					item = new FileDialogItem();
					item.Path = filename;
					item.Name = Path.GetFileName(filename);
					item.ImageResourceId = Resource.Drawable.whitepage;
					item.IsFolder = false;
					_items.Add(item);
					if (item.Name == _filename)
					{
						// This index counts the ".." and folder entries added before the file, so
						// it matches the row position in the ListView.
						selecteditemposition = _items.Count - 1;
					}
				}
			}

			// A new adapter is built on every call instead of updating the old one.
			_adapter = new FileDialogAdapter(Activity, _items);
			_adapter.NotifyDataSetChanged();
			_listitems.Adapter = _adapter;
			if (selecteditemposition > -1)
			{
				_listitems.SetItemChecked(selecteditemposition, true);
			}
			else
			{
				// Clearing the choices removes a check left over from an earlier listing.
				_listitems.ClearChoices();
				_listitems.RequestLayout();
			}
		}

		/// <summary>
		/// Removes the part of the path in front of the document directory.
		/// Because our application documents directory is not available after paired with a computer we don't save the document directory.
		/// </summary>
		private string TrimPath(string path)
		{
			// Only with the toggle off is anything cut. Everything before the first
			// case-insensitive match of the documents directory is removed. For example,
			// "/mnt/x/Docs/a.txt" with "/Docs" becomes "/Docs/a.txt". With the toggle on, or with
			// no match, the path is returned unchanged.
			if (!_buttonexternalstorage.Checked)
			{
				if (path.ToUpper().Contains(uienvironment.DocumentsDirectory().ToUpper()))
				{
					path = path.Remove(0, path.ToUpper().IndexOf(uienvironment.DocumentsDirectory().ToUpper()));
				}
			}

			return path;
		}
		#endregion

		private readonly IFileDialogListener _listener;
		private FileDialogAdapter _adapter;
		private ListView _listitems;
		private TextView _textfilename;
		private TextView _textfiledirectory;
		private Button _buttonok;
		private Button _buttoncancel;
		private ToggleButton _buttonexternalstorage;
		private readonly List<FileDialogItem> _items = new List<FileDialogItem>();

		private readonly LanguageMng lngmng = LanguageMng.Instance;
		/// <summary>
		/// Resolved from the MvvmCross container when the fragment is constructed.
		/// </summary>
		private readonly IUIEnvironment uienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
		private readonly ConfigObject config = ConfigObject.Instance;

		private DialogFragment _dialog;

		/// <summary>
		/// The current selection. Name dialog results and folder taps rebuild _filepath as
		/// _filedirectory plus _filename. File taps and the toggle set it directly.
		/// </summary>
		private string _filepath;
		private string _filename;
		private string _filedirectory;

		/// <summary>
		/// The top of the browsable tree. UpdateList lists no ".." here, and the toggle switches it
		/// between the two defaults.
		/// </summary>
		private string _defaultdirectory;					// starting directory
		private readonly string _defaultinternaldirectory;	// constant internal directory
		private string _defaultexternaldirectory;			// dependent external directory

		private readonly string _extension;					// filter for specific file extension
	}
}
