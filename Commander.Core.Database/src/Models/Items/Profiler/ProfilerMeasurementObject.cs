/*
 * Holds one profiler measurement: its settings (velocity count, water level type, calculation type
 * and percent), a list of passages, a station, a profile, an optional device and radar velocity, a
 * picture, and result values that start as NaN. Changing a setting marks the object modified and
 * calls UpdateCalculations. That method recalculates the profile, runs the discharge helper,
 * raises change events and refreshes the three plot models, each of which holds a reference back
 * to this object. While Loading is true, every update method returns without doing anything, so
 * CopyFrom can write fields in bulk and then run one full recalculation at the end. Modified
 * combines this object's own flag with the Station and Profile flags, and Save clears the own flag
 * only when the XML save succeeds.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Image;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.Profiler;
using Commander.Core.Database.Helper.Picture;
using Commander.Core.Database.Helper.Profiler.Lists;
using Commander.Core.Database.Helper.Profiler.Measurement;
using Commander.Core.Database.Helper.Profiler.Measurement.Xml;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Plots.Profiler;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace Commander.Core.Database.Models.Items.Profiler
{
    public class ProfilerMeasurementObject : DatabaseBaseObject
    {
        #region public definitions
        /// <summary>
        /// Public field behind Version; Clear resets it and CopyFrom copies it. The Version setter
        /// writes it without raising a change event and without touching Modified.
        /// </summary>
        public string _version = "2.0.0";

        private Guid _id;
        public Guid ID
        {
            get { return _id; }
            // Raises a change event but leaves Modified alone, unlike most other setters here.
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        private DateTime _creationtime;
        public DateTime CreationTime
        {
            get { return _creationtime; }
            set
            {
                _creationtime = value;
                Modified = true;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private int _velocitycount = ConfigConstants.CONFIG_DEF_PROFILER_VELOCITYCOUNT;
        public int VelocityCount
        {
            get { return _velocitycount; }
            // The value is clamped before the comparison, so an out-of-range value that clamps to
            // the current count causes no work. Example: a value below CONFIG_MIN becomes
            // CONFIG_MIN, and if that is already stored nothing happens. Passages get the new
            // count before UpdateCalculations(true) runs, so the recalculation and the full plot
            // reset both use it.
            set
            {
                if (value < ConfigConstants.CONFIG_MIN_PROFILER_VELOCITYCOUNT) value = ConfigConstants.CONFIG_MIN_PROFILER_VELOCITYCOUNT;
                else if (value > ConfigConstants.CONFIG_MAX_PROFILER_VELOCITYCOUNT) value = ConfigConstants.CONFIG_MAX_PROFILER_VELOCITYCOUNT;
                if (_velocitycount != value)
                {
                    _velocitycount = value;
                    Modified = true;
                    foreach (ProfilerPassageObject passage in _passageslist.PassageItems) passage.VelocityCount = _velocitycount;
                    RaisePropertyChanged(() => VelocityCount);
                    UpdateCalculations(true);
                }
            }
        }

        private ProfilerWaterLevelTypes _waterleveltype = ProfilerWaterLevelTypes.Mean;
        public ProfilerWaterLevelTypes WaterLevelType
        {
            get { return _waterleveltype; }
            // There is no equality check and no direct change event. UpdateCalculations(null) does
            // a full update, and its UpdateValues call raises change events for all properties,
            // unless Loading is set.
            set
            {
                _waterleveltype = value;
                Modified = true;
                UpdateCalculations(null);
            }
        }

        private ProfilerCalculationTypes _calculationtype = ProfilerCalculationTypes.Percent;
        public ProfilerCalculationTypes CalculationType
        {
            get { return _calculationtype; }
            set
            {
                _calculationtype = value;
                Modified = true;
                UpdateCalculations(null);
            }
        }

        private double _calculationpercent = 1.0;
        public double CalculationPercent
        {
            get { return _calculationpercent; }
            set
            {
                _calculationpercent = value;
                Modified = true;
                UpdateCalculations(null);
            }
        }

        private string _picture = string.Empty;
        /// <summary>
        /// Returns the field as stored, which may still be a relative name if the Picture getter
        /// has not run yet.
        /// </summary>
        public string PictureBase => _picture;
        public string Picture
        {
            // A relative name is combined with the station's picture folder and written back into
            // the field. After the first read, the field, PictureBase, PictureOpen and CopyFrom
            // all see the rooted path.
            get
            {
                if (!string.IsNullOrEmpty(_picture) && !Path.IsPathRooted(_picture))
                {
                    _picture = Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(Station)), _picture);
                }
                return _picture;
            }
            set
            {
                if (_picture != value)
                {
                    _picture = value;
                    Modified = true;
                    RaisePropertyChanged(() => Picture);
                }
            }
        }

        /// <summary>
        /// Result values: NaN means not computed. Their setters raise change events but never set
        /// Modified. Because NaN never equals itself, writing NaN over NaN still raises a change
        /// event.
        /// </summary>
        private double _areamean = double.NaN;
        public double AreaMean
        {
            get { return _areamean; }
            set
            {
                if (_areamean != value)
                {
                    _areamean = value;
                    RaisePropertyChanged(() => AreaMean);
                }
            }
        }

        private double _dischargemean = double.NaN;
        public double DischargeMean
        {
            get { return _dischargemean; }
            set
            {
                if (_dischargemean != value)
                {
                    _dischargemean = value;
                    RaisePropertyChanged(() => DischargeMean);
                }
            }
        }

        private double _dischargestandarddeviation = double.NaN;
        public double DischargeStandardDeviation
        {
            get { return _dischargestandarddeviation; }
            set
            {
                if (_dischargestandarddeviation != value)
                {
                    _dischargestandarddeviation = value;
                    RaisePropertyChanged(() => DischargeStandardDeviation);
                }
            }
        }

        private double _dischargecoefficientofvariation = double.NaN;
        public double DischargeCoefficientOfVariation
        {
            get { return _dischargecoefficientofvariation; }
            set
            {
                if (_dischargecoefficientofvariation != value)
                {
                    _dischargecoefficientofvariation = value;
                    RaisePropertyChanged(() => DischargeCoefficientOfVariation);
                }
            }
        }

        private double _waterlevelmean = double.NaN;
        public double WaterLevelMean
        {
            get { return _waterlevelmean; }
            set
            {
                if (_waterlevelmean != value)
                {
                    _waterlevelmean = value;
                    RaisePropertyChanged(() => WaterLevelMean);
                }
            }
        }

        private double _profilelevelmean = double.NaN;
        public double ProfileLevelMean
        {
            get { return _profilelevelmean; }
            set
            {
                if (_profilelevelmean != value)
                {
                    _profilelevelmean = value;
                    RaisePropertyChanged(() => ProfileLevelMean);
                }
            }
        }

        private readonly ProfilerPassagesListObject _passageslist;
        public ProfilerPassagesListObject PassagesList => _passageslist;

        private DatabaseStationObject _station;
        /// <summary>
        /// Created on first read, so it never returns null. Modified, Picture and CopyFrom can use
        /// it without a null check.
        /// </summary>
        public DatabaseStationObject Station
        {
            get
            {
                if (_station == null) _station = new DatabaseStationObject();
                return _station;
            }
            set
            {
                _station = value;
                Modified = true;
                RaisePropertyChanged(() => Station);
            }
        }


        private ProfilerProfileObject _profile;
        public ProfilerProfileObject Profile
        {
            // Created on first read, like Station, so the Modified getter and the update methods
            // can call into it directly.
            get
            {
                if (_profile == null) _profile = new ProfilerProfileObject();
                return _profile;
            }
            set
            {
                _profile = value;
                Modified = true;
                RaisePropertyChanged(() => Profile);
            }
        }

        /// <summary>
        /// Null when no passage is selected. The section navigation methods check for this before
        /// using it.
        /// </summary>
        public ProfilerSectionsListObject SectionsList
        {
            get
            {
                if (PassagesList.SelectedItem != null) return PassagesList.SelectedItem.SectionsList;
                else return null;
            }
        }

        private StationObject _device;
        public StationObject Device
        {
            get => _device;
            set
            {
                if (_device != value)
                {
                    _device = value;
                    Modified = true;
                    RaisePropertyChanged(() => Device);
                }
            }
        }

        private RadarVelocityObject _radarvelocity;
        public RadarVelocityObject RadarVelocity
        {
            get => _radarvelocity;
            set
            {
                if (_radarvelocity != value)
                {
                    _radarvelocity = value;
                    Modified = true;
                    RaisePropertyChanged(() => RadarVelocity);
                }
            }
        }

        private ProfilerProfilerPlotModel _plotmodelprofiler;
        public ProfilerProfilerPlotModel PlotModelProfiler => _plotmodelprofiler;

        private ProfilerPassagePlotModel _plotmodelpassage;
        public ProfilerPassagePlotModel PlotModelPassage => _plotmodelpassage;

        private ProfilerSectionsPlotModel  _plotmodelsections;
        public ProfilerSectionsPlotModel PlotModelSections => _plotmodelsections;

        public Dictionary<ProfilerWaterLevelTypes, string> WaterLevelTypesList => ProfilerWaterLevelTypesList.Instance;

        public KeyValuePair<ProfilerWaterLevelTypes, string> SelectedWaterLevelType
        {
            // Looks up the dictionary entry for the current type. If the type has no entry, it
            // builds a pair whose text comes from the value converter, so a binding always gets a
            // displayable pair.
            get
            {
                foreach (KeyValuePair<ProfilerWaterLevelTypes, string> entry in WaterLevelTypesList)
                {
                    if (entry.Key == WaterLevelType) return entry;
                }
                ProfilerWaterLevelTypeValueConverter conv = new ProfilerWaterLevelTypeValueConverter();
                return new KeyValuePair<ProfilerWaterLevelTypes, string>(WaterLevelType, (string)conv.Convert(WaterLevelType, null, null, null));
            }

            // Goes through the WaterLevelType setter, so choosing from a list marks the object
            // modified and triggers a recalculation.
            set
            {
                WaterLevelType = value.Key;
            }
        }

        public Dictionary<ProfilerCalculationTypes, string> CalculationTypesList => ProfilerCalculationTypesList.Instance;

        /// <summary>
        /// Works the same way as SelectedWaterLevelType: a dictionary lookup first, then the
        /// converter text as a fallback. The setter goes through CalculationType, which
        /// recalculates.
        /// </summary>
        public KeyValuePair<ProfilerCalculationTypes, string> SelectedCalculationType
        {
            get
            {
                foreach (KeyValuePair<ProfilerCalculationTypes, string> entry in CalculationTypesList)
                {
                    if (entry.Key == CalculationType) return entry;
                }
                ProfilerCalculationTypeValueConverter conv = new ProfilerCalculationTypeValueConverter();
                return new KeyValuePair<ProfilerCalculationTypes, string>(CalculationType, (string)conv.Convert(CalculationType, null, null, null));
            }

            set
            {
                CalculationType = value.Key;
            }
        }

        /// <summary>
        /// Indexer that lets bindings fetch a localized string by its key.
        /// </summary>
        public string this[string index] => LngMng.GetString(index);

        public bool Modified
        {
            // True when this object, the station or the profile reports a change. If Profile or
            // Station is still null, reading them here creates them.
            get
            {
                if (_modified) return true;
                if (Station.Modified) return true;
                if (Profile.Modified) return true;
                return false;
            }
            // Clears only this object's own flag. If Station or Profile still report a change, the
            // getter keeps returning true after it is set to false.
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        private bool _loading;
        /// <summary>
        /// While true, UpdateCalculations, UpdateViews, UpdateValues and UpdatePlots return
        /// immediately. Setting it raises no event and starts no update.
        /// </summary>
        public bool Loading
        {
            get => _loading;
            set => _loading = value;
        }

        public string PdfFileName { get; set; }


        public ConfigObject Config => ConfigObject.Instance;
        public ConfigSession ConfigSession => ConfigSession.Instance;

        #endregion

        #region private definitions
        private bool _modified;

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        #endregion

        #region construction
        /// <summary>
        /// The CreationTime setter sets Modified, so the own flag is reset at the end. The passage
        /// list and the plot models are given this instance as their back-reference, which they use
        /// when they update.
        /// </summary>
        public ProfilerMeasurementObject()
        {
            DataType = DataTypes.ProfilerMeasurement;
            CreationTime = DateTime.Now;
            _passageslist = new ProfilerPassagesListObject(this);
            _plotmodelprofiler = new ProfilerProfilerPlotModel(this);
            _plotmodelpassage = new ProfilerPassagePlotModel(this);
            _plotmodelsections = new ProfilerSectionsPlotModel(this);
            _modified = false;
        }

        /// <summary>
        /// Writes backing fields directly so that no setter triggers recalculations or change
        /// events part-way through. Defaults come from Config here, not from the ConfigConstants
        /// defaults in the field initializers, and the velocity count is not clamped. After
        /// clearing, one fresh passage is added. Station and profile are cleared only if they were
        /// created.
        /// </summary>
        public void Clear()
        {
            _creationtime = DateTime.Now;
            _version = "2.0.0";
            _velocitycount = Config.ProfilerVelocityCount;
            _waterleveltype = Config.ProfilerWaterLevelType;
            _calculationtype = Config.ProfilerCalculationType;
            _calculationpercent = Config.ProfilerCalculationPercent;
            _picture = "";
            _areamean = double.NaN;
            _dischargemean = double.NaN;
            _dischargestandarddeviation = double.NaN;
            _dischargecoefficientofvariation = double.NaN;
            _waterlevelmean = double.NaN;
            _profilelevelmean = double.NaN;
            _passageslist.Clear();
            _passageslist.AddItem(this);
            _station?.Clear();
            _profile?.Clear();
            _device = null;
            _radarvelocity = null;
            _plotmodelprofiler.Clear();
            _plotmodelpassage.Clear();
            _plotmodelsections.Clear();
            PdfFileName = string.Empty;
            Modified = false;
        }

        /// <summary>
        /// Returns the status from the XML writer. An invalid file name shows an error alert.
        /// Success clears the own modified flag. Any other status leaves the flag unchanged and is
        /// passed back to the caller.
        /// </summary>
        public int Save()
        {
            int status = XmlProfilerMeasurementSave.SaveMeasurementXmlFile(this);
            if (status == FileHelper.RESULT_ERROR_FILENAME) Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
            else if (status == FileHelper.RESULT_OK) Modified = false;
            return status;
        }
        #endregion

        #region section methods
        /// <summary>
        /// Each read of this property creates a new command object.
        /// </summary>
        public IMvxCommand SectionForwardCommand => new MvxCommand(() => SectionForward());

        /// <summary>
        /// Moves to the next section marked Active after the current one, skipping inactive ones.
        /// Example: selected 1, section 2 inactive, section 3 active gives 3. If no later section
        /// is active, the selection does not change.
        /// </summary>
        private void SectionForward()
        {
            if (SectionsList != null)
            {
                if (SectionsList.SelectedIndex < SectionsList.SectionItems.Count - 1)
                {
                    for (int i = SectionsList.SelectedIndex + 1; i < SectionsList.SectionItems.Count; i++)
                    {
                        if (SectionsList.SectionItems[i].Active)
                        {
                            SectionsList.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        public IMvxCommand SectionBackCommand => new MvxCommand(() => SectionBack());

        /// <summary>
        /// The mirror of SectionForward: scans down from the section before the current one to the
        /// nearest Active section, and leaves the selection unchanged if none is found.
        /// </summary>
        private void SectionBack()
        {
            if (SectionsList != null)
            {
                if (SectionsList.SelectedIndex > 0)
                {
                    for (int i = SectionsList.SelectedIndex - 1; i >= 0; i--)
                    {
                        if (SectionsList.SectionItems[i].Active)
                        {
                            SectionsList.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region picture methods
        /// <summary>
        /// Both picture methods pass the same two numbers to the picture service and send the
        /// outcome to OnPictureResult.
        /// </summary>
        public void PictureTake()
        {
            IPictureService picservice = Mvx.IoCProvider.Resolve<IPictureService>();
            picservice.PictureTake(500, 90, OnPictureResult);
        }

        public void PictureChoose()
        {
            IPictureService picservice = Mvx.IoCProvider.Resolve<IPictureService>();
            picservice.PictureChoose(ConfigObject.Instance.PicturesImportDirectory, 500, 90, OnPictureResult);
        }

        /// <summary>
        /// On success, the name is turned into a station data file name and the stream is written
        /// to that file. Picture is assigned only if the write reports OK; the setter then marks
        /// the object modified and raises a change event. On failure nothing changes.
        /// </summary>
        private void OnPictureResult(bool result, Stream stream, string filename)
        {
            if (result)
            {
                filename = PictureHelpers.DataFilename(Station, filename, true);
                if (FileHelper.CreatePicture(filename, stream) == FileHelper.RESULT_OK) Picture = filename;
            }
        }

        public IMvxCommand PictureOpenCommand => new MvxCommand(() => PictureOpen());

        /// <summary>
        /// Opens the stored path as it is; the path is rooted once the Picture getter has resolved
        /// it.
        /// </summary>
        private void PictureOpen()
        {
            if (!string.IsNullOrEmpty(_picture)) ImageHelper.OpenImage(_picture);
        }
        #endregion

        #region copy method
        /// <summary>
        /// Does nothing for a null reference. Loading stays true while fields are copied directly,
        /// so no update runs on half-copied state. The picture copies the reference's resolved
        /// Picture path. Device and radar velocity become new copies, not shared objects. The plot
        /// models are rebuilt after the passages are copied, so they bind to the new data. Then one
        /// full recalculation with plot reset runs, and the own modified flag is cleared last.
        /// </summary>
        public void CopyFrom(ProfilerMeasurementObject reference)
        {
            if (reference != null)
            {
                Loading = true;
                _id = reference.ID;
                _version = reference.Version;
                _creationtime = reference.CreationTime;
                FileName = reference.FileName;
                _velocitycount = reference.VelocityCount;
                _waterleveltype = reference.WaterLevelType;
                _calculationtype = reference.CalculationType;
                _calculationpercent = reference.CalculationPercent;
                _picture = reference.Picture;
                _areamean = reference.AreaMean;
                _dischargemean = reference.DischargeMean;
                _dischargestandarddeviation = reference.DischargeStandardDeviation;
                _dischargecoefficientofvariation = reference.DischargeCoefficientOfVariation;
                _waterlevelmean = reference.WaterLevelMean;
                _profilelevelmean = reference.ProfileLevelMean;
                Profile.CopyFrom(reference.Profile, false);
                Station.CopyFromWithStationFolder(reference.Station);
                Station.GetPictureList();
                if (reference.Device != null)
                {
                    _device = new StationObject();
                    _device.CopyFrom(reference.Device, false);
                }
                else _device = null;
                if (reference.RadarVelocity != null)
                {
                    _radarvelocity = new RadarVelocityObject(reference.RadarVelocity.Schema);
                    _radarvelocity.CopyFrom(reference.RadarVelocity);
                }
                else _radarvelocity = null;
                _passageslist.CopyFrom(reference.PassagesList, this);
                _plotmodelprofiler = new ProfilerProfilerPlotModel(this);
                _plotmodelpassage = new ProfilerPassagePlotModel(this);
                _plotmodelsections = new ProfilerSectionsPlotModel(this);
                PdfFileName = reference.PdfFileName;
                Loading = false;
                UpdateCalculations(true);
                Modified = false;
            }
        }
        #endregion

        #region view methods
        /// <summary>
        /// The args value is passed to Profile. A bool chooses the plot update: true rebuilds the
        /// plots, false updates only the sections. Null or any non-bool rebuilds fully. The order
        /// is profile, then discharge, then values, then plots, so each step sees the results of
        /// the step before.
        /// </summary>
        public void UpdateCalculations(object args = null)
        {
            if (!_loading)
            {
                Profile.UpdateCalculations(args);
                ProfilerMeasurementDischargeHelper.UpdateDischargeCalculations(this);
                bool update = true;
                if (args is bool)
                {
                    bool reset = (bool)args;
                    update = reset;
                }
                UpdateValues();
                UpdatePlots(update);
            }
        }

        /// <summary>
        /// Refreshes values and plots without recalculating. A false bool skips all work. True,
        /// null or any non-bool refreshes values and rebuilds the plots.
        /// </summary>
        internal void UpdateViews(object args)
        {
            if (!_loading)
            {
                bool profile = true;
                if (args is bool)
                {
                    profile = (bool)args;
                }
                if (profile)
                {
                    UpdateValues();
                    UpdatePlots(true);
                }
            }
        }

        /// <summary>
        /// Raises change events for every property, including the selected pairs, then updates the
        /// profile and the passages. Finally it notifies listeners of the section-update mediator
        /// key, with no payload.
        /// </summary>
        public void UpdateValues()
        {
            if (!_loading)
            {
                RaiseAllPropertiesChanged();
                Profile.UpdateValues();
                PassagesList.UpdateValues();
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_UPDATE_SECTION, null);
            }
        }

        /// <summary>
        /// The reset flag chooses between a full plot rebuild and a section-only update for each
        /// plot model, then the same flag is passed to the profile's plots, which are updated last.
        /// </summary>
        public void UpdatePlots(bool reset)
        {
            if (!_loading)
            {
                if (PlotModelProfiler != null)
                {
                    if (reset) PlotModelProfiler.UpdatePlot(true);
                    else PlotModelProfiler.UpdateSection();
                }
                if (PlotModelPassage != null)
                {
                    if (reset) PlotModelPassage.UpdatePlot(true);
                    else PlotModelPassage.UpdateSection();
                }
                if (PlotModelSections != null)
                {
                    if (reset) PlotModelSections.UpdatePlot();
                    else PlotModelSections.UpdateSection();
                }
                Profile.UpdatePlots(reset);
            }
        }

        /// <summary>
        /// Checks only that a picture name is stored, not that the file exists.
        /// </summary>
        public bool CheckPicturePresent()
        {
            if (!string.IsNullOrEmpty(_picture))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
