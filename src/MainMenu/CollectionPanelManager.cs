/*
 * Builds the hero collection screen as two groups of buttons: heroes in HeroManager.ListHero
 * (owned) and the rest of the database's AllHero (not owned). Type tags filter which buttons are
 * active, and FixSizeGroupLayout then sizes both groups and the scroll content from the visible
 * counts. A button click opens the detail panel through a cover event. AddHeroEvent moves one
 * button from the not-owned group to the owned group, while ReInitDataEvent and a successful cloud
 * restore destroy and regenerate every button.
 */
namespace MainMenu
{
    using System;
    using System.Collections.Generic;
    using Database;
    using GameEvent;
    using GameEvent.Events.Hero;
    using Hero.Data;
    using Hero.Manager;
    using Hero.Models;
    using UnityEngine;
    using UnityEngine.UI;
    using CommonComponents;
    using Common.UI;

    public class CollectionPanelManager : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake and used for listeners, closing and opening the detail panel.
        /// </summary>
        private EventDispatcher eventDispatcher;
        private RectTransform myRectTransform = default;

        /* EVENTS */
        public Action onClosePanel;

        /// <summary>
        /// herodatabaseManager and ownedHeroDictionary must be set before the Generate calls, which
        /// read both. The three listeners added here are removed in OnDestroy.
        /// </summary>
        private void Awake()
        {
            myRectTransform = GetComponent<RectTransform>();
            herodatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager;
            eventDispatcher = Common.Utilities.Singleton<EventDispatcher>.Instance;
            ownedHeroDictionary = Common.Utilities.Singleton<HeroManager>.Instance.ListHero;
            GenerateOwnGroupButtons();
            GenerateNotOwnGroupButtons();
            eventDispatcher.AddListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
            eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnRetoreData);
            eventDispatcher.AddListener<ReInitDataEvent>(HandleOnReInitData);
        }

        /// <summary>
        /// Tabs are set up in Start, which runs after Awake and after the first OnEnable.
        /// </summary>
        private void Start()
        {
            InitTabManager();
        }

        /// <summary>
        /// Full rebuild: destroy both groups, refresh the dictionary, regenerate the buttons and
        /// reset the tabs to tab 0.
        /// </summary>
        private void HandleOnReInitData(ReInitDataEvent @event)
        {
            DestroyButtons(ownedButtons);
            DestroyButtons(notOwnedButtons);
            ownedHeroDictionary = Common.Utilities.Singleton<HeroManager>.Instance.ListHero;
            GenerateOwnGroupButtons();
            GenerateNotOwnGroupButtons();
            InitTabManager();
        }

        private void HandleOnRetoreData(CloudDataRestoredEvent @event)
        {
            // A failed restore leaves the existing buttons untouched.
            if (@event.isSucceed)
            {
                DestroyButtons(ownedButtons);
                DestroyButtons(notOwnedButtons);
                ownedHeroDictionary = Common.Utilities.Singleton<HeroManager>.Instance.ListHero;
                GenerateOwnGroupButtons();
                GenerateNotOwnGroupButtons();
                InitTabManager();
            }
        }

        /// <summary>
        /// The null check skips entries whose objects are already destroyed, since Unity objects
        /// compare equal to null once destroyed. Destroy is deferred to the end of the frame, but
        /// the list is cleared immediately so the Generate methods start from empty.
        /// </summary>
        private void DestroyButtons(List<CollectionElementButton> buttons)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i] != null)
                {
                    Destroy(buttons[i].gameObject);
                }
            }
            buttons.Clear();
        }
        
        
#region Tab function
        
        [Header("Tabs Hanlder")]
        [SerializeField] private GameObject[] TabsObject = default;
        [SerializeField] private TabManager topTabManager = default;
        [SerializeField] private Sprite texturesOpenedTag = default;
        [SerializeField] private Sprite texturesClosedTag = default;
        
        /// <summary>
        /// Binds tab 0 and tab 1 to OpenTab and shows tab 0. Each rebuild calls this again.
        /// </summary>
        private void InitTabManager()
        {
            topTabManager.SetCallBack(0, () => { OpenTab(0); });
            topTabManager.SetCallBack(1, () => { OpenTab(1); });
            
            OpenTab(0);
        }

        /// <summary>
        /// Only the tab at index stays active. An index outside the array hides every tab.
        /// </summary>
        private void OpenTab(int index)
        {
            for (int i = 0; i < TabsObject.Length; i++)
            {
                TabsObject[i].SetActive(i == index);
            }
        }
        
