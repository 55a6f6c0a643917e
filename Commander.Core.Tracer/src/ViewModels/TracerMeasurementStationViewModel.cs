/*
 * Runs the station step of a tracer measurement, where the user either picks an existing station
 * from StationsList or fills in a new one that is held in _station. New-station mode lives in
 * Dialog.FlagStationNew and is exposed as StationNew. The field setters write into _station and
 * re-raise SaveEnabled, whose getter decides whether saving is allowed and also refreshes
 * ErrorMsg. When the view appears it subscribes to the station-selected mediator message, which
 * leaves new-station mode, and copies the measurement setup's station into
 * StationsList.SelectedStation; when it disappears it unsubscribes and syncs again. Next stores
 * the selected station in the measurement setup only outside new-station mode, and the picture
 * commands act on _station in new-station mode and on StationsList.CopiedStation otherwise.
 */
using System;
using System.Collections;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;

using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.ViewModels;

using Commander.Core.Tracer.Models;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// Station ViewModel
    /// </summary>
    public class TracerMeasurementStationViewModel :
        TracerMeasurementBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Station list
        /// </summary>
        public DatabaseStationsListObject StationsList => DataList.StationsList;

        /// <summary>
        /// List of selected items
        /// </summary>
        public IList SelectedDataItems
        {
            // Returns DataList's own collection, so views bound here and views bound to DataList
            // share one list.
            get => DataList.SelectedItems;
            // The setter refills the existing collection instead of replacing it, so other holders
            // of DataList.SelectedItems keep a valid reference; assigning null just empties it.
            set
            {
                // Clear list
                DataList.SelectedItems.Clear();
                // Has items?
                if (value != null)
                {
                    // Load selected items
                    foreach (DatabaseBaseObject item in value)
                    {
                        // The foreach casts each element to DatabaseBaseObject, so an element of
                        // another type throws InvalidCastException after the list was already
                        // cleared.
                        DataList.SelectedItems.Add(item);
                    }
                }
                // Notify
                DataList.RaisePropertyChanged(() => DataList.SelectedItems);
            }
        }

        /// <summary>
        /// New station
        /// </summary>
        public bool StationNew
        {
            // The flag is kept on the Dialog object, not in a field here.
            get => Dialog.FlagStationNew;
            set
            {
                // Comparing first means re-assigning the same value raises no notifications.
                if (Dialog.FlagStationNew != value)
                {
                    Dialog.FlagStationNew = value;
                    // Notify
                    RaisePropertyChanged(() => StationNew);
                    // SaveEnabled is re-raised because its first check is StationNew.
                    RaisePropertyChanged(() => SaveEnabled);
                }
            }
        }

        // Station
        private DatabaseStationObject _station;
        /// <summary>
        /// Station
        /// </summary>
        public DatabaseStationObject Station => _station;

        /// <summary>
        /// Station ID
        /// </summary>
        public string StationID
        {
            // Yields null while no station object is loaded.
            get => _station?.StationID;
            set
            {
                _station.StationID = value;
                RaisePropertyChanged(() => SaveEnabled);
                // Folder is re-raised as well, so a bound view re-reads _station.Folder after the
                // ID changes.
                RaisePropertyChanged(() => Folder);
            }
        }

        /// <summary>
        /// Location
        /// </summary>
        public string Location
        {
            get => _station?.Location;
            set
            {
                _station.Location = value;
                RaisePropertyChanged(() => SaveEnabled);
                // As with StationID, Folder is re-raised so the view picks up any value the
                // station object now reports.
                RaisePropertyChanged(() => Folder);
            }
        }

        /// <summary>
        /// Water
        /// </summary>
        public string Water
        {
            get => _station?.Water;
            set
            {
                _station.Water = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Site
        /// </summary>
        public string Site
        {
            get => _station?.Site;
            set
            {
                _station.Site = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Folder name
        /// </summary>
        public string Folder
        {
            get => _station?.Folder;
            set
            {
                _station.Folder = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Latitude
        /// </summary>
        public double Latitude
        {
            // NaN instead of 0 lets a view tell "no station" apart from a real coordinate of 0.
            get => _station is null ? double.NaN : _station.Latitude;
            set
            {
                _station.Latitude = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Longitude
        /// </summary>
        public double Longitude
        {
            get => _station is null ? double.NaN : _station.Longitude;
            set
            {
                _station.Longitude = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment
        {
            get => _station?.Comment;
            set
            {
                _station.Comment = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Picture
        /// </summary>
        public string Picture => _station?.Picture;

        /// <summary>
        /// Save
        /// </summary>
        public bool SaveEnabled
        {
            // Checks run in order: not in new-station mode gives false, no station gives false, a
            // non-empty FileName gives true, otherwise the station's own Error flag decides. For
            // example StationNew true, FileName empty, Error true and ErrorMsg "x" gives false and
            // shows "x". Each read also assigns ErrorMsg, so reading this property raises an
            // ErrorMsg change.
            get
            {
                // Check, if station is new
                if (!StationNew)
                {
                    ErrorMsg = string.Empty;
                    // Nothing to do
                    return false;
                }
                // Check if station is set
                if (_station is null)
                {
                    ErrorMsg = string.Empty;
                    // None station set
                    return false;
                }
                // Check error
                if (!string.IsNullOrEmpty(_station.FileName))
                {
                    ErrorMsg = string.Empty;
                    // A station with a FileName counts as saveable whatever its Error flag says.
                    return true;
                }
                else
                {
                    // Copies the station's own message so the view shows why saving is blocked.
                    ErrorMsg = _station.ErrorMsg;
                    return !_station.Error;
                }
            }
        }

        // Error message
        private string _errormsg;
        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorMsg
        {
            get => _errormsg;
            set
            {
                // The setter has no equality check, so every SaveEnabled read raises an ErrorMsg
                // notification even when the text is unchanged.
                _errormsg = value;
                RaisePropertyChanged(() => ErrorMsg);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// ViewModel for Measurementstation
        /// </summary>
        /// <param name="navigationservice">Navigation service</param>
        public TracerMeasurementStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns>Task</returns>
        public override async Task Initialize()
        {
            // Base
            await base.Initialize();
        }

        /// <summary>
        /// View appeared
        /// </summary>
        public override void ViewAppeared()
        {
            // Base
            base.ViewAppeared();
            // Register
            Mediator.Register(MediatorConstants.MEDIATOR_MEASUREMENT_SELECT_STATION, OnStationSelected);
            // Set selected station
            SetStation();
        }

        /// <summary>
        /// View disappeared
        /// </summary>
        public override void ViewDisappeared()
        {
            // Unregister
            Mediator.Unregister(MediatorConstants.MEDIATOR_MEASUREMENT_SELECT_STATION, OnStationSelected);
            // Set selected station
            SetStation();
            // Base
            base.ViewDisappeared();
        }

        /// <summary>
        /// Next panel
        /// </summary>
        /// <returns>Task</returns>
        internal override async Task Next()
        {
            // Check station new
            if (StationNew)
            {
                // In new-station mode the step does not advance; the new station has to leave that
                // mode first, for example through the station-selected message, which clears
                // StationNew.
                return;
            }
            // Selected?
            if (StationsList.SelectedStation != null)
            {
                // Set
                Measurement.MeasurementSetup.Station = StationsList.SelectedStation;
                // Base
                await base.Next();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// New station
        /// </summary>
        public IMvxAsyncCommand NewStationCommand => new MvxAsyncCommand(() => { return NewStation(); });

        /// <summary>
        /// On Windows the new station is edited inline in this view, while on Android it is edited
        /// in a separate dialog view model; other platforms do nothing.
        /// </summary>
        private async Task NewStation()
        {
            // Setup
            switch (Config.ProgramPlatform)
            {
                // "Desktop" platform
                case ProgramPlatform.Windows:
                    // Set states
                    _station = new DatabaseStationObject();
                    // _station is assigned first so that the SaveEnabled notification raised by
                    // StationNew already evaluates the new empty object.
                    StationNew = true;
                    break;

                // "Mobile" platform
                case ProgramPlatform.Android:
                    // Arguments
                    DatabaseStationObject station = new DatabaseStationObject();
                    // The dialog returns a ValueReference<bool>; only true is handled, and then
                    // the station taken is StationsList.SelectedStation, not the object passed to
                    // the dialog.
                    switch ((await NavigationService.Navigate<DatabaseDialogStationViewModel, DatabaseStationObject, ValueReference<bool>>(station)).Value)
                    {
                        // Ok
                        case true:
                            // Set
                            _station = StationsList.SelectedStation;
                            // Notify
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS, null);
                            // Other lists are told to update through the mediator, and the shared
                            // database lists are reloaded directly.
                            DatabaseListModel.Instance.UpdateLists();
                            // Passing 0 runs the same success path as a Windows save, putting the
                            // station into the measurement setup.
                            OnSaved(0);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Save station
        /// </summary>
        public IMvxAsyncCommand SaveStationCommand => new MvxAsyncCommand(() => { return SaveStation(); });

        /// <summary>
        /// Does nothing unless SaveEnabled is true, which includes being in new-station mode with a
        /// station set.
        /// </summary>
        private async Task SaveStation()
        {
            // Check save
            if (SaveEnabled)
            {
                // Setup
                switch (Config.ProgramPlatform)
                {
                    // "Desktop" platform
                    case ProgramPlatform.Windows:
                        // The int returned by Save is passed straight on; OnSaved treats only 0 as
                        // success.
                        int result = await StationsList.Save(_station);
                        OnSaved(result);
                        break;

                    // "Mobile" platform
                    case ProgramPlatform.Android:
                        // On Android no save call is made here; the command only navigates back.
                        await Back();
                        break;
                }
            }
        }

        /// <summary>
        /// A result of 0 clears the list filter and makes _station the measurement setup's station;
        /// any other result changes nothing.
        /// </summary>
        private void OnSaved(int result)
        {
            // Station save
            if (result == 0)
            {
                // Reset filter
                StationsList.ResetFilter();
                // Set new station
                Measurement.MeasurementSetup.Station = _station;
            }
        }

        /// <summary>
        /// Take picture
        /// </summary>
        public IMvxCommand PictureTakeCommand => new MvxCommand(() => { PictureTake(); });

        /// <summary>
        /// PopupMode is true only while the picture dialog runs; the finally block resets it and
        /// raises Picture even on the early return when no copied station exists, or when the
        /// dialog throws.
        /// </summary>
        private void PictureTake()
        {
            try
            {
                // Set popup flag
                ConfigSession.PopupMode = true;
                // Check station, is new?
                if (StationNew)
                {
                    // In new-station mode the picture goes to the station being edited, not to a
                    // list entry.
                    _station.PictureTake(DataTypes.Station);
                }
                else
                {
                    // Check selected station
                    DatabaseStationObject station = StationsList.CopiedStation;
                    // Selected?
                    if (station is null) return;
                    // Open dialog
                    station.PictureTake(DataTypes.Station);
                }
            }
            finally
            {
                // Notify
                RaisePropertyChanged(() => Picture);
                // Set popup flag
                ConfigSession.PopupMode = false;
            }
        }

        /// <summary>
        /// Choose picture
        /// </summary>
        public IMvxCommand PictureChooseCommand => new MvxCommand(() => { PictureChoose(); });

        /// <summary>
        /// Same flow as PictureTake, but opens the chooser instead of the camera.
        /// </summary>
        private void PictureChoose()
        {
            try
            {
                // Set popup flag
                ConfigSession.PopupMode = true;
                // Check station, is new?
                if (StationNew)
                {
                    _station.PictureChoose(DataTypes.Station);
                }
                else
                {
                    // Check selected station
                    DatabaseStationObject station = StationsList.CopiedStation;
                    // Selected?
                    if (station is null) return;
                    // Open dialog
                    station.PictureChoose(DataTypes.Station);
                }
            }
            finally
            {
                // Notify
                RaisePropertyChanged(() => Picture);
                // Set popup flag
                ConfigSession.PopupMode = false;
            }
        }

        /// <summary>
        /// Delete picture
        /// </summary>
        public IMvxCommand PictureDeleteCommand => new MvxCommand(() => { PictureDelete(); });

        /// <summary>
        /// Clears the picture by assigning an empty string to the edited station in new-station
        /// mode or to the copied list station otherwise; with neither present, only the
        /// notification is raised.
        /// </summary>
        private void PictureDelete()
        {
            // Check station
            if (StationNew)
            {
                // Delete
                _station.Picture = "";
            }
            else
            {
                // Check selected station
                if (StationsList.CopiedStation != null)
                {
                    // Delete
                    StationsList.CopiedStation.Picture = "";
                }
            }
            // Notify
            RaisePropertyChanged(() => Picture);
        }

        /// <summary>
        /// Start picture with standard application
        /// </summary>
        public IMvxCommand PictureOpenCommand => new MvxCommand(() => { PictureOpen(); });

        /// <summary>
        /// Acts only in new-station mode; otherwise the command does nothing.
        /// </summary>
        private void PictureOpen()
        {
            // Check station, is new?
            if (StationNew)
            {
                _station.PictureOpenCommand.Execute();
            }
        }
        #endregion

        #region Shortcuts
        // Override
        internal override void OnShortcut(object args)
        {
            // No shortcut key?
            if (!(args is string shortcut)) return;

            // Non-string arguments are ignored above; the three dialog-column shortcuts map to
            // new, save and choose-picture, and any other string goes to the base handler.
            switch (shortcut)
            {
                // Shortcut: Dialog Column 1
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1: NewStationCommand.Execute(); break;

                // Shortcut: Dialog Column 2
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2: SaveStationCommand.Execute(); break;

                // Shortcut: Dialog Column 3
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3: PictureChooseCommand.Execute(); break;

                // Default
                default: base.OnShortcut(args); break;
            }
        }
        #endregion

        #region Mediator
        // Event
        private void OnStationSelected(object args)
        {
            // Set flag
            StationNew = false;
        }
        #endregion

        #region Helpers
        // Set station
        private void SetStation()
        {
            // Check measurement setup has station and selected?
            if (!string.IsNullOrEmpty(Measurement.MeasurementSetup.Station.StationID))
            {
                // Set station reference (same reference object as in the list, so do not use CopyFrom!)
                StationsList.SelectedStation = Measurement.MeasurementSetup.Station;
            }
            else
            {
                // Clear
                StationsList.SelectedStation = null;
            }
        }
        #endregion
    }
}
