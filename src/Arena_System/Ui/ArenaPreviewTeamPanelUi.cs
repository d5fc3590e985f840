/*
 * Shows the ally and enemy teams before an arena match and builds the gameplay data that starts
 * the fight. RefreshEnemyTeam fills the enemy preview, both players' names, points and avatars,
 * and the refind gold cost from enemyTeam and the PvPManager's season info. OnStart turns the
 * saved Arena team and enemyTeam into hero unit data in the shared GameplayParameters and
 * PartyDataGameplay assets, then loads the Gameplay scene. enemyTeam is assigned from outside, so
 * it must be set before either method runs. While enabled, the panel listens on the UniRx
 * MessageBroker for arena events to keep the refind cost current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Arena_System.Logic;
using Arena_System.Ui;
using Assets.Scripts.Arena_System.Logic;
using Assets.Scripts.Arena_System.Ui;
using BossSystem.UiControler;
using Common.Utilities;
using CommonComponents.Managers;
using Database;
using GameEvent;
using GameEvent.Events.Popup;
using Gameplay;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Inventory.LogicManger;
using Inventory.Models;
using Managers.Inventory;
using Services;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui
{
    public class ArenaPreviewTeamPanelUi : MonoBehaviour
    {
        [SerializeField] private TeamPreviewPanel allyTeamPreview;
        [SerializeField] private TeamPreviewPanel enemyTeamPreview;
        [Space(10)] [SerializeField] private GameplayParameters gameplayParameters;
        [SerializeField] private PartyDataGameplay partyAllyDataGameplay;
        [SerializeField] private PartyDataGameplay partyEnemyDataGameplay;
        [Space(10)] [SerializeField] private ArenaUserInfoUi playerInfoUi;
        [SerializeField] private ArenaUserInfoUi enemyInfoUi;
        [Space(10)] [SerializeField] private RectTransform pickTeamPanel;

        [Space(10)] [SerializeField] private Button teamupBtn;
        [Space(10)] [SerializeField] private Text goldForRefindText;

        /// <summary>
        /// Opponent heroes to preview and fight; public so a caller can set it, and both
        /// RefreshEnemyTeam and OnStart may replace it with the default arena team.
        /// </summary>
        [HideInInspector] public List<MinimalHeroData> enemyTeam;
        private HeroDatabaseManager heroDatabaseManager;
        private PvPManager          pvpManager;
        
        /// <summary>
        /// Holds the arena-event subscription made in OnEnable; OnDisable clears it, which disposes
        /// the subscription but leaves the container usable for the next OnEnable.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            teamupBtn.onClick.AddListener(OpenPanelPickTeam);
            pvpManager = GameSingleton.Instance.PvpManager;
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<ArenaEvents>().Subscribe(OnGetArenaEvent).AddTo(disposable);
        }

        private void OnGetArenaEvent(ArenaEvents arenaEvents)
        {
            // Only ChangeGoldRefindOpponent is handled; any other arena event is ignored.
            switch (arenaEvents.eventId)
            {
                case ArenaEvent.ChangeGoldRefindOpponent:
                    RefreshGoldRefind();
                    break;
            }
        }

        private void RefreshGoldRefind()
        {
            // The cost grows linearly with the number of finds so far: FindCount times the bonus
            // plus the base. With base 100, bonus 50 and FindCount 3 the label shows 250,
            // formatted with N0 so there are no decimals and large values get group separators.
            var refindCost = Singleton<ArenaManager>.Instance.GetArenaConfig().BaseGoldRefind;
            var bonusRefindCost = Singleton<ArenaManager>.Instance.GetArenaConfig().BonusGoldRefind;
            goldForRefindText.text = $"{Singleton<ArenaManager>.Instance.FindCount * bonusRefindCost + refindCost:N0}";
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        public void RefreshEnemyTeam()
        {
            // Fetched again in case this runs before Awake has set the field.
            if (pvpManager == null)
            {
                pvpManager = GameSingleton.Instance.PvpManager;
            }

            // An enemy hero carrying more than 6 items marks the whole team as invalid; the loop
            // stops at the first such hero.
            var hasCheatItem = false;
            foreach (var minimalHeroData in enemyTeam)
            {
                var items = minimalHeroData.items;
                if (items.Count > 6)
                {
                    hasCheatItem = true;
                    break;
                }
            }

            // The opponent is reported through the PvPManager and the preview falls back to the
            // database's default arena team.
            if (hasCheatItem)
            {
                pvpManager.ReportUserAsCheater(pvpManager.OpponentUID);
                enemyTeam = heroDatabaseManager.GetDefaultArenaTeam();
            }

            // A null or empty team shows an error popup and still refreshes the preview with an
            // empty list, so heroes from an earlier opponent are not left on screen.
            if (enemyTeam != null && enemyTeam.Count > 0)
            {
                enemyTeamPreview.RefreshUi(heroDatabaseManager.GetListBaseHero(enemyTeam));
            }
            else
            {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Enemy team data error!"));
                enemyTeamPreview.RefreshUi(new List<BaseHero>());
            }

            pvpManager = GameSingleton.Instance.PvpManager;
            var seasonInfo = pvpManager.OpponentSeasonInfo;

            var playerAvatar = GameSingleton.Instance.AvatarCollection.GetAvatar(pvpManager.PlayerSeasonInfo.avatarId);
            var enemyAvatar = GameSingleton.Instance.AvatarCollection.GetAvatar(seasonInfo.avatarId);
            playerInfoUi.Refresh(pvpManager.PlayerSeasonInfo.name, pvpManager.PlayerSeasonInfo.point.ToString(),
                playerAvatar);
            enemyInfoUi.Refresh(pvpManager.OpponentSeasonInfo.name, pvpManager.OpponentSeasonInfo.point.ToString(),
                enemyAvatar);

            // Recomputed on every enemy refresh so the label matches the current FindCount.
            RefreshGoldRefind();
        }

        public void OpenPanelPickTeam()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(pickTeamPanel);
        }

        /// <summary>
        /// Checks both teams, fills the shared gameplay assets for an arena match, spends stamina,
        /// resets FindCount and loads the Gameplay scene; if either team is empty it only shows a
        /// popup and touches none of the shared data.
        /// </summary>
        public void OnStart()
        {
            var playerStamina = 1;
            if (playerStamina > 0)
            {
                var heroesDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
                var team = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.GetTeam(TeamId.Arena);
                if (heroesDatabaseManager.IsEmptyTeam(team) || heroesDatabaseManager.IsEmptyTeam(enemyTeam))
                {
                    MessageBroker.Default.Publish(
                        new OpenMessagePopupEvent("Team/enemy is empty, setup your team before enter tower!"));
                }
                else
                {
                    var itemMgr      = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
                    var inventoryMgr = Singleton<InventoryManager>.Instance;

                    // Shared parameters and both party assets are cleared first so data from an
                    // earlier match does not carry over.
                    gameplayParameters.ClearData();
                    gameplayParameters.GameMode = GameMode.Arena;
                    gameplayParameters.gameplayBackground = GameplayBackground.Stadium;

                    partyAllyDataGameplay.ClearData();
                    partyEnemyDataGameplay.ClearData();
                    // Active arena buffs are stored on the ally party and also applied to each
                    // ally unit as it is built.
                    var buffActive = Singleton<ArenaManager>.Instance.GetListBuffActive();
                    partyAllyDataGameplay.listArenaBuff = buffActive;
                    foreach (var heroId in team)
                    {
                        // Empty slots in the saved team hold HeroId.None and are skipped.
                        if (heroId == HeroId.None) continue;
                        // The hero's items from the inventory are copied onto the owned hero
                        // before conversion so the unit reflects its current gear.
                        var heroItemsUseAlly = inventoryMgr.GetHeroItems(heroId).Values.ToList();
                        var heroAlly         = heroesDatabaseManager.GetHeroOwn(heroId);
                        heroAlly.HeroItems = heroItemsUseAlly;
                        partyAllyDataGameplay.listHeroes.Add(heroesDatabaseManager.GetHeroUnitData(heroAlly, buffActive));
                    }

                    // Opponent buffs are rejected if any buff type appears more than once; two
                    // entries with the same buff make FindAll return 2, and the whole list is
                    // replaced with an empty one.
                    var hasCheatBuff = false;
                    var buffs        = pvpManager.OpponentSeasonInfo.buff;
                    foreach (var buff in buffs)
                    {
                        var sameBuff = buffs.FindAll(arenaBuff => arenaBuff.buff == buff.buff);
                        if (sameBuff.Count > 1)
                        {
                            hasCheatBuff = true;
                            break;
                        }
                    }

                    if (hasCheatBuff)
                    {
                        buffs = new List<ArenaBuff>();
                    }

                    // Enemy buffs are resolved from the possibly emptied list, and each enemy hero
                    // is built from its id, star, level, item list and skill level with those
                    // buffs.
                    partyEnemyDataGameplay.listArenaBuff = heroesDatabaseManager.GetListBuffs(buffs);
                    foreach (var heroMinimalData in enemyTeam)
                    {
                        var itemList = heroMinimalData.items;
                        // The same 6-item limit applies here; one hero over it sets the flag,
                        // empties the enemy party and stops the loop, which sends the code into
                        // the fallback below.
                        if (itemList.Count <= 6)
                        {
                            var hero = heroesDatabaseManager.GetHero(heroMinimalData.id, heroMinimalData.star,
                                heroMinimalData.level,
                                itemMgr.GetItemList(itemList.ToArray()), heroMinimalData.skillLevel);
                            partyEnemyDataGameplay.listHeroes.Add(heroesDatabaseManager.GetHeroUnitData(hero, buffs));
                        }
                        else
                        {
                            hasCheatBuff = true;
                            partyEnemyDataGameplay.ClearData();
                            break;
                        }
                    }

                    // Fallback: the opponent is reported, the default arena team replaces
                    // enemyTeam, the PvPManager's arena buffs are set to an empty list, and each
                    // default hero is converted with ToHeroUnit, so no buffs are passed to it.
                    if (hasCheatBuff)
                    {
                        pvpManager.ReportUserAsCheater(pvpManager.OpponentUID);
                        enemyTeam = heroesDatabaseManager.GetDefaultArenaTeam();
                        buffs = new List<ArenaBuff>();
                        pvpManager.UpdateArenaBuff(buffs);
                        foreach (var heroMinimalData in enemyTeam)
                        {
                            var    itemList = heroMinimalData.items;
                            var    hero     = heroesDatabaseManager.GetHero(heroMinimalData.id, heroMinimalData.star, heroMinimalData.level, itemMgr.GetItemList(itemList.ToArray()), heroMinimalData.skillLevel);
                            var heroUnit = heroesDatabaseManager.ToHeroUnit(hero);            
                            partyEnemyDataGameplay.listHeroes.Add(heroUnit);
                        }
                    }

                    // Stamina is used and FindCount reset to 0 only on this path, so the next
                    // refind starts back at the base cost.
                    pvpManager.UseStamina();
                    Singleton<ArenaManager>.Instance.FindCount = 0;
                    StackSceneManager.Instance.LoadScene("Gameplay");
                    AnalyticsManager.LogEvent(AnalyticsEvent.ArenaGamePlay, "Enter Arena Gameplay Screen", 1);
                }
            }
            else
            {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Out of stamina!"));
            }
        }
    }
}