#endregion Tab function

        private void OnDestroy()
        {
            // eventDispatcher stays null if Awake never ran, so the removal is skipped in that
            // case.
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
                eventDispatcher.RemoveListener<ReInitDataEvent>(HandleOnReInitData);
                eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnRetoreData);
            }
        }

        /// <summary>
        /// Reuses the acquired hero's existing button instead of creating one. A linear search
        /// takes the first not-owned button with that id, moves it to ownedButtons, and re-presents
        /// it as owned (full colour) under ownedGroupLayout. The hero is expected to be among the
        /// not-owned buttons.
        /// </summary>
        private void UpdateVisualLayoutOnDataChanged(AddHeroEvent @event)
        {
            //Subtract and remove the button of acquired hero
            ownedHeroDictionary = Common.Utilities.Singleton<HeroManager>.Instance.ListHero;

            CollectionElementButton heroButton = null;
            for (int i = 0; i < notOwnedButtons.Count; i++)
            {
                if (notOwnedButtons[i].HeroID == @event.HeroId)
                {
                    heroButton = notOwnedButtons[i];
                    notOwnedButtons.RemoveAt(i);
                    break;
                }
            }

            //Plus and add the button of acquired hero
            ownedButtons.Add(heroButton);
            heroButton.PresentHeroButton(@event.HeroId, ownedHeroDictionary[@event.HeroId].HeroType,
                herodatabaseManager.VisualCategory.HeroIconList[@event.HeroId], true, this, ownedGroupLayout);
        }

