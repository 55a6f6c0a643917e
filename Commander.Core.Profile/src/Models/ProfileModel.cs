using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Discharge;
using Commander.Core.Profile.Helper.Lists;
using Commander.Core.Profile.Helper.Pdf;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Helper.Xml;
using Commander.Core.Profile.Models.Plots;
using Commander.Core.Profile.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

namespace Commander.Core.Profile.Models
{
    /// <summary>
    /// One cross-section profile: its settings, the lists of profile items, discharge lines,
    /// roughness sections and reference values, and the three plots drawn from them. The profile
    /// screens share the single Instance; other owners (a profiler profile) create their own.
    /// While Loading is set, the calculations and view updates are skipped.
    /// </summary>
    public class ProfileModel : MvxNotifyPropertyChanged
    {
        #region --------------------------------------------> PRIVATE VARIABLES

        private static ProfileModel instance;

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        private bool _loading;
        private bool _modified;
        private string _filename = "";
        private string _title = "";
        private double _version = ProfileConstants.INFO_PROFILE_VERSION;
        private ProgramSession _programsession;

        private UnitTypes _unitdistance;
        private bool _zinversion;
        private bool _winversion;
        private bool _yinversion;
        private bool _hinput = true;
        private double _zcorr;
        private double _hcorr;
        private double _ycorr;
        private bool _distortion;

        private double _roughness = 0.0001;
        private double _slope;
        private double _sediment;
        private double _sedimentroughness = 0.0001;

        private double _radarypos;
        private double _radarzpos = double.NaN;
        private double _radarcone;
        private double _radarbottom = double.NaN;
        private double _radartop = double.NaN;

        private DischargeLinesModes _dischargelinesmode = DischargeLinesModes.Standard;
        private int _dischargelinescount = ProfileConstants.DISCHARGE_LINES_MAX;
        private double _dischargelinesmaximum = double.NaN;
        private double _dischargelinesminimum = double.NaN;
        private bool _linespacingactive;
        private double _linespacingmaximum;

        private ProfileHandlingTypes _handlingtypes = ProfileHandlingTypes.All;

        private bool _deviceunitpresent;
        private UnitTypes _deviceunittypedistance;
        private UnitTypes _deviceunittypevelocity;
        private UnitTypes _deviceunittypedischarge;
        private UnitTypes _deviceunittypearea;

        #endregion

        #region --------------------------------------------> CONSTRUCTOR

        /// <summary>
        /// The plots are created before the lists, because the lists notify the profile plot
        /// when their selection changes; their series are built once the lists exist, so a
        /// profile that is filled or opened before any screen shows it can draw into them.
        /// </summary>
        public ProfileModel()
        {
            PlotModelProfile = new ProfilePlotModel(this);
            PlotModelKFactor = new KFactorPlotModel(this);
            PlotModelCombined = new CombinedProfilePlotModel(this);

            ProfileList = new ProfileListModel(this);
            DischargeList = new DischargeListModel(this);
            RoughnessList = new RoughnessListModel(this);
            ReferenceList = new ReferenceListModel(this);

            Clear();
            UpdatePlots(true);
        }

