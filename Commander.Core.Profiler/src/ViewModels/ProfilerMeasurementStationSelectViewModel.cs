/*
 * Backs the wizard step where a measurement gets its station, either picked from the shared
 * stations list or created as a new one. In new-station mode the editing properties write straight
 * onto `_station`, and each change re-raises `SaveEnabled`, which recomputes both validity and the
 * shown error text. `ViewAppeared` registers for the station-selected mediator message and
 * re-selects the measurement's station in the list; `ViewDisappeared` unregisters and syncs again.
 * `Next` copies the chosen station into the measurement before advancing, but does nothing while a
 * new station is being edited. The picture commands act on `_station` in new mode and on the
 * list's `CopiedStation` otherwise.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;

using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.ViewModels;

namespace Commander.Core.Profiler.ViewModels
{
    public class ProfilerMeasurementStationSelectViewModel : ProfilerMeasurementBaseViewModel
    {
        #region Variables

        /// <summary>
        /// Station being created. It is assigned only in `NewStation`, and the field setters below
        /// dereference it without a check, so they rely on `NewStation` having run.
        /// </summary>
        DatabaseStationObject _station;
        /// <summary>
        /// Backing field for `ErrorMsg`, which the `SaveEnabled` getter rewrites on every read.
        /// </summary>
        string _errormsg;
        #endregion

        #region Properties

        public DatabaseStationsListObject StationsList { get => DataList.StationsList; }

        /// <summary>
        /// Replaces the shared list's selection wholesale, and a null value just clears it. The
        /// `foreach` casts every element to `DatabaseBaseObject`, so any other element type throws
        /// `InvalidCastException`. The change is raised on `DataList`, not on this view model.
        /// </summary>
        public IList SelectedDataItems
        {
            set
            {
                DataList.SelectedItems.Clear();
                if (value != null)
                    foreach (DatabaseBaseObject item in value)
                        DataList.SelectedItems.Add(item);
                DataList.RaisePropertyChanged(() => DataList.SelectedItems);
            }
            get => DataList.SelectedItems;
        }

        /// <summary>
        /// The flag lives on `Dialog`, not in this class. It only notifies when the value actually
        /// changes, and also notifies `SaveEnabled` because the first check there reads this flag.
        /// </summary>
        public Boolean StationNew
        {
            set
            {
                if (Dialog.FlagStationNew != value)
                {
                    Dialog.FlagStationNew = value;
                    RaisePropertyChanged(() => StationNew);
                    RaisePropertyChanged(() => SaveEnabled);
                }
            }
            get => Dialog.FlagStationNew;
        }

        public DatabaseStationObject Station => _station;

        /// <summary>
        /// Changes to `StationID` and `Location` also notify `Folder` so the view rereads it. The
        /// other fields only refresh `SaveEnabled`.
        /// </summary>
        public String StationID
        {
            set
            {
                _station.StationID = value;
                RaisePropertyChanged(() => SaveEnabled);
                RaisePropertyChanged(() => Folder);
            }
            get => _station?.StationID;
        }

        public String Location
        {
            set
            {
                _station.Location = value;
                RaisePropertyChanged(() => SaveEnabled);
                RaisePropertyChanged(() => Folder);
            }
            get => _station?.Location;
        }

        public String Water
        {
            set
            {
                _station.Water = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get => _station?.Water;
        }

        public String Site
        {
            set
            {
                _station.Site = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get => _station?.Site;
        }

        public String Folder
        {
            set
            {
                _station.Folder = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get => _station?.Folder;
        }

        /// <summary>
        /// With no station, the getter returns `NaN` rather than throwing, so a binding can read it
        /// at any time. The same holds for `Longitude`.
        /// </summary>
        public Double Latitude
        {
            set
            {
                _station.Latitude = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get
            {
                if (_station == null)
                    return Double.NaN;
                return _station.Latitude;
            }
        }

        public Double Longitude
        {
            set
            {
                _station.Longitude = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get
            {
                if (_station == null)
                    return Double.NaN;
                return _station.Longitude;
            }
        }

        public String Comment
        {
            set
            {
                _station.Comment = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
            get => _station?.Comment;
        }

        public String Picture { get => _station?.Picture; }

        /// <summary>
        /// Reading this property has a side effect: it sets `ErrorMsg`. The checks run in order:
        /// not in new mode gives false; no station gives false; a non-empty `FileName` gives true.
        /// Only then does the station's own `Error`/`ErrorMsg` decide. For example, with a new
        /// station whose `FileName` is empty and whose `Error` is true, the station's message is
        /// shown and false is returned.
        /// </summary>
        public Boolean SaveEnabled
        {
            get
            {
                if (!StationNew)
                {
                    ErrorMsg = string.Empty;
                    return (false);
                }

                if (_station == null)
                {
                    ErrorMsg = string.Empty;
                    return false;
                }

                // A non-empty `FileName` short-circuits the station's own validation, and any
                // error text is cleared.
                if (!String.IsNullOrEmpty(_station.FileName))
                {
                    ErrorMsg = string.Empty;
                    return true;
                }

                ErrorMsg = _station.ErrorMsg;
                return !_station.Error;
            }
        }

        public String ErrorMsg
        {
            set
            {
                _errormsg = value;
                RaisePropertyChanged(() => ErrorMsg);
            }
            get => _errormsg;
        }

        #endregion

        #region Constructors

        public ProfilerMeasurementStationSelectViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        #endregion

        #region Command - Initialize

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        /// <summary>
        /// Registering here and unregistering in `ViewDisappeared` ties the mediator handler's
        /// lifetime to the view being visible.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            Mediator.Register(MediatorConstants.MEDIATOR_MEASUREMENT_SELECT_STATION, OnStationSelected);

            // Brings the list selection in line with whatever station the measurement already
            // holds.
            SetStation();
        }

        public override void ViewDisappeared()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_MEASUREMENT_SELECT_STATION, OnStationSelected);

            SetStation();

            base.ViewDisappeared();
        }
        #endregion

        #region Command - Next

        /// <summary>
        /// This command advances only when an existing station is selected. In new mode, or with no
        /// selection, it returns without navigating.
        /// </summary>
        internal override async Task Next()
        {
            if (StationNew)
                return;

            if (StationsList.SelectedStation != null)
            {
                // Copies the station's values into the measurement's own station rather than
                // storing the list entry.
                Measurement.Station.CopyFrom(StationsList.SelectedStation);

                // When `FilterStationIDFull` is set, the profiles list's four filters are filled
                // from the station just chosen.
                if (DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull)
                {
                    DatabaseListModel.Instance.ProfilerProfilesList.FilterStationID = Measurement.Station.StationID;
                    DatabaseListModel.Instance.ProfilerProfilesList.FilterLocation = Measurement.Station.Location;
                    DatabaseListModel.Instance.ProfilerProfilesList.FilterWater = Measurement.Station.Water;
                    DatabaseListModel.Instance.ProfilerProfilesList.FilterSite = Measurement.Station.Site;
                }

                // `base.Next` runs only after the copy, so the next step sees the updated station.
                await base.Next();
            }
        }

        #endregion

        #region Command - New Station

        /// <summary>
        /// Each read of the property builds a new command instance. The other command properties
        /// behave the same way.
        /// </summary>
        public IMvxAsyncCommand NewStationCommand
        {
            get => new MvxAsyncCommand(() => NewStation());
        }

        /// <summary>
        /// On Windows, this switches to inline editing of an empty station. On Android, it awaits a
        /// dialog, and on a true result adopts the list's selected station, refreshes all lists and
        /// follows the save-success path via `OnSaved(0)`. Other platforms do nothing.
        /// </summary>
        async Task NewStation()
        {
            switch (Config.ProgramPlatform)
            {
                case ProgramPlatform.Windows:
                    _station = new DatabaseStationObject();
                    StationNew = true;
                    break;
                case ProgramPlatform.Android:
                    ValueReference<Boolean> result = await NavigationService.Navigate<DatabaseDialogStationViewModel, DatabaseStationObject, ValueReference<Boolean>>(new DatabaseStationObject());
                    if (result.Value)
                    {
                        _station = StationsList.SelectedStation;
                        DatabaseListModel.Instance.UpdateLists();
                        OnSaved(0);
                    }
                    break;
            }
        }
        #endregion

        #region Command - Save Station

        public IMvxAsyncCommand SaveStationCommand
        {
            get => new MvxAsyncCommand(() => SaveStation());
        }

        /// <summary>
        /// Does nothing unless `SaveEnabled` holds, and evaluating it also refreshes `ErrorMsg`. On
        /// Windows, the `int` returned by `Save` goes to `OnSaved`; on Android, saving just
        /// navigates back.
        /// </summary>
        async Task SaveStation()
        {
            if (SaveEnabled)
            {
                switch (Config.ProgramPlatform)
                {
                    case ProgramPlatform.Windows:
                        int result = await StationsList.Save(_station);
                        OnSaved(result);
                        break;
                    case ProgramPlatform.Android:
                        await Back();
                        break;
                }
            }
        }

        /// <summary>
        /// Only a result of 0 counts as success. Any other value leaves the filter and the
        /// measurement untouched.
        /// </summary>
        void OnSaved(int result)
        {
            if (result == 0)
            {
                StationsList.ResetFilter();
                // The new station's values are copied into the measurement, as Next does with the
                // selected one, so the measurement never shares a list entry.
                Measurement.Station.CopyFrom(_station);
            }
        }
        #endregion

        #region Command - Take Picture

        public IMvxCommand PictureTakeCommand
        {
            get => new MvxCommand(() => PictureTake());
        }

        /// <summary>
        /// `PopupMode` is true only while the picture dialog runs. The `finally` block resets it
        /// and raises `Picture` even after the early returns or an exception. Outside new mode it
        /// acts on `CopiedStation`, and does nothing if that is null.
        /// </summary>
        void PictureTake()
        {
            try
            {
                ConfigSession.PopupMode = true;

                if (StationNew)
                {
                    _station.PictureTake(DataTypes.Station);
                    return;
                }

                DatabaseStationObject station = StationsList.CopiedStation;
                if (station == null)
                    return;

                station.PictureTake(DataTypes.Station);
            }
            finally
            {
                RaisePropertyChanged(() => Picture);

                ConfigSession.PopupMode = false;
            }
        }
        #endregion

        #region Command - Choose Picture

        public IMvxCommand PictureChooseCommand
        {
            get => new MvxCommand(() => PictureChoose());
        }

        /// <summary>
        /// Same flow as `PictureTake`, but selects an existing picture instead of taking one.
        /// </summary>
        void PictureChoose()
        {
            try
            {
                ConfigSession.PopupMode = true;

                if (StationNew)
                {
                    _station.PictureChoose(DataTypes.Station);
                    return;
                }

                DatabaseStationObject station = StationsList.CopiedStation;
                if (station == null)
                    return;

                station.PictureChoose(DataTypes.Station);
            }
            finally
            {
                RaisePropertyChanged(() => Picture);

                ConfigSession.PopupMode = false;
            }
        }
        #endregion

        #region Command - Delete Picture

        public IMvxCommand PictureDeleteCommand
        {
            get => new MvxCommand(() => PictureDelete());
        }

        /// <summary>
        /// An empty string clears the picture. No popup is shown, so `PopupMode` is left alone.
        /// </summary>
        void PictureDelete()
        {
            if (StationNew)
            {
                _station.Picture = "";
            }
            else if (StationsList.CopiedStation != null)
            {
                StationsList.CopiedStation.Picture = "";
            }

            RaisePropertyChanged(() => Picture);
        }
        #endregion

        #region Command - Open Picture

        public IMvxCommand PictureOpenCommand
        {
            get => new MvxCommand(() => PictureOpen());
        }

        /// <summary>
        /// Has an effect only in new mode; otherwise it does nothing.
        /// </summary>
        void PictureOpen()
        {
            if (StationNew)
            {
                _station.PictureOpenCommand.Execute(null);
            }
        }
        #endregion

        #region Shortcuts

        /// <summary>
        /// The three dialog-column shortcuts map to new station, save and choose picture. Other
        /// strings go to the base class, while non-string arguments are dropped without reaching
        /// it.
        /// </summary>
        internal override void OnShortcut(Object args)
        {
            if (args is String action)
            {
                if (action == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1)
                {
                    NewStationCommand.Execute();
                }
                else if (action == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2)
                {
                    SaveStationCommand.Execute();
                }
                else if (action == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3)
                {
                    PictureChooseCommand.Execute();
                }
                else
                    base.OnShortcut(args);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Any message on this channel ends new-station mode; the message arguments are ignored.
        /// </summary>
        void OnStationSelected(Object args)
        {
            StationNew = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null or empty `StationID` means the measurement has no station yet, so the selection
        /// is cleared. Otherwise the measurement's own station object becomes the selected one.
        /// </summary>
        void SetStation()
        {
            if (!String.IsNullOrEmpty(Measurement.Station.StationID))
            {
                StationsList.SelectedStation = Measurement.Station;
            }
            else
            {
                StationsList.SelectedStation = null;
            }
        }
        #endregion
    }
}
