using GameEvent;
using UnityEngine;

// Holds the shared menu panels (created once from the panel-holder prefab by Home) and opens them on the main canvas.
public class PanelHolderManager : MonoBehaviour
{
    [SerializeField] private RectTransform panelSetting;
    [SerializeField] private RectTransform congratPopup;
    [SerializeField] private RectTransform panelMagicShop;
    [SerializeField] private RectTransform panelReward;
    [SerializeField] private RectTransform panelShop;
    [SerializeField] private RectTransform panelDailyQuest;
    [SerializeField] private RectTransform panelMainQuest;
    [SerializeField] private RectTransform panelLanguageSelecter;
    [SerializeField] private RectTransform panelSelectAvatar;
    [SerializeField] private RectTransform panelStorage;
    [SerializeField] private RectTransform updatePanel;

    public static PanelHolderManager Instance { get; private set; }

    public RectTransform PanelSetting => panelSetting;
    public RectTransform CongratPopup => congratPopup;
    public RectTransform PanelMagicShop => panelMagicShop;
    public RectTransform PanelReward => panelReward;
    public RectTransform PanelDailyQuest => panelDailyQuest;
    public RectTransform PanelMainQuest => panelMainQuest;
    public RectTransform PanelLanguageSelecter => panelLanguageSelecter;
    public RectTransform PanelSelectAvatar => panelSelectAvatar;
    public RectTransform PanelStorage => panelStorage;
    public RectTransform UpdatePanel => updatePanel;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StandardPanelView(RectTransform panel)
    {
        if (panel == null) return;
        panel.SetParentAndResetTransform(GameMainCanvas.Instance != null ? GameMainCanvas.Instance : transform);
        panel.SetAnchor(AnchorPresets.StretchAll);
        panel.gameObject.SetActive(true);
    }

    public void ClosePanel(GamePanel panel)
    {
        var rect = GetPanel(panel);
        if (rect == null) return;
        rect.gameObject.SetActive(false);
        EventDispatcherPortal.ShowUIWithCoverEvent(rect, false);
        rect.SetParent(transform, false);
    }

    private RectTransform GetPanel(GamePanel panel)
    {
        switch (panel)
        {
            case GamePanel.Setting: return panelSetting;
            case GamePanel.Congrat: return congratPopup;
            case GamePanel.MagicShop: return panelMagicShop;
            case GamePanel.Reward: return panelReward;
            case GamePanel.Shop: return panelShop;
            case GamePanel.DailyQuest: return panelDailyQuest;
            case GamePanel.MainQuest: return panelMainQuest;
            case GamePanel.SelectLanguage: return panelLanguageSelecter;
            case GamePanel.SelectAvatar: return panelSelectAvatar;
            case GamePanel.Storage: return panelStorage;
            case GamePanel.Update: return updatePanel;
            default: return null;
        }
    }
}
