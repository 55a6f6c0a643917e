using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Model.Config;
using Commander.Core.Data.Helper.DataChannels;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Station;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Web.Items;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

namespace Commander.Core.Data.Models
{
    /// <summary>
    /// Singleton that keeps the list of upload targets (web servers and FTP servers), the chosen
    /// upload file and the lines to send. The constructor loads the targets from the upload config
    /// file through OpenXml. SaveItem and DeleteItem change the targets and write them back through
    /// SaveXml. File or SelectFile picks the file, Open fills _lines from it, and Upload sends
    /// _lines to SelectedItem. Open must run before Upload; otherwise the lines are empty or left
    /// over from an earlier file.
    /// </summary>
    public class DataUploadModel : MvxNotifyPropertyChanged
    {
        // props ----------------------------------

        private readonly Dictionary<Guid, WebItem> _items;

        /// <summary>
        /// Returns the backing dictionary itself, keyed by each item's ID, not a copy.
        /// </summary>
        public Dictionary<Guid, WebItem> Items
        {
            get
            {
                return _items;
            }
        }

        public ObservableCollection<WebItem> FilteredItems
        {
            get
            {
                // Builds a new collection on every read. It sorts by Label, then GetFilteredItems
                // keeps only items whose Type equals SelectedType. For example, items "B" (Ftp)
                // and "A" (Webserver) with SelectedType Webserver give just [A]. Callers get a new
                // instance each time, but the items inside are the stored objects, so Contains
                // checks against SelectedItem still match them.
                return GetFilteredItems(new ObservableCollection<WebItem>(_items.OrderBy(x => x.Value.Label).ToDictionary(x => x.Key, x => x.Value).Values));
            }
        }

        private Guid _selectedid = Guid.Empty;

        public Guid SelectedID
        {
            get
            {
                return _selectedid;
            }
            set
            {
                // The value is stored even when no item has that ID. In that case _selectedtype is
                // left unchanged and SelectedItem returns null.
                if (_selectedid != value)
                {
                    _selectedid = value;

                    // selected type
                    if (_items.ContainsKey(value))
                    {
                        // Writes the backing field directly rather than the SelectedType setter.
                        // That avoids a FilteredItems notification and the setter's own
                        // reselection, which would set the selection again.
                        _selectedtype = SelectedItem.Type;
                    }

                    // Only SelectedItem is announced; SelectedID raises no notification of its
                    // own.
                    RaisePropertyChanged(() => SelectedItem);
                }
            }
        }

        public WebItem SelectedItem
        {
            get
            {
                // Returns null both for Guid.Empty and for an ID that is no longer in the
                // dictionary, for example after DeleteItem.
                if (_items.ContainsKey(_selectedid))
                {
                    return _items[_selectedid];
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    SelectedID = Guid.Empty;
                }
                else
                {
                    // Matching is by ID only, so a different object with a known ID selects the
                    // stored instance. An object with an unknown ID clears the selection instead.
                    if (SelectedID != value.ID)
                    {
                        if (_items.ContainsKey(value.ID))
                        {
                            SelectedID = value.ID;
                        }
                        else
                        {
                            SelectedID = Guid.Empty;
                        }
                    }
                }
            }
        }

        private WebTypes _selectedtype = WebTypes.Webserver;

        public WebTypes SelectedType
        {
            get
            {
                return _selectedtype;
            }
            set
            {
                if (_selectedtype != value)
                {
                    _selectedtype = value;

                    // FilteredItems is announced before the selection is checked, so bound lists
                    // show the new type's items first.
                    RaisePropertyChanged(() => FilteredItems);
                    RaisePropertyChanged(() => SelectedType);

                    // selected item
                    if (!FilteredItems.Contains(SelectedItem))
                    {
                        foreach (WebItem item in FilteredItems)
                        {
                            SelectedItem = item;
                            return;
                        }

                        SelectedItem = null;
                    }
                }
            }
        }

        // file

        private string _file;

        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                // Every derived field is reset first. A null, empty or nonexistent path therefore
                // leaves File empty, FileSize NaN and FileDate at the default value.
                _file = "";
                _filename = "";
                _filedirectory = "";
                _filesize = double.NaN;
                _filedate = ValueConstants.DEFAULT_DATETIME;

