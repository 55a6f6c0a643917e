namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    /// <summary>
    /// Overlay modes (SchemaHelper.OverlayMode) of the overlay kinds; 0 means no overlay.
    /// </summary>
    public static class OverlayConstants
    {
        public const int Overlay = 1;
        public const int OverlayOnlyIR = 2;
        public const int OverlayRRB = 3;
    }
}
