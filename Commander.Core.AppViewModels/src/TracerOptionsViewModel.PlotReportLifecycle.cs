/*
 * Holds the plot, report, Fendeza, CSV, data-folder and database settings of the tracer options
 * page, each as a backing field plus a property whose setter usually marks Modified and raises
 * change notifications. Many settings come as a value property, a list of key/label pairs and a
 * Selected... pair; the pair looks the value up in the list and writes back through the value
 * property, so both forms stay in step. MvvmCross hands the page to show to Prepare, then
 * Initialize builds the localized lists, runs InitConfig, clears Modified and registers
 * UpdatePlots with the mediator until the view disappears. Save, SaveCommand and BackCommand
 * either close the page or submit and save the config, depending on the platform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.Evaluation;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Print.Constants;
using Melvato.Core.Common.Helpers.Print.Lists;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Helper.Database;
using Commander.Core.Database.Helper.Database.Lists;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
    {
        /// <summary>
        /// The setter stores the raw value first, then replaces it with the nearer bound when it
        /// falls outside [CONFIG_MIN_PLOTTHICKNESS, CONFIG_MAX_PLOTTHICKNESS], so an out-of-range
        /// input is never kept. It notifies SelectedPlotLineThickness, the pair form of this value.
        /// </summary>
        public int PlotLineThickness
        {
            get { return _plotlinethickness; }
            set
            {
                _plotlinethickness = value;
                if (_plotlinethickness < ConfigConstants.CONFIG_MIN_PLOTTHICKNESS)
                {
                    _plotlinethickness = ConfigConstants.CONFIG_MIN_PLOTTHICKNESS;
                }
                else if (_plotlinethickness > ConfigConstants.CONFIG_MAX_PLOTTHICKNESS)
                {
                    _plotlinethickness = ConfigConstants.CONFIG_MAX_PLOTTHICKNESS;
                }
                Modified = true;
                RaisePropertyChanged(() => SelectedPlotLineThickness);
            }
        }
        public Dictionary<int, string> PlotLineThicknessList
        {
            get { return this._plotlinethicknesslist; }
        }
        public KeyValuePair<int, string> SelectedPlotLineThickness
        {
            // Scans the list for an entry whose key equals the stored thickness. When none
            // matches, a pair is built on the fly, so a thickness of 7 that is missing from the
            // list yields (7, "7") instead of a failure.
            get { foreach (KeyValuePair<int, string> l in this.PlotLineThicknessList) { if (l.Key == this._plotlinethickness) return l; } return new KeyValuePair<int, string>(this._plotlinethickness, this._plotlinethickness.ToString()); }
            // Writes through PlotLineThickness, so the clamp, Modified and the notification also
            // apply to values chosen by pair.
            set { this.PlotLineThickness = value.Key; }
        }

        public bool PlotArea
        {
            get { return this._plotarea; }
            // Raises both PlotArea and SelectedPlotArea so that bindings to either form refresh.
            set { this._plotarea = value; this.Modified = true; this.RaisePropertyChanged(() => this.PlotArea); this.RaisePropertyChanged(() => this.SelectedPlotArea); }
        }
        public Dictionary<bool, string> PlotAreaList
        {
            get { return ShowHideList.Instance; }
        }
        public KeyValuePair<bool, string> SelectedPlotArea
        {
            // With no matching key the getter falls back to the first entry of
            // ShowHideList.Instance, the same list that DatabaseRatingCurve and
            // ShowImportTQDatabase use. Enumerable.First throws if that list is empty.
            get { foreach (KeyValuePair<bool, string> l in this.PlotAreaList) { if (l.Key == this._plotarea) return l; } return this.PlotAreaList.First(); }
            set { this.PlotArea = value.Key; }
        }

        /// <summary>
        /// This and the three report-page flags after it share one pattern: store the value, set
        /// Modified even when the value did not change, and notify only the property's own name.
        /// </summary>
        public bool ReportPicturesPage
        {
            get { return _reportpicturespage; }
            set
            {
                _reportpicturespage = value;
                Modified = true;
                RaisePropertyChanged(() => ReportPicturesPage);
            }
        }

        public bool ReportCalibrationPage
        {
            get { return _reportcalibrationpage; }
            set
            {
                _reportcalibrationpage = value;
                Modified = true;
                RaisePropertyChanged(() => ReportCalibrationPage);
            }
        }

        public bool ReportProminentPointsPage
        {
            get { return _reportprominentpointspage; }
            set
            {
                _reportprominentpointspage = value;
                Modified = true;
                RaisePropertyChanged(() => ReportProminentPointsPage);
            }
        }

        public bool ReportPageUncertainty
        {
            get { return _reportpageuncertainty; }
            set
            {
                _reportpageuncertainty = value;
                Modified = true;
                RaisePropertyChanged(() => ReportPageUncertainty);
            }
        }

        /// <summary>
        /// Only ReportPageSize is notified here. SelectedReportPageSize derives its value from this
        /// property in its getter.
        /// </summary>
        public PrintPageSizes ReportPageSize
        {
            get { return _reportpagesize; }
            set
            {
                _reportpagesize = value;
                Modified = true;
                RaisePropertyChanged(() => ReportPageSize);
            }
        }

        public Dictionary<PrintPageSizes, string> ReportPageSizeList
        {
            get { return PrintPageSizesList.Instance; }
        }

        public KeyValuePair<PrintPageSizes, string> SelectedReportPageSize
        {
            get 
            {
                // Returns the list entry for the current size when there is one. Otherwise the
                // label comes from PrintPageSizesValueConverter, called with null target type,
                // parameter and culture and cast to string, so a size outside PrintPageSizesList
                // still gets a pair.
                foreach (var i in ReportPageSizeList) { if (i.Key == ReportPageSize) return i; }
                PrintPageSizesValueConverter converter = new PrintPageSizesValueConverter();
                return new KeyValuePair<PrintPageSizes, string>(ReportPageSize, (string)converter.Convert(ReportPageSize, null, null, null));
            }
            set
            {
                ReportPageSize = value.Key;
            }
        }

        /// <summary>
        /// The Fendeza properties keep their values in the _biber... fields. Each setter stores the
        /// value without a change check, sets Modified and notifies its own name.
        /// </summary>
        public string FendezaDeviceNumber
        {
            get { return _biberdevicenumber; }
            set
            {
                _biberdevicenumber = value;
                Modified = true;
                RaisePropertyChanged(() => FendezaDeviceNumber);
            }
        }

        public bool FendezaAutomatic
        {
            get { return _biberautomatic; }
            set
            {
                _biberautomatic = value;
                Modified = true;
                RaisePropertyChanged(() => FendezaAutomatic);
            }
        }

        public string FendezaAutomaticPath
        {
            get { return _biberautomaticpath; }
            set
            {
                _biberautomaticpath = value;
                Modified = true;
                RaisePropertyChanged(() => FendezaAutomaticPath);
            }
        }

        /// <summary>
        /// Notifies both the raw separator and the selected pair, because the pair is recomputed
        /// from _csvcolumnseparator on every read.
        /// </summary>
        public string CsvColumnSeparator
        {
            get { return _csvcolumnseparator; }
            set
            {
                _csvcolumnseparator = value;
                Modified = true;
                RaisePropertyChanged(() => CsvColumnSeparator);
                RaisePropertyChanged(() => SelectedCsvColumnSeparator);
            }
        }
        public Dictionary<string, string> CsvColumnSeparatorList
        {
            get { return this._csvcolumnseparatorlist; }
        }
        public KeyValuePair<string, string> SelectedCsvColumnSeparator
        {
            // When the stored separator is not a key in CsvColumnSeparatorList, the getter reports
            // a semicolon pair labelled with the BaseSeparatorSemicolon text formatted with ";".
            // Only the returned pair changes; _csvcolumnseparator keeps its value.
            get { foreach (KeyValuePair<string, string> l in this.CsvColumnSeparatorList) { if (l.Key == this._csvcolumnseparator) return l; } return new KeyValuePair<string, string>(";", string.Format(LngMng.GetString("BaseSeparatorSemicolon"), ";")); }
            set { this.CsvColumnSeparator = value.Key; }
        }

        public string CsvDecimalSeparator
        {
            get { return _csvdecimalseparator; }
            set
            {
                _csvdecimalseparator = value;
                Modified = true;
                RaisePropertyChanged(() => CsvDecimalSeparator);
                RaisePropertyChanged(() => SelectedCsvDecimalSeparator);
            }
        }
        public Dictionary<string, string> CsvDecimalSeparatorList
        {
            get { return this._csvdecimalseparatorlist; }
        }
        public KeyValuePair<string, string> SelectedCsvDecimalSeparator
        {
            // Works like the column separator fallback: an unknown decimal separator is shown as
            // "." with the BaseSeparatorPoint text, and the stored field is left as it is.
            get { foreach (KeyValuePair<string, string> l in this.CsvDecimalSeparatorList) { if (l.Key == this._csvdecimalseparator) return l; } return new KeyValuePair<string, string>(".", string.Format(LngMng.GetString("BaseSeparatorPoint"), ".")); }
            set { this.CsvDecimalSeparator = value.Key; }
        }


        /// <summary>
        /// The data path and data folder setters notify only when the value differs, and they leave
        /// Modified untouched. Both also notify MelvatoMainDataPath, because that path is computed
        /// from them.
        /// </summary>
        public string MelvatoDataPath
        {
            get { return _sommerdatapath; }
            set
            {
                if(_sommerdatapath != value)
                {
                    _sommerdatapath = value;
                    RaisePropertyChanged(() => MelvatoDataPath);
                    RaisePropertyChanged(() => MelvatoMainDataPath);
                }
            }
        }
        public string MelvatoDataFolder
        {
            get { return _sommerdatafolder; }
            set
            {
                if (_sommerdatafolder != value)
                {
                    _sommerdatafolder = value;
                    RaisePropertyChanged(() => MelvatoDataFolder);
                    RaisePropertyChanged(() => MelvatoMainDataPath);
                }
            }
        }
        /// <summary>
        /// On Windows, a data path of C:\Data and a folder of Stations give C:\Data\Stations.
        /// </summary>
        public string MelvatoMainDataPath
        {
            // Path.Combine throws if either part is null. If MelvatoDataFolder is rooted, the
            // result is the folder alone and the data path is ignored.
            get { return Path.Combine(MelvatoDataPath, MelvatoDataFolder); }
        }
        /// <summary>
        /// The setter has no equality check and does not set Modified. Only
        /// SelectedMelvatoDataDefault is notified.
        /// </summary>
        public StationFolderDefault MelvatoDataDefault
        {
            get { return _sommerdatadefault; }
            set 
            {
                _sommerdatadefault = value;
                RaisePropertyChanged(() => SelectedMelvatoDataDefault);
            }
        }
        public Dictionary<StationFolderDefault, string> MelvatoDataDefaultList
        {
            get { return StationFolderDefaultList.Instance; }
        }
        public KeyValuePair<StationFolderDefault, string> SelectedMelvatoDataDefault
        {
            // A key that is not in StationFolderDefaultList falls back to a StationID pair
            // labelled with the StationLabel text.
            get { foreach (var x in this.MelvatoDataDefaultList) { if (x.Key == this._sommerdatadefault) return x; } return new KeyValuePair<StationFolderDefault, string>(StationFolderDefault.StationID, LngMng.GetString("StationLabel")); }
            set { this.MelvatoDataDefault = value.Key; }
        }

        /// <summary>
        /// The setter checks for a change and notifies both forms, but it does not set Modified;
        /// ShowImportTQDatabase below does.
        /// </summary>
        public bool DatabaseRatingCurve
        {
            get { return _databaseratingcurve; }
            set
            {
                if (_databaseratingcurve != value)
                {
                    _databaseratingcurve = value;
                    RaisePropertyChanged(() => DatabaseRatingCurve);
                    RaisePropertyChanged(() => SelectedDatabaseRatingCurve);
                }
            }
        }
        public Dictionary<bool, string> DatabaseRatingCurveList
        {
            get { return ShowHideList.Instance; }
        }
        public KeyValuePair<bool, string> SelectedDatabaseRatingCurve
        {
            get { foreach (KeyValuePair<bool, string> l in this.DatabaseRatingCurveList) { if (l.Key == this._databaseratingcurve) return l; } return this.DatabaseRatingCurveList.First(); }
            set { this.DatabaseRatingCurve = value.Key; }
        }

        /// <summary>
        /// Modified is set only on a real change, because the equality check guards the whole
        /// block.
        /// </summary>
        public bool ShowImportTQDatabase
        {
            get { return _showimporttqdatabase; }
            set
            {
                if (_showimporttqdatabase != value)
                {
                    _showimporttqdatabase = value;
                    Modified = true;
                    RaisePropertyChanged(() => ShowImportTQDatabase);
                    RaisePropertyChanged(() => SelectedShowImportTQDatabase);
                }
            }
        }
        public Dictionary<bool, string> ShowImportTQDatabaseList
        {
            get { return ShowHideList.Instance; }
        }
        public KeyValuePair<bool, string> SelectedShowImportTQDatabase
        {
            get { foreach (KeyValuePair<bool, string> l in this.ShowImportTQDatabaseList) { if (l.Key == this._showimporttqdatabase) return l; } return this.ShowImportTQDatabaseList.First(); }
            set { this.ShowImportTQDatabase = value.Key; }
        }

        /// <summary>
        /// Raises its notification only when the value actually changes, so repeated Modified =
        /// true assignments from setters produce one event until the flag is cleared.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        

        /// <summary>
        /// Exposes a fixed EvaluationColors value with no backing field and no setter, so the
        /// result is the same on every read.
        /// </summary>
        public EvaluationColors RedColor
        {
            get { return EvaluationColors.Red; }
        }

        public EvaluationColors YellowColor
        {
            get { return EvaluationColors.Yellow; }
        }

        /// <summary>
        /// The field initialisers below give the starting values, mostly from ConfigConstants
        /// defaults. They hold until a setter or other code assigns the fields.
        /// </summary>
        private bool _updateinfoshow = true;

        private int _startupscantime = ConfigConstants.CONFIG_DEF_STARTUP_SCANTIME;
        private string _bluetoothlepin = ConfigConstants.CONFIG_DEF_BLUETOOTHLEPIN;
        private int _radiobaudrate = ConfigConstants.TRACER_RADIO_BAUDRATE_DEFAULT;
        private int _usbbaudrate = ConfigConstants.TRACER_USB_BAUDRATE_DEFAULT;

        private UnitTypes _unittypetqinjectionrate = UnitTypes.Discharge_l_per_min;

        private bool _measurementfluorescencetemperaturecorrection = ConfigConstants.CONFIG_DEF_MEASUREMENT_FLUORESCENCE_TEMPERATURE_CORRECTION;

        private double _tracerrequirementcalculationincreaseconductivity = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_CONDUCTIVITY;
        private double _tracerrequirementcalculationincreasefluorescence = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_FLUORESCENCE;

        private double _tracerrequirementcalculationpercent = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_PERCENT;

        /// <summary>
        /// A4 is the starting size. SelectedReportPageSize finds it in PrintPageSizesList or,
        /// failing that, labels it through the converter.
        /// </summary>
        private PrintPageSizes _reportpagesize = PrintPageSizes.A4;

        private string _csvcolumnseparator = ConfigConstants.CONFIG_DEF_CSV_COLUMNSEPARATOR;
        private string _csvdecimalseparator = ConfigConstants.CONFIG_DEF_CSV_DECIMALSEPARATOR;
        

        /// <summary>
        /// The default folder is combined with MelvatoDataPath in MelvatoMainDataPath.
        /// </summary>
        private string _sommerdatafolder = ConfigConstants.CONFIG_DEF_SOMMERDATA_FOLDER;
        private bool _databaseratingcurve = ConfigConstants.CONFIG_DEF_DATABASE_RATINGCURVE;

        /// <summary>
        /// Only passes the navigation service to ViewModelBase; all further setup happens in
        /// Prepare and Initialize.
        /// </summary>
        public TracerOptionsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// MvvmCross calls Prepare with the navigation parameter before Initialize. Only the page
        /// value is kept, and a null parameter throws here.
        /// </summary>
        public void Prepare(ValueReference<OptionsPages> parameter)
        {
            this._page = parameter.Value;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Each list maps true/false to labels read through LngMng when Initialize runs, so the
            // labels follow the language in effect at that moment.
            _autoconnectlist = new Dictionary<bool, string> { { true, LngMng.GetString("OptionsAutoConnectOnMeasurement") }, { false, LngMng.GetString("BaseOff") } };

            this._calibrationcalculationusedpointslist = new Dictionary<bool, string> { { true, LngMng.GetString("OptionsCalibrationModeUsedPoints") }, { false, LngMng.GetString("OptionsCalibrationModeAllPoints") } };

            this._measurementplottimerangefixedlist = new Dictionary<bool, string> { { true, LngMng.GetString("BaseTimeRange") }, { false, LngMng.GetString("ConnectionDataTransferModeAll") } };

            // InitConfig runs after the lists exist. Modified is cleared afterwards, so setters
            // that set Modified during InitConfig do not leave the page marked as changed.
            this.InitConfig();

            this.Modified = false;

            // Pairs with the Unregister in ViewDisappeared. Both calls pass the UpdatePlots method
            // group, and delegates built from the same method on the same instance compare equal,
            // so the removal matches this registration.
            Mediator.Register(MediatorConstants.MEDIATOR_UPDATEPLOTS, UpdatePlots);
        }

        public override void ViewDisappeared()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_UPDATEPLOTS, UpdatePlots);
            base.ViewDisappeared();
        }

        /// <summary>
        /// Every read creates a new command, which calls Save and discards its bool result.
        /// </summary>
        public MvxCommand SaveCommand
        {
            get
            {
                return new MvxCommand(
                () =>
                {
                    Save();

                });
            }
        }
        public bool Save()
        {
            // On Android the page is closed first, then SubmitConfig and Config.Save run whatever
            // SubmitConfig returns, and the method returns true. On Windows the config is saved
            // only when SubmitConfig returns true, and that result is passed back. Any other
            // platform saves nothing and returns false.
            switch (Config.ProgramPlatform)
            {
                case ProgramPlatform.Android:
                    NavigationService.Close(this);
                    SubmitConfig();
                    base.Config.Save();
                    return true;
                case ProgramPlatform.Windows:
                    bool result = SubmitConfig();
                    if (result) { base.Config.Save(); }
                    return result;
                default:
                    return false;
            }
                
        }

        /// <summary>
        /// Closes the page without calling SubmitConfig or Config.Save, so edits are not persisted
        /// on this path.
        /// </summary>
        public MvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(
                () => 
                {
                    NavigationService.Close(this);
                });
            }
        }

        /// <summary>
        /// Every read builds a new async command that forwards its OptionsPages argument to Default
        /// and returns the resulting task.
        /// </summary>
        public IMvxAsyncCommand<OptionsPages> DefaultCommand
        {
            get { return new MvxAsyncCommand<OptionsPages>((param) => Default(param)); }
        }
    }
}