                if (!String.IsNullOrEmpty(value))
                {
                    // An existing file fills name, directory, size and write time. An existing
                    // folder fills only the directory, so FileName stays empty.
                    if (FileHelper.FileExists(value))
                    {
                        _file = value;

                        // name
                        _filename = System.IO.Path.GetFileName(_file);

                        // directory
                        _filedirectory = System.IO.Path.GetDirectoryName(_file);

                        // props
                        IFileFunctions fileFunc = Mvx.IoCProvider.Resolve<IFileFunctions>();
                        _filesize = fileFunc.FileSize(_file);
                        _filedate = fileFunc.FileWriteTime(_file);
                    }
                    else if (FileHelper.FolderExists(value))
                    {
                        _file = value;

                        // no name
                        _filename = "";

                        // directory
                        _filedirectory = value;

                        // no props
                        _filesize = double.NaN;
                        _filedate = ValueConstants.DEFAULT_DATETIME;
                    }
                }

                // All five properties are announced on every assignment, even when the value did
                // not change.
                RaisePropertyChanged(() => File);
                RaisePropertyChanged(() => FileName);
                RaisePropertyChanged(() => FileDirectory);
                RaisePropertyChanged(() => FileSize);
                RaisePropertyChanged(() => FileDate);
            }
        }

        public string _filename = "";

        public string FileName
        {
            get
            {
                return _filename;
            }
        }

        public string _filedirectory = "";

        public string FileDirectory
        {
            get
            {
                // Returns a shortened display form from ShrinkPath; the full directory stays in
                // _filedirectory.
                return FileHelper.ShrinkPath(_filedirectory);
            }
        }

        /// <summary>
        /// NaN means no size is known, which is the case for a folder or when no file is set.
        /// </summary>
        private double _filesize = double.NaN;

        public double FileSize
        {
            get
            {
                return _filesize;
            }
        }

        private DateTime _filedate = ValueConstants.DEFAULT_DATETIME;

        public DateTime FileDate
        {
            get
            {
                return _filedate;
            }
        }

        // misc

        private readonly ConfigObject Config = ConfigObject.Instance;

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        // upload

        private CancellationTokenSource _cancellationtokensource;

        /// <summary>
        /// Exposes the source created by the most recent upload. It is null before the first
        /// upload, and each upload replaces it.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationtokensource;
            }
        }

        // data

        private readonly List<string> _lines;

        // ctor -----------------------------------

        private DataUploadModel()
        {
            // Both collections must exist before OpenXml runs, because OpenXml adds items through
            // AddItem.
            _items = new Dictionary<Guid, WebItem>();
            _lines = new List<string>();

            OpenXml();
        }

        // instance -------------------------------

        private static DataUploadModel instance;

        public static DataUploadModel Instance
        {
            get
            {
                // The instance is created on first access, and that is when the saved targets are
                // read from disk.
                if (instance == null)
                {
                    instance = new DataUploadModel();
                }

                return instance;
            }
        }

        // dialog methods -------------------------

        private void AddItem(WebItem item)
        {
            // ContainsValue looks for the same item, not the same ID. Dictionary.Add throws
            // ArgumentException if a different object with an ID already present is passed.
            if (!_items.ContainsValue(item))
            {
                _items.Add(item.ID, item);

                RaisePropertyChanged(() => Items);
                RaisePropertyChanged(() => FilteredItems);

                // The first item added while nothing is selected becomes the selection. During
                // OpenXml, the stored selected ID read afterwards replaces it.
                if (_selectedid == Guid.Empty)
                {
                    SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Returns false with nothing changed if Label is empty, or if a Webserver or Ftp item has
        /// no Host. A known ID is updated in place and a new one is added. The whole list is then
        /// written through SaveXml, so the saved selection is the one in effect after this call.
        /// </summary>
        public bool SaveItem(WebItem item)
        {
            // label
            if (String.IsNullOrEmpty(item.Label))
            {
                return false;
            }

            // details
            switch (item.Type)
            {
                case WebTypes.Webserver:
                    if (String.IsNullOrEmpty(((WebItemWebserver)item).Host))
                    {
                        return false;
                    }
                    break;
                case WebTypes.Ftp:
                    if (String.IsNullOrEmpty(((WebItemFtp)item).Host))
                    {
                        return false;
                    }
                    break;
            }

            // update or add item
            if (_items.ContainsKey(item.ID))
            {
                // Selecting first makes SelectedItem return the stored instance, which becomes the
                // copy target. The stored object therefore keeps its identity.
                SelectedID = item.ID;

                // copy item
                CopyItem(item, SelectedItem);
            }
            else
            {
                AddItem(item);
            }

            // save xml last
            SaveXml();

            return true;
        }

        /// <summary>
        /// Nothing happens unless the ID is present and the user confirms. On removal, the
        /// selection is cleared whichever item was selected, and the list is saved again.
        /// </summary>
        public async Task DeleteItem(WebItem item)
        {
            if (_items.ContainsKey(item.ID))
            {
                // ask user
                bool deleteitem = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LngMng.GetString("QstDeleteObject"), item.Label), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));

                if (deleteitem)
                {
                    _items.Remove(item.ID);

                    await RaisePropertyChanged(() => Items);
                    await RaisePropertyChanged(() => FilteredItems);

                    SelectedItem = null;

                    SaveXml();
                }
            }
        }

        /// <summary>
        /// Copies only Label and the fields of from's subtype; ID and Type are not copied. The cast
        /// on to needs to be the same subtype as from, or it throws InvalidCastException.
        /// </summary>
        private void CopyItem(WebItem from, WebItem to)
        {
            // base
            to.Label = from.Label;

            // depending
            switch (from.Type)
            {
                case WebTypes.Webserver:
                    ((WebItemWebserver)to).Host = ((WebItemWebserver)from).Host;
                    ((WebItemWebserver)to).Secure = ((WebItemWebserver)from).Secure;
                    break;
                case WebTypes.Ftp:
                    ((WebItemFtp)to).Host = ((WebItemFtp)from).Host;
                    ((WebItemFtp)to).User = ((WebItemFtp)from).User;
                    ((WebItemFtp)to).Password = ((WebItemFtp)from).Password;
                    ((WebItemFtp)to).Port = ((WebItemFtp)from).Port;
                    ((WebItemFtp)to).Directory = ((WebItemFtp)from).Directory;
                    ((WebItemFtp)to).FtpMode = ((WebItemFtp)from).FtpMode;
                    ((WebItemFtp)to).FtpType = ((WebItemFtp)from).FtpType;
                    break;
            }
        }

        public void SelectFile()
        {
            // The shared dialog service is cleared first, so filters from an earlier dialog do not
            // carry over.
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();

            fileDialogs.Clear();

            fileDialogs.Title(LngMng.GetString("DlgTitleOpenUploadFile"));
            fileDialogs.DefaultExtension(".csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterMelvatoXF") + " (*.csv)", "*.csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string initial = _file;

            if (String.IsNullOrEmpty(initial))
            {
                // With no file chosen yet, the dialog starts in the configured data directory,
                // adjusted for external storage.
                initial = ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(ConfigObject.Instance.DataDirectory);
            }

            string filename = fileDialogs.OpenFile(initial);

            // A cancelled dialog returns an empty name and leaves File unchanged.
            if (!String.IsNullOrEmpty(filename))
            {
                // set filename
                File = filename;
            }
        }

        /// <summary>
        /// Returns -14 if the file is missing or is a folder, -11 if it cannot be opened, -13 for
        /// other file types, and otherwise the result of OpenMelvatoXF.
        /// </summary>
        public int Open()
        {
            // file available
            if (!FileHelper.FileExists(_file))
            {
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }

            // file accessible
            if (!FileHelper.CheckFileOpen(_file))
            {
                return ErrorConstants.ERR_FILE_OPEN;
            }

            // open melvato xf
            int err;
            // The format comes from FileTypesHelper; only MelvatoXF is read, so _lines keeps its
            // previous content for any other type.
            if (FileTypesHelper.FileType(_file) == FileTypes.MelvatoXF)
            {
                err = OpenMelvatoXF(_file);
            }

            // error
            else
            {
                err = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            return err;
        }

        public int OpenMelvatoXF(string filename)
        {
            // Cleared before reading, so a failed check leaves _lines empty rather than holding
            // the previous file.
            _lines.Clear();

            // read file
            List<string> lines = FileHelper.ReadFileLines(filename);

            // check
            int result = DataChannelHelper.CheckMelvatoXF(lines);
            // table not found, look for setup file
            if (result == ErrorConstants.ERR_DATA_MISSINGSETUP)
            {
                // The setup file is located through the station derived from the data file's name.
                string setupfile = SetupHelper.SetupFileName(StationsHelper.StationOfFileName(filename));

                if (!String.IsNullOrEmpty(setupfile))
                {
                    if (FileHelper.FileExists(setupfile))
                    {
                        if (FileHelper.CheckFileOpen(setupfile))
                        {
                            // read file
                            List<string> lines_setup = FileHelper.ReadFileLines(setupfile);

                            // check and add
                            result = DataChannelHelper.CheckMelvatoXF(lines_setup);
                            // When the setup file passes the check, result becomes 0. Its lines go
                            // into _lines first and the data lines are appended after them. If
                            // there is no usable setup file, the missing-setup code is returned
                            // and _lines stays empty. A failing setup check returns its own error
                            // instead.
                            if (result == 0)
                            {
                                // add lines
                                lines_setup.ForEach(l => _lines.Add(l));
                            }
                        }
                    }
                }
            }

            // check and add
            if (result == 0)
            {
                // add lines
                lines.ForEach(l => _lines.Add(l));
            }

            if (_lines.Count > 0)
            {
                // Makes sure the last line starts with "SIG;". For example, lines ending in a data
                // row get "SIG;" appended. Nothing is added when _lines is empty.
                if (!_lines[_lines.Count - 1].StartsWith("SIG;"))
                {
                    _lines.Add("SIG;");
                }
            }

            return result;
        }

        public async Task<int> Upload()
        {
            // SelectedItem must be set before this call, because its Type is read directly.
            // WebTypes.None and any other type give ERR_UNKNOWN.
            switch (SelectedItem.Type)
            {
                case WebTypes.Webserver:
                    return await UploadItemWebserver(SelectedItem as WebItemWebserver);
                case WebTypes.Ftp:
                    return await UploadItemFtp(SelectedItem as WebItemFtp);
                default:
                    return ErrorConstants.ERR_UNKNOWN;
            }
        }

        private async Task<int> UploadItemWebserver(WebItemWebserver item)
        {
            // ERR_UNKNOWN is returned if the request result is never read.
            int result = ErrorConstants.ERR_UNKNOWN;

            // check
            if (String.IsNullOrEmpty(item.Host))
            {
                return ErrorConstants.ERR_WEB_HOST_INVALID;
            }

            // create url
            string url = item.Host;
            // The secure flag is passed to UrlCombine, and the same service path is appended to
            // Host in both cases.
            if (item.Secure == WebSecureTypes.HTTPS)
            {
                url = WebHelpers.UrlCombine(true, url, "Web-Service/melvatoDaten.php");
            }
            else
            {
                url = WebHelpers.UrlCombine(false, url, "Web-Service/melvatoDaten.php");
            }

            _cancellationtokensource = new CancellationTokenSource();
            // _lines is sent as built by OpenMelvatoXF, and the token lets a caller stop the
            // request through CancellationTokenSource.
            Task<int> readtask = WebHelpers.SendHttpWebRequest(item, url, _lines, _cancellationtokensource.Token);

            // With a single task, WhenAny finishes only when readtask finishes and returns it.
            // Result is therefore read from a completed task, and a faulted task rethrows there.
            if (await Task.WhenAny(readtask) == readtask)
            {
                result = readtask.Result;
                await readtask;
            }

            // deny further writes
            _cancellationtokensource.Cancel();

            return result;
        }

        private async Task<int> UploadItemFtp(WebItemFtp item)
        {
            int result = ErrorConstants.ERR_UNKNOWN;

            // check
            if (String.IsNullOrEmpty(item.Host))
            {
                return ErrorConstants.ERR_WEB_HOST_INVALID;
            }

            _cancellationtokensource = new CancellationTokenSource();
            // The FTP target name is _filename, which is empty when File was set to a folder.
            Task<int> readtask = WebHelpers.SendFtpWebRequest(item, _filename, _lines, _cancellationtokensource.Token);

            if (await Task.WhenAny(readtask) == readtask)
            {
                result = readtask.Result;
                await readtask;
            }

            // deny further writes
            _cancellationtokensource.Cancel();

            return result;
        }

        private ObservableCollection<WebItem> GetFilteredItems(ObservableCollection<WebItem> items)
        {
            ObservableCollection<WebItem> result = new ObservableCollection<WebItem>();

            // The type is read from _selectedtype at call time, so each read of FilteredItems
            // reflects the current type.
            foreach (WebItem item in items.Where(p => FilterTypeMethod(p, _selectedtype)))
            {
                result.Add(item);
            }

            return result;
        }

        private bool FilterTypeMethod(WebItem item, WebTypes type)
        {
            // item
            if (item == null)
            {
                return false;
            }

            // type
            if (type == WebTypes.None)
            {
                return false;
            }

            // item type
            return item.Type == type;
        }

        private void OpenXml()
        {
            // open config file
            if (FileHelper.FileExists(Config.UploadFile))
            {
                XDocument xdoc = XmlHelper.OpenXmlFile(Config.UploadFile);
                if (xdoc != null)
                {
                    XElement xroot = xdoc.Root;
                    if (xroot != null)
                    {
                        if (xroot.Name == "CommanderWeb")
                        {
                            XElement xitems = XmlHelper.SelectXElement(xroot, "Items");
                            if (xitems != null)
                            {
                                // The method returns early only when Items has child elements. A
                                // missing file, a wrong root or an empty Items element falls
                                // through to the default target, and the file is rewritten.
                                if (xitems.HasElements)
                                {
                                    // items
                                    foreach (XElement xitem in xitems.Elements())
                                    {
                                        if (xitem != null)
                                        {
                                            if (xitem.Name == "Item")
                                            {
                                                // type
                                                XElement xtype = XmlHelper.SelectXElement(xitem, "Type");
                                                if (xtype != null)
                                                {
                                                    // add by type
                                                    switch (XmlHelper.XmlToEnum<WebTypes>(xtype.Value))
                                                    {
                                                        case WebTypes.Webserver:
                                                            WebItemWebserver webserver = new WebItemWebserver();
                                                            webserver.OpenItemXml(xitem);
                                                            AddItem(webserver);
                                                            break;
                                                        case WebTypes.Ftp:
                                                            WebItemFtp ftp = new WebItemFtp();
                                                            ftp.OpenItemXml(xitem);
                                                            AddItem(ftp);
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // element
                                    xitems = XmlHelper.SelectXElement(xroot, "Item");
                                    // A root-level Item element holds the selected ID. If that ID
                                    // matches no loaded item, SelectedID keeps it and SelectedItem
                                    // is null.
                                    if (xitems != null)
                                    {
                                        SelectedID = XmlHelper.XmlToGuid(xitems.Value);
                                    }

                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // default items
            WebItemWebserver securecloud = new WebItemWebserver();
            // This default web server target is added only when nothing could be loaded. It
            // becomes the selection through AddItem and is saved at once, so the next start loads
            // it from the file.
            securecloud.Label = "MDS Cloud";
            securecloud.Host = "mds.upload.example";
            securecloud.Secure = WebSecureTypes.HTTPS;
            AddItem(securecloud);

            SaveXml();
        }

        /// <summary>
        /// Rebuilds the whole document on each call: a CommanderWeb root, the selected ID as Item,
        /// then Items with one Item per entry. Each entry is filled by its own SaveItemXml. This is
        /// the layout OpenXml reads back, and the file is fully replaced.
        /// </summary>
        private void SaveXml()
        {
            // create document
            XDocument xdoc = new XDocument();
            XElement xroot = new XElement("CommanderWeb");
            xdoc.Add(xroot);

            // element
            XmlHelper.AddXElement(xroot, "Item", XmlHelper.GuidToXml(SelectedID));

            // items
            XElement xitems = XmlHelper.AddXElement(xroot, "Items");
            foreach (KeyValuePair<Guid, WebItem> pair in _items)
            {
                // add item
                XElement xitem = XmlHelper.AddXElement(xitems, "Item");

                // add details
                pair.Value.SaveItemXml(xitem);
            }

            // write file
            XmlHelper.StoreXmlFile(xdoc, Config.UploadFile);
        }
    }
}
