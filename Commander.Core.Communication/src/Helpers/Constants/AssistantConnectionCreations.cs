/*
 * Ways an assistant can set up a connection, from reusing one to scanning ports.
 */
namespace Commander.Core.Communication.Helpers.Constants
{
    public enum AssistantConnectionCreations
    {				
        None,			
        ExistingConnection,
        NewConnection,
        SelectedPort,
        ScanPorts,
        CheckPort,
    }
}
