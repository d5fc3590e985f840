public enum AnchorPresets
{
    MiddleCenter,
    StretchAll
}
