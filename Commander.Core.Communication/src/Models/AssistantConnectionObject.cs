/*
 * A connection assistant that walks through setting up a link to a device (serial, Bluetooth, IP
 * call, socket or radio), scanning the devices behind it, and creating or selecting the matching
 * station. InitializeSteps builds the ordered step list for the current connection type. The
 * ConnectionCreation and FlagConnectionNew setters, FinalizeStep and ConfirmStep then insert,
 * remove or replace steps as answers and job results arrive. PerformStep starts the work of the
 * step being entered, often an asynchronous communication job from one of the RunJob methods.
 * HandleCloseJob takes each finished job, checks its errors and results, and then steps back,
 * jumps to a finish step or calls StepNext. State is shared through singletons: the connection
 * list, station list, device list and ConnectionObject.Instance, whose ConnectionMode switches
 * between Connection and Station.
 */
using System;
using System.Collections.ObjectModel;

using MvvmCross.Navigation;

using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Connections.Models;
using Commander.Core.Database.Helper.Database;
using Commander.Core.Stations.Models;
using Commander.Core.Schema.Helper.Schema;
using Melvato.Core.Common.Services;

using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Melvato.Core.Logging;
using Melvato.Core.Connection.Helper.Bluetooth;
using Commander.Core.Communication.Helpers.Station;
using Melvato.Core.Connection;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Profile.Helper.Constants;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Connections.Helper;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Stations.Helper;
using Commander.Core.Lng;
using Commander.Core.Connections.Helper.Xml;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Schema.Models.Items;
using System.Collections.Generic;
using Commander.Core.Profile.Models;


namespace Commander.Core.Communication.Models
{
	/// <summary>
	/// Wizard state for the connection job. The step order lives in the base class's Steps
	/// collection, and every override here only reshapes that collection or acts on the current
	/// Step.
	/// </summary>
	public class AssistantConnectionObject : AssistantBaseObject
	{
		#region Fields (9) 

		/// <summary>
		/// Starts as Logger. InitializeSteps overwrites it with a guess from the active connection,
		/// and it picks the serial baud rate and parity defaults and the list filter.
		/// </summary>
		private TargetDevices
			_targetdevice = TargetDevices.Logger;

		/// <summary>
		/// Starts as Serial. Start may replace it with the type stored in the session config, and
		/// assigning it through the property rebuilds all steps.
		/// </summary>
		private ConnectionType
			_connectiontype = ConnectionType.Serial;

		/// <summary>
		/// Whether the serial path must create a new connection (true) or can reuse an identical
		/// saved one (false).
		/// </summary>
		private bool
			_flagconnectionnew;

		/// <summary>
		/// How the connection is obtained. InitializeSteps resets it to None, and PerformStep of
		/// the init steps then picks a real mode.
		/// </summary>
		private AssistantConnectionCreations
			_connectioncreation = AssistantConnectionCreations.SelectedPort;

		/// <summary>
		/// Scan mode handed to the Bluetooth scan job. It comes from Config when that fixes a mode,
		/// otherwise from ConfigSession, and it is written back to ConfigSession when the user
		/// leaves the scan type step.
		/// </summary>
		private BluetoothScanTypes
			_bluetoothscantype;

		/// <summary>
		/// Filled from the scan job's results in HandleCloseJob. It is cleared before the scan
		/// result is checked, so a failed scan leaves it empty.
		/// </summary>
		private ObservableCollection<IDiscoveredDevice> _bluetoothdevices = new ObservableCollection<IDiscoveredDevice>();

		private IDiscoveredDevice
			_selectedbluetooth;

		/// <summary>
		/// Holds the station label read from the device during the ScanDevices step. It is
		/// recreated in InitializeSteps, and InitNewStation copies its label into a new logger
		/// station.
		/// </summary>
		private StationObject
			_tempstation;

		/// <summary>
		/// True while the extra read-label job after a device scan is running. HandleCloseJob uses
		/// it to tell that job's close apart from the scan job's close on the same ScanDevices
		/// step.
		/// </summary>
		private bool flagstationlabel;

		#endregion Fields 

		#region Constructors (1) 

