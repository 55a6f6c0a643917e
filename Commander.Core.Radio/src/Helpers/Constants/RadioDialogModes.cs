/*
 * Radio dialog modes, numbered 0 to 3 from Parameter to Setup.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioDialogModes
    {
        Parameter = 0,
        Commands,
        Analysis,
        Setup
    }
}
