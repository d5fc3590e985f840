/*
 * Fills the home screen with the first team hero and the creep team slots. The fill happens each
 * time the screen is enabled and again when cloud data is restored. The hero is handed to a
 * HeroVisualUIManager, which redraws itself. Each creep slot UI is either cleared or given the
 * matching creep model and visual. While the screen is active, pressing back loads the Home scene.
 */
using System.Collections.Generic;
using Hero.Manager;
using UnityEngine;
using CommonComponents.Managers;
using CreepSystem.Manager;
using CreepSystem.Models;
using DG.Tweening;
using Hero.Models;
using Common.Utilities;
using Database;
using GameEvent;
using UI;

namespace Hero.UI_Controler
{
    public class HomeScreenHeroVisualContainer : MonoBehaviour
    {

        [SerializeField] private RectTransform gameModePickerPopup;
        
        [SerializeField] private HeroVisualUIManager _heroSlotVisual;
        [SerializeField] private Transform _creepVisualContainer;

        private HeroManager _heroManager;
        private CreepDatabaseManager _creepDatabaseManager;
        [SerializeField] private List<CreepSlotVisualUi> _creepVisualUis = new List<CreepSlotVisualUi>();
        private EventDispatcher eventDispatcher;
        
        private void Awake()
        {
            _heroManager = Singleton<HeroManager>.Instance;
            _creepDatabaseManager = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;
            eventDispatcher = Singleton<EventDispatcher>.Instance;
        }

        private void OnEnable()
        {
            RefrehUi();
            RefreshCreepSlot();
            
            eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnDataRestored);
            
            // The back handler is registered together with this gameObject, which ties it to this
            // screen.
            ApplicationHandler.AddBackPressListenner(BackToHome, gameObject);
        }
        
        private void BackToHome()
        {
            CommonComponents.Managers.StackSceneManager.Instance.LoadScene("Home", false, true, null, 0f);
        }

        private void OnDisable()
        {
            if (eventDispatcher != null)
            {
                // Only the restore listener is removed here. The back-press registration is left
                // to ApplicationHandler and the owning gameObject.
                eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnDataRestored);
            }
        }

        private void HandleOnDataRestored(CloudDataRestoredEvent restoredEvent)
        {
            RefrehUi();
            RefreshCreepSlot();
        }

        private void RefrehUi()
        {
            // Uses the first entry of the team list. The Hero setter on the visual schedules its
            // own refresh.
            var heroId = _heroManager.ListHeroInTeam[0];
            var hero = _heroManager.GetHero(heroId);
            _heroSlotVisual.Hero = hero;
        }
        
        private void RefreshCreepSlot()
        {
            List<CreepId> creeps = _creepDatabaseManager.PlayerCreepData.TeamList;

            // Iterates over the UI slots, not the team list, so TeamList must hold at least as
            // many entries as there are slot UIs.
            for (var i = 0; i < _creepVisualUis.Count; i++)
            {
                var creepSlot = creeps[i];
                var slotUi = _creepVisualUis[i];
                // An empty team slot clears its visual, id and selection, so stale creeps from an
                // earlier fill do not remain.
                if (creepSlot == CreepId.None)
                {
                    slotUi.ClearVisual();
                    slotUi.CreepId = CreepId.None;
                    slotUi.IsSelected = false;
                }
                else
                {
                    var visual = _creepDatabaseManager.CreepVisualList[creepSlot];
                    var creepModel = _creepDatabaseManager.GetCreep(creepSlot);

                    // The slot's id is taken from the loaded creep model rather than the team list
                    // entry.
                    slotUi.CreepId = creepModel.CreepId;
                    slotUi.SetVisual(creepModel, visual, false, false);
                }
            }
        }
    }
}