		public AssistantConnectionObject(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		#endregion Constructors 

		#region Properties (13) 

		public TargetDevices
			TargetDevice
		{
			get {return _targetdevice;}
			set
			{
				if (_targetdevice != value)
				{
					_targetdevice = value;

					RaisePropertyChanged(() => TargetDevice);
				}
			}
		}

		/// <summary>
		/// A real change rebuilds the whole step list, so any steps inserted or removed for the
		/// previous type are discarded.
		/// </summary>
		public ConnectionType
			ConnectionType
		{
			get {return _connectiontype;}
			set
			{
				if (_connectiontype != value)
				{
					_connectiontype = value;

					InitializeSteps();

					RaisePropertyChanged(() => ConnectionType);
					RaisePropertyChanged(() => Steps);
				}
			}
		}

		/// <summary>
		/// Changing the creation mode swaps the connection sub-steps that follow the init step. A
		/// setter that sees the same value does nothing, so the step list is only edited on an
		/// actual change.
		/// </summary>
		public AssistantConnectionCreations
			ConnectionCreation
		{
			get {return _connectioncreation;}
			set
			{
				if (_connectioncreation != value)
				{
					_connectioncreation = value;

					switch (_connectioncreation)
					{
						// Scan mode for serial: the single-device and port checks are removed,
						// then the port scan and the create step are inserted.
						case AssistantConnectionCreations.ScanPorts:
							if (_connectiontype == ConnectionType.Serial)
							{
								RemoveSteps
								(
									AssistantSteps.ConnectionCheckDevice,
									AssistantSteps.ConnectionCheckPort
								);

								// If an earlier check already offered matching saved connections,
								// the NewConnectionExists question is re-inserted between the scan
								// and create steps so it keeps its place.
								if (Steps.ContainsValue(AssistantSteps.ConnectionNewConnectionExists))
								{
									InsertSteps
									(
										AssistantSteps.ConnectionScanPorts,
										AssistantSteps.ConnectionNewConnectionExists,
										AssistantSteps.ConnectionNewConnectionCreateSerial
									);
								}
								else
								{
									InsertSteps
									(
										AssistantSteps.ConnectionScanPorts,
										AssistantSteps.ConnectionNewConnectionCreateSerial
									);
								}
							}
							break;

						// Selected port mode for serial: the scan and port check are removed and a
						// device check on the chosen port takes their place, with the same
						// handling of the NewConnectionExists question.
						case AssistantConnectionCreations.SelectedPort:
							if (_connectiontype == ConnectionType.Serial)
							{
								RemoveSteps
								(
									AssistantSteps.ConnectionScanPorts,
									AssistantSteps.ConnectionCheckPort
								);

								if (Steps.ContainsValue(AssistantSteps.ConnectionNewConnectionExists))
								{
									InsertSteps
									(
										AssistantSteps.ConnectionCheckDevice,
										AssistantSteps.ConnectionNewConnectionExists,
										AssistantSteps.ConnectionNewConnectionCreateSerial
									);
								}
								else
								{
									InsertSteps
									(
										AssistantSteps.ConnectionCheckDevice,
										AssistantSteps.ConnectionNewConnectionCreateSerial
									);
								}
							}
							break;

						// Reusing a saved connection: only the creation sub-steps of the current
						// type are removed, so the wizard continues with the selection in the
						// connection list.
						case AssistantConnectionCreations.ExistingConnection:
							switch (_connectiontype)
							{
								case ConnectionType.Serial:
									RemoveSteps
									(
										AssistantSteps.ConnectionCheckDevice,
										AssistantSteps.ConnectionScanPorts,
										AssistantSteps.ConnectionCheckPort,
										AssistantSteps.ConnectionNewConnectionExists,
										AssistantSteps.ConnectionNewConnectionCreateSerial
									);
									break;

								case ConnectionType.Bluetooth:
									RemoveStep(AssistantSteps.ConnectionNewConnectionCreateBluetooth);
									break;

								case ConnectionType.IPCall:
									RemoveStep(AssistantSteps.ConnectionNewConnectionCreateIPCall);
									break;

								case ConnectionType.Socket:
									RemoveStep(AssistantSteps.ConnectionNewConnectionCreateSocket);
									break;

								case ConnectionType.Modem:
									RemoveStep(AssistantSteps.ConnectionNewConnectionCreateModem);
									break;

								case ConnectionType.Radio:
									RemoveStep(AssistantSteps.ConnectionNewConnectionCreateRadio);
									break;
							}
							break;

						// Unlike the other serial modes, this case is not limited to the Serial
						// type. It is reached from the port-check init step.
						case AssistantConnectionCreations.CheckPort:
							RemoveSteps
							(
								AssistantSteps.ConnectionCheckPort,
								AssistantSteps.ConnectionCheckDevice,
								AssistantSteps.ConnectionScanPorts
							);

							if (Steps.ContainsValue(AssistantSteps.ConnectionNewConnectionExists))
							{
								InsertSteps
								(
									AssistantSteps.ConnectionCheckPort,
									AssistantSteps.ConnectionNewConnectionExists,
									AssistantSteps.ConnectionNewConnectionCreateSerial
								);
							}
							else
							{
								InsertSteps
								(
									AssistantSteps.ConnectionCheckPort,
									AssistantSteps.ConnectionNewConnectionCreateSerial
								);
							}
							break;

						// Non-serial types get their single create step back. Serial is not
						// handled here because its creation goes through SelectedPort, ScanPorts
						// or CheckPort.
						case AssistantConnectionCreations.NewConnection:
							switch (_connectiontype)
							{
								case ConnectionType.Bluetooth:
									InsertStep(AssistantSteps.ConnectionNewConnectionCreateBluetooth);
									break;

								case ConnectionType.IPCall:
									InsertStep(AssistantSteps.ConnectionNewConnectionCreateIPCall);
									break;

								case ConnectionType.Socket:
									InsertStep(AssistantSteps.ConnectionNewConnectionCreateSocket);
									break;

								case ConnectionType.Modem:
									InsertStep(AssistantSteps.ConnectionNewConnectionCreateModem);
									break;

								case ConnectionType.Radio:
									InsertStep(AssistantSteps.ConnectionNewConnectionCreateRadio);
									break;
							}
							break;

						// None makes no step edits. InitializeSteps sets it so later mode choices
						// always see a change.
						case AssistantConnectionCreations.None:
							break;
					}

					// Bound views get a Steps notification after every real change, even one where
					// no step was edited.
					RaisePropertyChanged(() => Steps);
					RaisePropertyChanged(() => ConnectionCreation);
				}
			}
		}

		/// <summary>
		/// There is no equality check, so every assignment edits the steps. True inserts the serial
		/// create step. False removes it and inserts the NewConnectionExists question. FinalizeStep
		/// sets it after each check or scan job.
		/// </summary>
		public bool FlagConnectionNew
		{
			get {return _flagconnectionnew;}
			set
			{
				_flagconnectionnew = value;

				if (_flagconnectionnew)
				{
					InsertStep(AssistantSteps.ConnectionNewConnectionCreateSerial);
				}
				else
				{
					RemoveStep(AssistantSteps.ConnectionNewConnectionCreateSerial);
					InsertStep(AssistantSteps.ConnectionNewConnectionExists);
				}

				RaisePropertyChanged(() => Steps);
				RaisePropertyChanged(() => FlagConnectionNew);
			}
		}

		/// <summary>
		/// Connection being built. InitNewConnection creates it on demand, and HandleCloseJob
		/// replaces it with the connection returned by a port check or scan, which may be null when
		/// nothing was found.
		/// </summary>
		public ConnectionParamObject NewConnection
		{
			get;
			private set;
		}

		/// <summary>
		/// Shared connection list singleton. Its filters and SelectedConnection are changed
		/// throughout the assistant.
		/// </summary>
		public ConnectionParamListObject ConnectionsList
		{
			get {return ConnectionParamListObject.Instance;}
		}

		/// <summary>
		/// Passes the port straight through to NewConnection, so NewConnection must exist before
		/// the view binds it. Radio labels are rebuilt from the connection so they follow the new
		/// port.
		/// </summary>
		public KeyValuePair<byte,string>
			SelectedPort
		{
			get {return NewConnection.SelectedPort;}
			set
			{
				NewConnection.SelectedPort = value;
				if (NewConnection.Type == ConnectionType.Radio)
				{
					NewConnection.Label = ConnectionsHelpers.ConnectionLabel(NewConnection.Type, NewConnection);
				}
				RaisePropertyChanged(() => SelectedPort);
			}
		}

		/// <summary>
		/// Same pass-through as SelectedPort. The radio label is rebuilt because it is also derived
		/// from the connection parameters.
		/// </summary>
		public KeyValuePair<int,string>
			SelectedBaudRate
		{
			get {return NewConnection.SelectedBaudRate;}
			set
			{
				NewConnection.SelectedBaudRate = value;
				if (NewConnection.Type == ConnectionType.Radio)
				{
					NewConnection.Label = ConnectionsHelpers.ConnectionLabel(NewConnection.Type, NewConnection);
				}
				RaisePropertyChanged(() => SelectedBaudRate);
			}
		}

		public BluetoothScanTypes
			BluetoothScanType
		{
			get {return _bluetoothscantype;}
			set
			{
				if (_bluetoothscantype != value)
				{
					_bluetoothscantype = value;

					RaisePropertyChanged(() => BluetoothScanType);
				}
			}
		}

		public ConnectionDeviceList DeviceList
		{
			get {return ConnectionDeviceList.Instance;}
		}

		public ObservableCollection<IDiscoveredDevice>
			BluetoothDevices
		{
			get {return _bluetoothdevices;}
			set
			{
				_bluetoothdevices = value;

				RaisePropertyChanged(() => BluetoothDevices);
			}
		}

		/// <summary>
		/// On the device selection step, Next is enabled only while a device is selected. Outside
		/// that step, selecting a device leaves Next untouched.
		/// </summary>
		public IDiscoveredDevice SelectedBluetooth
		{
			get {return _selectedbluetooth;}
			set
			{
				_selectedbluetooth = value;

				RaisePropertyChanged(() => SelectedBluetooth);

				if (Step == AssistantSteps.ConnectionSelectBluetoothDevice)
					StepNextEnabled = _selectedbluetooth != null;
			}
		}

		/// <summary>
		/// Station for the scanned devices, resolved or newly built by InitNewStation when the
		/// ScanDevices step is finalized. It can be null when no device was found.
		/// </summary>
		public StationObject Station
		{
			get;
			private set;
		}

		public StationsListObject StationsList
		{
			get {return StationsListObject.Instance;}
		}

		#endregion Properties 

		#region Methods (33) 

		/// <summary>
		/// Restores the last connection type from the session config before the base start runs. A
		/// stored value of 0 means nothing was saved (FinalizeStep stores it with EnumToInt). The
		/// field is set directly, so this triggers neither InitializeSteps nor a change
		/// notification.
		/// </summary>
		public override void Start()
		{
			if (ConfigSession.ConnectionTypeInt > 0)
				_connectiontype = ValueHelper.StringToEnum<ConnectionType>(ConfigSession.ConnectionTypeInt.ToString());

			base.Start();
		}

		/// <summary>
		/// On leaving, the connection and station lists are left in a usable state: an empty
		/// selection gets a fresh entry, and a working copy whose ID no longer matches the
		/// selection is overwritten from the selection.
		/// </summary>
		public override void Dispose()
		{
			// Connections Stations

			if (ConnectionsList.SelectedConnection == null)
			{
				ConnectionsList.NewConnection();
			}
			else if (ConnectionsList.CopiedConnection != null && ConnectionsList.CopiedConnection.ID != ConnectionsList.SelectedConnection.ID)
			{	// Change after cancellation
				ConnectionsList.CopiedConnection.CopyFrom(ConnectionsList.SelectedConnection, false);
			}

			if (StationsList.SelectedStation == null)
			{
				StationsList.NewStation();
			}
			else if (StationsList.CopiedStation != null && StationsList.CopiedStation.ID != StationsList.SelectedStation.ID)
			{	// Change after cancellation
				StationsList.CopiedStation.CopyFrom(StationsList.SelectedStation, false);
			}

			base.Dispose();
		}

		/// <summary>
		/// Rebuilds the step list for the current connection type. The target device and an empty
		/// temp station are reset first, so a type change starts fresh. Steps are only added when
		/// the assistant's job is Connection.
		/// </summary>
		public override void InitializeSteps()
		{
			base.InitializeSteps();

			Steps.Clear();

			// This goes through the property, so a previous creation mode is reset to None without
			// editing the freshly cleared steps.
			ConnectionCreation = AssistantConnectionCreations.None;

			TargetDevice = InitTargetDevice();

			_tempstation = new StationObject();

			if (Job == AssistantJobs.Connection)
			{
				switch (_connectiontype)
				{
					// The serial path starts with the Identical station check as a placeholder.
					// FinalizeStep on ScanDevices swaps it for whichever station check fits.
					case ConnectionType.Serial:
						// Connection type
						AddStep(AssistantSteps.ConnectionConnectionType);

						// The filter must run before any count check below, because
						// AssistantConnections only holds the connections that pass it.
						FilterConnectionsListTargetType();

						// Messages
						AddStep(AssistantSteps.ConnectionMessageDeviceSwitchOn);

						// Target Device
						AddStep(AssistantSteps.ConnectionTargetDevice);

						// New connection
						AddStep(AssistantSteps.ConnectionConnectionInitSerial);

						// Scan devices
						AddStep(AssistantSteps.ConnectionScanDevices);

						// Station checking
						AddStep(AssistantSteps.ConnectionStationCheckIdentical);

						// End
						AddStep(AssistantSteps.FinishCompleted);
						break;

					case ConnectionType.Bluetooth:
						// Connection type
						AddStep(AssistantSteps.ConnectionConnectionType);

						FilterConnectionsListTargetType();

						// Bluetooth adaptors

						if (ConnectionsList.AssistantConnections.Count != 1)
						{
							AddStep(AssistantSteps.ConnectionConnectionInitBluetooth);
						}

						// Messages
						AddStep(AssistantSteps.ConnectionMessageBluetoothSwitchOn);

						// Bluetooth scan
						switch (Config.BluetoothScanType)
						{
							case BluetoothScanTypes.BLE_Classic:
							case BluetoothScanTypes.BLE:
							case BluetoothScanTypes.Classic:
								_bluetoothscantype = Config.BluetoothScanType;
								break;
							default:
								_bluetoothscantype = ConfigSession.BluetoothScanType;

								AddStep(AssistantSteps.ConnectionBluetoothScanType);
								break;
						}
						AddStep(AssistantSteps.ConnectionScanBluetooth);
						AddStep(AssistantSteps.ConnectionSelectBluetoothDevice);

						// Scan devices
						AddStep(AssistantSteps.ConnectionScanDevices);

						// Station checking
						AddStep(AssistantSteps.ConnectionStationCheckNew);

						// End
						AddStep(AssistantSteps.FinishCompleted);
						break;

					case ConnectionType.IPCall:
						// Connection type
						AddStep(AssistantSteps.ConnectionConnectionType);

						FilterConnectionsListTargetType();

						// IP call

						if (ConnectionsList.AssistantConnections.Count != 1)
						{
							AddStep(AssistantSteps.ConnectionConnectionInitIPCall);
						}

						AddStep(AssistantSteps.ConnectionConnectionParameterIPCall);

						// Scan devices
						AddStep(AssistantSteps.ConnectionScanDevices);

						// Station checking
						AddStep(AssistantSteps.ConnectionStationCheckNew);

						// End
						AddStep(AssistantSteps.FinishCompleted);
						break;

					case ConnectionType.Socket:
						// Connection type
						AddStep(AssistantSteps.ConnectionConnectionType);

						FilterConnectionsListTargetType();

						// Socket

						if (ConnectionsList.AssistantConnections.Count != 1)
						{
							AddStep(AssistantSteps.ConnectionConnectionInitSocket);
						}

						AddStep(AssistantSteps.ConnectionConnectionParameterSocket);

						// Scan devices
						AddStep(AssistantSteps.ConnectionScanDevices);

						// Station checking
						AddStep(AssistantSteps.ConnectionStationCheckNew);

						// End
						AddStep(AssistantSteps.FinishCompleted);
						break;

					// Radio always shows its init step, whatever the number of saved radio
					// connections.
					case ConnectionType.Radio:
						// Connection type
						AddStep(AssistantSteps.ConnectionConnectionType);

						FilterConnectionsListTargetType();

						// Radio

						AddStep(AssistantSteps.ConnectionConnectionInitRadio);

						// Scan devices
						AddStep(AssistantSteps.ConnectionScanDevices);

						// Station checking
						AddStep(AssistantSteps.ConnectionStationCheckNew);

						// End
						AddStep(AssistantSteps.FinishCompleted);
						break;
				}
			}

			RaisePropertyChanged(() => Steps);
		}

		/// <summary>
		/// Runs when the user leaves the current step. isnext is false when going back, and
		/// returning false keeps the wizard on the step. The cases that return true skip the base
		/// handling.
		/// </summary>
		public override bool FinalizeStep(bool isnext)
		{
			switch (Step)
			{
				case AssistantSteps.ConnectionConnectionType:
					// Config
					if (isnext)
					{
						// Stored as an integer so Start can restore it in the next session.
						ConfigSession.ConnectionTypeInt = ValueHelper.EnumToInt<ConnectionType>(_connectiontype, 1);
					}
					break;
					
				case AssistantSteps.ConnectionTargetDevice:
					// Config
					if (isnext)
					{
						// The Check target swaps the serial init step for its port-check variant,
						// and every other target swaps it back, so a user who goes back and
						// changes target gets the matching step.
						if (_targetdevice == TargetDevices.Check)
						{
							ReplaceStep(AssistantSteps.ConnectionConnectionInitSerial , AssistantSteps.ConnectionConnectionInitSerialPort);
						}
						else
						{
							ReplaceStep(AssistantSteps.ConnectionConnectionInitSerialPort , AssistantSteps.ConnectionConnectionInitSerial);
						}
					}

					return true;

				case AssistantSteps.ConnectionConnectionParameterIPCall:
					// Config
					if (isnext && _connectiontype == ConnectionType.IPCall)
					{
						// The IP call step cannot be left forward without a station number. The
						// alert is shown and the step stays.
						if (string.IsNullOrEmpty(ConnectionsList.SelectedConnection.IPCallStationNumber))
						{
							MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgConnectionErrorStationNumberNotValid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

							return false;
						}
					}
					break;

				case AssistantSteps.ConnectionConnectionParameterSocket:
					// Config
					if (isnext && _connectiontype == ConnectionType.Socket)
					{
						if (string.IsNullOrEmpty(ConnectionsList.SelectedConnection.SocketAddress))
						{
							MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgConnectionErrorSocketAddressNotValid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

							return false;
						}
					}
					break;

				case AssistantSteps.ConnectionCheckDevice:
				case AssistantSteps.ConnectionCheckPort:
				case AssistantSteps.ConnectionScanPorts:
					// Connections
					if (isnext)
					{
						// After a device check, port check or port scan, the list is narrowed to
						// saved connections with exactly the same parameters as NewConnection. If
						// any match, the user is asked whether to reuse one and the selection is
						// moved into the matches. Otherwise the create step is inserted.
						FilterConnectionsListIdenticalConnections();
						if (ConnectionsList.AssistantConnections.Count > 0)
						{
							FlagConnectionNew = false;

							if (!ConnectionsList.AssistantConnections.Contains(ConnectionsList.SelectedConnection))
							{
								ConnectionsList.SelectedConnection = ConnectionsList.AssistantConnections[0];
							}
						}
						else
						{
							FlagConnectionNew = true;
						}
					}

					return true;

				case AssistantSteps.ConnectionBluetoothScanType:
					// Config
					if (isnext)
					{
						ConfigSession.BluetoothScanType = _bluetoothscantype;
					}
					break;

				case AssistantSteps.ConnectionSelectBluetoothDevice:
					// New connections
					if (isnext)
					{
						// SelectedBluetooth is non-null here because Next on this step is only
						// enabled while a device is selected. Its type, name and address are
						// copied onto the selected connection.
						ConnectionsList.SelectedConnection.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth);
						ConnectionsList.SelectedConnection.BluetoothDeviceName = SelectedBluetooth.Name;
						ConnectionsList.SelectedConnection.BluetoothAddress = SelectedBluetooth.Address.ToString();
					}
					break;

				case AssistantSteps.ConnectionScanDevices:            
					// Resolves the station for the scanned devices, then leaves exactly one
					// station check step. A known station with an identical device list gets
					// Identical, a known station with a changed list gets Existing, and any other
					// station gets New.
					if (isnext)
					{
						// Station
						InitNewStation();

						// Station checks
						RemoveSteps
						(
							AssistantSteps.ConnectionStationCheckNew,
							AssistantSteps.ConnectionStationCheckExisting,
							AssistantSteps.ConnectionStationCheckIdentical
						);

						if (Station != null && StationsList.StationObjects.ContainsKey(Station.ID))
						{
							if (Station.DeviceList.CompareTo(DeviceList, true))
							{
								InsertStep(AssistantSteps.ConnectionStationCheckIdentical);
							}
							else
							{
								InsertStep(AssistantSteps.ConnectionStationCheckExisting);
							}
						}
						else
						{
							InsertStep(AssistantSteps.ConnectionStationCheckNew);
						}
					}

					return true;

				case AssistantSteps.ConnectionSendStationNumber:
                    // Save station
                    ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;

                    string resultmsg;
                    // Saving happens in Connection mode and the mode is switched to Station only
                    // after a successful save. On failure the helper's message is shown if it gave
                    // one, otherwise a generic one.
                    if (!StationHelper.SaveConnectionStation(Station, out resultmsg))
					{
                        if (!string.IsNullOrEmpty(resultmsg))
                            MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(resultmsg, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        else
                            MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSavingNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

                        return false;
                    }
                
                    // The saved confirmation is only shown on Android.
                    if (Config.ProgramPlatform == ProgramPlatform.Android)
					{
						MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
					}

					ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

					// Finalization
					TextCaption = LngMng.GetString("AssistantTitleFinishStationSelected");
					TextInfo = LngMng.GetString("AssistantInfoFinishStationSelected");
					break;

				// These steps need no finalizing here and go straight to the base handling.
				case AssistantSteps.ConnectionConnectionInitSerial:
					break;

				case AssistantSteps.ConnectionConnectionInitSerialPort:
					break;

				case AssistantSteps.ConnectionConnectionInitBluetooth:
					break;

				case AssistantSteps.ConnectionConnectionInitIPCall:
					break;

				case AssistantSteps.ConnectionConnectionInitSocket:
					break;

				case AssistantSteps.ConnectionConnectionInitModem:
					break;

				case AssistantSteps.ConnectionConnectionInitRadio:
					break;

				case AssistantSteps.ConnectionConnectionParameterModem:
					break;

				case AssistantSteps.ConnectionScanBluetooth:
					break;

				case AssistantSteps.ConnectionStationCheckNew:
					break;

				case AssistantSteps.ConnectionStationCheckExisting:
					break;

				case AssistantSteps.ConnectionStationCheckIdentical:
					break;

				case AssistantSteps.ConnectionLoadSchema:
					break;
			}

			return base.FinalizeStep(isnext);
		}

		/// <summary>
		/// Handles the yes/no answer of question steps. confirm is the user's choice, and returning
		/// false keeps the step. Steps not listed fall through to the base class.
		/// </summary>
		public override bool ConfirmStep(bool confirm)
		{
			switch (Step)
			{
				case AssistantSteps.ConnectionNewConnectionCreateSerial:
				case AssistantSteps.ConnectionNewConnectionCreateBluetooth:
				case AssistantSteps.ConnectionNewConnectionCreateIPCall:
				case AssistantSteps.ConnectionNewConnectionCreateSocket:
				case AssistantSteps.ConnectionNewConnectionCreateModem:
				case AssistantSteps.ConnectionNewConnectionCreateRadio:
					if (confirm)
					{
						// Save connection
						if (!ConnectionsList.SaveConnection(NewConnection))
							return false;

						// Message
						if (Config.ProgramPlatform == ProgramPlatform.Android)
						{
							MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgConnectionSaved"), null, null, LngMng.GetString("ButtonOk"));
						}

						// The newly saved connection becomes the selection that the later station
						// steps read.
						ConnectionsList.SelectedConnection = NewConnection;
					}
					return true;

				case AssistantSteps.ConnectionStationCheckNew:
					if (confirm)
					{
						// If a logger device reports a station number different from the
						// station's, ignoring case, the number has to be written to the device
						// first. Example: station "a7" and logger "A7" compare equal after
						// ToUpper, so the station is saved directly.
						if
						(
							DeviceList.LoggerDevice != null && 
							!Station.StationNumber.ToUpper().Equals(DeviceList.LoggerDevice.StationNumber.ToUpper())
						)
						{
							ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;

							SchemaObject
								schemaobject = new SchemaObject
								{
									SystemID = DeviceList.LoggerDevice.SystemID,
									DeviceTypeID = DeviceList.LoggerDevice.DeviceTypeID,
									SetupID = DeviceList.LoggerDevice.SetupID,
									ConfigID = DeviceList.LoggerDevice.ConfigID
								};
					
							// A return value of 0 from LoadSchemaXmlFile is treated as a locally
							// available schema, so only the send step is added. Otherwise the
							// schema is first loaded from the device.
							if (XmlSchemaLoad.LoadSchemaXmlFile(schemaobject) == 0)
							{
								InsertStep(AssistantSteps.ConnectionSendStationNumber);
							}
							else
							{
								InsertSteps
								(
									AssistantSteps.ConnectionLoadSchema,
									AssistantSteps.ConnectionSendStationNumber
								);
							}
						}
						else
						{
							// Save station
							var
								tempconnectionmode = ConnectionObject.Instance.IsRouted;

							try
							{
								ConnectionObject.Instance.IsRouted = false;
							
								string resultmsg;
								if (!StationHelper.SaveConnectionStation(Station, out resultmsg))
								{
									if (!string.IsNullOrEmpty(resultmsg))
										MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(resultmsg, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
									else
										MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSavingNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

									return false;
								}
					
								if (Config.ProgramPlatform == ProgramPlatform.Android)
								{
									MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
								}
							}
							finally
							{
								ConnectionObject.Instance.IsRouted = tempconnectionmode;
							}

							ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

							// Finalization
							TextCaption = LngMng.GetString("AssistantTitleFinishStationSelected");
							TextInfo = LngMng.GetString("AssistantInfoFinishStationSelected");
						} 
					}
					else
					{
						// Finalization
						TextCaption = LngMng.GetString("AssistantTitleFinishStationNotCreated");
						TextInfo = LngMng.GetString("AssistantInfoFinishStationNotCreated");

						ReplaceStep(AssistantSteps.FinishCompleted, AssistantSteps.FinishWithBack);

						return true;
					}
					break;

				case AssistantSteps.ConnectionStationCheckExisting:
					if (confirm)
					{
						// A station that is no longer in the list keeps the user on this question.
						if (StationsList.StationObjects.ContainsKey(Station.ID))
						{
							// The selection is cleared before the station is edited directly, then
							// restored by ID after saving so the list reselects the saved station.
							StationsList.SelectedStation = null;

							// Connection
							Station.ActivateConnection(ConnectionsList.SelectedConnection);

							// Param
							switch (_connectiontype)
							{
                                case ConnectionType.Bluetooth:
									Station.BluetoothType = ConnectionParamListObject.Instance.SelectedConnection.BluetoothType;
									Station.BluetoothAddress = ConnectionParamListObject.Instance.SelectedConnection.BluetoothAddress;
									break;

								case ConnectionType.IPCall:
									Station.IPCallIMSI = ConnectionParamListObject.Instance.SelectedConnection.IPCallIMSI;
									break;

								case ConnectionType.Socket:
									Station.SocketAddress = ConnectionParamListObject.Instance.SelectedConnection.SocketAddress;
									Station.SocketPort = ConnectionParamListObject.Instance.SelectedConnection.SocketPort;
									break;

								case ConnectionType.Modem:
									Station.ModemNumber = Station.ModemNumber;
									break;
							}

							// Devices
							Station.DeviceList.CopyFrom(DeviceList);

							// Save
							Station.Save();

							// Select
							StationsList.SelectedID = Station.ID;

							// Selection

							StationsList.SelectedStation.ConnectionList.SelectedConnectionID = ConnectionParamListObject.Instance.SelectedConnection.ID;

							// Change mode
							ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

							// Finalization
							TextCaption = LngMng.GetString("AssistantTitleFinishStationSavedSelected");
							TextInfo = LngMng.GetString("AssistantInfoFinishStationSavedSelected");
						}
						else
						{
							return false;
						}
					}
					else
					{
						// Finalization
						TextCaption = LngMng.GetString("AssistantTitleFinishStationNotCreated");
						TextInfo = LngMng.GetString("AssistantInfoFinishStationNotCreated");

						ReplaceStep(AssistantSteps.FinishCompleted, AssistantSteps.FinishWithBack);
					}

					return true;

				// Runs whether or not the user confirms. The station is selected, and its
				// connection data goes into StationsList.CopiedStation. confirm only decides
				// whether the scanned devices replace the stored ones and which finish text is
				// shown.
				case AssistantSteps.ConnectionStationCheckIdentical:
					if (StationsList.StationObjects.ContainsKey(Station.ID))
					{
						StationsList.SelectedID = Station.ID;
						// Connection
						StationsList.CopiedStation.ActivateConnection(ConnectionParamListObject.Instance.SelectedConnection);

						// Param
						switch (_connectiontype)
						{
							case ConnectionType.Bluetooth:
								StationsList.CopiedStation.BluetoothType = ConnectionParamListObject.Instance.SelectedConnection.BluetoothType;
								StationsList.CopiedStation.BluetoothAddress = ConnectionParamListObject.Instance.SelectedConnection.BluetoothAddress;
								break;

							case ConnectionType.IPCall:
								StationsList.CopiedStation.IPCallIMSI = ConnectionParamListObject.Instance.SelectedConnection.IPCallIMSI;
								break;

							case ConnectionType.Socket:
								StationsList.CopiedStation.SocketAddress = ConnectionParamListObject.Instance.SelectedConnection.SocketAddress;
								StationsList.CopiedStation.SocketPort = ConnectionParamListObject.Instance.SelectedConnection.SocketPort;
								break;

							case ConnectionType.Modem:
								StationsList.CopiedStation.ModemNumber = Station.ModemNumber;
								break;
						}

						// Change devices
						if (confirm)
						{
							StationsList.CopiedStation.DeviceList.CopyFrom(DeviceList);

							// Finalization
							TextCaption = LngMng.GetString("AssistantTitleFinishStationSavedSelected");
							TextInfo = LngMng.GetString("AssistantInfoFinishStationSavedSelected");
						}
						else
						{
							// Finalization
							TextCaption = LngMng.GetString("AssistantTitleFinishStationSelected");
							TextInfo = LngMng.GetString("AssistantInfoFinishStationSelected");
						}
					}

					// Save station					
					if (!StationsList.SaveCopiedStation(false))
						return false;
						
					// Selection					
					StationsList.SelectedStation.ConnectionList.SelectedConnectionID = ConnectionParamListObject.Instance.SelectedConnection.ID;

					// Change mode					
					ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

					return true;
			}

			return base.ConfirmStep(confirm);
		}

		/// <summary>
		/// Starts the work of the step being entered. Cases that end in return skip
		/// base.PerformStep, while cases that end in break continue to it.
		/// </summary>
		public override void PerformStep()
		{
			switch(Step)
			{
				case AssistantSteps.ConnectionConnectionInitSerial:
					InitNewConnection();

					FilterConnectionsListTargetType();

					// Picks the serial creation mode from what the filter left. With no matching
					// saved connection, the device is checked on the chosen port. With matches,
					// the existing connection is offered. A leftover ExistingConnection is
					// downgraded only when no match remains, and ScanPorts or SelectedPort chosen
					// earlier are kept.
					switch (_connectioncreation)
					{
						case AssistantConnectionCreations.None:
						case AssistantConnectionCreations.CheckPort:
							if (ConnectionsList.AssistantConnections.Count == 0)
							{
								ConnectionCreation = AssistantConnectionCreations.SelectedPort;
							}
							else
							{
								ConnectionCreation = AssistantConnectionCreations.ExistingConnection;
							}
							break;
						case AssistantConnectionCreations.ExistingConnection:
							if (ConnectionsList.AssistantConnections.Count == 0)
							{
								ConnectionCreation = AssistantConnectionCreations.SelectedPort;
							}
							break;
					}

					// With no serial port available, Next stays disabled on this step.
					if (NewConnection.PortsList.Count < 1)
					{
						StepNextEnabled = false;
					}

					return;

				case AssistantSteps.ConnectionConnectionInitSerialPort:
					InitNewConnection();

					// The port-check path always uses CheckPort, whatever saved connections exist.
					ConnectionCreation = AssistantConnectionCreations.CheckPort;

					if (NewConnection.PortsList.Count < 1)
					{
						StepNextEnabled = false;
					}

					return;

				case AssistantSteps.ConnectionConnectionInitBluetooth:
				case AssistantSteps.ConnectionConnectionInitIPCall:
				case AssistantSteps.ConnectionConnectionInitSocket:
				case AssistantSteps.ConnectionConnectionInitModem:
				case AssistantSteps.ConnectionConnectionInitRadio:
					InitNewConnection();

					FilterConnectionsListTargetType();

					// Non-serial types create a new connection only when no saved connection of
					// that type passes the filter.
					if (ConnectionsList.AssistantConnections.Count == 0)
					{
						ConnectionCreation = AssistantConnectionCreations.NewConnection;
					}
					else
					{
						ConnectionCreation = AssistantConnectionCreations.ExistingConnection;
					}

					return;

				case AssistantSteps.ConnectionMessageDeviceSwitchOn:
					// Messages
					TextCaption = LngMng.GetString("AssistantTitleDeviceSwitchOn");
					TextInfo = LngMng.GetString("AssistantInfoDeviceSwitchOn");
					break;

				case AssistantSteps.ConnectionCheckDevice:
					// Job
					RunJobConnectionCheckDevice();
					break;

				case AssistantSteps.ConnectionCheckPort:
					// Job
					RunJobConnectionCheckPort();
					break;

				case AssistantSteps.ConnectionScanPorts:
					// Job
					RunJobConnectionScanPorts();
					break;

				case AssistantSteps.ConnectionMessageBluetoothSwitchOn:
					// Messages
					TextCaption = LngMng.GetString("AssistantTitleBluetoothSwitchOn");
					TextInfo = LngMng.GetString("AssistantInfoBluetoothSwitchOn");
					break;

				case AssistantSteps.ConnectionScanBluetooth:
					// Job
					RunJobConnectionScanBluetooth();
					return;

				case AssistantSteps.ConnectionSelectBluetoothDevice:
					// Next is enabled only after a scan found devices and one is selected.
					StepNextEnabled = BluetoothDevices.Count > 0 && SelectedBluetooth != null;
					return;

				case AssistantSteps.ConnectionNewConnectionCreateSerial:
				case AssistantSteps.ConnectionNewConnectionCreateBluetooth:
				case AssistantSteps.ConnectionNewConnectionCreateIPCall:
				case AssistantSteps.ConnectionNewConnectionCreateSocket:
				case AssistantSteps.ConnectionNewConnectionCreateModem:
				case AssistantSteps.ConnectionNewConnectionCreateRadio:
					// The label is derived when the create step is entered, so it reflects the
					// parameters chosen so far.
					InitNewConnectionLabel();
					return;

				case AssistantSteps.ConnectionScanDevices:
					// Job
					RunJobConnectionScanDevices();
					return;

				case AssistantSteps.ConnectionLoadSchema:
					// Job
					RunJobLoadSchema();
					break;

				case AssistantSteps.ConnectionSendStationNumber:
					// Job
					RunJobSendStationNumber();
					break;
			}

			base.PerformStep();
		}

		/// <summary>
		/// Backward jumps skip message and job steps so that a job is not rerun just by going back.
		/// For example, leaving TargetDevice goes straight to ConnectionType, past the switch-on
		/// message.
		/// </summary>
		public override void StepBack()
		{
			if (StepBackEnabled)
			{
				switch (Step)
				{
					case AssistantSteps.ConnectionTargetDevice:
						Step = AssistantSteps.ConnectionConnectionType;
						break;

					case AssistantSteps.ConnectionConnectionInitSerial:
					case AssistantSteps.ConnectionConnectionInitSerialPort:
						Step = AssistantSteps.ConnectionTargetDevice;
						break;

					// Going back from the Bluetooth scan drops a pending create step and returns
					// to the adaptor choice if it exists, otherwise to the type choice.
					case AssistantSteps.ConnectionScanBluetooth:
						RemoveStep(AssistantSteps.ConnectionNewConnectionCreateBluetooth);

						if (Steps.ContainsValue(AssistantSteps.ConnectionConnectionInitBluetooth))
						{
							Step = AssistantSteps.ConnectionConnectionInitBluetooth;
						}
						else
						{
							Step = AssistantSteps.ConnectionConnectionType;
						}
						break;

					case AssistantSteps.ConnectionNewConnectionExists:
					case AssistantSteps.ConnectionSelectBluetoothDevice:
                    case AssistantSteps.ConnectionScanDevices:
					case AssistantSteps.ConnectionStationCheckNew:
					case AssistantSteps.ConnectionStationCheckExisting:
					case AssistantSteps.ConnectionStationCheckIdentical:
						// From the later steps the wizard returns to the type's init or parameter
						// step. Serial goes back to the port-check init step on the CheckPort
						// path. Otherwise it resets to ExistingConnection, so the init step
						// decides the mode again.
						switch (_connectiontype)
						{
							case ConnectionType.Serial:
								if (_connectioncreation == AssistantConnectionCreations.CheckPort)
								{
									Step = AssistantSteps.ConnectionConnectionInitSerialPort;
								}
								else
								{
									ConnectionCreation = AssistantConnectionCreations.ExistingConnection;
									Step = AssistantSteps.ConnectionConnectionInitSerial;
								}
								break;

							case ConnectionType.Bluetooth:
								// For the non-serial types, ScanDevices goes back one step in the
								// base order, while the other steps in this group jump to the
								// parameter step.
								if (Step == AssistantSteps.ConnectionScanDevices)
								{
									base.StepBack();
								}
								else
								{
									ConnectionCreation = AssistantConnectionCreations.ExistingConnection;

									if (Steps.ContainsValue(AssistantSteps.ConnectionConnectionInitBluetooth))
									{
										Step = AssistantSteps.ConnectionConnectionInitBluetooth;
									}
									else
									{
										Step = AssistantSteps.ConnectionConnectionType;
									}
								}
								break;

							case ConnectionType.IPCall:
								if (Step == AssistantSteps.ConnectionScanDevices)
								{
									base.StepBack();
								}
								else
								{
									Step = AssistantSteps.ConnectionConnectionParameterIPCall;
								}
								break;

							case ConnectionType.Socket:
								if (Step == AssistantSteps.ConnectionScanDevices)
								{
									base.StepBack();
								}
								else
								{
									Step = AssistantSteps.ConnectionConnectionParameterSocket;
								}
								break;

							case ConnectionType.Modem:
								if (Step == AssistantSteps.ConnectionScanDevices)
								{
									base.StepBack();
								}
								else
								{
									Step = AssistantSteps.ConnectionConnectionParameterModem;
								}
								break;

							default:
								base.StepBack();
								break;
					    }
                        // Every backward move out of these steps closes an open connection.
                        // HandleCloseJob ends that disconnect job without advancing.
                        RunJobDisconnect();
                        break;

					// If the NewConnectionExists question is in the list, the base returns to it.
					// Otherwise the wizard goes back to the init step of the path in use.
					case AssistantSteps.ConnectionNewConnectionCreateSerial:
						if (Steps.ContainsValue(AssistantSteps.ConnectionNewConnectionExists))
						{
							base.StepBack();
						}
						else if (_connectioncreation == AssistantConnectionCreations.CheckPort)
						{
							Step = AssistantSteps.ConnectionConnectionInitSerialPort;
						}
						else
						{
							Step = AssistantSteps.ConnectionConnectionInitSerial;
						}
						break;

					default:
						base.StepBack();
						break;
				}
			}
		}
        #region Event-Handler
        /// <summary>
        /// Called when the running communication job ends. It removes the check flag, shows any
        /// communication error, handles cancel and disconnect jobs, then checks the step-specific
        /// results. After disposing the job it either stops at a finish or back step or calls
        /// StepNext. Every early return disposes the job first.
        /// </summary>
        internal override void HandleCloseJob(object sender, EventArgs e)
		{
			// Port to restore if a port check finds nothing. It is overwritten with
			// NewConnection's port before the check result replaces NewConnection.
			byte
				oldport = 1;

			ConnectionObject.Instance.RemoveConnectionFlag(ConnectionFlags.CheckMode);

			CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

			// A manual cancel returns to the previous step instead of advancing.
			if (CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel))
			{
				CommunicationObject.Dispose();
				CommunicationObjectRunning = false;
				StepBack();
				return;
			}
			// Disconnect jobs come from StepBack, so they must not trigger StepNext.
			if (CommunicationObject.Job == CommunicationJobs.Disconnect)
			{
				CommunicationObject.Dispose();
				CommunicationObjectRunning = false;
				return;
			}


			switch (Step)
			{
				case AssistantSteps.ConnectionCheckDevice:
					// Messages
					if (CommunicationObject.HasError())
					{
						CommunicationObject.Dispose();
						CommunicationObjectRunning = false;
						StepBack();
						return;
					}
					break;
					
				case AssistantSteps.ConnectionCheckPort:
					// New default connection
					oldport = NewConnection.Port;
					// The checked connection replaces NewConnection. A null result is handled
					// after the job is disposed.
					NewConnection = CommunicationObject._connection;
					break;

				case AssistantSteps.ConnectionScanPorts:
					// New default connection
					NewConnection = CommunicationObject._connection;
					break;

				case AssistantSteps.ConnectionScanBluetooth:
					// The list is emptied before the warnings are checked, so a failed scan shows
					// no stale devices.
					_bluetoothdevices.Clear();
					if
					(
					    CommunicationObject.Messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound) ||
						CommunicationObject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound) ||
					    CommunicationObject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled)
					)
					{
						CommunicationObject.Dispose();
						CommunicationObjectRunning = false;
						StepBack();
						return;
					}
					// Selection after a scan: a single device is selected automatically, and a
					// previous selection missing from the new results is cleared. With several
					// devices and no valid selection, the user must pick.
					BluetoothDevices = new ObservableCollection<IDiscoveredDevice>((CommunicationObject as CommunicationCheckObject).BluetoothDevices);
					if (_bluetoothdevices.Count < 1)
						SelectedBluetooth = null;

