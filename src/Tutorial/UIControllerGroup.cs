namespace Tutorial
{
    // Anchor ids of the controls the first-play tutorial points at.
    public enum UIControllerGroup
    {
        ComboBarPuzzle = 1,
        NormalMode = 3,
        FirstMap = 5,
        Keyboard = 6,
        SuperSkillButton = 8,
        UltimateButton = 9,
        SpeedButton = 10,
        AutoButton = 11,
        PauseButton = 12,
        TimeScaleUi = 13,
        ControlButtons = 14,
        InventoryButton = 15,
        TutorialLayer = 16,
        RewardButton = 18,
        RewardBox = 19,
        ButtonToTower = 20,
        TowerMap = 22,
        ButtonToTutorial = 23,
        ButtonGoNow = 24,
    }
}