        /// <summary>
        /// The profile shared by the profile screens, created on first access.
        /// </summary>
        public static ProfileModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfileModel();
                }
                return instance;
            }
        }

        #endregion

        #region --------------------------------------------> LISTS AND PLOTS

        public ProfileListModel ProfileList { get; }

        public DischargeListModel DischargeList { get; }

        public RoughnessListModel RoughnessList { get; }

        public ReferenceListModel ReferenceList { get; }

        public ProfilePlotModel PlotModelProfile { get; }

        public KFactorPlotModel PlotModelKFactor { get; }

        public CombinedProfilePlotModel PlotModelCombined { get; }

        #endregion

        #region --------------------------------------------> FILE

        /// <summary>
        /// Set while a file is read or lines are rebuilt in bulk; calculations and views wait.
        /// </summary>
        public bool Loading
        {
            get { return _loading; }
            set { _loading = value; }
        }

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

        public string FileName
        {
            get { return _filename; }
            set
            {
                _filename = value ?? "";
                RaisePropertyChanged(() => FileName);
                RaisePropertyChanged(() => FileLabel);
            }
        }

        public string FileLabel
        {
            get { return string.IsNullOrEmpty(FileName) ? "" : FileHelper.ShrinkPath(Path.GetFileName(FileName)); }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value ?? "";
                    SetModified();
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        /// <summary>
        /// Format version of the file read last, or of the file written.
        /// </summary>
        public double Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public ProgramSession ProgramSession
        {
            get { return _programsession; }
            set { _programsession = value; }
        }

        #endregion

        #region --------------------------------------------> MODE

        /// <summary>
        /// Type of the first profile item, None for an empty profile. All items of a profile are
        /// of one family (points, shapes or one form).
        /// </summary>
        public ProfileItemTypes ItemType
        {
            get { return ProfileList.ProfileItems.Count > 0 ? ProfileList.ProfileItems[0].ItemType : ProfileItemTypes.None; }
        }

        public ProfileModes ProfileMode
        {
            get
            {
                switch (ItemType)
                {
                    case ProfileItemTypes.Point:
                        return ProfileModes.Points;

                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        return ProfileModes.Shape;

                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                    case ProfileItemTypes.FormEllipse:
                        return ProfileModes.Form;
                }
                return ProfileModes.None;
            }
        }

        /// <summary>
        /// Without a cross-section the lines carry a reduced area taken from the reference
        /// values instead of one calculated from the shape.
        /// </summary>
        public bool AreaRedMode
        {
            get { return ProfileMode == ProfileModes.None && ReferenceList.ReferenceItems.Count > 0; }
        }

        public ProfileHandlingTypes HandlingTypes
        {
            get { return _handlingtypes; }
            set
            {
                if (_handlingtypes != value)
                {
                    _handlingtypes = value;
                    RaisePropertyChanged(() => HandlingTypes);
                    UpdatePlots();
                }
            }
        }

        public bool Distortion
        {
            get { return _distortion; }
            set
            {
                if (_distortion != value)
                {
                    _distortion = value;
                    RaisePropertyChanged(() => Distortion);
                    UpdatePlots();
                }
            }
        }

        #endregion

        #region --------------------------------------------> HEIGHT REFERENCE

        /// <summary>
        /// Heights count downwards (distance to the ground) when ZInversion is set.
        /// </summary>
        public bool ZInversion
        {
            get { return _zinversion; }
            set
            {
                if (_zinversion != value)
                {
                    _zinversion = value;
                    SetModified();
                    RaisePropertyChanged(() => ZInversion);
                    RaisePropertyChanged(() => HeightInput);
                    RaisePropertyChanged(() => SelectedHeightInputType);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// -1 when heights count downwards, else 1; comparisons of heights are multiplied by it.
        /// </summary>
        public double ZInversionMult
        {
            get { return _zinversion ? -1.0 : 1.0; }
        }

        public bool WInversion
        {
            get { return _winversion; }
            set
            {
                if (_winversion != value)
                {
                    _winversion = value;
                    SetModified();
                    RaisePropertyChanged(() => WInversion);
                    UpdatePlots();
                }
            }
        }

        public bool YInversion
        {
            get { return _yinversion; }
            set
            {
                if (_yinversion != value)
                {
                    _yinversion = value;
                    SetModified();
                    RaisePropertyChanged(() => YInversion);
                    UpdatePlots();
                }
            }
        }

        /// <summary>
        /// Upward heights are entered as heights (set) or as sea level (cleared).
        /// </summary>
        public bool HInput
        {
            get { return _hinput; }
            set
            {
                if (_hinput != value)
                {
                    _hinput = value;
                    SetModified();
                    RaisePropertyChanged(() => HInput);
                    RaisePropertyChanged(() => HeightInput);
                    RaisePropertyChanged(() => SelectedHeightInputType);
                    UpdatePlots();
                }
            }
        }

        /// <summary>
        /// The input type is kept in the file as the pair ZInversion / HInput: distance to the
        /// ground counts downwards, height and sea level upwards.
        /// </summary>
        public ProfileInputTypes HeightInput
        {
            get
            {
                if (_zinversion)
                {
                    return ProfileInputTypes.DistanceToGround;
                }
                return _hinput ? ProfileInputTypes.Height : ProfileInputTypes.Sealevel;
            }
            set
            {
                if (value != ProfileInputTypes.DistanceToGround)
                {
                    HInput = value == ProfileInputTypes.Height;
                }
                ZInversion = value == ProfileInputTypes.DistanceToGround;
            }
        }

        public Dictionary<ProfileInputTypes, string> HeightInputTypesList
        {
            get { return ProfileInputTypesList.Instance; }
        }

        public KeyValuePair<ProfileInputTypes, string> SelectedHeightInputType
        {
            get
            {
                foreach (var info in HeightInputTypesList)
                {
                    if (info.Key == HeightInput)
                    {
                        return info;
                    }
                }
                return new KeyValuePair<ProfileInputTypes, string>(HeightInput, "");
            }
            set { HeightInput = value.Key; }
        }

        /// <summary>
        /// Offset of the zero point of the heights.
        /// </summary>
        public double ZCorr
        {
            get { return _zcorr; }
            set
            {
                if (!ValueHelper.DoubleEqual(_zcorr, value))
                {
                    _zcorr = value;
                    SetModified();
                    RaisePropertyChanged(() => ZCorr);
                    UpdatePlots();
                }
            }
        }

        /// <summary>
        /// Zero point of the shown heights: a stored height minus HCorr is the shown height.
        /// </summary>
        public double HCorr
        {
            get { return _hcorr; }
            set
            {
                if (!ValueHelper.DoubleEqual(_hcorr, value))
                {
                    _hcorr = value;
                    SetModified();
                    RaisePropertyChanged(() => HCorr);
                    UpdateViews(false);
                }
            }
        }

        /// <summary>
        /// Offset added to the stored widths when they are shown.
        /// </summary>
        public double YCorr
        {
            get { return _ycorr; }
            set
            {
                if (!ValueHelper.DoubleEqual(_ycorr, value))
                {
                    _ycorr = value;
                    SetModified();
                    RaisePropertyChanged(() => YCorr);
                    UpdateViews(false);
                }
            }
        }

        #endregion

        #region --------------------------------------------> HYDRAULICS

        /// <summary>
        /// Wall roughness used where no roughness section applies.
        /// </summary>
        public double Roughness
        {
            get { return _roughness; }
            set
            {
                if (!ValueHelper.DoubleEqual(_roughness, value))
                {
                    _roughness = value;
                    SetModified();
                    RaisePropertyChanged(() => Roughness);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// Bed slope in percent.
        /// </summary>
        public double Slope
        {
            get { return _slope; }
            set
            {
                if (!ValueHelper.DoubleEqual(_slope, value))
                {
                    _slope = value;
                    SetModified();
                    RaisePropertyChanged(() => Slope);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// Height of the sediment layer above the lowest point of the profile.
        /// </summary>
        public double Sediment
        {
            get { return _sediment; }
            set
            {
                if (!ValueHelper.DoubleEqual(_sediment, value))
                {
                    _sediment = value;
                    SetModified();
                    RaisePropertyChanged(() => Sediment);
                    UpdateCalculations(true);
                }
            }
        }

        public double SedimentRoughness
        {
            get { return _sedimentroughness; }
            set
            {
                if (!ValueHelper.DoubleEqual(_sedimentroughness, value))
                {
                    _sedimentroughness = value;
                    SetModified();
                    RaisePropertyChanged(() => SedimentRoughness);
                    UpdateCalculations(false);
                }
            }
        }

        #endregion

        #region --------------------------------------------> RADAR

        /// <summary>
        /// Horizontal position of the radar; the bottom and top under it follow.
        /// </summary>
        public double RadarYPos
        {
            get { return _radarypos; }
            set
            {
                if (!ValueHelper.DoubleEqual(_radarypos, value))
                {
                    _radarypos = value;
                    SetModified();
                    RaisePropertyChanged(() => RadarYPos);
                    if (!Loading)
                    {
                        ProfileHelper.UpdateRadarBottom(this);
                        ProfileHelper.UpdateRadarTop(this);
                    }
                    UpdateCalculations(false);
                }
            }
        }

        public double RadarZPos
        {
            get { return _radarzpos; }
            set
            {
                if (!ValueHelper.DoubleEqual(_radarzpos, value))
                {
                    _radarzpos = value;
                    SetModified();
                    RaisePropertyChanged(() => RadarZPos);
                    UpdatePlots();
                }
            }
        }

        public double RadarCone
        {
            get { return _radarcone; }
            set
            {
                if (!ValueHelper.DoubleEqual(_radarcone, value))
                {
                    _radarcone = value;
                    SetModified();
                    RaisePropertyChanged(() => RadarCone);
                    UpdatePlots();
                }
            }
        }

        /// <summary>
        /// Height of the channel bottom under the radar, NaN when the radar is outside the profile.
        /// </summary>
        public double RadarBottom
        {
            get { return _radarbottom; }
            set
            {
                _radarbottom = value;
                RaisePropertyChanged(() => RadarBottom);
            }
        }

        /// <summary>
        /// Height of the closed top above the radar, NaN for an open channel.
        /// </summary>
        public double RadarTop
        {
            get { return _radartop; }
            set
            {
                _radartop = value;
                RaisePropertyChanged(() => RadarTop);
            }
        }

        #endregion

        #region --------------------------------------------> DISCHARGE LINES

        public DischargeLinesModes DischargeLinesMode
        {
            get { return _dischargelinesmode; }
            set
            {
                if (_dischargelinesmode != value)
                {
                    _dischargelinesmode = value;
                    SetModified();
                    RaisePropertyChanged(() => DischargeLinesMode);
                    UpdateCalculations(true);
                }
            }
        }

        public Dictionary<DischargeLinesModes, string> DischargeLinesModesList
        {
            get { return ProfileDischargeLinesModesList.Instance; }
        }

        /// <summary>
        /// Number of active lines the automatic distribution places.
        /// </summary>
        public int DischargeLinesCount
        {
            get { return _dischargelinescount; }
            set
            {
                if (_dischargelinescount != value)
                {
                    _dischargelinescount = value;
                    SetModified();
                    RaisePropertyChanged(() => DischargeLinesCount);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// Highest line; NaN lets the distribution take the highest existing line.
        /// </summary>
        public double DischargeLinesMaximum
        {
            get { return _dischargelinesmaximum; }
            set
            {
                if (!ValueHelper.DoubleEqual(_dischargelinesmaximum, value))
                {
                    _dischargelinesmaximum = value;
                    SetModified();
                    RaisePropertyChanged(() => DischargeLinesMaximum);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// Lowest line; NaN lets the distribution take the lowest existing line.
        /// </summary>
        public double DischargeLinesMinimum
        {
            get { return _dischargelinesminimum; }
            set
            {
                if (!ValueHelper.DoubleEqual(_dischargelinesminimum, value))
                {
                    _dischargelinesminimum = value;
                    SetModified();
                    RaisePropertyChanged(() => DischargeLinesMinimum);
                    UpdateCalculations(false);
                }
            }
        }

        public bool LineSpacingActive
        {
            get { return _linespacingactive; }
            set
            {
                if (_linespacingactive != value)
                {
                    _linespacingactive = value;
                    SetModified();
                    RaisePropertyChanged(() => LineSpacingActive);
                    UpdateCalculations(false);
                }
            }
        }

        /// <summary>
        /// Largest gap between two lines when LineSpacingActive is set.
        /// </summary>
        public double LineSpacingMaximum
        {
            get { return _linespacingmaximum; }
            set
            {
                if (!ValueHelper.DoubleEqual(_linespacingmaximum, value))
                {
                    _linespacingmaximum = value;
                    SetModified();
                    RaisePropertyChanged(() => LineSpacingMaximum);
                    UpdateCalculations(false);
                }
            }
        }

        #endregion

        #region --------------------------------------------> UNITS

        /// <summary>
        /// Unit in which distances and heights of this profile are shown.
        /// </summary>
        public UnitTypes UnitDistance
        {
            get { return _unitdistance; }
            set
            {
                if (_unitdistance != value)
                {
                    _unitdistance = value;
                    RaisePropertyChanged(() => UnitDistance);
                    RaisePropertyChanged(() => SelectedUnitDistance);
                    RaisePropertyChanged(() => UnitDistanceLabel);
                    UpdateLists();
                }
            }
        }

        public Dictionary<UnitTypes, UnitObject> UnitDistanceComboList
        {
            get { return UnitDistanceList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDistance
        {
            get
            {
                foreach (var info in UnitDistanceComboList)
                {
                    if (info.Key == _unitdistance)
                    {
                        return info;
                    }
                }
                return new KeyValuePair<UnitTypes, UnitObject>(_unitdistance, null);
            }
            set { UnitDistance = value.Key; }
        }

        public string UnitDistanceLabel
        {
            get { return UnitDistanceList.Instance.UnitOfType(UnitDistance); }
        }

        public string UnitAreaLabel
        {
            get { return UnitAreaList.Instance.UnitOfType(Config.UnitTypeArea); }
        }

        public string UnitVelocityLabel
        {
            get { return UnitVelocityList.Instance.UnitOfType(Config.UnitTypeVelocity); }
        }

        #endregion

        #region --------------------------------------------> DEVICE UNITS

        /// <summary>
        /// Set when the connected device reported its own units.
        /// </summary>
        public bool DeviceUnitPresent
        {
            get { return _deviceunitpresent; }
            set
            {
                _deviceunitpresent = value;
                RaisePropertyChanged(() => DeviceUnitPresent);
                RaisePropertyChanged(() => DeviceUnitActive);
            }
        }

        /// <summary>
        /// Values are shown in the device's units when the option is on and the device has them.
        /// </summary>
        public bool DeviceUnitActive
        {
            get { return Config.DeviceUnitActive && _deviceunitpresent; }
        }

        /// <summary>
        /// Unit text of the device for distances; sets the matching unit type.
        /// </summary>
        public string DeviceUnitDistance
        {
            set { DeviceUnitTypeDistance = UnitDistanceList.Instance.TypeFromUnit(value); }
        }

        public string DeviceUnitVelocity
        {
            set { DeviceUnitTypeVelocity = UnitVelocityList.Instance.TypeFromUnit(value); }
        }

        public string DeviceUnitDischarge
        {
            set { DeviceUnitTypeDischarge = UnitDischargeList.Instance.TypeFromUnit(value); }
        }

        public string DeviceUnitArea
        {
            set { DeviceUnitTypeArea = UnitAreaList.Instance.TypeFromUnit(value); }
        }

        public UnitTypes DeviceUnitTypeDistance
        {
            get { return _deviceunittypedistance; }
            set { _deviceunittypedistance = value; }
        }

        public UnitTypes DeviceUnitTypeVelocity
        {
            get { return _deviceunittypevelocity; }
            set { _deviceunittypevelocity = value; }
        }

        public UnitTypes DeviceUnitTypeDischarge
        {
            get { return _deviceunittypedischarge; }
            set { _deviceunittypedischarge = value; }
        }

        public UnitTypes DeviceUnitTypeArea
        {
            get { return _deviceunittypearea; }
            set { _deviceunittypearea = value; }
        }

        public int DeviceDecimalPlacesDistance { get; set; } = 2;

        public int DeviceDecimalPlacesVelocity { get; set; } = 2;

        public int DeviceDecimalPlacesDischarge { get; set; } = 2;

        public int DeviceDecimalPlacesArea { get; set; } = 3;

        #endregion

        #region --------------------------------------------> PUBLIC METHODS

        /// <summary>
        /// Empties the profile and puts every setting back to its default.
        /// </summary>
        public void Clear()
        {
            var loading = Loading;
            try
            {
                Loading = true;

                ProfileList.Clear();
                DischargeList.Clear();
                RoughnessList.Clear();
                ReferenceList.Clear();

                _filename = "";
                _title = "";
                _version = ProfileConstants.INFO_PROFILE_VERSION;
                _programsession = Config.ProgramSession;
                _unitdistance = Config.UnitTypeDistance;
                _zinversion = false;
                _winversion = false;
                _yinversion = false;
                _hinput = true;
                _zcorr = 0.0;
                _hcorr = 0.0;
                _ycorr = 0.0;
                _distortion = Config.ProfileDistortion;
                _roughness = 0.0001;
                _slope = 0.0;
                _sediment = 0.0;
                _sedimentroughness = 0.0001;
                _radarypos = 0.0;
                _radarzpos = double.NaN;
                _radarcone = 0.0;
                _radarbottom = double.NaN;
                _radartop = double.NaN;
                _dischargelinesmode = DischargeLinesModes.Standard;
                _dischargelinescount = ProfileConstants.DISCHARGE_LINES_MAX;
                _dischargelinesmaximum = double.NaN;
                _dischargelinesminimum = double.NaN;
                _linespacingactive = false;
                _linespacingmaximum = Config.ProfileLineSpacingMaximum;
                _deviceunittypedistance = _unitdistance;
                _deviceunittypevelocity = Config.UnitTypeVelocity;
                _deviceunittypedischarge = Config.UnitTypeDischarge;
                _deviceunittypearea = Config.UnitTypeArea;
                _modified = false;
            }
            finally
            {
                Loading = loading;
            }

            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Asks to save a modified profile. Returns false when the user cancels or the save
        /// fails; otherwise the profile is emptied when doclose is set.
        /// </summary>
        public bool Close(bool doclose)
        {
            bool cancel = false;

            if (Modified)
            {
                // The callback sets cancel before ConfirmThreeButtons returns.
                IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                string message = string.IsNullOrEmpty(FileName)
                    ? LngMng.GetString("MsgFileSaveChanges")
                    : string.Format(LngMng.GetString("MsgFileSaveChangesFilename"), Path.GetFileName(FileName));
                userInteraction.ConfirmThreeButtons(message,
                    result =>
                    {
                        switch (result)
                        {
                            case ConfirmThreeButtonsResponse.Yes:
                                if (SaveFile() != 0)
                                {
                                    cancel = true;
                                }
                                break;
                            case ConfirmThreeButtonsResponse.No:
                                break;
                            default:
                                cancel = true;
                                break;
                        }
                    },
                    LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
            }

            if (cancel)
            {
                return false;
            }

            if (doclose)
            {
                Clear();
                UpdateCalculations(true);
            }

            return true;
        }

        /// <summary>
        /// Asks for a profile file and reads it. Returns 0 on success, 1 when no file was chosen,
        /// else the error of the reader.
        /// </summary>
        public int OpenFile()
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();
            filedialog.Title(LngMng.GetString("DlgTitleOpenProfileFile"));
            filedialog.DefaultExtension(".xmlp");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp)", "*.xmlp");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string filename = filedialog.OpenFile(string.IsNullOrEmpty(FileName) ? Config.ProfileDirectory : FileName);
            if (string.IsNullOrEmpty(filename))
            {
                return 1;
            }

            return OpenFile(filename);
        }

        /// <summary>
        /// Reads the profile file; the profile is emptied first.
        /// </summary>
        public int OpenFile(string filename)
        {
            int result;
            var loading = Loading;
            try
            {
                Loading = true;
                result = XmlProfileOpen.OpenProfileXmlFile(filename, this);
            }
            finally
            {
                Loading = loading;
            }

            if (result == 0)
            {
                Config.ProfileDirectory = Path.GetDirectoryName(filename);
            }
            else
            {
                Logger.ClassedError(this, $"OpenFile [{filename}] failed: {result}");
            }

            UpdateCalculations(false);
            RaiseAllPropertiesChanged();
            return result;
        }

        /// <summary>
        /// Saves under the current file name; without one the file is asked for.
        /// </summary>
        public int SaveFile()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return SaveFile(Config.ProfileDirectory, Mvx.IoCProvider.Resolve<IFileDialogs>());
            }
            return SaveFile(FileName, null);
        }

        /// <summary>
        /// Writes the profile to filename. With a dialog, the file is asked for first, starting at
        /// filename. Returns 0 on success, 1 when no file was chosen, else the error of the writer.
        /// </summary>
        public int SaveFile(string filename, IFileDialogs filedialog)
        {
            if (filedialog != null)
            {
                filedialog.Clear();
                filedialog.Title(LngMng.GetString("DlgTitleSaveProfileFile"));
                filedialog.DefaultExtension(".xmlp");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp)", "*.xmlp");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
                filename = filedialog.SaveFile(filename);
            }

            if (string.IsNullOrEmpty(filename))
            {
                return 1;
            }

            int result = XmlProfileSave.SaveProfileXmlFile(filename, this);
            if (result == 0)
            {
                Config.ProfileDirectory = Path.GetDirectoryName(filename);
            }
            else
            {
                Logger.ClassedError(this, $"SaveFile [{filename}] failed: {result}");
            }
            return result;
        }

        /// <summary>
        /// Asks for a text file of points and lets the import screen read it into this profile.
        /// Returns true when points were imported.
        /// </summary>
        public async Task<bool> ImportProfile(IMvxNavigationService navigationservice)
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();
            filedialog.Title(LngMng.GetString("DlgTitleImportProfile"));
            filedialog.DefaultExtension(".csv");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterCsv") + " (*.csv)", "*.csv");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterTxt") + " (*.txt)", "*.txt");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string filename = ProfileImportModel.Instance.FileName;
            filename = filedialog.OpenFile(string.IsNullOrEmpty(filename) ? Config.ProfileCSVImportDirectory : filename);
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            Config.ProfileCSVImportDirectory = Path.GetDirectoryName(filename);
            ProfileImportModel.Instance.FileName = filename;
            if (ProfileImportModel.Instance.OpenLines() != 0)
            {
                return false;
            }

            var result = await navigationservice.Navigate<ProfileImportViewModel, ProfileModel, ValueReference<bool>>(this);
            if (result == null || !result.Value)
            {
                return false;
            }

            Modified = true;
            UpdateCalculations(true);
            UpdateOxyPlots(true);
            return true;
        }

        /// <summary>
        /// Asks for a file name and writes the profile report as PDF.
        /// </summary>
        public bool PdfFile()
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();
            filedialog.Title(LngMng.GetString("DlgTitleSavePdfFile"));
            filedialog.DefaultExtension(".pdf");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterPdf") + " (*.pdf)", "*.pdf");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string name = string.IsNullOrEmpty(FileName) ? "Profile.pdf" : Path.GetFileNameWithoutExtension(FileName) + ".pdf";
            string filename = filedialog.SaveFile(Path.Combine(Config.ProfilePdfDirectory, name));
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            Config.ProfilePdfDirectory = Path.GetDirectoryName(filename);
            return PdfProfileCommands.SavePdf(filename);
        }

        /// <summary>
        /// Recalculates the profile: extents, radar bottom and top, the discharge lines and
        /// their areas, velocities and k-factors, then the views. With updateitems the lines
        /// derived from the profile items are rebuilt first (after the items changed).
        /// </summary>
        public void UpdateCalculations(bool updateitems = false)
        {
            if (Loading)
            {
                return;
            }

            ProfileList.UpdateMinMax();
            ProfileHelper.UpdateRadarBottom(this);
            ProfileHelper.UpdateRadarTop(this);

            if (updateitems)
            {
                DischargeHelper.UpdateDischargeItems(this);
            }
            DischargeHelper.UpdateAutomaticDischargeItems(this);
            DischargeHelper.UpdateDischargeCalculations(this);

            RaisePropertyChanged(() => ItemType);
            RaisePropertyChanged(() => ProfileMode);
            RaisePropertyChanged(() => AreaRedMode);
            UpdateViews(updateitems);
        }

        /// <summary>
        /// Recalculates the discharge at the calculation line from the current lines.
        /// </summary>
        public void UpdateDischarges()
        {
            if (Loading)
            {
                return;
            }

            DischargeList.CalculationItem.UpdateCalculation();
            UpdateViews(false);
        }

        /// <summary>
        /// Refreshes the bound lists and redraws the plots; rescale fits the axes again.
        /// </summary>
        public void UpdateViews(bool rescale)
        {
            if (Loading)
            {
                return;
            }

            DischargeList.RaiseAllPropertiesChanged();
            DischargeList.CalculationItem.RaiseAllPropertiesChanged();
            RoughnessList.RaiseAllPropertiesChanged();
            ReferenceList.RaiseAllPropertiesChanged();
            UpdatePlots(rescale);
        }

        public void UpdatePlots()
        {
            UpdatePlots(false);
        }

        public void UpdatePlots(bool rescale)
        {
            if (Loading)
            {
                return;
            }

            PlotModelProfile.UpdatePlot(rescale);
            PlotModelKFactor.UpdatePlot(rescale);
            PlotModelCombined.UpdatePlot(rescale);
        }

        /// <summary>
        /// Hands the profile plots to the views (update), or takes them away (null).
        /// </summary>
        public void UpdateOxyPlots(bool update)
        {
            if (update)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, PlotModelProfile.Plot);
                UpdatePlots(true);
            }
            else
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, null);
            }
        }

        /// <summary>
        /// Switches dragging of lines and points in the plots on or off.
        /// </summary>
        public void UpdateMouseIsEnabled(bool enabled)
        {
            PlotModelProfile.MouseIsEnabled = enabled;
            PlotModelKFactor.MouseIsEnabled = enabled;
            PlotModelCombined.MouseIsEnabled = enabled;
        }

        /// <summary>
        /// Rebuilds the texts of the lists and plots, e.g. after the language or a unit changed.
        /// </summary>
        public void UpdateLists()
        {
            ProfileInputTypesList.Instance.Update();
            ProfileDischargeLinesModesList.Instance.Update();
            ProfileList.UpdateLists();
            RoughnessList.UpdateLists();
            ReferenceList.UpdateLists();
            PlotModelProfile.UpdateLabels();
            PlotModelKFactor.UpdateLabels();
            PlotModelCombined.UpdateLabels();
            RaiseAllPropertiesChanged();
        }

        #endregion

        #region --------------------------------------------> PRIVATE METHODS

        /// <summary>
        /// Edits mark the profile modified; values set while loading do not.
        /// </summary>
        private void SetModified()
        {
            if (!Loading)
            {
                Modified = true;
            }
        }

        #endregion
    }
}