					if (_bluetoothdevices.Count == 1)
					{
						SelectedBluetooth = _bluetoothdevices[0];
					}
					else if (SelectedBluetooth != null && !_bluetoothdevices.Contains(SelectedBluetooth))
					{
						SelectedBluetooth = null;
					}
					break;

				case AssistantSteps.ConnectionScanDevices:
					// Messages
					if
					(
						CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorConnectionOpen) ||
						CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorCheckStationID)
					)
					{
						CommunicationObject.Dispose();
						CommunicationObjectRunning = false;
						StepBack();
						return;
					}

					// This is the close of the read-label job, not of the scan job. Its schema
					// result holds the label, which is kept in _tempstation for InitNewStation.
					if (flagstationlabel)
					{
						var
							labelitem = SchemaHelper.ItemOfAttribute((CommunicationObject as CommunicationSchemaObject).Schema.MainMenu, SchemaAttributes.StationLabel);

						_tempstation.Label = labelitem.Value;
					}
					break;

				case AssistantSteps.ConnectionLoadSchema:
					// Messages
					if (CommunicationObject.HasError())
					{
						CommunicationObject.Dispose();
						CommunicationObjectRunning = false;

						// Finalization
						TextCaption = LngMng.GetString("AssistantTitleLoggerDeviceInvalid");
						TextInfo = LngMng.GetString("AssistantInfoLoggerDeviceInvalid");

						Step = AssistantSteps.FinishWithBack;
						return;
					}
					break;

				case AssistantSteps.ConnectionSendStationNumber:
					// Messages
					if (CommunicationObject.HasError())
					{
						CommunicationObject.Dispose();
						CommunicationObjectRunning = false;
						StepBack();
						return;
					}
					break;
			}

			CommunicationObject.Dispose();
			CommunicationObjectRunning = false;

			// Check
			switch (Step)
			{
				case AssistantSteps.ConnectionCheckPort:
					// Finalization
					if (NewConnection == null)
					{
						InitNewConnection();
						NewConnection.Port = oldport;

						TextCaption = LngMng.GetString("AssistantTitleNoDeviceFound");
						TextInfo = LngMng.GetString("AssistantInfoNoDeviceFound");

						Step = AssistantSteps.FinishWithBack;
						return;
					}
					break;

				case AssistantSteps.ConnectionScanPorts:
					// Finalization
					if (NewConnection == null)
					{
						TextCaption = LngMng.GetString("AssistantTitleNoDeviceFound");
						TextInfo = LngMng.GetString("AssistantInfoScanPortsEmpty");

						Step = AssistantSteps.FinishWithBack;
						return;
					}
					break;

				case AssistantSteps.ConnectionScanDevices:
					// Finalization
					if (DeviceList.Devices.Count == 0)
					{
						TextCaption = LngMng.GetString("AssistantTitleNoDeviceFound");
						TextInfo = LngMng.GetString("AssistantInfoNoDeviceFound");

						Step = AssistantSteps.FinishWithBack;
						return;
					}

					// On the scan job's close, if the logger has no saved station and a label item
					// exists, the read-label job is started and the method returns without
					// advancing. Its own close lands here with the flag set, skips this block,
					// clears the flag and advances.
					if (DeviceList.LoggerDevice != null)
					{
						if (!flagstationlabel)
						{
							var
								device = DeviceList.LoggerDevice;
							var
								stationold = StationsHelper.StationOfStationID(device.StationNumber, device.MelvatoID);
							if
							(
								stationold == null && 
								DeviceList.LoggerDevice != null &&
								RunJobGetStationLabel()
							)
							{
								flagstationlabel = true;
								return;
							}
						}
						// Cleared so the next close on this step is treated as a new scan result.
						flagstationlabel = false;
					}
					break;
			}

			StepNext();
		}
        #endregion Event-Handler
        #region jobs

        /// <summary>
        /// Checks for a device on NewConnection's port. The CheckMode flag set here is removed when
        /// the job closes in HandleCloseJob.
        /// </summary>
        private void RunJobConnectionCheckDevice()
		{
			CommunicationObject = new CommunicationCheckObject();

			StartJob();

			ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.CheckMode);

			CommunicationObject.Job = CommunicationJobs.CheckDevice;
			CommunicationObject._connection = NewConnection;

			CommunicationObject.Start();
		}

		/// <summary>
		/// Same pattern as the device check, but the job checks the port and may hand back a
		/// changed connection.
		/// </summary>
		private void RunJobConnectionCheckPort()
		{
			CommunicationObject = new CommunicationCheckObject();

			StartJob();

			ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.CheckMode);

			CommunicationObject.Job = CommunicationJobs.CheckPort;
			CommunicationObject._connection = NewConnection;

			CommunicationObject.Start(); 
		}

		/// <summary>
		/// Scans the ports starting from NewConnection. The connection it returns, if any, becomes
		/// NewConnection when the job closes.
		/// </summary>
		private void RunJobConnectionScanPorts()
		{
			CommunicationObject = new CommunicationCheckObject();

			StartJob();

			ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.CheckMode);

			CommunicationObject.Job = CommunicationJobs.CheckPorts;
			CommunicationObject._connection = NewConnection;

			CommunicationObject.Start();
		}

		/// <summary>
		/// Resets the label flag so the first close of this job is handled as a scan result. The
		/// mode is switched to Connection because no station exists yet.
		/// </summary>
		private void RunJobConnectionScanDevices()
		{
			CommunicationObject = new CommunicationScanObject();

			StartJob();

			CommunicationObject.Job = CommunicationJobs.ScanDevicesAssistant;

			flagstationlabel = false;

			ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;

			CommunicationObject.Start();
		}

		/// <summary>
		/// Scans for Bluetooth devices in the chosen mode. The results are read from the
		/// CommunicationCheckObject in HandleCloseJob.
		/// </summary>
		private void RunJobConnectionScanBluetooth()
		{
            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;

			CommunicationObject = new CommunicationCheckObject();

			StartJob();

			CommunicationObject.Job = CommunicationJobs.CheckBluetoothNoConfirm;

			(CommunicationObject as CommunicationCheckObject).BluetoothScanType = _bluetoothscantype;

			CommunicationObject.Start();
		}

		/// <summary>
		/// Identifies the schema by the logger's system, device type, setup and config IDs.
		/// ConfirmStep only inserts this step when a logger device exists, which this method relies
		/// on.
		/// </summary>
		private void RunJobLoadSchema()
		{
			SchemaObject
				schemaobject = new SchemaObject
				{
					SystemID = DeviceList.LoggerDevice.SystemID,
					DeviceTypeID = DeviceList.LoggerDevice.DeviceTypeID,
					SetupID = DeviceList.LoggerDevice.SetupID,
					ConfigID = DeviceList.LoggerDevice.ConfigID
				};

			CommunicationObject = new CommunicationSchemaObject();

			StartJob();

			CommunicationObject.Job = CommunicationJobs.LoadSchemaDevice;

			(CommunicationObject as CommunicationSchemaObject).Schema = schemaobject;

			CommunicationObject.Start();
		}

		/// <summary>
		/// Writes the station's number into the local schema's station number item and sends only
		/// modified parameters. If the schema cannot be loaded, has no station number item, or is
		/// not marked modified after the assignment, the wizard ends as an invalid logger device.
		/// Without a logger device nothing is started.
		/// </summary>
		private void RunJobSendStationNumber()
		{
			if (DeviceList.LoggerDevice != null)
			{
				SchemaObject
					schemaobject = new SchemaObject
					{
						SystemID = DeviceList.LoggerDevice.SystemID,
						DeviceTypeID = DeviceList.LoggerDevice.DeviceTypeID,
						SetupID = DeviceList.LoggerDevice.SetupID,
						ConfigID = DeviceList.LoggerDevice.ConfigID
					};
					
				if (XmlSchemaLoad.LoadSchemaXmlFile(schemaobject) != 0)
				{
					// Finalization
					TextCaption = LngMng.GetString("AssistantTitleLoggerDeviceInvalid");
					TextInfo = LngMng.GetString("AssistantInfoLoggerDeviceInvalid");

					Step = AssistantSteps.FinishWithBack;
					return;
				}

				var
					param = SchemaHelper.ItemOfAttribute(schemaobject.MainMenu, SchemaAttributes.StationNumber);

				if (param == null)
				{
					// Finalization
					TextCaption = LngMng.GetString("AssistantTitleLoggerDeviceInvalid");
					TextInfo = LngMng.GetString("AssistantInfoLoggerDeviceInvalid");

					Step = AssistantSteps.FinishWithBack;
					return;
				}

				param.Value = Station.StationNumber;
				if (!schemaobject.Modified)
				{
					// Finalization
					TextCaption = LngMng.GetString("AssistantTitleLoggerDeviceInvalid");
					TextInfo = LngMng.GetString("AssistantInfoLoggerDeviceInvalid");

					Step = AssistantSteps.FinishWithBack;
					return;
				}

				CommunicationObject = new CommunicationSchemaObject();
					
				StartJob();
					
				CommunicationObject.Job = CommunicationJobs.SendParamDeviceModified;

				(CommunicationObject as CommunicationSchemaObject).Schema = schemaobject;

				(CommunicationObject as CommunicationSchemaObject).SpecialParam = CommunicationSpecialParam.StationNumber;
					
				CommunicationObject.Start();
			}
		}

		
		/// <summary>
		/// Starts a read of the station label item from the device. It returns true only when the
		/// job was started, and false when there is no logger, the schema cannot be loaded, or the
		/// schema has no label item. HandleCloseJob relies on this to decide whether to wait for
		/// another close.
		/// </summary>
		private bool RunJobGetStationLabel()
		{
			if (DeviceList.LoggerDevice != null)
			{
				SchemaObject
					schemaobject = new SchemaObject
					{
						SystemID = DeviceList.LoggerDevice.SystemID,
						DeviceTypeID = DeviceList.LoggerDevice.DeviceTypeID,
						SetupID = DeviceList.LoggerDevice.SetupID,
						ConfigID = DeviceList.LoggerDevice.ConfigID
					};
					
				SchemaItem
					labelitem;
				if (XmlSchemaLoad.LoadSchemaXmlFile(schemaobject) == 0)
				{
					labelitem = SchemaHelper.ItemOfAttribute(schemaobject.MainMenu, SchemaAttributes.StationLabel);
					if (labelitem == null)
						return false;
				}
				else
				{
					return false;
				}

				CommunicationObject = new CommunicationSchemaObject();

				StartJob();

				CommunicationObject.Job = CommunicationJobs.PerformReadCommand;

				(CommunicationObject as CommunicationSchemaObject).Schema = schemaobject;
				(CommunicationObject as CommunicationSchemaObject).Command = labelitem.Path;
				(CommunicationObject as CommunicationSchemaObject).SpecialParam = CommunicationSpecialParam.None;

				CommunicationObject.Start();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only starts the disconnect job while a connection is open.
		/// </summary>
		private void RunJobDisconnect()
		{
			if (ConnectionObject.Instance.IsConnected)
			{
				CommunicationObject = new CommunicationConnectObject();

				StartJob();

				CommunicationObject.Job = CommunicationJobs.Disconnect;

				CommunicationObject.Start();
			}
		}
        #endregion jobs

        /// <summary>
        /// Reuses NewConnection if it exists and sets its type and default serial settings. For
        /// example, Logger uses 115200 with no parity and one stop bit, Sensor uses 9600, and
        /// Modbus uses 19200 with even parity. The Check target sets neither value, so earlier ones
        /// remain.
        /// </summary>
        private void InitNewConnection()
		{
			if (NewConnection == null)
			{
				NewConnection = new ConnectionParamObject();
			}

			NewConnection.Type = _connectiontype;

			switch (_connectiontype)
			{
				case ConnectionType.Serial:
				case ConnectionType.Modem:
				case ConnectionType.Radio:
					// Force list rebuilding if available serial ports changed
					if (ConnectionPortsList.Instance.Created)
						ConnectionPortsList.Instance.Update();
					break;
			}

			switch (_connectiontype)
			{
				case ConnectionType.Serial:
				case ConnectionType.Modem:
					switch (_targetdevice)
					{
						case TargetDevices.MRL:
						case TargetDevices.RQADMS:
						case TargetDevices.Logger:
							NewConnection.BaudRate = 115200;
							NewConnection.ParityStopBits = ConnectionParityStopBits.NoParityOneStopBit;
							break;

						case TargetDevices.RadarDevice:
						case TargetDevices.Sensor:
							NewConnection.BaudRate = 9600;
							NewConnection.ParityStopBits = ConnectionParityStopBits.NoParityOneStopBit;
							break;

						case TargetDevices.Modbus:
							NewConnection.BaudRate = 19200;
							NewConnection.ParityStopBits = ConnectionParityStopBits.EvenParityOneStopBit;
							break;
					}
					break;

				case ConnectionType.Radio:
					// A radio baud rate outside the radio rate list falls back to 19200, and a
					// valid one is kept.
					if (!ConnectionRadioBaudRatesList.Instance.ContainsKey(NewConnection.BaudRate))
					{
						NewConnection.BaudRate = 19200;
					}
					break;
			}
		}

		/// <summary>
		/// Creates NewConnection first if needed, since the label is derived from its parameters.
		/// </summary>
		private void InitNewConnectionLabel()
		{
			if (NewConnection == null)
			{
				InitNewConnection();
			}

			NewConnection.Label = ConnectionsHelpers.ConnectionLabel(_connectiontype, NewConnection);			
		}

		/// <summary>
		/// Sets the connection list filter for the first choice: the type always, no port or flow
		/// control, and for serial the target's baud rate. Modbus also filters on even parity. For
		/// example, a Sensor target leaves only serial connections at 9600. Afterwards the
		/// selection is moved to the first match if it fell outside the filter.
		/// </summary>
		private void FilterConnectionsListTargetType()
		{
			// Filter type
			ConnectionsList.FilterTypeActive = true;
			ConnectionsList.FilterType = _connectiontype;

			// Filter remove not needed old device parameter for first filter
			ConnectionsList.FilterPortActive = false;
			ConnectionsList.FilterRTSCTSActive = false;
			ConnectionsList.FilterXonXoffActive = false;

			// Filter not needed activ for serial
			ConnectionsList.FilterParityStopBitsActive = false;

			// Filter target device
			if (_connectiontype == ConnectionType.Serial)
			{
				switch (_targetdevice)
				{
					case TargetDevices.MRL:
					case TargetDevices.RQADMS:
					case TargetDevices.Logger:
						ConnectionsList.FilterBaudRateActive = true;
						ConnectionsList.FilterBaudRate = 115200;
						ConnectionsList.FilterParityStopBitsActive = false;
						break;

					case TargetDevices.RadarDevice:
					case TargetDevices.Sensor:
						ConnectionsList.FilterBaudRateActive = true;
						ConnectionsList.FilterBaudRate = 9600;
						ConnectionsList.FilterParityStopBitsActive = false;
						break;

					case TargetDevices.Modbus:
						ConnectionsList.FilterBaudRateActive = true;
						ConnectionsList.FilterBaudRate = 19200;
						ConnectionsList.FilterParityStopBitsActive = true;
						ConnectionsList.FilterParityStopBits = ConnectionParityStopBits.EvenParityOneStopBit;
						break;

					case TargetDevices.Check:
						ConnectionsList.FilterBaudRateActive = false;
						ConnectionsList.FilterParityStopBitsActive = false;
						break;
				}
			}
			else
			{
				ConnectionsList.FilterBaudRateActive = false;
				ConnectionsList.FilterParityStopBitsActive = false;
			}

			if (!ConnectionsList.AssistantConnections.Contains(ConnectionsList.SelectedConnection) && ConnectionsList.AssistantConnections.Count > 0)
			{
				ConnectionsList.SelectedConnection = ConnectionsList.AssistantConnections[0];
			}
		}

		/// <summary>
		/// Narrows the list to saved serial connections that match NewConnection on every
		/// parameter. For other types, or when NewConnection is null, the previous filter stays.
		/// </summary>
		private void FilterConnectionsListIdenticalConnections()
		{
			if (NewConnection != null && _connectiontype == ConnectionType.Serial)
			{
				ConnectionsList.FilterTypeActive = true;
				ConnectionsList.FilterType = NewConnection.Type;
				ConnectionsList.FilterPortActive = true;
				ConnectionsList.FilterPort = NewConnection.Port;
				ConnectionsList.FilterBaudRateActive = true;
				ConnectionsList.FilterBaudRate = NewConnection.BaudRate;
				ConnectionsList.FilterRTSCTSActive = true;
				ConnectionsList.FilterRTSCTS = NewConnection.RTSCTS;
				ConnectionsList.FilterXonXoffActive = true;
				ConnectionsList.FilterXonXoff = NewConnection.XonXoff;
				ConnectionsList.FilterParityStopBitsActive = true;
				ConnectionsList.FilterParityStopBits = NewConnection.ParityStopBits;
			}
		}

		/// <summary>
		/// Guesses the target from the connection in use: the list selection in Connection mode,
		/// otherwise the selected station's connection. Serial at 9600 gives Sensor, and serial at
		/// 19200 with even parity gives Modbus. Everything else gives Logger, including 19200 with
		/// no parity and every non-serial type.
		/// </summary>
		private TargetDevices InitTargetDevice()
		{
			ConnectionParamObject connctrl = null;

			if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection)
			{
				connctrl = ConnectionsList.SelectedConnection;
			}
			else if (StationsList.SelectedStation != null && StationsList.SelectedStation.ConnectionList.SelectedConnection != null && StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection != null)
			{
				connctrl = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection;
			}

			if (connctrl != null)
			{
				if (connctrl.Type == ConnectionType.Serial)
				{
					if (connctrl.BaudRate == 9600)
					{
						return TargetDevices.Sensor;
					}
					else if (connctrl.BaudRate == 19200 && connctrl.ParityStopBits == ConnectionParityStopBits.EvenParityOneStopBit)
					{
						return TargetDevices.Modbus;
					}
				}
			}

			return TargetDevices.Logger;
		}

		/// <summary>
		/// Resolves the station for the scanned devices in order: the logger's station by number
		/// and ID, or a new smart sensor station with the read label. Without a logger, the first
		/// profiler's station by ID, or a new sensor station. Failing that, the station of the
		/// device with the lowest number, or a new sensor station. An empty device list gives null.
		/// </summary>
		private void InitNewStation()
		{
			if (DeviceList.Devices.Count > 0)
			{
				StationDevice
					device;

				// Cleared first so a station from an earlier scan is never kept.
				Station = null;

				if (DeviceList.LoggerDevice != null)
				{
					device = DeviceList.LoggerDevice;
					Station = StationsHelper.StationOfStationID(device.StationNumber, device.MelvatoID);
				}

				if (Station != null)
				{
					return;
				}

				if (DeviceList.LoggerDevice != null)
				{
					device = DeviceList.LoggerDevice;

					Station = new StationObject
					{
						Type = StationType.SmartSensor,
                        Label = _tempstation.Label,
                        StationNumber = device.StationNumber,
						MelvatoID = device.MelvatoID
					};
				}
				else
				{
					// First profiler
					device = StationDeviceHelper.HasStationDeviceProfiler(DeviceList);

					if (device != null)
					{
						Station = StationsHelper.StationOfMelvatoID(device.MelvatoID);

						if (Station != null)
						{
							return;
						}

						Station = new StationObject
						{
							Type = StationType.Sensor,
							TypeSpecial = StationTypeSpecial.None
						};

						// For a Bluetooth profiler the label becomes "RP-" plus the last four
						// address characters without colons. For example, 00:11:22:33:AA:BB gives
						// "RP-AABB". An address of four characters or fewer leaves the label
						// unset. This reads ConnectionsList.SelectedConnection, which must be set
						// here.
						if (ConnectionsList.SelectedConnection.Type == ConnectionType.Bluetooth && !String.IsNullOrEmpty(ConnectionsList.SelectedConnection.BluetoothAddress))
						{
							string
								tmpbluetoothaddresstail = ConnectionsList.SelectedConnection.BluetoothAddress.Replace(":", "");

							if (tmpbluetoothaddresstail.Length > 4)
							{
								tmpbluetoothaddresstail = tmpbluetoothaddresstail.Substring(tmpbluetoothaddresstail.Length - 4);
								Station.Label = "RP-" + tmpbluetoothaddresstail;
							}
						}

						Station.MelvatoID = device.MelvatoID;
						Station.ComplexeKey = device.ComplexeKey;

						return;
					}

					// With neither a logger nor a profiler, the device with the lowest device
					// number identifies the station.
					device = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(DeviceList);

					Station = StationsHelper.StationOfMelvatoID(device.MelvatoID);
				
					if (Station != null)
					{
						return;
					}

					Station = new StationObject
					{
						Type = StationType.Sensor,
						MelvatoID = device.MelvatoID,
						ComplexeKey = device.ComplexeKey
					};
				}
			}
			else
			{
				Station = null;
			}
		}

		#endregion Methods 
	}
}
