/*
 * Keeps an ordered set of spectra for one schema and keeps a SpectrumPlotModel and the schema's
 * measurement list in step with it. Spectra come from two sources: device response text, parsed in
 * AddSpectrum(string, DateTime), or XML files read by XmlSpectrumLoad, which is handed this
 * object. Saving goes through XmlSpectrumSave and PDF export through PdfSchemaCommands. The
 * dialog-driven entry points resolve IFileDialogs from the MvvmCross IoC container and then call
 * the filename overloads. Those overloads turn integer result codes into localized alerts.
 * SelectedIndex is the single point of selection: its setter refreshes the derived navigation
 * properties and tells the plot which series to highlight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MvvmCross;
using Commander.Core.Base.Helpers.Spectrum;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Protocol.Models;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Pdf;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Helper.Spectrum.Xml;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Schema.Models {

    public class SpectrumListObject : MvvmCross.ViewModels.MvxNotifyPropertyChanged {
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        private readonly ConfigObject Config = ConfigObject.Instance;

        private readonly SchemaObject _schema;

        private double _version = 1.4;

        private string _filename;

        private string _pdffilename = "";

        private bool _modified;

        /// <summary>
        /// Keyed by the Index that AddSpectrum assigns, which is Count at the time of insertion.
        /// Because items are only ever appended or cleared all at once, the keys are always 0 to
        /// Count-1, and IsNotLastIndex and the _spectrumitems[0] lookups in AddSpectrum depend on
        /// that.
        /// </summary>
        private readonly SortedDictionary<int, SpectrumObject> _spectrumitems;

        private readonly SpectrumPlotModel _plotmodel;

        private string _device = "";

        private string _softwareversion = "";

        private string _serialnumber = "";

        /// <summary>
        /// -1 means nothing is selected; the SelectedIndex setter falls back to it for any key that
        /// does not exist.
        /// </summary>
        private int _selectedindex = -1;

        public SchemaObject Schema => _schema;

        public double Version {
            get => _version;
            set {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        public string FileName {
            get => _filename;
            set {
                _filename = value;
                RaisePropertyChanged(() => FileName);
            }
        }

        public bool Modified {
            get => _modified;
            set {
                if (_modified != value) {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        public string Device {
            get => _device;
            set {
                _device = value;
                RaisePropertyChanged(() => Device);
            }
        }

        public string SoftwareVersion {
            get => _softwareversion;
            set {
                _softwareversion = value;
                RaisePropertyChanged(() => SoftwareVersion);
            }
        }

        public string SerialNumber {
            get => _serialnumber;
            set {
                _serialnumber = value;
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        /// <summary>
        /// Builds a new collection from the dictionary values in key order on every read. Adding to
        /// or removing from the returned collection does not change this list, and the collection
        /// does not follow later additions, so bindings only see new items after a property-changed
        /// notification.
        /// </summary>
        public ObservableCollection<SpectrumObject> SpectrumItems {
            get => new ObservableCollection<SpectrumObject>(_spectrumitems.Values);
        }

        /// <summary>
        /// Any value that is not an existing key becomes -1; for example, setting 5 with three
        /// spectra stores -1. The guard compares against the requested value, so setting 5 while
        /// already at -1 still raises every notification and invalidates the plot series.
        /// </summary>
        public int SelectedIndex {
            get => _selectedindex;
            set {
                if (_selectedindex != value) {
                    if (_spectrumitems.ContainsKey(value)) {
                        _selectedindex = value;
                    } else {
                        _selectedindex = -1;
                    }
                    RaisePropertyChanged(() => SelectedIndex);
                    RaisePropertyChanged(() => DisplayIndex);
                    RaisePropertyChanged(() => SelectedSpectrum);
                    RaisePropertyChanged(() => IsNotFirstIndex);
                    RaisePropertyChanged(() => IsNotLastIndex);
                    PlotModel.SelectedIndex = _selectedindex;
                    PlotModel.InvalidatePlotSeries();
                }
            }
        }

        /// <summary>
        /// One-based position for display, so no selection (-1) shows as 0.
        /// </summary>
        public int DisplayIndex => _selectedindex + 1;

        /// <summary>
        /// Only false at index 0 or with no selection or an empty list.
        /// </summary>
        public bool IsNotFirstIndex {
            get {
                return _spectrumitems.Count > 0 && _selectedindex > 0;
            }
        }


        /// <summary>
        /// With three spectra, index 2 gives 2 &lt; 2, so false. With no selection (-1) and a
        /// non-empty list, this is true.
        /// </summary>
        public bool IsNotLastIndex {
            get {
                return _spectrumitems.Count > 0 && _selectedindex < _spectrumitems.Count - 1;
            }
        }

        /// <summary>
        /// Read through SelectedIndex, so the result is null whenever the selection is -1.
        /// </summary>
        public SpectrumObject SelectedSpectrum {
            get {
                if (_spectrumitems.ContainsKey(SelectedIndex)) {
                    return _spectrumitems[SelectedIndex];
                }
                return null;
            }
            // Unlike the SelectedIndex setter, a null or unknown spectrum leaves the current
            // selection as it is instead of clearing it.
            set {
                if (value != null && SelectedIndex != value.Index && _spectrumitems.ContainsKey(value.Index)) {
                    SelectedIndex = value.Index;
                }
            }
        }

        public int Count => _spectrumitems.Count;

        public SpectrumPlotModel PlotModel => _plotmodel;

        public string VelocityUnit => UnitVelocityList.Instance.Unit;

        /// <summary>
        /// Unit label for the USH x-axis, chosen by the configured axis type: the time label in
        /// microseconds or the current distance unit. Any other axis type gives an empty string.
        /// </summary>
        public string USH9Unit {
            get {
                switch (Config.SpectrumUSHXAxisType) {
                    case Commander.Core.Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Time:
                        return LngMng.GetString("UnitTime_us");
                    case Commander.Core.Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Distance:
                        return UnitDistanceList.Instance.Unit;
                    default:
                        return "";
                }
            }
        }

        public SpectrumListObject(SchemaObject schema) {
            _schema = schema;
            _spectrumitems = new SortedDictionary<int, SpectrumObject>();
            _plotmodel = new SpectrumPlotModel(schema);
        }

        /// <summary>
        /// Close(false) returns 0 and clears nothing, so the dialog always opens. The dialog starts
        /// at the last file if it still exists on disk, otherwise at the configured spectrum
        /// directory. Returns true only when the user picks a file and LoadFile(string) returns 0;
        /// cancelling returns false. Errors have already been shown as alerts by then.
        /// </summary>
        public bool LoadFile() {
            var result = Close(false);
            if (result == 0) {
                IFileDialogs dlg = Mvx.IoCProvider.Resolve<IFileDialogs>();
                dlg.Clear();
                dlg.Title(LngMng.GetString("DlgTitleOpenSpectrumFile"));
                dlg.DefaultExtension(".xmls");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterXmlSpectrum") + " (*.xmls ,*.xmlb)", "*.xmls;*.xmlb");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
                string tfilename = Config.SpectrumDirectory;
                if (!string.IsNullOrEmpty(FileName) && FileHelper.FileExists(FileName)) {
                    tfilename = FileName;
                }
                tfilename = dlg.OpenFile(tfilename);
                if (!string.IsNullOrEmpty(tfilename)) {
                    if (LoadFile(tfilename) == 0) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same starting-path rule as LoadFile(). Cancelling does nothing, and failures
        /// are reported as alerts inside SaveFile(string).
        /// </summary>
        public void SaveFile() {
            IFileDialogs dlg = Mvx.IoCProvider.Resolve<IFileDialogs>();
            dlg.Clear();
            dlg.Title(LngMng.GetString("DlgTitleSaveSpectrumFile"));
            dlg.DefaultExtension(".xmls");
            dlg.AddFilter(LngMng.GetString("DlgFileFilterXmlSpectrum") + " (*.xmls)", "*.xmls");
            dlg.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            dlg.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            string tfilename = Config.SpectrumDirectory;
            if (!string.IsNullOrEmpty(FileName) && FileHelper.FileExists(FileName)) {
                tfilename = FileName;
            }
            tfilename = dlg.SaveFile(tfilename);
            if (!string.IsNullOrEmpty(tfilename)) {
                SaveFile(tfilename);
            }
        }

        /// <summary>
        /// Suggests the last exported PDF first, then the current spectrum file with its extension
        /// swapped, for example "C:\data\run1.xmls" becomes "C:\data\run1.pdf", and otherwise the
        /// configured PDF directory. Cancelling returns ERR_FILE_UNKNOWN_FORMAT, the initial value
        /// of result.
        /// </summary>
        public int PdfFile() {
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            IFileDialogs dlg = Mvx.IoCProvider.Resolve<IFileDialogs>();
            dlg.Clear();
            dlg.Title(LngMng.GetString("DlgTitlePdfSpectrum"));
            dlg.DefaultExtension(".pdf");
            dlg.AddFilter(LngMng.GetString("DlgFileFilterPdf") + " (*.pdf)", "*.pdf");
            dlg.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            string tfilename = Config.SpectrumPdfDirectory;
            if (!string.IsNullOrEmpty(_pdffilename)) {
                tfilename = _pdffilename;
            }
            else if (!string.IsNullOrEmpty(_filename)) {
                tfilename = Path.ChangeExtension(_filename, ".pdf");
            }
            tfilename = dlg.SaveFile(tfilename);
            if (!string.IsNullOrEmpty(tfilename)) {
                result = PdfFile(tfilename);
            }
            return result;
        }

        /// <summary>
        /// Returns 0 in every case; with doclose true it also empties the list through Clear.
        /// </summary>
        public int Close(bool doclose) {
            if (doclose) {
                Clear();
            }
            return 0;
        }

        /// <summary>
        /// The backing fields are assigned directly, so FileName, Device, SoftwareVersion and
        /// SerialNumber raise no change notifications here. The SelectedIndex setter notifies only
        /// when the selection was not already -1, while Count is raised explicitly.
        /// </summary>
        public void Clear() {
            _spectrumitems.Clear();
            PlotModel.Clear();
            _filename = "";
            _pdffilename = "";
            _device = "";
            _softwareversion = "";
            _serialnumber = "";
            SelectedIndex = -1;
            RaisePropertyChanged(() => Count);
        }

        /// <summary>
        /// Called after unit settings change, so the unit labels and the selected spectrum's
        /// bindings are refreshed first. The type of the first spectrum decides the path for the
        /// whole list, because AddSpectrum never mixes USH with Old or RX30 spectra.
        /// </summary>
        public void UpdateVelocitySpectrum() {
            RaisePropertyChanged(() => VelocityUnit);
            RaisePropertyChanged(() => USH9Unit);
            if (SelectedSpectrum != null) {
                SelectedSpectrum.RaiseAllPropertiesChanged();
            }
            if (_spectrumitems.Count > 0) {
                KeyValuePair<int, SpectrumObject> item = _spectrumitems.ElementAt(0);
                // USH spectra are not separate plot series: their x-axes are recalculated in place
                // and the model is rebuilt. Other types have their series cleared and re-added in
                // key order so the new units take effect.
                if (item.Value.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.USH) {
                    foreach (KeyValuePair<int, SpectrumObject> pair in _spectrumitems) {
                        pair.Value.UpdateUSHXAxis();
                    }
                    PlotModel.UpdateModel();
                    PlotModel.InvalidatePlotSeries();
                } else {
                    PlotModel.Clear();
                    foreach (KeyValuePair<int, SpectrumObject> pair in _spectrumitems) {
                        PlotModel.AddSpectrum(pair.Key, pair.Value);
                    }
                    PlotModel.InvalidatePlot();
                    PlotModel.InvalidatePlotSeries();
                }
            }
        }

        /// <summary>
        /// Spectra are rejected without any message when they would mix families: a USH spectrum
        /// when the first item is Old or RX30, or a non-USH spectrum when the first item is USH.
        /// Pass update = false to add without selecting or redrawing; the caller must then refresh
        /// the plot and bindings itself.
        /// </summary>
        internal void AddSpectrum(SpectrumObject spectrum, bool update) {
            if (_spectrumitems.Count > 0) {
                if (spectrum.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.USH) {
                    switch (_spectrumitems[0].SpectrumType) {
                        case Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.Old:
                        case Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.RX30:
                            return;
                    }
                } else if (_spectrumitems[0].SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.USH) {
                    return;
                }
            }
            // With three spectra stored under keys 0 to 2, the new spectrum gets index and key 3,
            // which keeps the keys contiguous.
            spectrum.Index = _spectrumitems.Count;
            _spectrumitems.Add(spectrum.Index, spectrum);
            RaisePropertyChanged(() => Count);
            // A USH spectrum only sets the plot's spectrum type; other types become their own plot
            // series under the same key.
            if (spectrum.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.USH) {
                spectrum.UpdateUSHXAxis();
                PlotModel.SpectrumType = spectrum.SpectrumType;
            } else {
                PlotModel.AddSpectrum(spectrum.Index, spectrum);
            }
            // Selecting the new spectrum moves the plot highlight to it, and
            // RaiseAllPropertiesChanged refreshes SpectrumItems, which does not notify by itself.
            if (update) {
                SelectedIndex = spectrum.Index;
                PlotModel.InvalidatePlot();
                PlotModel.InvalidatePlotSeries();
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Parses one device response, split on the protocol's CR/LF marker with empty lines
        /// dropped. The device, software version and serial number are copied from the schema even
        /// when no spectrum ends up being added.
        /// </summary>
        internal void AddSpectrum(string response, DateTime datetime) {
            bool result = false;
            SpectrumObject spectrum = new SpectrumObject { DateTime = datetime, };
            Device = _schema.Device;
            SoftwareVersion = _schema.SoftwareVersion;
            SerialNumber = _schema.SerialNumber;
            string[] suresultlist = response.Split(new string[] { Commander.Core.Protocol.Models.Constants.ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string suresult in suresultlist) {
                string s = suresult.Trim();
                // Lines before the header are skipped. "Start Block" is tested on the trimmed line
                // and marks RX30. " Calc" is tested on the untrimmed line, including its leading
                // space, and marks Old.
                if (!result) {
                    if (s.StartsWith("Start Block")) {
                        spectrum.SpectrumType = Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.RX30;
                        result = true;
                    } else if (suresult.StartsWith(" Calc")) {
                        spectrum.SpectrumType = Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.Old;
                        result = true;
                    }
                } else {
                    // After the header, lines starting with RAW go to TechnicalLine and every
                    // other line goes to Add as data.
                    if (s.StartsWith("RAW")) {
                        spectrum.TechnicalLine(s);
                        continue;
                    } else {
                        spectrum.Add(s);
                    }
                }
            }
            // Only spectra with at least one point are stored, and they are selected immediately
            // because update is true.
            if (spectrum.SpectrumPoints.Count > 0) {
                AddSpectrum(spectrum, true);
            }
        }

        /// <summary>
        /// The extension is compared case-insensitively by upper-casing both sides; only .xmls,
        /// .xmlb and .xml reach the XML loader. Any other extension keeps ERR_FILE_UNKNOWN_FORMAT
        /// and shows the unknown-format alert.
        /// </summary>
        public int LoadFile(string filename) {
            IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            string extension = Path.GetExtension(filename);
            if (extension.ToUpper() == ".xmls".ToUpper() || extension.ToUpper() == ".xmlb".ToUpper() || extension.ToUpper() == ".xml".ToUpper()) {
                result = XmlSpectrumLoad.LoadSpectrumXmlFile(filename, this);
            }
            switch (result) {
                case 0: {
                        // On success the file name and its directory are remembered, so the next
                        // open or save dialog starts there.
                        FileName = filename;
                        Config.SpectrumDirectory = Path.GetDirectoryName(filename);
                        break;
                    }
                case ErrorConstants.ERR_FILE_OPEN: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_FILE_NOT_FOUND: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_SCHEMA_SCHEMAFILE_NOT_FOUND: {
                        userInteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_SCHEMA_SCHEMAFILE_UNKNOWN_FORMAT: {
                        userInteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                // Codes not listed above fall back to the generic open-error message, so every
                // nonzero result shows exactly one alert.
                default: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
            }
            // The refresh below runs whatever the result, so anything loaded before a failure is
            // still plotted. The first spectrum is selected when there is one; otherwise
            // SelectSpectrum receives a null SelectedSpectrum.
            PlotModel.InvalidatePlot();
            if (SpectrumItems.Count > 0) {
                SelectedIndex = 0;
            }
            _schema.MeasurementList.DataPlot.InvalidatePlot();
            _schema.MeasurementList.SelectSpectrum(SelectedSpectrum);
            _schema.MeasurementList.DataPlot.RaisePropertyChanged(() => _schema.MeasurementList.DataPlot.Series);
            _schema.MeasurementList.RaisePropertyChanged(() => _schema.MeasurementList.FilteredMeasurementItems);
            return result;
        }

        /// <summary>
        /// Only .xmls and .xml can be saved; .xmlb, although it can be loaded, ends in the
        /// unknown-format alert here. Returns 0 on success, and on success the name and directory
        /// are remembered as in LoadFile(string).
        /// </summary>
        public int SaveFile(string filename) {
            IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            string extension = Path.GetExtension(filename);
            if (extension.ToUpper() == ".xmls".ToUpper() || extension.ToUpper() == ".xml".ToUpper()) {
                result = XmlSpectrumSave.SaveSpectrumXmlFile(filename, this);
            }
            switch (result) {
                case 0: {
                        FileName = filename;
                        ConfigObject.Instance.SpectrumDirectory = Path.GetDirectoryName(filename);
                        break;
                    }
                // A result of -16 shows the invalid-file-name message filled in with the file's
                // name, without its directory.
                case -16: {
                        userInteraction.Alert(string.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(filename)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_FILE_CREATE: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }

                default: {
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Runs the save synchronously. The callback is called only with true after a successful
        /// save, so an empty file name or a failed save never calls it.
        /// </summary>
        public void SaveFileAsync(string filename, Action<bool> callback) {
            if (!String.IsNullOrEmpty(filename)) {
                int result = SaveFile(filename);
                if (result == 0) {
                    callback(true);
                }
            }
        }

        /// <summary>
        /// Turns the boolean result of SavePdfSpectrum into 0 or ERR_FILE_CREATE. On success the
        /// path is remembered so PdfFile() suggests it next time, and its directory becomes the
        /// configured PDF directory.
        /// </summary>
        private int PdfFile(string filename) {
            int result = ErrorConstants.ERR_FILE_CREATE;
            if (PdfSchemaCommands.SavePdfSpectrum(filename)) {
                result = 0;
            }
            switch (result) {
                case 0: {
                        _pdffilename = filename;
                        ConfigObject.Instance.SpectrumPdfDirectory = Path.GetDirectoryName(filename);
                        break;
                    }
                default: {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    }
            }
            return result;
        }
    }
}
