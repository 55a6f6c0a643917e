/*
 * Node roles with explicit values: Gateway 0, Router 1, EndDevice 2.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioParamDeviceTypes
    {
        Gateway = 0,
        Router = 1,
        EndDevice = 2
    }
}
