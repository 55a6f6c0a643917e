/*
 * View model for the home view that links mediator messages to communication actions. While the
 * view is shown it listens for connect, disconnect, device change, item command, measurement,
 * value request and device parameter messages. It forwards each to CommunicationCommands with the
 * navigation service and, where needed, the currently selected schema. Its three mode commands do
 * not switch modes themselves but broadcast a switch-mode message with the wanted ProgramMode.
 */
namespace Commander.Core.App.ViewModels;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Schema.Models;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;


public class HomeViewModel : ViewModelBase
{
    public HomeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
    {
        
    }

    public override void ViewAppeared()
    {
        // Handlers are registered on each appearance and removed in ViewDisappeared, so messages
        // reach this view model only while its view is visible.
        base.ViewAppeared();

        //Messages
        Mediator.Register(MediatorConstants.MEDIATOR_CONNECT, Connect);
        Mediator.Register(MediatorConstants.MEDIATOR_DISCONNECT, Disconnect);
        Mediator.Register(MediatorConstants.MEDIATOR_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        Mediator.Register(MediatorConstants.MEDIATOR_ITEMCOMMAND, SendItemCommand);
        Mediator.Register(MediatorConstants.MEDIATOR_PERFORMMEASUREMENT, PerformMeasurement);
        Mediator.Register(MediatorConstants.MEDIATOR_REQUESTVALUES, RequestValues);
        Mediator.Register(MediatorConstants.MEDIATOR_SENDPARAMDEVICEMODIFIED, SendParamDeviceModified);
    }

    /// <summary>
    /// Unregisters with the same keys and handlers used in ViewAppeared, before the base call.
    /// </summary>
    public override void ViewDisappeared()
    {
        //Messages
        Mediator.Unregister(MediatorConstants.MEDIATOR_CONNECT, Connect);
        Mediator.Unregister(MediatorConstants.MEDIATOR_DISCONNECT, Disconnect);
        Mediator.Unregister(MediatorConstants.MEDIATOR_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        Mediator.Unregister(MediatorConstants.MEDIATOR_ITEMCOMMAND, SendItemCommand);
        Mediator.Unregister(MediatorConstants.MEDIATOR_PERFORMMEASUREMENT, PerformMeasurement);
        Mediator.Unregister(MediatorConstants.MEDIATOR_REQUESTVALUES, RequestValues);
        Mediator.Unregister(MediatorConstants.MEDIATOR_SENDPARAMDEVICEMODIFIED, SendParamDeviceModified);

        base.ViewDisappeared();
    }

    public MvxCommand MeasurementModeCommand
    {
        get
        {
            // A fresh command is made on each read; executing it notifies all mediator colleagues
            // of the mode change rather than changing the mode here.
            return new MvxCommand(() =>
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Measurement);
            });
        }
    }

    public MvxCommand DataModeCommand
    {
        get
        {
            return new MvxCommand(() =>
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Data);
            });
        }
    }

    public MvxCommand SynchronizeModeCommand
    {
        get
        {
            return new MvxCommand(() =>
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Synchronize);
            });
        }
    }

    #region Eventhandling
    private void Connect(object args)
    {
        CommunicationCommands.Connect(NavigationService);
    }

    private void Disconnect(object args)
    {
        CommunicationCommands.Disconnect(NavigationService);
        // Only in a Profiler session does a disconnect also navigate to the radar gun start-up
        // view; other sessions stay where they are.
        if (Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler)
        {
            NavigationService.Navigate<RadarGunStartupViewModel>();
        }
    }

    private void SelectedDeviceChanged(object args)
    {
        // A change of selected device is answered with an Unroute call only.
        CommunicationCommands.Unroute(NavigationService);
    }

    private void SendItemCommand(object args)
    {
        // The message payload is turned into the command text with ToString and sent against the
        // selected schema.
        string text = args.ToString();
        CommunicationCommands.SendItemCommand(NavigationService, SchemaListObject.Instance.SelectedSchema, text);
    }

    private void PerformMeasurement(object args)
    {
        CommunicationCommands.PerformMeasurement(NavigationService, SchemaListObject.Instance.SelectedSchema);
    }

    private void RequestValues(object args)
    {
        // Requesting values reuses the item command path with a fixed command string.
        CommunicationCommands.SendItemCommand(NavigationService, SchemaListObject.Instance.SelectedSchema, "$pt");
    }

    private void SendParamDeviceModified(object args)
    {
        CommunicationCommands.SendParamDeviceModified(NavigationService, SchemaListObject.Instance.SelectedSchema, false);
    }
    #endregion
}
