using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using TELMELIN.UI.Droid.Helpers.ExternalStorage;
using Melvato.Core.Common.Helpers.File;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using System.Linq;
using Commander.Core.Lng;
using System.IO;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
	/// <summary>
	/// Dialog that lists folders and files, optionally filtered by extension, and returns the
	/// chosen path; a toggle switches between internal and external storage roots.
	/// </summary>
	public class OpenFileDialogFragment : DialogFragment, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
	{
		readonly IFileDialogListener _listener;
		readonly List<FileDialogItem> _items = new List<FileDialogItem>();
		readonly IUIEnvironment uienvironment = MvvmCross.Mvx.IoCProvider.Resolve<IUIEnvironment>();
		readonly ConfigObject config = ConfigObject.Instance;

		FileDialogAdapter _adapter;
		ListView _listitems;
		TextView _textfilename;
		TextView _textfiledirectory;
		TextView _textfilelistempty;
		Button _buttonok;
		Button _buttoncancel;
		ToggleButton _buttonexternalstorage;
		string _filepath;
		string _filename;
		string _filedirectory;
		string _defaultdirectory;
		readonly string _defaultinternaldirectory;
		string _defaultexternaldirectory;
		readonly string _extension;

		public OpenFileDialogFragment() : base()
		{
			SetStyle(DialogFragment.StyleNormal, Resource.Style.DialogTheme);
		}

		/// <summary>
		/// Diálogo para seleccionar una ruta a un fichero (con extensión no obligatoria).
		/// </summary>
		/// <param name="filepath">Path to file to open.</param>
		/// <param name="defaultdirectory">Directorio por defecto</param>
		/// <param name="extension">Extension of file to list. Example: ".XML".</param>
		public OpenFileDialogFragment(IFileDialogListener listener, string filepath, string defaultdirectory, string extension): base()
		{
			_listener = listener;
			_filepath = filepath;
			_defaultdirectory = defaultdirectory;
			// The internal root stays fixed while _defaultdirectory follows the storage toggle.
			_defaultinternaldirectory = defaultdirectory;
			_extension = extension;

			SetStyle(DialogFragment.StyleNormal, Resource.Style.DialogTheme);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Recreated by the system without a listener to report to, so close it.
			if (_listener == null)
				Dismiss();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.dialog_openfile, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_listitems = view.FindViewById<ListView>(Resource.Id.listItems);
			_textfiledirectory = view.FindViewById<TextView>(Resource.Id.textFileDirectory);
			_textfilename = view.FindViewById<TextView>(Resource.Id.textFileName);
			_textfilelistempty = view.FindViewById<TextView>(Resource.Id.textOpenFileListEmpty);

			_buttonok = view.FindViewById<Button>(Resource.Id.buttonOk);
			_buttoncancel = view.FindViewById<Button>(Resource.Id.buttonCancel);
			_buttonexternalstorage = view.FindViewById<ToggleButton>(Resource.Id.buttonExternalStorage);

			if (config.ExternalStorage && uienvironment.IsExternalStorageAvailable())
			{
				_defaultexternaldirectory = ExternalStorageHelper.InternalPathToExternalPath(_defaultinternaldirectory);
				// When no external counterpart of the default folder exists, the toggle is
				// disabled and everything works on internal storage.
				if (String.IsNullOrEmpty(_defaultexternaldirectory))
				{
					// No se puede obtener el directorio en almacenamiento externo del defecto. Se utiliza el de almacenamiento interno
					_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
					_filedirectory = _defaultinternaldirectory;
					_buttonexternalstorage.Enabled = false;
				}
			}
			else
			{
				// Almacenamiento externo inhabilitado. Se oculta la opción, se utiliza el de almacenamiento interno
				_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
				_filedirectory = _defaultinternaldirectory;
				_buttonexternalstorage.Visibility = ViewStates.Gone;
			}

			_filename = "";
			_buttonok.Enabled = false;

			// Si no existe el directorio de destino podemos obtenerlo a través del nombre del fichero
			if (!String.IsNullOrEmpty(_filepath) && FileHelper.FileExists(_filepath))
			{
				_filedirectory = Path.GetDirectoryName(_filepath);
				_filename = Path.GetFileName(_filepath);
				_buttonok.Enabled = true;
			}

			// Si no se cumple, entonces directorio por defecto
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

			// Por defecto en almacenamiento externo. Excepto en el directorio app/documents
			if (_filedirectory.StartsWith(config.DocumentDirectory))
			{
				_buttonexternalstorage.Checked = false;
				_defaultdirectory = _defaultinternaldirectory;
			}
			else
			{
				_buttonexternalstorage.Checked = true;
				_defaultdirectory = _defaultexternaldirectory;
			}

			LanguageMng lngmng = LanguageMng.Instance;

			Dialog.SetTitle(lngmng.GetString("DlgTitleOpenFile"));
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
			_textfilelistempty.Text = lngmng.GetString("MsgFolderIsEmpty");

			_listitems.ItemClick += OnItemClick;

			_buttonok.SetOnClickListener(this);
			_buttoncancel.SetOnClickListener(this);

			_buttonexternalstorage.SetOnCheckedChangeListener(this);
		}

		public override void OnResume()
		{
			base.OnResume();

			// Hay que listar los ficheros y carpetas aquí. Si se hace en OnViewCreated salta excepción (la vista no se ha cargado todavía).
			UpdateList();
		}

		public void OnClick(View view)
		{
			if (view.Id == Resource.Id.buttonOk)
			{
				if (_listener != null)
				{
					// Under internal storage, TrimPath cuts the path to start at the Documents
					// directory before it is returned.
					_filepath = TrimPath(_filepath);
					_listener.OnFinishFileDialog(DialogTypes.OpenFile, _filepath);
				}
			}
			this.Dismiss();
		}

		void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			e.View.Selected = true;
			FileDialogItem item = _items[e.Position];
			if (item.IsFolder)
			{
				if (item.Name == "..")
				{
					// Folder up
					_filedirectory = Path.GetDirectoryName(_filedirectory);
				}
				else
				{
					_filedirectory = Path.Combine(_filedirectory, item.Name);
				}
				_filedirectory = TrimPath(_filedirectory);
				// The path keeps the previously chosen name, but OK stays disabled until a file is
				// picked in the new folder.
				_filepath = Path.Combine(_filedirectory, _filename);
				_textfilename.Text = "";
				_textfiledirectory.Text = _filedirectory;
				_buttonok.Enabled = false;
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

		public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
		{
			if (buttonView.Id == Resource.Id.buttonExternalStorage)
			{
				if (isChecked)
				{
					// External
					_defaultdirectory = _defaultexternaldirectory;
					_filepath = ExternalStorageHelper.InternalPathToExternalPath(_filepath);
				}
				else
				{
					// Internal
					_defaultdirectory = _defaultinternaldirectory;
					_filepath = ExternalStorageHelper.ExternalPathToInternalPath(_filepath);
				}
				// After converting the path to the other storage, the file is kept if it exists
				// there; otherwise the view returns to that storage's root with no name.
				if (!String.IsNullOrEmpty(_filepath) && FileHelper.FileExists(_filepath))
				{
					// El fichero existe: Actualizamos directorio de ruta y nombre de fichero
					_filedirectory = Path.GetDirectoryName(_filepath);
					_filename = Path.GetFileName(_filepath);
				}
				else
				{
					// El fichero no existe: Forzamos el directorio a la ruta por defecto y quitamos el nombre del fichero si lo hubiera
					_filedirectory = _defaultdirectory;
					_textfiledirectory.Text = _defaultdirectory;
					_filename = "";
					_textfilename.Text = "";
					_buttonok.Enabled = false;
				}
				UpdateList();
			}
		}

		void UpdateList()
		{
			// Actualizar listado de carpetas y ficheros
			FileHelper.EnsureFolderExists(_filedirectory);
			IEnumerable<string> directorios = FileHelper.GetFoldersIn(_filedirectory);
			IEnumerable<string> ficheros = FileHelper.GetFilesIn(_filedirectory);

			_items.Clear();
			
			if (!_filedirectory.Equals(_defaultdirectory, StringComparison.OrdinalIgnoreCase))
			{
				FileDialogItem parentfolderitem = new FileDialogItem
				{
					Name = "..",
					ImageResourceId = Resource.Drawable.top,
					IsFolder = true
				};
				_items.Add(parentfolderitem);
			}
			foreach (string directory in directorios)
			{
				FileDialogItem folderitem = new FileDialogItem
				{
					Path = directory,
					Name = Path.GetFileName(directory),
					ImageResourceId = Resource.Drawable.top,
					IsFolder = true
				};
				_items.Add(folderitem);
			}
			int pos = -1;
			foreach (string file in ficheros)
			{
				bool add = false;
				// Si proporcionamos una extensión por defecto, filtramos el listado de ficheros
				if (String.IsNullOrEmpty(_extension))
				{
					add = true;
				}
				else
				{
					string ext = Path.GetExtension(file);
					// Extension match ignores case, so ".xml" and ".XML" both pass.
					if (ext.ToUpper().Equals(_extension.ToUpper()))
					{
						add = true;
					}
				}
				if (add)
				{
					FileDialogItem fileitem = new FileDialogItem
					{
						Path = file,
						Name = Path.GetFileName(file),
						ImageResourceId = Resource.Drawable.file,
						IsFolder = false
					};
					_items.Add(fileitem);

					// Buscamos el fichero guardado si hubiera
					if (fileitem.Name == _filename)
					{
						pos = _items.Count - 1;
					}
				}
			}

			// The empty-list message is only hidden, never shown again, once any item has
			// appeared.
			if (_items.Count > 0)
			{
				_textfilelistempty.Visibility = ViewStates.Gone; // Ocultamos mensaje de lista vacía
			}

			// Update
			_adapter = new FileDialogAdapter(Activity, _items);
			_adapter.NotifyDataSetChanged();
			_listitems.Adapter = _adapter;
			if (pos > -1)
			{
				_listitems.SetItemChecked(pos, true);
			}
			else
			{
				_listitems.ClearChoices();
				_listitems.RequestLayout();
			}
		}

		string TrimPath(string path)
		{
			// Cortamos ruta a partir de Documents (no incluido)
			if (!_buttonexternalstorage.Checked)
			{
				// Comparison ignores case; the cut keeps the Documents folder name and what
				// follows it.
				if (path.ToUpper().Contains(uienvironment.DocumentsDirectory().ToUpper()))
				{
					path = path.Remove(0, path.ToUpper().IndexOf(uienvironment.DocumentsDirectory().ToUpper()));
				}
			}
			return path;
		}
	}
}
