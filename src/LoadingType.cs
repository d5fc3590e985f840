/// <summary>
/// Loading transitions: whole scenes, panels, or next or previous map stage.
/// </summary>
public enum LoadingType
{
    LoadScene,
    LoadPanel,
    LoadNextMapStage,
    LoadPrevMapStage
}
