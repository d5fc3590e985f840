/*
 * One selectable boss icon in the boss list. Its Id indexes both the boss list passed to RefreshUi
 * and the per-boss HP data, so Id must be set before RefreshUi. RefreshUi shows the boss sprite
 * and star count, and adds a grey killed cover when HP is zero or below. Clicking an unselected
 * icon marks it selected and dispatches DailyBossIconClicked with its Id, which BossSceneManager
 * uses to switch the current boss.
 */
using System.Collections.Generic;
using BossSystem.Data;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Boss;
using Hero.UI_Controler;
using UnityEngine;
using UnityEngine.UI;

namespace BossSystem
{
    public class DailyBossIconUi : MonoBehaviour
    {
        [SerializeField] private HeroStarManager _starManager;
        [SerializeField] private Image _bossIcon;
        [SerializeField] private GameObject _bossKilledCover;
        [SerializeField] private GameObject _bossSelectedRing;
        [SerializeField] private Button _bossClickHandler;


        private BossDatabaseManager _bossDatabaseManager;

        private bool _isSelected;
        private int _id;
        private int _star;
        private BossId bossId;

        public BossId BossId {
            get { return bossId; }
            set { bossId = value; }
        }

        public int Id {
            get { return _id; }
            set { _id = value; }
        }

        public int Star {
            get { return _star; }
            set { _star = value; }
        }

        /// <summary>
        /// The setter also toggles the selection ring when one is assigned.
        /// </summary>
        public bool IsSelected {
            get { return _isSelected; }
            set {
                _isSelected = value;
                if (_bossSelectedRing != null)
                    _bossSelectedRing.SetActive(_isSelected);
            }
        }

        private void Awake() {
            _bossDatabaseManager = Singleton<DatabaseManager>.Instance.BossDatabaseManager;
            _bossClickHandler.onClick.AddListener(OnIconClicked);
        }

        public void RefreshUi(List<BossModel> bossList, BossType type = BossType.DailyBoss) {
            var dailybossdData = new DailyBossdData();
            // _id is used as the index into both the given list and the matching HP data list.
            BossModel bossModel = bossList[_id];
            switch (type) {
                case BossType.WorldBoss:
                    break;
                case BossType.DailyBoss:
                    // Only daily and event bosses read stored HP; the other types keep the freshly
                    // made data object.
                    dailybossdData = _bossDatabaseManager.BossData.DailyBossdDataList[_id];
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    dailybossdData = _bossDatabaseManager.BossData.EventBossData[_id];
                    break;
            }
            var bossVisual = _bossDatabaseManager.BossVisuals[bossModel.BossId];
            _star = bossModel.Star;
            _bossIcon.sprite = bossVisual.Icon;
            _bossKilledCover.SetActive(dailybossdData.CurrentHp <= 0);
            if (dailybossdData.CurrentHp <= 0)
                _bossIcon.color = new Color32(98, 98, 98, 255);
            else
                _bossIcon.color = new Color(255, 255, 255);

            _starManager.SetStar(_star);
            // The ring follows _isSelected, which the click handler sets without touching the
            // ring.
            _bossSelectedRing.SetActive(_isSelected);
        }

        private void OnIconClicked() {
            // Clicks on an icon that is already selected are ignored.
            if (!IsSelected) {
                // The field is set directly rather than through IsSelected, so the ring is not
                // shown by this click.
                _isSelected = true;
                Singleton<EventDispatcher>.Instance.Dispatch(new DailyBossIconClicked(_id));
            }
        }
    }
}