#region Group Layout

        /// <summary>
        /// Filled lazily by InstantiatePanelWithPath on the first detail open.
        /// </summary>
        private CollectionDetailPanelManager collectionDetailPanelManager = default;

        /// List generated collection element buttons
        [SerializeField] private CollectionElementButton buttonPrefab;
        /// <summary>
        /// Filled by the Generate methods and emptied by DestroyButtons.
        /// </summary>
        [SerializeField] private List<CollectionElementButton> ownedButtons = new List<CollectionElementButton>();
        [SerializeField] private List<CollectionElementButton> notOwnedButtons = new List<CollectionElementButton>();
        private HeroDatabaseManager herodatabaseManager = default;

        /// <summary>
        /// Number of active buttons in each group under the current type filter. The Show methods
        /// write these, and FixSizeGroupLayout reads them.
        /// </summary>
        private int ownedElementCount;
        private int notOwnedElementCount;

        [Space(20)]
        [Header("Detail Panel")]
        [SerializeField] private RectTransform detailRectTransform;

        [Space(10f)]
        [SerializeField] private UnityEngine.UI.Image[] imageTags = new UnityEngine.UI.Image[4];

        /// <summary>
        /// Together these drive the row arithmetic in FixSizeGroupLayout.
        /// </summary>
        [SerializeField] private int avatarCountPerLine = 6;
        [SerializeField] private int heightOfLine = 100;
        /// <summary>
        /// -1 means no tag is highlighted yet, so imageTags cannot be indexed with it. OnEnable
        /// handles that case separately.
        /// </summary>
        private int currentOpenedTag = -1;
        /// <summary>
        /// Reassigned to HeroManager.ListHero before each generation and on AddHeroEvent.
        /// </summary>
        private Dictionary<HeroId, BaseHero> ownedHeroDictionary = new Dictionary<HeroId, BaseHero>();

        [SerializeField] private RectTransform ownedGroupLayout;
        [SerializeField] private RectTransform notOwnedGroupLayout;
        [SerializeField] private RectTransform contentGroupLayout;

        [SerializeField] private RectTransform ownedRoot;
        [SerializeField] private RectTransform notOwnedRoot;

        /// <summary>
        /// Added once per group on top of its rows' height.
        /// </summary>
        private const int GroupHeaderHeight = 60;

        /// <summary>
        /// On the first enable there is no highlighted tag to un-highlight, so tag 0 is shown
        /// without swapping sprites. Later enables go through OpenHeroPanelWithTag(0), which
        /// restores the previous tag's closed sprite and shows every hero again.
        /// </summary>
        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
            
            if (currentOpenedTag < 0)
            {
                currentOpenedTag = 0;
                ShowCollectionHeroWithType(0);
            }
            else
            {
                OpenHeroPanelWithTag(0);
            }
        }

        /// <summary>
        /// Creates one button per ListHero entry, then presents them in dictionary order.
        /// ownedHeroDictionary is that same ListHero, assigned just before each call, so the counts
        /// line up.
        /// </summary>
        private void GenerateOwnGroupButtons()
        {
            var ownElementCount = Common.Utilities.Singleton<HeroManager>.Instance.ListHero.Count;
            CollectionElementButton button = null;

            for (int i = 0; i < ownElementCount; i++)
            {
                button = Instantiate(buttonPrefab);
                ownedButtons.Add(button);
            }

            var count = 0;
            foreach (var pair in ownedHeroDictionary)
            {
                ownedButtons[count].PresentHeroButton(
                    pair.Key,
                    ownedHeroDictionary[pair.Key].HeroType,
                    herodatabaseManager.VisualCategory.HeroIconList[pair.Key],
                    true,
                    this,
                    ownedGroupLayout);

                count++;
            }
        }

        private void GenerateNotOwnGroupButtons()
        {
            // With 40 heroes in the database and 12 owned, 28 buttons are created. The loop below
            // then fills exactly 28 only if every owned id is also in AllHero.
            var notOwnElementCount = herodatabaseManager.AllHero.Count - Common.Utilities.Singleton<HeroManager>.Instance.ListHero.Count;

            var totalHero = herodatabaseManager.AllHero;

            CollectionElementButton button = null;

            for (int i = 0; i < notOwnElementCount; i++)
            {
                button = Instantiate(buttonPrefab);
                notOwnedButtons.Add(button);
            }

            var count = 0;
            foreach (var pair in totalHero)
            {
                if (!Common.Utilities.Singleton<HeroManager>.Instance.ListHero.ContainsKey(pair.Key))
                {
                    notOwnedButtons[count].PresentHeroButton(
                        pair.Key,
                        totalHero[pair.Key].HeroType,
                        herodatabaseManager.VisualCategory.HeroIconList[pair.Key],
                        false,
                        this,
                        notOwnedGroupLayout);

                    count++;
                }
            }
        }

        /// <summary>
        /// Called by CollectionElementButton when a hero avatar is clicked.
        /// </summary>
        public void ShowDetailHeroInfo(HeroId heroID)
        {
            OpenDetailPanel(heroID);
        }

        /// <summary>
        /// heroTypeID indexes imageTags (4 by default) and selects the filter, so it must be 0–3.
        /// SetNativeSize resizes each image to its new sprite.
        /// </summary>
        public void OpenHeroPanelWithTag(int heroTypeID)
        {
            imageTags[currentOpenedTag].sprite = texturesClosedTag;
            imageTags[currentOpenedTag].SetNativeSize();
            currentOpenedTag = heroTypeID;
            imageTags[currentOpenedTag].sprite = texturesOpenedTag;
            imageTags[currentOpenedTag].SetNativeSize();
            ShowCollectionHeroWithType(heroTypeID);
        }

        private void ShowCollectionHeroWithType(int heroTypeID)
        {
            // 0 = all, 1 = strength, 2 = agility, 3 = intelligent. Any other value changes no
            // buttons but still resizes with the previous counts.
            switch (heroTypeID)
            {
                case (0):
                    ShowAllCollectionHeroes();
                    break;

                case (1):
                    ShowStrengthCollectionHeroes();
                    break;

                case (2):
                    ShowAgilityCollectionHeroes();
                    break;

                case (3):
                    ShowIntelligentCollectionHeroes();
                    break;
            }

            FixSizeGroupLayout();
        }

        /// <summary>
        /// HeroType.None activates every button, so the counts equal the list sizes.
        /// </summary>
        private void ShowAllCollectionHeroes()
        {
            ownedElementCount = 0;
            for (int i = 0; i < ownedButtons.Count; i++)
            {
                ownedButtons[i].ActivationWithGivenType(HeroType.None);
                ownedElementCount++;
            }

            notOwnedElementCount = 0;
            for (int i = 0; i < notOwnedButtons.Count; i++)
            {
                notOwnedButtons[i].ActivationWithGivenType(HeroType.None);
                notOwnedElementCount++;
            }
        }

        /// <summary>
        /// Only buttons that ActivationWithGivenType leaves active are counted. The agility and
        /// intelligent variants below follow the same pattern.
        /// </summary>
        private void ShowStrengthCollectionHeroes()
        {
            ownedElementCount = 0;
            for (int i = 0; i < ownedButtons.Count; i++)
            {
                if (ownedButtons[i].ActivationWithGivenType(HeroType.Strength))
                {
                    ownedElementCount++;
                }
            }

            notOwnedElementCount = 0;
            for (int i = 0; i < notOwnedButtons.Count; i++)
            {
                if (notOwnedButtons[i].ActivationWithGivenType(HeroType.Strength))
                {
                    notOwnedElementCount++;
                }
            }
        }

        private void ShowAgilityCollectionHeroes()
        {
            ownedElementCount = 0;
            for (int i = 0; i < ownedButtons.Count; i++)
            {
                if (ownedButtons[i].ActivationWithGivenType(HeroType.Agility))
                {
                    ownedElementCount++;
                }
            }

            notOwnedElementCount = 0;
            for (int i = 0; i < notOwnedButtons.Count; i++)
            {
                if (notOwnedButtons[i].ActivationWithGivenType(HeroType.Agility))
                {
                    notOwnedElementCount++;
                }
            }
        }

        private void ShowIntelligentCollectionHeroes()
        {
            ownedElementCount = 0;
            for (int i = 0; i < ownedButtons.Count; i++)
            {
                if (ownedButtons[i].ActivationWithGivenType(HeroType.Intelligent))
                {
                    ownedElementCount++;
                }
            }

            notOwnedElementCount = 0;
            for (int i = 0; i < notOwnedButtons.Count; i++)
            {
                if (notOwnedButtons[i].ActivationWithGivenType(HeroType.Intelligent))
                {
                    notOwnedElementCount++;
                }
            }
        }

        /// <summary>
        /// Rows = visible count / avatarCountPerLine + 1, using integer division. With 19 owned and
        /// 6 per line, that is 3 + 1 = 4 rows, or 400 at heightOfLine 100. An exact multiple such
        /// as 12 also adds a row (3 rows).
        /// </summary>
        private void FixSizeGroupLayout()
        {
            ownedGroupLayout.sizeDelta = new Vector2(
                ownedGroupLayout.sizeDelta.x, (ownedElementCount / avatarCountPerLine + 1) * heightOfLine);

            notOwnedGroupLayout.sizeDelta = new Vector2(
                notOwnedGroupLayout.sizeDelta.x, (notOwnedElementCount / avatarCountPerLine + 1) * heightOfLine);

            // Each group's total adds the 60 header. With the numbers above, the owned group is
            // 460, and the not-owned root is placed at y = -45 - (45 + 400) = -490.
            var ownGroupHeight = (float) GroupHeaderHeight + (ownedElementCount / avatarCountPerLine + 1) * heightOfLine;
            var notOwnGroupHeight = (float) GroupHeaderHeight + (notOwnedElementCount / avatarCountPerLine + 1) * heightOfLine;

            //eg: Ownelements count = 19; avatarCountPerLine = 6 --> We have 3,17(line)...
            notOwnedRoot.anchoredPosition3D = new Vector3(notOwnedRoot.anchoredPosition3D.x,
                -45 - ((45 + (ownedElementCount / avatarCountPerLine + 1) * heightOfLine)));

            // The content height is the sum of both groups. For example, 19 owned and 10 not owned
            // give 460 + (60 + 200) = 720.
            contentGroupLayout.sizeDelta = new Vector2(
                contentGroupLayout.sizeDelta.x, (ownGroupHeight + notOwnGroupHeight));
        }
