/*
 * Keeps one shared registry of station objects keyed by Guid, loads it from the station files when
 * first created, and exposes sorted and filtered views of it for data binding. Selection runs
 * through SelectedID: changing it refreshes the chosen station's connections, copies it into
 * CopiedStation as the editable working copy, records it in SelectedStations, raises change
 * notifications and sends mediator messages. Edits stay in CopiedStation until SaveCopiedStation
 * checks and writes them, and AddStation then copies them back into the registry. CloseAsync and
 * Close ask the user about unsaved edits before another station may be selected. Filter and sort
 * setters store a criterion and raise change for every list view, and each view is rebuilt
 * whenever it is read.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Lists;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Converters;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Commander.Core.Stations.Models
{
    /// <summary>
    /// The MvxNotifyPropertyChanged base supplies RaisePropertyChanged and
    /// RaiseAllPropertiesChanged. The constructor is private, so the single instance is reached
    /// through Instance.
    /// </summary>
    public sealed class StationsListObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Registry of all loaded stations keyed by StationObject.ID. A key of Guid.Empty is
        /// treated as a placeholder entry, which the SelectedID setter removes as soon as a
        /// non-empty ID is selected.
        /// </summary>
        private readonly Dictionary<Guid, StationObject> _stationobjects;

        /// <summary>
        /// Exposes the live dictionary rather than a copy. Methods in this class modify it through
        /// this property and through the field interchangeably.
        /// </summary>
        public Dictionary<Guid, StationObject> StationObjects
        {
            get { return _stationobjects; }
        }

        /// <summary>
        /// Builds a new collection from the dictionary values on every read and orders it by the
        /// sort property that is not None. Every other list view starts from this result, so all
        /// views share that order. Bindings only see new content after RaisePropertyStationLists
        /// raises change for it.
        /// </summary>
        public ObservableCollection<StationObject> Stations
        {
            get { return GetSortedStations(new ObservableCollection<StationObject>(StationObjects.Values)); }
        }

        /// <summary>
        /// Same order as Stations, with any entry whose ID is Guid.Empty left out.
        /// </summary>
        public ObservableCollection<StationObject> ValidStations
        {
            get { return GetValidStations(Stations); }
        }

        /// <summary>
        /// Applies the label and station ID substring filters, the FilterStationType filter and the
        /// non-empty ID rule together, so a station must pass all four.
        /// </summary>
        public ObservableCollection<StationObject> FilteredStations
        {
            get { return GetFilteredStations(Stations); }
        }

        /// <summary>
        /// Like FilteredStations, but the station type is fixed to Logger instead of
        /// FilterStationType, and FilterConnectionType must match one of the station's active
        /// connections. The result is then reordered by SortConnection when that is set.
        /// </summary>
        public ObservableCollection<StationObject> DataFilteredStations
        {
            get { return GetDataSortedStations(GetDataFilteredStations(Stations)); }
        }

        /// <summary>
        /// Stations whose connection list holds FilterConnection's ID. The result is empty while
        /// FilterConnection is null.
        /// </summary>
        public ObservableCollection<StationObject> AssistantStationsFiltered
        {
            get { return GetAssistantStationsFiltered(Stations); }
        }

        /// <summary>
        /// Complement of AssistantStationsFiltered: stations that do not hold FilterConnection, or
        /// every station while FilterConnection is null.
        /// </summary>
        public ObservableCollection<StationObject> AssistantStationsUnfiltered
        {
            get { return GetAssistantStationsUnfiltered(Stations); }
        }

        /// <summary>
        /// Orders stations with Bluetooth found first, then socket found, then IP call found.
        /// OrderBy is stable, so stations that are equal on all three flags keep the order they
        /// have in Stations.
        /// </summary>
        public ObservableCollection<StationObject> ScannedStations
        {
            get { return GetScannedStations(Stations); }
        }

        /// <summary>
        /// Guid.Empty means that nothing is selected.
        /// </summary>
        private Guid _selectedid = Guid.Empty;

        /// <summary>
        /// Central selection switch. Setting an ID that is in the registry runs the full selection
        /// sequence. Setting an unknown ID only stores it and raises change for every property, so
        /// SelectedStation then returns null. Setting the value that is already current does
        /// nothing, and the final mediator message is not sent either.
        /// </summary>
        public Guid SelectedID
        {
            get { return _selectedid; }
            set
            {
                if (_selectedid != value)
                {
                    if (StationObjects.ContainsKey(value))
                    {
                        // The field is written before the steps below because SelectedStation
                        // reads it to find the station.
                        _selectedid = value;

                        // Aktualisiert die Verbindungsliste in ConnectionList.
                        SelectedStation.ConnectionSelected = false;
                        SelectedStation.ConnectionList.ConnectionsUpdate();

                        // Prüft ob die selektierte ConnectionObject Active ist.
                        if (SelectedStation.ConnectionList.SelectedConnection != null && !SelectedStation.ConnectionList.SelectedConnection.Active)
                        {
                            // Falls back to DefaultConnectionID so the newly selected station does
                            // not stay on an inactive connection.
                            SelectedStation.ConnectionList.SelectedConnectionID = SelectedStation.ConnectionList.DefaultConnectionID;
                        }

                        // Kopiert das Selektierte Stationsobjekt in das Kopierte Stationsobjekt.
                        CopiedStation.CopyFrom(SelectedStation, false);

                        // Fügt die Station den selektierten Stationen hinzu.
                        if (!_selectedstations.Contains(SelectedStation))
                        {
                            // SelectedStations only grows here. In this class it is emptied only
                            // by ClearSelectedStations, so export acts on every station selected
                            // since the last clear.
                            _selectedstations.Add(SelectedStation);
                        }

                        // Informiert alle Subscriber die daraus Listen erstellen.
                        RaisePropertyStationLists();

                        // Informiert alle Subscriber auf die direkten Änderungen.
                        RaisePropertyChanged(() => SelectedID);
                        RaisePropertyChanged(() => SelectedStation);
                        RaisePropertyChanged(() => SelectedStations);
                        RaisePropertyChanged(() => CopiedStation);

                        // Aktualisiert den Status der ConnectionObject Anzeige.
                        ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

                        // Benachrichtigt den Schema-Liste die von den Stationenparametern abhängig ist.
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESCHEMALIST, null);

                        // Dummy-Station aus der Liste entfernen und die Stationslisten aktualisieren.
                        if (!_selectedid.Equals(Guid.Empty))
                        {
                            // Once a real station is selected, a placeholder stored under
                            // Guid.Empty is dropped, and the views are raised again because their
                            // content has changed.
                            if (_stationobjects.ContainsKey(Guid.Empty))
                            {
                                _stationobjects.Remove(Guid.Empty);
                                RaisePropertyStationLists();
                            }

                            // Die StationID speichern in der config Datei.
                            if (!_loading && Config.ProgramPlatform == ProgramPlatform.Android)
                            {
                                // The ID is stored as the default only on Android and only outside
                                // LoadAllStations, where the value has just come from the config.
                                // The next start then selects this station again.
                                Config.DefaultStationID = _selectedid;
                                Config.SaveStation();
                            }
                        }
                    }
                    else
                    {
                        // Bei unbekannter Guid alle Eigenschaften aktualisieren.
                        _selectedid = value;
                        // Also covers an explicit deselect with Guid.Empty, for example from
                        // DeleteStation when no station is left.
                        RaiseAllPropertiesChanged();
                    }

                    // Aktualisiert die Verbindung-Schalter der Elemente.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CHECKCONNECTIONPOSSIBLE, null);
                }
            }
        }

        /// <summary>
        /// Looks up the selected ID on each read and returns null when nothing or an unknown ID is
        /// selected. Setting a different registered station goes through SelectStationAsync, so
        /// unsaved edits are handled first. Setting the current station or an unregistered one is
        /// ignored. Setting null deselects at once, without asking.
        /// </summary>
        public StationObject SelectedStation
        {
            get
            {
                if (StationObjects.ContainsKey(SelectedID))
                {
                    return StationObjects[SelectedID];
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (SelectedID != value.ID && StationObjects.ContainsKey(value.ID))
                    {
                        // Not awaited: the setter returns before the user answers, and the
                        // selection changes later.
                        SelectStationAsync(value);
                    }
                }
                else
                {
                    SelectedID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Switches only when CloseAsync reports that the edits were saved, discarded or absent.
        /// </summary>
        private async void SelectStationAsync(StationObject value)
        {
            if (await CloseAsync())
            {
                SelectedID = value.ID;
            }
            else
            {
                // Aktuelle Guid wird festgehalten für den erneuten SetVorgang.
                Guid id = SelectedID;
                // When the switch is refused, the working copy is kept in a scratch object,
                // because the two selection writes below each overwrite CopiedStation.
                StationObject st = new StationObject();
                st.CopyFrom(CopiedStation, true);
                // Selecting the requested ID and then the old one runs the selection sequence
                // twice and raises change for SelectedStation. A bound control that already shows
                // the requested station is therefore moved back to the old one.
                SelectedID = value.ID;
                SelectedID = id;
                // Restores the pending edits that the two selection writes replaced.
                CopiedStation.CopyFrom(st, true);
            }
        }

        /// <summary>
        /// Editable working copy of the selected station. User edits go here and reach the registry
        /// only through SaveCopiedStation and AddStation.
        /// </summary>
        private StationObject _copiedstation = new StationObject();

        public StationObject CopiedStation
        {
            get { return _copiedstation; }
            set
            {
                // Raises no change notification; NewStation raises it itself after assigning.
                _copiedstation = value;
            }
        }

        /// <summary>
        /// Collects every station selected since the last ClearSelectedStations; the export methods
        /// work on this set.
        /// </summary>
        private readonly ObservableCollection<StationObject> _selectedstations = new ObservableCollection<StationObject>();

        public ObservableCollection<StationObject> SelectedStations
        {
            get { return _selectedstations; }
        }

        /// <summary>
        /// An empty string turns the label filter off; null makes FilterLabelMethod reject every
        /// station.
        /// </summary>
        private string _filterlabel = "";

        /// <summary>
        /// This setter, like the other filter setters except FilterConnection, raises change even
        /// when the value is unchanged and then refreshes all list views.
        /// </summary>
        public string FilterLabel
        {
            get { return _filterlabel; }
            set
            {
                _filterlabel = value;
                RaisePropertyChanged(() => FilterLabel);
                RaisePropertyStationLists();
            }
        }

        /// <summary>
        /// An empty string turns the station ID filter off; null would exclude every station.
        /// </summary>
        private string _filterstationid = "";

        public string FilterStationID
        {
            get { return _filterstationid; }
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                RaisePropertyStationLists();
            }
        }

        /// <summary>
        /// Station type choices for the filter UI. UpdateLists rebuilds them with StationType.None
        /// mapped to an empty label as the first entry.
        /// </summary>
        private readonly Dictionary<StationType, string> _filterstationtypelist;

        public Dictionary<StationType, string> FilterStationTypeList
        {
            get { return _filterstationtypelist; }
        }

        private StationType _filterstationtype;

        public StationType FilterStationType
        {
            get { return _filterstationtype; }
            set
            {
                // None turns the type filter off in FilteredStations; DataFilteredStations ignores
                // this value.
                _filterstationtype = value;
                RaisePropertyChanged(() => FilterStationType);
                RaisePropertyStationLists();
            }
        }

        /// <summary>
        /// Returns the list's own entry for the current type, so a selector bound to
        /// FilterStationTypeList can match it. If the type is missing from the list, a new pair is
        /// built with a label from StationTypeValueConverter. The setter uses only the key.
        /// </summary>
        public KeyValuePair<StationType, string> SelectedFilterStationType
        {
            get
            {
                foreach (KeyValuePair<StationType, string> item in FilterStationTypeList)
                {
                    if (item.Key == _filterstationtype)
                    {
                        return item;
                    }
                }

                // Convert is called with null target type, parameter and culture, and the result
                // is cast to string.
                StationTypeValueConverter cv = new StationTypeValueConverter();

                return new KeyValuePair<StationType, string>(_filterstationtype, (string)cv.Convert(_filterstationtype, null, null, null));
            }
            set
            {
                FilterStationType = value.Key;
            }
        }

        /// <summary>
        /// Connection type choices for the filter UI. UpdateLists rebuilds them with
        /// ConnectionType.None mapped to an empty label as the first entry.
        /// </summary>
        private readonly Dictionary<ConnectionType, string> _filterconnectiontypelist;

        public Dictionary<ConnectionType, string> FilterConnectionTypeList
        {
            get { return _filterconnectiontypelist; }
        }

        private ConnectionType _filterconnectiontype;

        public ConnectionType FilterConnectionType
        {
            get { return _filterconnectiontype; }
            set
            {
                // Only DataFilteredStations uses this value, and None lets every station pass.
                _filterconnectiontype = value;
                RaisePropertyChanged(() => FilterConnectionType);
                RaisePropertyStationLists();
            }
        }

        /// <summary>
        /// Same lookup as SelectedFilterStationType: it returns the matching list entry, or builds
        /// a pair labelled through ConnectionTypeValueConverter. The setter keeps only the key.
        /// </summary>
        public KeyValuePair<ConnectionType, string> SelectedFilterConnectionType
        {
            get
            {
                foreach (KeyValuePair<ConnectionType, string> item in FilterConnectionTypeList)
                {
                    if (item.Key == _filterconnectiontype)
                    {
                        return item;
                    }
                }

                ConnectionTypeValueConverter cv = new ConnectionTypeValueConverter();

                return new KeyValuePair<ConnectionType, string>(_filterconnectiontype, (string)cv.Convert(_filterconnectiontype, null, null, null));
            }
            set
            {
                FilterConnectionType = value.Key;
            }
        }

        /// <summary>
        /// Copies the stations with a non-empty ID into a new collection and keeps the input order.
        /// </summary>
        private ObservableCollection<StationObject> GetValidStations(ObservableCollection<StationObject> stations)
        {
            ObservableCollection<StationObject> resultset = new ObservableCollection<StationObject>();

            foreach (StationObject station in stations.Where(p => FilterValidID(p)))
            {
                resultset.Add(station);
            }

            return resultset;
        }

        private ObservableCollection<StationObject> GetFilteredStations(ObservableCollection<StationObject> stations)
        {
            ObservableCollection<StationObject> resultset = new ObservableCollection<StationObject>();

            // Example: with FilterLabel "lab", FilterStationID "" and FilterStationType None, a
            // station labelled "Main Lab" passes. The label match ignores case, and an empty ID or
            // a None type lets everything through.
            foreach (StationObject station in stations.Where(p => FilterLabelMethod(p, FilterLabel) && FilterStationIDMethod(p, FilterStationID) && FilterStationTypeMethod(p, FilterStationType) && FilterValidID(p)))
            {
                resultset.Add(station);
            }

            return resultset;
        }

        private ObservableCollection<StationObject> GetDataFilteredStations(ObservableCollection<StationObject> stations)
        {
            ObservableCollection<StationObject> resultset = new ObservableCollection<StationObject>();

            // Example: with FilterConnectionType Socket, a Logger station is kept only if one of
            // its ActiveConnections has type Socket.
            foreach (StationObject station in stations.Where(p => FilterLabelMethod(p, FilterLabel) && FilterStationIDMethod(p, FilterStationID) && FilterStationTypeMethod(p, StationType.Logger) && FilterConnectionTypeMethod(p, FilterConnectionType) && FilterValidID(p)))
            {
                resultset.Add(station);
            }

            return resultset;
        }

        /// <summary>
        /// Connection parameter set for the assistant views, which test each station's connection
        /// list for its ID.
        /// </summary>
        private ConnectionParamObject _filterconnection;

        public ConnectionParamObject FilterConnection
        {
            get { return _filterconnection; }
            set
            {
                // Unlike the other filter setters, assigning the same reference again raises
                // nothing.
                if (_filterconnection != value)
                {
                    _filterconnection = value;
                    RaisePropertyChanged(() => FilterConnection);
                    RaisePropertyStationLists();
                }
            }
        }

        private ObservableCollection<StationObject> GetAssistantStationsFiltered(ObservableCollection<StationObject> stations)
        {
            ObservableCollection<StationObject> resultset = new ObservableCollection<StationObject>();

            foreach (StationObject station in stations.Where(p => FilterConnectionMethod(p, FilterConnection)))
            {
                resultset.Add(station);
            }

            return resultset;
        }

        private ObservableCollection<StationObject> GetAssistantStationsUnfiltered(ObservableCollection<StationObject> stations)
        {
            ObservableCollection<StationObject> resultset = new ObservableCollection<StationObject>();

            foreach (StationObject station in stations.Where(p => UnfilterConnectionMethod(p, FilterConnection)))
            {
                resultset.Add(station);
            }

            return resultset;
        }

        /// <summary>
        /// Assigning a non-None order to any of the six sort properties resets the other five to
        /// None, so one column orders the list. Assigning None clears only that property.
        /// </summary>
        private SortOrder _sortlabel;

        public SortOrder SortLabel
        {
            get { return _sortlabel; }
            set
            {
                _sortlabel = value;
                // Writes the fields rather than the properties, so the other setters do not run
                // and reset one another in turn.
                switch (_sortlabel)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortstationid = SortOrder.None;
                        _sortdatetime = SortOrder.None;
                        _sortstationtype = SortOrder.None;
                        _sortconnection = SortOrder.None;
                        _sortdevice = SortOrder.None;
                        break;
                }
                // Raises change for all six sort properties, because the resets above went
                // straight to the fields.
                SortPropertyChanged();
            }
        }

        private SortOrder _sortstationid = SortOrder.None;

        public SortOrder SortStationID
        {
            get { return _sortstationid; }
            set
            {
                _sortstationid = value;
                switch (_sortstationid)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortlabel = SortOrder.None;
                        _sortdatetime = SortOrder.None;
                        _sortstationtype = SortOrder.None;
                        _sortconnection = SortOrder.None;
                        _sortdevice = SortOrder.None;
                        break;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortdatetime = SortOrder.None;

        public SortOrder SortDateTime
        {
            get { return _sortdatetime; }
            set
            {
                _sortdatetime = value;
                switch (_sortdatetime)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortlabel = SortOrder.None;
                        _sortstationid = SortOrder.None;
                        _sortstationtype = SortOrder.None;
                        _sortconnection = SortOrder.None;
                        _sortdevice = SortOrder.None;
                        break;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortstationtype = SortOrder.None;

        public SortOrder SortStationType
        {
            get { return _sortstationtype; }
            set
            {
                _sortstationtype = value;
                switch (_sortstationtype)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortlabel = SortOrder.None;
                        _sortstationid = SortOrder.None;
                        _sortdatetime = SortOrder.None;
                        _sortconnection = SortOrder.None;
                        _sortdevice = SortOrder.None;
                        break;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortconnection = SortOrder.None;

        public SortOrder SortConnection
        {
            get { return _sortconnection; }
            set
            {
                _sortconnection = value;
                switch (_sortconnection)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortlabel = SortOrder.None;
                        _sortstationid = SortOrder.None;
                        _sortdatetime = SortOrder.None;
                        _sortstationtype = SortOrder.None;
                        _sortdevice = SortOrder.None;
                        break;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortdevice = SortOrder.None;

        public SortOrder SortDevice
        {
            get { return _sortdevice; }
            set
            {
                _sortdevice = value;
                switch (_sortdevice)
                {
                    case SortOrder.None:
                        break;
                    default:
                        _sortlabel = SortOrder.None;
                        _sortstationid = SortOrder.None;
                        _sortdatetime = SortOrder.None;
                        _sortstationtype = SortOrder.None;
                        _sortconnection = SortOrder.None;
                        break;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Raised together because one setter may have changed several fields. The list views are
        /// then refreshed so they sort again.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortLabel);
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortDateTime);
            RaisePropertyChanged(() => SortStationType);
            RaisePropertyChanged(() => SortConnection);
            RaisePropertyChanged(() => SortDevice);
            RaisePropertyStationLists();
        }

        /// <summary>
        /// Checks the sort properties in a fixed order (Label, StationID, DataDateTime, Type,
        /// Device) and returns on the first that is not None. SortConnection is not checked here;
        /// it only affects DataFilteredStations. When all are None, the input collection is
        /// returned as it is, in dictionary enumeration order.
        /// </summary>
        private ObservableCollection<StationObject> GetSortedStations(ObservableCollection<StationObject> stations)
        {
            switch (SortLabel)
                {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    return new ObservableCollection<StationObject>(stations.OrderBy(x => x.Label));
                case SortOrder.Descending:
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.Label));
            }

            switch (SortStationID)
            {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    return new ObservableCollection<StationObject>(stations.OrderBy(x => x.StationID));
                case SortOrder.Descending:
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.StationID));
            }

            switch (SortDateTime)
            {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    return new ObservableCollection<StationObject>(stations.OrderBy(x => x.DataDateTime));
                case SortOrder.Descending:
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.DataDateTime));
            }

            switch (SortStationType)
            {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    return new ObservableCollection<StationObject>(stations.OrderBy(x => x.Type));
                case SortOrder.Descending:
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.Type));
            }

            switch (SortDevice)
            {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    // Sorts by the Device value of each station's selected device entry.
                    return new ObservableCollection<StationObject>(stations.OrderBy(x => x.DeviceList.SelectedDevice.Device));
                case SortOrder.Descending:
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.DeviceList.SelectedDevice.Device));
            }

            return stations;
        }

        /// <summary>
        /// Applies only SortConnection, on top of the filtered result.
        /// </summary>
        private ObservableCollection<StationObject> GetDataSortedStations(ObservableCollection<StationObject> stations)
        {
            switch (SortConnection)
            {
                case SortOrder.None:
                    break;
                case SortOrder.Ascending:
                    // The first key puts stations that have a selected, labelled connection first,
                    // because false sorts before true and this key is descending. The second key
                    // orders by that label. Example: the labels "B", none, "A" sorted ascending
                    // give "A", "B", then the station without a label.
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.ConnectionList.SelectedConnection != null && x.ConnectionList.SelectedConnection.Label != null).ThenBy(x => x.ConnectionList.SelectedConnection?.Label));
                case SortOrder.Descending:
                    // Descending reverses only the labels; stations without a labelled connection
                    // still come last.
                    return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.ConnectionList.SelectedConnection != null && x.ConnectionList.SelectedConnection.Label != null).ThenByDescending(x => x.ConnectionList.SelectedConnection?.Label));
            }

            return stations;
        }

        private ObservableCollection<StationObject> GetScannedStations(ObservableCollection<StationObject> stations)
        {
            // FilterInternet sets the IP call and socket flags. Since false sorts before true,
            // descending order puts stations with a found connection first.
            return new ObservableCollection<StationObject>(stations.OrderByDescending(x => x.BluetoothFound).
                                                                    ThenByDescending(x => x.SocketFound).
                                                                    ThenByDescending(x => x.IPCallFound));
        }

        private static StationsListObject instance;

        /// <summary>
        /// Created on first read. The constructor then loads all station files, so this first
        /// access reads from disk.
        /// </summary>
        public static StationsListObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StationsListObject();
                }
                return instance;
            }
        }

        /// <summary>
        /// Both singletons are taken when the fields are initialized, before the constructor body
        /// runs Init.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        private StationsListObject()
        {
            // The dictionaries must exist before Init, because Init starts by clearing them.
            _stationobjects = new Dictionary<Guid, StationObject>();
            _filterconnectiontypelist = new Dictionary<ConnectionType, string>();
            _filterstationtypelist = new Dictionary<StationType, string>();
            Init();
            Mediator.Register(MediatorConstants.MEDIATOR_UPDATESELECTEDSTATION, UpdateSelectedStation);
        }

        /// <summary>
        /// Can be called again to reload. It clears the registry and filter choices, rebuilds the
        /// choices, starts a blank working copy, reloads the files and selects the default station.
        /// On Android it then applies the configured sort. SelectedStations and the filter values
        /// are not cleared.
        /// </summary>
        public void Init()
        {
            _stationobjects.Clear();
            _filterconnectiontypelist.Clear();
            _filterstationtypelist.Clear();

            UpdateLists();

            // Runs before loading, so CopiedStation is a blank object when no station ends up
            // selected.
            NewStation();

            LoadAllStations();

            if (Config.ProgramPlatform == ProgramPlatform.Android)
            {
                SortConfig();
            }
        }

        /// <summary>
        /// True only while LoadAllStations runs. The SelectedID setter checks it so it does not
        /// save the default station ID.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Reads every file with the extension .xmlt from the stations directory and creates the
        /// directory if it is missing. A station is added only if it loads with result 0 and
        /// neither its ID nor its upper-cased StationID has been seen before; later duplicates are
        /// skipped without a message. Measurement data is then merged in and a station is selected.
        /// </summary>
        private void LoadAllStations()
        {
            _loading = true;

            try
            {
                // Lädt alle Stations-Files.
                FileHelper.EnsureFolderExists(Config.StationsDirectory);

                IEnumerable<string> filenames = FileHelper.GetFilesIn(Config.StationsDirectory);

                Collection<string> list = new Collection<string>();

                foreach (string item in filenames)
                {
                    // Both sides are upper-cased, so ".XMLT" and ".xmlt" both pass.
                    if (Path.GetExtension(item).ToUpper() != ".xmlt".ToUpper())
                    {
                        continue;
                    }

                    StationObject station = new StationObject();
                    // Load returns 0 on success; any other value skips the file.
                    if (station.Load(item) == 0)
                    {
                        // Example: if one file has StationID "abc" and a later file has "ABC",
                        // only the first one read is kept.
                        if (!StationObjects.ContainsKey(station.ID) && !list.Contains(station.StationID.ToUpper()))
                        {
                            StationObjects.Add(station.ID, station);
                            list.Add(station.StationID.ToUpper());
                        }
                    }
                }

                // Lädt die Messdaten bzw. Messsetup Hash in Stationen.
                XmlStationLoad.LoadStationDataXmlFile(StationObjects);

                // Prefers the configured default ID, then the first key, then Guid.Empty, which
                // goes through the unknown-ID branch of the setter.
                if (StationObjects.ContainsKey(Config.DefaultStationID))
                {
                    SelectedID = Config.DefaultStationID;
                }
                else if (StationObjects.Count > 0)
                {
                    SelectedID = StationObjects.Keys.First();
                }
                else
                {
                    SelectedID = Guid.Empty;
                }

                // Copies again after selection. When the chosen ID equals the SelectedID already
                // set (possible when Init runs again), the setter returns early and does not
                // refresh the copy.
                if (CopiedStation != null && SelectedStation != null)
                {
                    CopiedStation.CopyFrom(SelectedStation, false);
                }
            }
            finally
            {
                // Reset in finally, so an exception while loading does not leave the default-ID
                // saving turned off.
                _loading = false;
            }
        }

        /// <summary>
        /// Synchronous counterpart of CloseAsync that uses callback dialogs. It returns true when
        /// the caller may leave the current station.
        /// </summary>
        public bool Close()
        {
            // Pending edits are confirmed through the callback dialogs, so no async continuation is
            // waited on here.
            if (CopiedStation != null && CopiedStation.Modified)
            {
                // Starts as true so that Cancel, a failed save on Yes, or an answer that comes only
                // after this returns (the callback then saves or discards) keeps the station open.
                bool cancel = true;

                if (Config.ProgramSession == ProgramSession.RQCommanderOverlay)
                {
                    // Two buttons: Yes saves with confirmation false, and No discards the edits by
                    // copying the selected station again.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgFileSaveChanges"),
                        (yes) =>
                        {
                            if (yes)
                            {
                                cancel = !SaveCopiedStation(false);
                            }
                            else
                            {
                                CopiedStation.CopyFrom(SelectedStation, false);
                                cancel = false;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"));
                }
                else
                {
                    // Other sessions get three buttons. Yes saves with confirmation true, and
                    // Cancel or any other response leaves cancel true.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(LngMng.GetString("MsgStationSaveChanges"),
                        (result) =>
                        {
                            switch (result)
                            {
                                case ConfirmThreeButtonsResponse.Yes:
                                    cancel = !SaveCopiedStation(true);
                                    break;
                                case ConfirmThreeButtonsResponse.No:
                                    CopiedStation.CopyFrom(SelectedStation, false);
                                    cancel = false;
                                    break;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                }

                return !cancel;
            }

            // Without pending edits CloseAsync awaits nothing and completes synchronously.
            return CloseAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns true when the selection may move on: there are no pending edits, the edits were
        /// saved, or they were discarded. Returns false on Cancel or when saving fails, and
        /// CopiedStation stays modified.
        /// </summary>
        public async Task<bool> CloseAsync()
        {
            if (CopiedStation != null && CopiedStation.Modified)
            {
                bool cancel = true;

                // The overlay (assistant) session uses two buttons: Yes saves, No discards the edits by copying
                // the selected station again.
                if (Config.ProgramSession == ProgramSession.RQCommanderOverlay)
                {
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgFileSaveChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo")))
                    {
                        if (SaveCopiedStation(false))
                        {
                            cancel = false;
                        }
                    }
                    else
                    {
                        CopiedStation.CopyFrom(SelectedStation, false);
                        cancel = false;
                    }
                }
                else
                {
                    // Any response other than Yes or No, including Cancel, leaves cancel true.
                    switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgStationSaveChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                    {
                        case ConfirmThreeButtonsResponse.Yes:
                            {
                                // A failed save keeps cancel true; SaveCopiedStation has already
                                // shown any message it had.
                                if (SaveCopiedStation(true))
                                {
                                    cancel = false;
                                }
                                break;
                            }
                        case ConfirmThreeButtonsResponse.No:
                            {
                                CopiedStation.CopyFrom(SelectedStation, false);
                                cancel = false;
                                break;
                            }
                    }
                }

                if (cancel)
                {
                    return false;
                }
            }
            else if (SelectedStation != null && CopiedStation.ID != SelectedStation.ID)
            {
                // Without pending edits, the working copy is synced again when it holds a
                // different station from the selected one, for example after NewStation.
                CopiedStation.CopyFrom(SelectedStation, false);
            }

            return true;
        }

        /// <summary>
        /// Replaces the working copy with a blank station and refreshes its connection list. The
        /// registry and the selection stay as they are. Always returns true.
        /// </summary>
        public bool NewStation()
        {
            CopiedStation = new StationObject();
            CopiedStation.ConnectionList.ConnectionsUpdate();
            RaisePropertyChanged(() => CopiedStation);
            return true;
        }

        /// <summary>
        /// Overload that passes updatedevice as true.
        /// </summary>
        public bool AddStation(StationObject station)
        {
            return AddStation(station, true);
        }

        /// <summary>
        /// For a new ID, stores a fresh copy of the given object rather than the object itself,
        /// selects it, and returns true. For a known ID, selects it, copies CopiedStation (not the
        /// passed station) into the registered entry, and returns false. updatedevice is passed on
        /// to CopyFrom.
        /// </summary>
        public bool AddStation(StationObject station, bool updatedevice)
        {
            if (!StationObjects.ContainsKey(station.ID))
            {
                StationObject tempstation = new StationObject();
                tempstation.CopyFrom(station, false, updatedevice);

                StationObjects.Add(station.ID, tempstation);
                // Selecting the new entry copies it back into CopiedStation through the SelectedID
                // setter.
                SelectedID = tempstation.ID;

                RaisePropertyChanged(() => StationObjects);

                return true;
            }
            else
            {
                // If this ID is already selected, this write does nothing and only the copy below
                // takes effect.
                SelectedID = station.ID;

                SelectedStation.CopyFrom(CopiedStation, false, updatedevice);

                return false;
            }
        }

        /// <summary>
        /// Deletes the station's file and registry entry, then selects whichever station now holds
        /// the removed one's position in the sorted list, or the one before it when the last was
        /// removed. Returns false when the ID is not registered.
        /// </summary>
        public bool DeleteStation(StationObject station)
        {
            if (StationObjects.ContainsKey(station.ID))
            {
                // The index is taken from the sorted Stations view before removal. Example: for
                // sorted A, B, C, deleting C (index 2 = Count-1) gives index 1, which selects B.
                // Deleting A keeps index 0, which selects B, now first.
                int index = Stations.IndexOf(station);
                if (index == StationObjects.Count - 1)
                {
                    index -= 1;
                }
                FileHelper.DeleteFile(station.FileName);
                StationObjects.Remove(station.ID);

                // The index becomes -1 when the only station was deleted, and nothing is selected
                // then.
                if (index < 0)
                {
                    SelectedID = Guid.Empty;
                }
                else
                {
                    SelectedID = Stations[index].ID;
                }

                // With no stations left, a fresh edit copy is created and the connection mode
                // falls back to Connection.
                if (StationObjects.Count < 1)
                {
                    NewStation();
                    ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
                    RaisePropertyChanged(() => StationObjects);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks for confirmation with a message formatted with StationID and Label, deletes on OK,
        /// and reports the choice through callback. Being async void, it returns to the caller
        /// before the user answers.
        /// </summary>
        public async void DeleteStation(StationObject station, Action<bool> callback)
        {
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgConnectionStationConnection"), station.StationID, station.Label), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
            {
                DeleteStation(station);
                callback.Invoke(true);
            }
            else
            {
                callback.Invoke(false);
            }
        }

        public bool CheckSaveStation(StationObject station, bool confirmation, out string message)
        {
            // Passes the check straight through. SaveCopiedStation shows a non-empty message in an
            // alert when the save does not go through.
            return StationsHelper.CheckSaveStation(station, confirmation, out message);
        }

        /// <summary>
        /// Returns true when nothing is pending. With pending edits, the check runs first and Save
        /// runs only if the check passes, and Save must return 0. On success the copy is merged
        /// into the registry through AddStation. On failure, a non-empty message from the check is
        /// shown in an alert and false is returned.
        /// </summary>
        public bool SaveCopiedStation(bool confirmation)
        {
            if (CopiedStation != null && CopiedStation.Modified)
            {
                if (CheckSaveStation(CopiedStation, confirmation, out var message) && CopiedStation.Save() == 0)
                {
                    AddStation(CopiedStation);

                    return true;
                }
                if (!string.IsNullOrEmpty(message))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(message, null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Awaits the helper and returns its int result unchanged.
        /// </summary>
        public async Task<int> SaveStationAsync(StationObject station)
        {
            return await StationsAsyncHelper.SaveStationAsync(station);
        }

        /// <summary>
        /// Writes the station's data part. If the station is the selected one, its data pointer,
        /// setup hash and timestamp are copied into CopiedStation. Otherwise the station is
        /// selected through SelectedStation, which may ask about unsaved edits. The return value is
        /// true in every case.
        /// </summary>
        public bool SaveDataPart(StationObject station)
        {
            if (XmlStationSave.SaveStationDataXmlFile(station) == 0)
            {
                if (SelectedStation == station)
                {
                    // Saved before the assignments and restored after them, so these data fields
                    // leave the working copy's Modified state as it was.
                    bool modified = CopiedStation.Modified;
                    CopiedStation.DataPointerNumber = station.DataPointerNumber;
                    CopiedStation.DataPointerNumberModified = false;
                    CopiedStation.DataPointer = station.DataPointer;
                    CopiedStation.DataSetupHash = station.DataSetupHash;
                    CopiedStation.DataDateTime = station.DataDateTime;
                    CopiedStation.DataDateTimeModified = false;
                    CopiedStation.Modified = modified;
                }
                else
                {
                    // Goes through the setter, so with unsaved edits the user is asked first and
                    // the switch happens later.
                    SelectedStation = station;
                }
            }

            return true;
        }

        /// <summary>
        /// Linear scan that compares the station number ignoring case and the numeric id exactly.
        /// Returns the first match in dictionary order, or null.
        /// </summary>
        public StationObject StationFromID(string stationnumber, uint sommerid)
        {
            foreach (StationObject station in StationObjects.Values)
            {
                if (station.StationNumber.Equals(stationnumber, StringComparison.OrdinalIgnoreCase) && station.MelvatoID == sommerid)
                {
                    return station;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first station whose BluetoothAddress matches ignoring case, or null.
        /// </summary>
        public StationObject StationFromBluetoothAddress(string bluetoothaddress)
        {
            foreach (StationObject station in StationObjects.Values)
            {
                if (station.BluetoothAddress.Equals(bluetoothaddress, StringComparison.OrdinalIgnoreCase))
                {
                    return station;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when SelectedStations is empty or the folder dialog returns nothing. The
        /// dialog opens at StationImportDirectory.
        /// </summary>
        public void ExportStationsFolder()
        {
            if (SelectedStations.Count > 0)
            {
                IFileDialogs dialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();

                dialogs.Clear();
                dialogs.Description(LngMng.GetString("DlgTitleExportStationsToFolder"));
                dialogs.NewFolderButton(true);

                string path = Config.StationImportDirectory;
                path = dialogs.OpenFolder(path);

                if (!string.IsNullOrEmpty(path))
                {
                    int ret = ExportStationsFolder(path);
                    // Passes the parent of the chosen folder, for example "C:\Export" for
                    // "C:\Export\Stations". OnExportStations stores it only when the export
                    // returned 0.
                    OnExportStations(System.IO.Path.GetDirectoryName(path), ret);
                }
            }
        }

        /// <summary>
        /// Same flow as the folder export but for one zip file, with the overwrite prompt turned
        /// off. The folder that contains the zip is remembered.
        /// </summary>
        public void ExportStationsZip()
        {
            if (SelectedStations.Count > 0)
            {
                IFileDialogs dialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();

                dialogs.Clear();
                dialogs.Title(LngMng.GetString("DlgTitleExportStationsToZip"));
                dialogs.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
                dialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
                dialogs.OverwritePrompt(false);

                string path = Config.StationImportDirectory;
                path = dialogs.SaveFile(path);

                if (!string.IsNullOrEmpty(path))
                {
                    int ret = ExportStationsZip(path);
                    OnExportStations(System.IO.Path.GetDirectoryName(path), ret);
                }
            }
        }

        /// <summary>
        /// Exports the whole set in SelectedStations, not only the current station.
        /// OnExportStations treats 0 as success.
        /// </summary>
        public int ExportStationsFolder(string path)
        {
            return StationsAsyncHelper.ExportStationsFolder(SelectedStations, path);
        }

        public int ExportStationsZip(string filename)
        {
            return StationsAsyncHelper.ExportStationsZip(SelectedStations, filename);
        }

        /// <summary>
        /// Only a result of 0 updates the remembered folder; any other result leaves it as it was.
        /// </summary>
        public void OnExportStations(string folder, int result)
        {
            if (result == 0)
            {
                // Den Speicherort für den Schalter speichern.
                Config.StationImportDirectory = folder;
            }
        }

        /// <summary>
        /// Lets the user pick .xmlt and .zip files and imports them. A non-empty returned path
        /// counts as success (0), and an empty or null one as -100. Both values are then passed to
        /// OnImportStations.
        /// </summary>
        public async Task ImportStations()
        {
            IFileDialogs dialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();

            dialogs.Clear();
            dialogs.Title(LngMng.GetString("DlgTitleImportStations"));
            dialogs.DefaultExtension(".xmls");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterXmlZipStation") + " (*.xmlt ,*.zip)", "*.xmlt;*.zip");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterXmlStation") + " (*.xmlt)", "*.xmlt");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string[] paths = dialogs.OpenFiles(Config.StationImportDirectory);

            if (paths != null && paths.Count() > 0)
            {
                int result = -100;

                string path = await ImportStationsAsync(paths);

                if (!string.IsNullOrEmpty(path))
                {
                    result = 0;
                }

                OnImportStations(path, result);
            }
        }

        /// <summary>
        /// Copies the array into a list for the helper and returns the helper's path.
        /// </summary>
        public async Task<string> ImportStationsAsync(string[] filenames)
        {
            return await StationsAsyncHelper.ImportStationsAsync(new List<string>(filenames));
        }

        /// <summary>
        /// On success, remembers the path, refreshes the selected station's copy and raises change
        /// for all views. Any other result changes nothing.
        /// </summary>
        public void OnImportStations(string path, int result)
        {
            if (result == 0)
            {
                // Den Speicherort für den Schalter speichern.
                Config.StationImportDirectory = path;

                // Reuses the mediator handler, so the selected station's connections are refreshed
                // and the working copy is synced again.
                UpdateSelectedStation(null);
                RaisePropertyStationLists();

                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedStation);
                RaisePropertyChanged(() => CopiedStation);
            }
        }

        /// <summary>
        /// Resets each station's found flags, then scans its active connections. An IP call
        /// connection sets IPCallFound and replaces any selected connection that is not an IP call.
        /// A socket connection sets SocketFound but is taken only when nothing is selected or the
        /// selection is neither an IP call nor a socket. BluetoothFound stays false after this
        /// method.
        /// </summary>
        public void FilterInternet()
        {
            foreach (StationObject station in StationObjects.Values)
            {
                station.BluetoothFound = false;
                station.IPCallFound = false;
                station.SocketFound = false;

                foreach (StationConnection item in station.ConnectionList.ActiveConnections)
                {
                    switch (item.Connection.Type)
                    {
                        case ConnectionType.IPCall:
                            {
                                station.IPCallFound = true;
                                if (station.ConnectionList.SelectedConnection == null)
                                {
                                    // Example: active connections Socket then IPCall with no
                                    // selection: the socket is taken first, then replaced by the
                                    // IP call.
                                    station.ConnectionList.SelectedConnection = item;
                                }
                                else if (station.ConnectionList.SelectedConnection.Connection.Type != ConnectionType.IPCall)
                                {
                                    station.ConnectionList.SelectedConnection = item;
                                }
                                break;
                            }
                        case ConnectionType.Socket:
                            {
                                station.SocketFound = true;
                                if (station.ConnectionList.SelectedConnection == null)
                                {
                                    station.ConnectionList.SelectedConnection = item;
                                }
                                else
                                {
                                    if (station.ConnectionList.SelectedConnection.Connection.Type == ConnectionType.IPCall)
                                    {
                                        // Skips to the next connection, keeping the IP call or the
                                        // earlier socket that is already selected.
                                        continue;
                                    }

                                    if (station.ConnectionList.SelectedConnection.Connection.Type == ConnectionType.Socket)
                                    {
                                        continue;
                                    }

                                    station.ConnectionList.SelectedConnection = item;
                                }
                                break;
                            }
                    }
                }
            }

            // Raises change for every property, so ScannedStations and the other views reorder
            // using the new flags.
            RaiseAllPropertiesChanged();
        }

        public void ClearSelectedStations()
        {
            // Empties the export set; the current selection itself stays.
            SelectedStations.Clear();
            RaisePropertyChanged(() => SelectedStations);
        }

        /// <summary>
        /// Prüft, ob der Stationsname enthalten ist.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="label">Stationsname</param>
        /// <returns>Enthalten</returns>
        private bool FilterLabelMethod(StationObject station, string label)
        {
            if (station == null)
            {
                return false;
            }

            if (label == null)
            {
                return false;
            }

            if (label.Equals(string.Empty))
            {
                return true;
            }

            // Case-insensitive substring match, done by calling ToUpper on both sides. Example:
            // "lab" matches "Main Lab".
            return station.Label.ToUpper().Contains(label.ToUpper());
        }

        /// <summary>
        /// Prüft, ob die Stations-ID enthalten ist.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="stationid">Stations-ID</param>
        /// <returns>Enthalten</returns>
        private bool FilterStationIDMethod(StationObject station, string stationid)
        {
            if (station == null)
            {
                return false;
            }

            if (stationid == null)
            {
                return false;
            }

            if (stationid.Equals(string.Empty))
            {
                return true;
            }

            // Same match as for the label. Example: "12" matches the station ID "A123".
            return station.StationID.ToUpper().Contains(stationid.ToUpper());
        }

        /// <summary>
        /// Prüft ob die Stationsdaten mit Eigenschaften die ID gültig sind.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <returns>Gültigkeit</returns>
        private bool FilterValidID(StationObject station)
        {
            if (station == null)
            {
                return false;
            }

            // Guid.Empty marks the placeholder entry, so it is kept out of the valid, filtered and
            // data-filtered views.
            if (station.ID.Equals(Guid.Empty))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft, ob das Stationstyp übereinstimmt.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="stationtype">Stationstyp</param>
        /// <returns>Übereinstimmung</returns>
        private bool FilterStationTypeMethod(StationObject station, StationType stationtype)
        {
            if (station == null)
            {
                return false;
            }

            // None means no filtering by type. DataFilteredStations always passes Logger, so it
            // never reaches this case.
            if (stationtype == StationType.None)
            {
                return true;
            }

            if (station.Type == stationtype)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prüft, ob die Verbindungsart übereinstimmt.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="connectiontype">Verbindungstyp</param>
        /// <returns>Übereinstimmung</returns>
        private bool FilterConnectionTypeMethod(StationObject station, ConnectionType connectiontype)
        {
            if (station == null)
            {
                return false;
            }

            if (connectiontype == ConnectionType.None)
            {
                return true;
            }

            // Only active connections count, so a station whose only matching connection is
            // inactive is excluded.
            foreach (StationConnection item in station.ConnectionList.ActiveConnections)
            {
                if (item.Connection.Type == connectiontype)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prüft, ob die Verbindung enthalten ist.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="connection">Verbindungsdaten</param>
        /// <returns>Enthalten</returns>
        private bool FilterConnectionMethod(StationObject station, ConnectionParamObject connection)
        {
            if (station == null)
            {
                return false;
            }

            if (connection == null)
            {
                return false;
            }

            // Matches on the connection's ID as a key in the station's ConnectionObjects.
            return station.ConnectionList.ConnectionObjects.ContainsKey(connection.ID);
        }

        /// <summary>
        /// Prüft, ob die Verbindung NICHT enthalten ist.
        /// </summary>
        /// <param name="station">Stationsdaten</param>
        /// <param name="connection">Verbindungsparameter</param>
        /// <returns>Ergebnis</returns>
        private bool UnfilterConnectionMethod(StationObject station, ConnectionParamObject connection)
        {
            if (station == null)
            {
                return false;
            }

            if (connection == null)
            {
                // A null connection makes every non-null station count as unfiltered.
                // FilterConnectionMethod rejects all stations in that case, so the two views stay
                // complementary.
                return true;
            }

            return !station.ConnectionList.ConnectionObjects.ContainsKey(connection.ID);
        }

        /// <summary>
        /// A StationSortType of 1 sorts by station ID ascending, and any other value sorts by label
        /// ascending. Either setter resets the other sort fields.
        /// </summary>
        public void SortConfig()
        {
            if (Config.StationSortType == 1)
            {
                SortStationID = SortOrder.Ascending;
            }
            else
            {
                SortLabel = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Mediator handler that does not use args. It refreshes the selected station's connection
        /// list and copies the station into CopiedStation again, which overwrites any unsaved edits
        /// in the working copy.
        /// </summary>
        private void UpdateSelectedStation(object args)
        {
            if (SelectedStation != null)
            {
                SelectedStation.ConnectionList.ConnectionsUpdate();
                CopiedStation.CopyFrom(SelectedStation, false);
            }

            // When stations exist but no connection parameters are defined, the mode is put
            // into Station.
            if (ConnectionParamListObject.Instance.ConnectionObjects.Count < 1 && StationObjects.Count > 0)
            {
                ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;
            }
        }

        /// <summary>
        /// Raises change for all seven derived views. Each getter recomputes from the dictionary
        /// when read, so this is how bindings learn about any registry, filter or sort change.
        /// </summary>
        private void RaisePropertyStationLists()
        {
            RaisePropertyChanged(() => Stations);
            RaisePropertyChanged(() => ValidStations);
            RaisePropertyChanged(() => FilteredStations);
            RaisePropertyChanged(() => DataFilteredStations);
            RaisePropertyChanged(() => AssistantStationsFiltered);
            RaisePropertyChanged(() => AssistantStationsUnfiltered);
            RaisePropertyChanged(() => ScannedStations);
        }

        /// <summary>
        /// Refreshes the shared type lists, then rebuilds both filter choice dictionaries with a
        /// None entry first, and raises change for every property. Dictionary.Add throws if a
        /// source list also contains None or repeats a key.
        /// </summary>
        public void UpdateLists()
        {
            ConnectionTypesList.Instance.Update();
            StationTypesList.Instance.Update();

            _filterstationtypelist.Clear();
            _filterstationtypelist.Add(StationType.None, "");
            foreach (var item in StationTypesList.Instance)
            {
                _filterstationtypelist.Add(item.Key, item.Value);
            }

            _filterconnectiontypelist.Clear();
            _filterconnectiontypelist.Add(ConnectionType.None, "");
            foreach (var item in ConnectionTypesList.Instance)
            {
                _filterconnectiontypelist.Add(item.Key, item.Value);
            }

            RaiseAllPropertiesChanged();
        }
    }
}
