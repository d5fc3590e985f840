namespace CodeStage.AdvancedFPSCounter
{
    /// <summary>
    /// FPS warning level type. Set #warningFps and #criticalFps in order to receive corresponding arguments in callbacks.
    /// </summary>
    public enum FPSLevel : byte
    {
        /// <summary>
        /// Normal FPS level, that current FPS is higher than #warningFps param.
        /// </summary>
        Normal,
        /// <summary>
        /// Warning FPS level, that current FPS is lower than #warningFps param but higher than #criticalFps.
        /// </summary>
        Warning,
        /// <summary>
        /// Critical FPS level, that current FPS is lower than both #warningFps and #criticalFps params.
        /// </summary>
        Critical
    }
}