#endregion Group Layout

#region Detail Part

        /// <summary>
        /// Sends the back-navigation event first, then calls onClosePanel if anything is
        /// subscribed.
        /// </summary>
        public void ClosePanel()
        {
            eventDispatcher.Dispatch(new BackToLastMenuScreenEvent());

            if (onClosePanel != null)
            {
                onClosePanel();
            }
        }

        private void StandardDetailPanelView()
        {
            Vector2 pos = new Vector2(0f, 0f);

            detailRectTransform.SetParent(myRectTransform);
            detailRectTransform.localPosition = pos;
            detailRectTransform.localScale = Vector3.one;
            detailRectTransform.sizeDelta = pos;
        }

        /// <summary>
        /// The detail manager is resolved first, the cover event then shows the detail
        /// RectTransform, and finally the hero's data is filled in.
        /// </summary>
        public void OpenDetailPanel(HeroId heroID)
        {
            //Assign local variable
            InstantiatePanelWithPath();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(
                detailRectTransform, true, true, 230f));

            //Show the visual hero
            collectionDetailPanelManager.ShowDetailHeroID(heroID);
        }

        /// <summary>
        /// Fetches the CollectionDetailPanelManager from detailRectTransform once and reuses it
        /// afterwards. Being virtual, subclasses can replace this.
        /// </summary>
        protected virtual void InstantiatePanelWithPath()
        {
            if (collectionDetailPanelManager == null)
            {
                collectionDetailPanelManager = detailRectTransform.GetComponent<CollectionDetailPanelManager>();
            }
        }

#endregion Detail Part
    }
}
