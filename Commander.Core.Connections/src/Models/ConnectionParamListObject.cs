/*
 * Keeps the connection parameter objects loaded from ".xmlv" files in the configured connections
 * directory, keyed by GUID, and offers them to bound views as label-sorted and filtered
 * collections. One shared object is reached through Instance, and construction calls Init, which
 * rebuilds the filter list, loads the files and then picks the default and selected connection.
 * Edits go to CopiedConnection, a separate working object whose contents are copied from the
 * stored entry each time SelectedID changes to a known ID. SaveConnection validates, writes the
 * file, and then adds a new entry or copies the edits back into the stored one. Changing the
 * selection, the default or any filter raises change notifications for the derived lists, and
 * selection changes also notify other components through the mediator.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Base.Model.Config;

using System.Threading.Tasks;
using System.Data;
using System;
using System.IO;
using Commander.Core.Connections.Converters;
using Constants = Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Connections.Models
{
  /// <summary>
  /// Derives from MvxNotifyPropertyChanged so setters can raise change notifications for bound
  /// views. The constructor is public as well as Instance, and every new object reloads all
  /// connections from disk.
  /// </summary>
  public sealed class ConnectionParamListObject : MvxNotifyPropertyChanged
  {
    #region Fields

    /// <summary>
    /// Created on the first read of Instance.
    /// </summary>
    private static ConnectionParamListObject instance = null;

    private readonly LanguageMng LngMng = LanguageMng.Instance;
    /// <summary>
    /// Config supplies ConnectionsDirectory and DefaultConnectionID. DefaultConnectionID is also
    /// the only backing store of DefaultID.
    /// </summary>
    private readonly ConfigObject Config = ConfigObject.Instance;

    /// <summary>
    /// Keyed by connection ID. Dictionary order is not display order; Connections sorts by label.
    /// </summary>
    private readonly Dictionary<System.Guid, ConnectionParamObject> _connectionobjects;
    /// <summary>
    /// Rebuilt by UpdateLists. The None entry with empty text comes first and stands for all types.
    /// </summary>
    private readonly Dictionary<Constants.ConnectionType, string> _filterlist;

    /// <summary>
    /// Guid.Empty means nothing is selected. This may also hold an ID that is not in the
    /// dictionary, and SelectedConnection is then null.
    /// </summary>
    private System.Guid _selectedid = System.Guid.Empty;
    /// <summary>
    /// The editable working copy that views bind to. SelectedID refills this same object;
    /// NewConnection swaps in a fresh one.
    /// </summary>
    private ConnectionParamObject _copiedconnection = new ConnectionParamObject();

    #endregion Fields

    public ConnectionParamListObject()
    {
      _connectionobjects = new Dictionary<System.Guid, ConnectionParamObject>();
      _filterlist = new Dictionary<Constants.ConnectionType, string>();

      // Runs in the constructor, so Instance always returns an object that has already loaded from
      // disk.
      Init();
    }

    /// <summary>
    /// The order matters: the collections are cleared before loading, and the default is chosen
    /// only after loading because it must be one of the loaded entries.
    /// </summary>
    public void Init()
    {
      _connectionobjects.Clear();
      _filterlist.Clear();
      // Also raises all property notifications, so bound views refresh while the connection list
      // is still empty.
      UpdateLists();

      LoadAllConnections();

      InitDefaultConnections();
    }

    /// <summary>
    /// Fills _connectionobjects from the files in the connections directory and raises no
    /// notifications. Init does that through the selection it makes afterwards.
    /// </summary>
    private void LoadAllConnections()
    {
      try
      {
        // Make sure, that initial folders exists and create it if not
        FileHelper.EnsureFolderExists(Config.ConnectionsDirectory);
      }
      catch (System.Exception ex)
      {
        Logger.ClassedError(this, "EnsureFolderExists for [" + Config.ConnectionsDirectory + "]" + ex.Message);
        // When the folder cannot be ensured, the list stays empty and no file search is tried.
        return;
      }

      // Search for all files in Connections folder with the connection file extension
      IEnumerable<string> files = FileHelper.GetFilesIn(Config.ConnectionsDirectory);

      if (files == null)
      {
        // A null result is logged as an error and leaves the list empty.
        Logger.ClassedError(this, "files empty");
        return;
      }

      // Holds the upper-cased labels accepted so far, so labels differing only in case count as
      // duplicates.
      System.Collections.ObjectModel.Collection<string> labels = new System.Collections.ObjectModel.Collection<string>();

      foreach (string file in files)
      {
        // Only files with the ".xmlv" extension are read, compared ignoring case, so "Line.XMLV"
        // is accepted and "Line.xml" is skipped.
        if (string.Compare(Path.GetExtension(file), ".xmlv", System.StringComparison.OrdinalIgnoreCase) == 0)
        {
          ConnectionParamObject cparam = new ConnectionParamObject();
          // Load returning 0 counts as success, the same convention SaveConnection uses for Save.
          // The first file in enumeration order wins: if "Line1" was accepted, a later file
          // labelled "LINE1" or carrying the same ID is dropped.
          if (cparam.Load(file) == 0 && !_connectionobjects.ContainsKey(cparam.ID) && !labels.Contains(cparam.Label.ToUpper()))
          {
            _connectionobjects.Add(cparam.ID, cparam);
            labels.Add(cparam.Label.ToUpper());
          }
        }
      }
    }

		// Check, if the selected connection exists and set the default connection
		private void InitDefaultConnections()
    {
      // With no loaded connections nothing is changed here, and DefaultID and SelectedID keep
      // their values.
      if (_connectionobjects.Count > 0)
      {
        // The configured default is kept while it still exists.
        if (ConnectionObjects.ContainsKey(Config.DefaultConnectionID))
        {
          DefaultID = Config.DefaultConnectionID;
        }
        else
        {
          // Otherwise the first connection by label becomes the default, because Connections is
          // sorted. For labels "Beta" and "Alpha", Alpha is chosen. The DefaultID setter also
          // saves the config.
          DefaultID = Connections[0].ID;
        }

        // Going through the SelectedID setter copies the stored entry into CopiedConnection.
        SelectedID = DefaultID;
        SelectedConnection.Default = true;
        // Modified is cleared on both the stored entry and the copy, so a Close right after
        // start-up finds no pending edits and asks nothing.
        SelectedConnection.Modified = false;
        CopiedConnection.Default = true;
        CopiedConnection.Modified = false;
      }
    }

    /// <summary>
    /// Returns true when pending edits no longer keep the user on this connection: there were none,
    /// the user chose No, or the user chose Yes and the save succeeded.
    /// </summary>
    public bool Close()
    {
      // Pending edits are confirmed through the callback dialog, so no async continuation is
      // waited on here; the SelectedConnection setter relies on this result.
      if (CopiedConnection != null && CopiedConnection.Modified)
      {
        // Starts as true so that Cancel, any other response, a failed save on Yes, or an answer
        // that comes only after this returns (the callback then saves or discards) keeps the
        // connection open.
        bool cancel = true;

        // Ask the user to save
        Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(LngMng.GetString("MsgConnectionSaveChanges"),
          (result) => cancel = CloseCancelled(result),
          LngMng.GetString("MsgTitleConfirmation"),
          LngMng.GetString("ButtonYes"),
          LngMng.GetString("ButtonNo"),
          LngMng.GetString("ButtonCancel")
          );

        // If the callback ran before ConfirmThreeButtons returned, cancel holds its answer.
        return !cancel;
      }

      // Without pending edits CloseAsync awaits nothing and completes synchronously.
      return CloseAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Applies the answer to the save question: Yes saves, No discards the edits. True keeps the
    /// connection open (Cancel, any other response, or a failed save).
    /// </summary>
    private bool CloseCancelled(ConfirmThreeButtonsResponse result)
    {
      switch (result)
      {
        // SaveConnection may show its own dialogs, and it adds or updates the stored entry on
        // success.
        case ConfirmThreeButtonsResponse.Yes:
          // Save the selected connection and add it to to connection list
          return !SaveConnection(CopiedConnection);

        // Discarding refills the copy from the stored entry. False lets the caller move on.
        case ConfirmThreeButtonsResponse.No:
          // Discard
          CopiedConnection.CopyFrom(SelectedConnection, false);
          return false;
      }
      return true;
    }

    /// <summary>
    /// Does the same checks as Close, but awaits the dialog answer instead of relying on a
    /// callback.
    /// </summary>
    public async Task<bool> CloseAsync()
    {
      if (CopiedConnection != null && CopiedConnection.Modified)
      {
        // Ask the user to save
        bool cancel = CloseCancelled(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(
          LngMng.GetString("MsgConnectionSaveChanges"),
          LngMng.GetString("MsgTitleConfirmation"),
          LngMng.GetString("ButtonYes"),
          LngMng.GetString("ButtonNo"),
          LngMng.GetString("ButtonCancel")
        ));

        if (cancel)
        {
          // Do not close
          return false;
        }
      }
      else
      {
        // With no pending edits, the copy is refilled only when it holds a different ID than the
        // selected entry. An unmodified copy with the same ID is left as it is.
        if (SelectedConnection != null)
        {
          if (CopiedConnection.ID != SelectedConnection.ID)
          {
            CopiedConnection.CopyFrom(SelectedConnection, false);
          }
        }
      }

      return true; // OK, close
    }

    /// <summary>
    /// SelectedID is left unchanged, so a later save of this object usually has an ID that differs
    /// from SelectedID, and CheckSaveConnection treats it as a new connection. The CopiedConnection
    /// setter raises no notification, so it is raised here.
    /// </summary>
    public void NewConnection()
    {
      CopiedConnection = new ConnectionParamObject();
      RaisePropertyChanged(() => CopiedConnection);
    }

    /// <summary>
    /// Stores a separate object, so later edits to the argument (often CopiedConnection) do not
    /// change the stored entry until the next save.
    /// </summary>
    public void AddConnection(ConnectionParamObject connection)
    {
      if (!ConnectionObjects.ContainsKey(connection.ID))
      {
        ConnectionParamObject newconnection = new ConnectionParamObject();
        newconnection.CopyFrom(connection, false);

        // Add newly created single connection object
        ConnectionObjects.Add(newconnection.ID, newconnection);

        // The DefaultID setter also rewrites the Default flag of every stored entry and saves the
        // config.
        if (newconnection.Default)
        {
          DefaultID = newconnection.ID;
        }

        // Selecting the new entry refills CopiedConnection from it and raises the list
        // notifications.
        SelectedID = newconnection.ID;

        RaisePropertyChanged(() => ConnectionObjects);
      }
      else
      {
        // The Default flag can only promote an entry here. Clearing the flag on an existing
        // connection does not change DefaultID.
        if (connection.Default)
        {
          DefaultID = connection.ID;
        }

        // Assigned to the field, not to SelectedID, so CopiedConnection is not reloaded and no
        // notifications or connection mode switch happen. The stored entry takes its values from
        // CopiedConnection, not from the argument; both are the same object when SaveConnection
        // was passed CopiedConnection.
        _selectedid = connection.ID;
        SelectedConnection.CopyFrom(CopiedConnection, false);
      }
    }

    /// <summary>
    /// Validation comes first because it may ask the user questions. When the user picks New there,
    /// CopiedConnection is rewritten, so a call that passed CopiedConnection saves the rewritten
    /// values.
    /// </summary>
    public bool SaveConnection(ConnectionParamObject connection)
    {
      // Check constraints
      if (CheckSaveConnection(connection))
      {
        // Save returning 0 means success. Any other value returns false, and the list is left
        // unchanged.
        if (connection.Save() == 0)
        {
          // Add complete list to connection list
          AddConnection(connection);

          // Other components are told to refresh the selected station only after a successful
          // save.
          Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESELECTEDSTATION, null);

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Passes the work to ConnectionsAsyncHelper and returns its integer result. Unlike
    /// SaveConnection, nothing here validates, updates the list or notifies other components.
    /// </summary>
    public async Task<int> SaveConnectionAsync(ConnectionParamObject connection)
    {
      return await ConnectionsAsyncHelper.SaveConnectionAsync(connection);
    }

    /// <summary>
    /// Returns false when the ID is not in the list. Otherwise it deletes the file, removes the
    /// entry and selects a neighbour in label order.
    /// </summary>
    public bool DeleteConnection(ConnectionParamObject connection)
    {
      if (ConnectionObjects.ContainsKey(connection.ID))
      {
        int index = Connections.IndexOf(connection);
        // The neighbour is the entry that moves into the same index after removal, or the one
        // above when the last entry is deleted. For sorted A, B, C: deleting C gives index 1 (B),
        // and deleting A keeps index 0, which is then B. Deleting the only entry gives -1.
        if (index == ConnectionObjects.Count - 1)
        {
          index--;
        }

        // Delete from file
        FileHelper.DeleteFile(connection.FileName);

        // Delete from connection list
        ConnectionObjects.Remove(connection.ID);

        // Resetting to Guid.Empty makes the next assignment always count as a change, so
        // CopiedConnection is refilled even when the neighbour was already selected. With no
        // neighbour, the selection stays empty.
        SelectedID = System.Guid.Empty;
        if (index >= 0)
        {
          // The default moves only when the deleted entry was the default. When the last
          // connection is deleted, the default setting is left unchanged.
          if (DefaultID == connection.ID)
          {
            DefaultID = Connections[index].ID;
          }
          SelectedID = Connections[index].ID;
        }

        // The ConnectionObjects notification is raised only when the list has just become empty.
        // The notifications below are raised on every deletion.
        if (ConnectionObjects.Count < 1)
        {
          RaisePropertyChanged(() => ConnectionObjects);
        }

        RaisePropertyConnectionLists();
        RaisePropertyChanged(() => SelectedID);
        RaisePropertyChanged(() => SelectedConnection);
        RaisePropertyChanged(() => CopiedConnection);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Asks for confirmation with the connection's label in the message. It notifies other
    /// components only when the user confirms and the deletion succeeds, and returns false on
    /// Cancel or an unknown ID.
    /// </summary>
    public async Task<bool> DeleteConnectionAsync(ConnectionParamObject connection)
    {
      if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
        string.Format(LngMng.GetString("MsgConnectionDeleteConnection"), connection.Label),
        LngMng.GetString("MsgTitleConfirmation"),
        LngMng.GetString("ButtonOk"),
        LngMng.GetString("ButtonCancel")
        ))
      {
        if (DeleteConnection(connection))
        {
          Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESELECTEDSTATION, null);

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, which is not label order, or null
    /// when no connection has that type.
    /// </summary>
    public ConnectionParamObject ConnectionFromType(Constants.ConnectionType type)
    {
      foreach (ConnectionParamObject connection in ConnectionObjects.Values)
      {
        if (connection.Type == type)
        {
          return connection;
        }
      }

      return null;
    }

    /// <summary>
    /// Checks run in this order: non-empty label, label usable as a file name, type other than
    /// None, and then label clashes. Each failed check shows an alert and returns false without
    /// asking further questions.
    /// </summary>
    public bool CheckSaveConnection(ConnectionParamObject connection)
    {
      IUserInteraction ui = Mvx.IoCProvider.Resolve<IUserInteraction>();

      // Check empty input fields
      if (string.IsNullOrEmpty(connection.Label))
      {
        ui.Alert(string.Format(LngMng.GetString("MsgBaseParameterInvalid"), LngMng.GetString("ConnectionLabel")), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
        return false;
      }

      // Check for invalid file name
      if (!FileHelper.CheckInvalidFileNames(connection.Label))
      {
        ui.Alert(string.Format(LngMng.GetString("MsgBaseParameterInvalid"), LngMng.GetString("ConnectionLabel")), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
        return false;
      }

      if (connection.Type == Constants.ConnectionType.None)
      {
        ui.Alert(string.Format(LngMng.GetString("MsgBaseParameterInvalid"), LngMng.GetString("ConnectionType")), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
        return false;
      }

      // Labels are compared ignoring case through ToUpper. The connection's own stored entry is
      // included, so saving a selected connection under its unchanged label counts as an existing
      // label.
      bool existentlabel = false;
      foreach (ConnectionParamObject param in ConnectionObjects.Values)
      {
        if (param.Label.ToUpper() == connection.Label.ToUpper())
        {
          existentlabel = true;
        }
      }

      // Set only from the dialog callbacks below, and read once the dialog call has returned.
      bool cancel = false;
      // A matching ID means the edit belongs to the selected stored connection. Any other ID is
      // treated as a new connection.
      if (connection.ID == SelectedID)
      {
        // overwrite with existing label
        if (existentlabel)
        {
          // Overwrite?
          ui.Confirm(LngMng.GetString("MsgConnectionExistsOverwrite"), (result) => { cancel = !result; },
            LngMng.GetString("MsgTitleConfirmation"),
            LngMng.GetString("ButtonOk"),
            LngMng.GetString("ButtonCancel")
          );
        }
        else
        {
          // Alert on overwrite or new
          ui.ConfirmThreeButtons(LngMng.GetString("MsgConnectionExistsOverwriteOrNew"),
            (result) =>
            {
              switch (result)
              {
                case ConfirmThreeButtonsResponse.Yes:
                  // New
                  ConnectionParamObject newconnection = new ConnectionParamObject();
                  newconnection.CopyFrom(CopiedConnection, false);
                  // A fresh ID makes AddConnection take its new-entry branch, so the original
                  // connection stays as it is.
                  newconnection.ID = System.Guid.NewGuid();
                  // Cleared so the copy does not carry the original's file name.
                  newconnection.FileName = "";

                  // This reassigns only the local parameter. The caller's object is changed only
                  // through the next line when it is CopiedConnection.
                  connection = newconnection;
                  CopiedConnection.CopyFrom(newconnection, false);
                  break;
                // Overwrite keeps the ID, so the save goes into AddConnection's existing-entry
                // branch.
                case ConfirmThreeButtonsResponse.No:
                  // Overwrite
                  break;
                // Cancel or any other response stops the save.
                default:
                  cancel = true;
                  break;
              }
            },
            LngMng.GetString("MsgTitleConfirmation"),
            LngMng.GetString("ButtonNew"),
            LngMng.GetString("ButtonOverwrite"),
            LngMng.GetString("ButtonCancel")
            );
        }
      }
      else
      {
        // new with existing label
        if (existentlabel)
        {
          // A new connection may not take a label that is already used. A new label passes without
          // any dialog.
          ui.Alert(LngMng.GetString("MsgConnectionExistsNoSaving"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
          return false;
        }
      }

      if (cancel)
      {
        // Do not save
        return false;
      }

      return true;
    }

		#region Filter

		// Key connectiontype, Value Key in language resource
		public Dictionary<Constants.ConnectionType, string> FilterList
    {
      get
      {
        return _filterlist;
      }
    }

    /// <summary>
    /// Serial is the default, so at first FilteredConnections shows only serial connections until
    /// Filter is changed.
    /// </summary>
    private Constants.ConnectionType _filter = Constants.ConnectionType.Serial;
    /// <summary>
    /// Unlike the other filter setters, this one notifies even when the value is unchanged.
    /// </summary>
    public Constants.ConnectionType Filter
    {
      get { return _filter; }
      set
      {
        _filter = value;
        RaisePropertyChanged(() => Filter);
        RaisePropertyConnectionLists();
      }
    }

    /// <summary>
    /// Returns the FilterList entry for the current filter. If FilterList has no such entry, a pair
    /// is built from the converter's text for the type.
    /// </summary>
    public KeyValuePair<Constants.ConnectionType, string> SelectedFilter
    {
      get
      {
        foreach (var entry in FilterList)
        {
          if (entry.Key == _filter)
          {
            return entry;
          }
        }

        ConnectionTypeValueConverter connectionTypeValueConverter = new ConnectionTypeValueConverter();
        return new KeyValuePair<Constants.ConnectionType, string>(_filter,
          (string)connectionTypeValueConverter.Convert(_filter, null, null, null)
          );
      }
      set
      {
        // Only the key is used; the display text of the value given is ignored.
        Filter = value.Key;
      }
    }

    /// <summary>
    /// Refreshes the shared connection type list and rebuilds FilterList from it, with None first.
    /// </summary>
    public void UpdateLists()
    {
      ConnectionTypesList.Instance.Update();

      _filterlist.Clear();
      // FilterMethod lets every connection through for None, so this entry acts as the "all"
      // choice.
      _filterlist.Add(Constants.ConnectionType.None, ""); // All
      foreach (var entry in ConnectionTypesList.Instance)
      {
        // Dictionary.Add throws on a duplicate key, so ConnectionTypesList must not contain None
        // itself.
        _filterlist.Add(entry.Key, entry.Value);
      }

      // Every bound property is refreshed, including the computed connection lists.
      RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// When true, the filtered and profiler lists keep only connections whose port is currently
    /// present.
    /// </summary>
    private bool _filteravailable = false;
    public bool FilterAvailable
    {
      get { return _filteravailable; }
      set
      {
        if (_filteravailable != value)
        {
          _filteravailable = value;
          RaisePropertyChanged(() => FilterAvailable);
          RaisePropertyConnectionLists();
        }
      }
    }

    /// <summary>
    /// Combines the type choice in Filter with the availability check. The input's label order is
    /// kept.
    /// </summary>
    private ObservableCollection<ConnectionParamObject> GetFilteredConnections(ObservableCollection<ConnectionParamObject> connections)
    {
      ObservableCollection<ConnectionParamObject> list = new ObservableCollection<ConnectionParamObject>();
      foreach (ConnectionParamObject connection in connections.Where(p => FilterMethod(p, Filter) && FilterAvailableMethod(p, FilterAvailable)))
      {
        list.Add(connection);
      }
      return list;
    }

    /// <summary>
    /// Each assistant criterion below pairs a value with an Active flag. An inactive criterion does
    /// not restrict anything, and each setter ignores an unchanged value, so notifications are
    /// raised only on real changes.
    /// </summary>
    private bool _filtertypeactive = false;
    public bool FilterTypeActive
    {
      get { return _filtertypeactive; }
      set
      {
        if (_filtertypeactive != value)
        {
          _filtertypeactive = value;
          RaisePropertyChanged(() => FilterTypeActive);
          RaisePropertyConnectionLists();
        }
      }
    }

    private Constants.ConnectionType _filtertype = Constants.ConnectionType.Serial;
    public Constants.ConnectionType FilterType
    {
      get { return _filtertype; }
      set
      {
        if (_filtertype != value)
        {
          _filtertype = value;
          RaisePropertyChanged(() => FilterType);
          RaisePropertyConnectionLists();
        }
      }
    }

    private bool _filterportactive = false;
    public bool FilterPortActive
    {
      get { return _filterportactive; }
      set
      {
        if (_filterportactive != value)
        {
          _filterportactive = value;
          RaisePropertyChanged(() => FilterPortActive);
          RaisePropertyConnectionLists();
        }
      }
    }

    /// <summary>
    /// The default value matters only once FilterPortActive is set.
    /// </summary>
    private byte _filterport = 1;
    public byte FilterPort
    {
      get { return _filterport; }
      set
      {
        if (_filterport != value)
        {
          _filterport = value;
          RaisePropertyChanged(() => FilterPort);
          RaisePropertyConnectionLists();
        }
      }
    }

    private bool _filterbaudrateactive = false;
    public bool FilterBaudRateActive
    {
      get { return _filterbaudrateactive; }
      set
      {
        if (_filterbaudrateactive != value)
        {
          _filterbaudrateactive = value;
          RaisePropertyChanged(() => FilterBaudRateActive);
          RaisePropertyConnectionLists();
        }
      }
    }

    /// <summary>
    /// The default value matters only once FilterBaudRateActive is set.
    /// </summary>
    private int _filterbaudrate = 115200;
    public int FilterBaudRate
    {
      get { return _filterbaudrate; }
      set
      {
        if (_filterbaudrate != value)
        {
          _filterbaudrate = value;
          RaisePropertyChanged(() => FilterBaudRate);
          RaisePropertyConnectionLists();
        }
      }
    }

    private bool _filterrtsctsactive = false;
    public bool FilterRTSCTSActive
    {
      get { return _filterrtsctsactive; }
      set
      {
        if (_filterrtsctsactive != value)
        {
          _filterrtsctsactive = value;
          RaisePropertyChanged(() => FilterRTSCTSActive);
          RaisePropertyConnectionLists();
        }
      }
    }
    private bool _filterrtscts = false;
    public bool FilterRTSCTS
    {
      get { return _filterrtscts; }
      set
      {
        if (_filterrtscts != value)
        {
          _filterrtscts = value;
          RaisePropertyChanged(() => FilterRTSCTS);
          RaisePropertyConnectionLists();
        }
      }
    }

    private bool _filterxonxoffactive = false;
    public bool FilterXonXoffActive
    {
      get { return _filterxonxoffactive; }
      set
      {
        if (_filterxonxoffactive != value)
        {
          _filterxonxoffactive = value;
          RaisePropertyChanged(() => FilterXonXoffActive);
          RaisePropertyConnectionLists();
        }
      }
    }
    private bool _filterxonxoff = false;
    public bool FilterXonXoff
    {
      get { return _filterxonxoff; }
      set
      {
        if (_filterxonxoff != value)
        {
          _filterxonxoff = value;
          RaisePropertyChanged(() => FilterXonXoff);
          RaisePropertyConnectionLists();
        }
      }
    }

    private bool _filterparitystopbitsactive = false;
    public bool FilterParityStopBitsActive
    {
      get { return _filterparitystopbitsactive; }
      set
      {
        if (_filterparitystopbitsactive != value)
        {
          _filterparitystopbitsactive = value;
          RaisePropertyChanged(() => FilterParityStopBitsActive);
          RaisePropertyConnectionLists();
        }
      }
    }
    private Constants.ConnectionParityStopBits _filterparitystopbits = Constants.ConnectionParityStopBits.NoParityOneStopBit;
    public Constants.ConnectionParityStopBits FilterParityStopBits
    {
      get { return _filterparitystopbits; }
      set
      {
        if (_filterparitystopbits != value)
        {
          _filterparitystopbits = value;
          RaisePropertyChanged(() => FilterParityStopBits);
          RaisePropertyConnectionLists();
        }
      }
    }

    /// <summary>
    /// All six criteria must pass. With every Active flag false, the result holds every connection
    /// in label order. Filter and FilterAvailable are not used here.
    /// </summary>
    private ObservableCollection<ConnectionParamObject> GetAssistantConnections(ObservableCollection<ConnectionParamObject> connections)
    {
      ObservableCollection<ConnectionParamObject> list = new ObservableCollection<ConnectionParamObject>();
      foreach (ConnectionParamObject connection in connections.Where(p =>
        FilterTypeMethod(p, FilterType, FilterTypeActive) &&
        FilterPortMethod(p, FilterPort, FilterPortActive) &&
        FilterBaudRateMethod(p, FilterBaudRate, FilterBaudRateActive) &&
        FilterRTSCTSMethod(p, FilterRTSCTS, FilterRTSCTSActive) &&
        FilterXonXoffMethod(p, FilterXonXoff, FilterXonXoffActive) &&
        FilterParityStopBitsMethod(p, FilterParityStopBits, FilterParityStopBitsActive)
      ))
      {
        list.Add(connection);
      }
      return list;
    }

    /// <summary>
    /// Uses FilterType and FilterTypeActive instead of Filter, together with the availability
    /// check.
    /// </summary>
    private ObservableCollection<ConnectionParamObject> GetProfilerConnections(ObservableCollection<ConnectionParamObject> connections)
    {
      ObservableCollection<ConnectionParamObject> list = new ObservableCollection<ConnectionParamObject>();
      foreach (ConnectionParamObject connection in connections.Where(p =>
        FilterTypeMethod(p, FilterType, FilterTypeActive) &&
        FilterAvailableMethod(p, FilterAvailable)
      ))
      {
        list.Add(connection);
      }
      return list;
    }

    #region FilterMethod

    /// <summary>
    /// A null connection never passes. The None type lets every connection through.
    /// </summary>
    private bool FilterMethod(ConnectionParamObject connection, Constants.ConnectionType type)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (type == Constants.ConnectionType.None)
      {
        return true;
      }

      return (connection.Type == type);
    }

    /// <summary>
    /// Only Serial, Modem and Radio connections need their port to be present in
    /// ConnectionPortsList. Other types always pass.
    /// </summary>
    private bool FilterAvailableMethod(ConnectionParamObject connection, bool available)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!available)
      {
        return true;
      }

      switch (connection.Type)
      {
        case Constants.ConnectionType.Serial:
        case Constants.ConnectionType.Modem:
        case Constants.ConnectionType.Radio:
          // Port must exist
          if (!ConnectionPortsList.Instance.ContainsKey(connection.Port))
          {
            return false;
          }
          break;
        default:
          break;
      }

      return true;
    }

    /// <summary>
    /// The remaining matchers share one pattern: a null connection never passes, an inactive
    /// criterion always passes, and otherwise the field must equal the value exactly.
    /// </summary>
    private bool FilterTypeMethod(ConnectionParamObject connection, Constants.ConnectionType type, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.Type == type);
    }

    private bool FilterPortMethod(ConnectionParamObject connection, byte port, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.Port == port);
    }

    private bool FilterBaudRateMethod(ConnectionParamObject connection, int baudrate, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.BaudRate == baudrate);
    }

    private bool FilterRTSCTSMethod(ConnectionParamObject connection, bool rtscts, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.RTSCTS == rtscts);
    }

    private bool FilterXonXoffMethod(ConnectionParamObject connection, bool xonxoff, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.XonXoff == xonxoff);
    }

    private bool FilterParityStopBitsMethod(ConnectionParamObject connection, Constants.ConnectionParityStopBits paritystopbits, bool active)
    {
      if (connection == null)
      {
        return false;
      }

      // Is option selected?
      if (!active)
      {
        return true;
      }

      return (connection.ParityStopBits == paritystopbits);
    }

    /// <summary>
    /// The four lists are rebuilt on every read, so these notifications are the only way views
    /// learn that they changed. ConnectionObjects is not included.
    /// </summary>
    private void RaisePropertyConnectionLists()
    {
      RaisePropertyChanged(() => Connections);
      RaisePropertyChanged(() => FilteredConnections);
      RaisePropertyChanged(() => AssistantConnections);
      RaisePropertyChanged(() => ProfilerConnections);
    }

    #endregion FilterMethod

    #endregion Filter

    #region Singelton

    /// <summary>
    /// Creates the object on the first read, which loads all connections from disk at that point.
    /// </summary>
    public static ConnectionParamListObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ConnectionParamListObject();
        }
        return instance;
      }
    }

    #endregion Singelton

    #region Properties

    /// <summary>
    /// Returns the live dictionary. Callers that add or remove entries must raise the notifications
    /// themselves, as AddConnection and DeleteConnection do.
    /// </summary>
    public Dictionary<System.Guid, ConnectionParamObject> ConnectionObjects
    {
      get
      {
        return _connectionobjects;
      }
    }

    /// <summary>
    /// Each read builds a new collection of the same stored objects, sorted by Label, so
    /// Connections[0] is the first connection by label.
    /// </summary>
    public ObservableCollection<ConnectionParamObject> Connections
    {
      get
      {
        // Order by label
        return new ObservableCollection<ConnectionParamObject>(
          ConnectionObjects.OrderBy(x => x.Value.Label).ToDictionary(x => x.Key, x => x.Value).Values
        );
      }
    }
    /// <summary>
    /// Recomputed from Connections on every read.
    /// </summary>
    public ObservableCollection<ConnectionParamObject> FilteredConnections
    {
      get { return GetFilteredConnections(Connections); }
    }

    public ObservableCollection<ConnectionParamObject> AssistantConnections
    {
      get { return GetAssistantConnections(Connections); }
    }

    public ObservableCollection<ConnectionParamObject> ProfilerConnections
    {
      get { return GetProfilerConnections(Connections); }
    }

    /// <summary>
    /// Kept in the config, not in this object. The setter ignores unchanged or unknown IDs.
    /// Otherwise it saves the config and sets Default on every stored entry, so moving the default
    /// from A to B clears A's flag and sets B's.
    /// </summary>
    public System.Guid DefaultID
    {
      get { return this.Config.DefaultConnectionID; }
      set
      {
        if (Config.DefaultConnectionID != value)
        {
          if (ConnectionObjects.ContainsKey(value))
          {
            this.Config.DefaultConnectionID = value;
            Config.Save();

            foreach (ConnectionParamObject schemaobject in Connections)
            {
              schemaobject.Default = schemaobject.ID == this.Config.DefaultConnectionID;
            }
          }
        }
      }
    }

    public System.Guid SelectedID
    {
      get { return this._selectedid; }
      set
      {
        if (_selectedid != value)
        {
          // A loaded ID replaces the contents of CopiedConnection, dropping any unsaved edits, and
          // forces connection mode. An unknown ID such as Guid.Empty is still stored, and
          // SelectedConnection then returns null.
          if (ConnectionObjects.ContainsKey(value))
          {
            this._selectedid = value;
            // The existing object is refilled rather than replaced, so bindings to
            // CopiedConnection keep the same instance.
            _copiedconnection.CopyFrom(ConnectionObjects[this._selectedid], false);

            RaisePropertyConnectionLists();

            RaisePropertyChanged(() => SelectedID);
            RaisePropertyChanged(() => SelectedConnection);
            RaisePropertyChanged(() => CopiedConnection);

            // Always set connection mode to connection (not station)
            Commander.Core.Connection.ConnectionObject.Instance.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;

            // Always update schema list
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CLEARSCHEMALIST, null);
            // The schema list is cleared before the update is requested.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESCHEMALIST, null);
          }
          else
          {
            this._selectedid = value;
            RaiseAllPropertiesChanged();
          }

          // Always update selected station
          Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CHECKCONNECTIONPOSSIBLE, null);
        }
      }
    }

    /// <summary>
    /// The getter returns the stored entry itself, not the working copy, or null when SelectedID is
    /// not in the list. The setter ignores null, the current ID and unknown IDs, and otherwise goes
    /// through Close, which may ask to save.
    /// </summary>
    public ConnectionParamObject SelectedConnection
    {
      get
      {
        if (ConnectionObjects.ContainsKey(SelectedID))
        {
          return ConnectionObjects[SelectedID];
        }

        return null;
      }
      set
      {
        if (value != null)
        {
          if (SelectedID != value.ID)
          {
            if (ConnectionObjects.ContainsKey(value.ID))
            {
              if (Close())
              {
                SelectedID = value.ID;
              }
              else
              {
                System.Guid old = SelectedID;

                // Copy connetion since it will be reset after some operations

                ConnectionParamObject copiedconnection = new ConnectionParamObject();
                // Taken before the switch, because each SelectedID change refills CopiedConnection
                // from the stored entry and would lose the pending edits.
                copiedconnection.CopyFrom(CopiedConnection, true);

                // Switching to the requested ID and straight back raises the change notifications
                // again, so listeners bound to SelectedID see it return to the old entry. Each
                // switch also sets connection mode and refreshes the schema list.
                SelectedID = value.ID;
                SelectedID = old;

                // Puts the pending edits back after the switch away and back has refilled the
                // copy.
                CopiedConnection.CopyFrom(copiedconnection, true);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The setter raises no notification, so code that replaces the object must raise it itself, as
    /// NewConnection does.
    /// </summary>
    public ConnectionParamObject CopiedConnection
    {
      get { return this._copiedconnection; }
      set { this._copiedconnection = value; }
    }

    #endregion Properties
  }
}
