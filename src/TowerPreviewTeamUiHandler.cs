/*
 * Rebuilds the enemy team preview whenever a floor is tapped. While enabled it listens for
 * FloorClickEvent, turns the floor's hero list into BaseHero objects through the hero database,
 * and hands them to the enemy panel.
 */
using BossSystem.UiControler;
using Common.Utilities;
using Database;
using Gameplay;
using Hero.Manager;
using Hero.Models;
using Inventory.Models;
using System.Collections.Generic;
using Tower.Logic;
using Tower.UiControlder;
using Tutorial;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TowerPreviewTeamUiHandler : MonoBehaviour
{
    [SerializeField]
    private TeamPreviewPanel myTeamPreviewPanel;

    [SerializeField]
    private TeamPreviewPanel enemyTeamPreviewPanel;

    private HeroDatabaseManager heroDatabaseManager;

    private CompositeDisposable disposable = new CompositeDisposable();

    /// <summary>
    /// Caches the hero database manager in Awake, which Unity runs before OnEnable subscribes, so
    /// the click handler always finds it set.
    /// </summary>
    private void Awake()
    {
        heroDatabaseManager = DatabaseManager.Instance.HeroDatabaseManager;
    }

    private void OnEnable()
    {
        MessageBroker.Default.Receive<FloorClickEvent>().Subscribe(OnFloorClicked)
                .AddTo(disposable);
    }

    private void OnDisable()
    {
        // Clear disposes the subscription but keeps the container usable, so the next OnEnable can
        // subscribe again.
        disposable.Clear();
    }

    private void OnFloorClicked(FloorClickEvent floorClickEvent)
    {
        FloorData flData = TowerManager.Instance.GetFloorData(floorClickEvent.FloorId);

        List<MapSystem.Model.HeroDataInMap> listHeroInFloor = flData.ListHero;

        List<BaseHero> listher = new List<BaseHero>();

        foreach (var item in listHeroInFloor)
        {
            // Each map entry's id, star and level build one hero. A floor with no heroes gives the
            // panel an empty team.
            listher.Add(heroDatabaseManager.GetHero(
                item.Id,
                item.HeroStar,
                item.HeroLevel,
                null,
                null));
        }

        enemyTeamPreviewPanel.RefreshUi(listher);



    }
}
