namespace CodeStage.AdvancedFPSCounter.Labels
{
    /// <summary>
    /// Available anchor types, Byte version of TextAnchor enum
    /// </summary>
    public enum LabelAnchor : byte
    {
        /// <summary>
        /// Text is anchored in upper-left corner.
        /// </summary>
        UpperLeft = 0,

        /// <summary>
        /// Text is anchored in upper-right corner.
        /// </summary>
        UpperRight = 1,

        /// <summary>
        /// Text is anchored in lower-left corner.
        /// </summary>
        LowerLeft = 2,

        /// <summary>
        /// Text is anchored in lower-right corner.
        /// </summary>
        LowerRight = 3,

        /// <summary>
        /// Text is anchored in upper-center.
        /// </summary>
        UpperCenter = 4,

        /// <summary>
        /// Text is anchored in lower-center.
        /// </summary>
        LowerCenter = 5,
    }

}
