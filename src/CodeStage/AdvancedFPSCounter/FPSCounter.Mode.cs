namespace CodeStage.AdvancedFPSCounter
{
    /// <summary>
    /// Available modes of operation
    /// </summary>
    public enum OperationMode : byte
    {
        /// <summary>
        /// Not active (improves performance, informational labels are hidden)
        /// </summary>
        Disabled,

        /// <summary>
        /// Background mode, no ingame labels (only callbacks work)
        /// </summary>
        Background,

        /// <summary>
        /// Normal mode (labels and callbacks work)
        /// </summary>
        Normal
    }
}
