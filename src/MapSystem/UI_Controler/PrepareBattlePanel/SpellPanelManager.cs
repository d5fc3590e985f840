/*
 * Manages the spell buttons before a battle: Awake sets each button's unlock state from player
 * data, and choosing a spell moves a ring marker onto it and writes the choice into the gameplay
 * parameters. The chosen index is also kept in GameSettingManager.selectedSpellIndex, so a panel
 * created later restores it in Awake. While enabled it listens for UnlockSpellEvent and unlocks
 * the matching button with its animation. Description requests go to the shared
 * SpellDescriptionPanel.
 */
using UnityEngine;
using MapSystem.UI_Controler.PrepareBattlePanel;
using MapSystem.LogicManager;
using Gameplay;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Spell;
using PlayerData;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
	public class SpellPanelManager : MonoBehaviour {

        [SerializeField]
        private SpellButton[] listSpell;
        [SerializeField]
        private SpellType selectedSpell;
        [SerializeField]
        private RectTransform ringMark;
        [SerializeField]
        private GameplayParameters gameplayParameter;

        [SerializeField]
        private SpellDescriptionPanel spellDescPanel;

        private PlayerManager playerManager;

        private EventDispatcher eventDispatcher;

        // Use this for initialization
        private void Awake()
        {
            playerManager = Singleton<PlayerManager>.Instance;
            ringMark.gameObject.SetActive(false);

            eventDispatcher = Singleton<EventDispatcher>.Instance;

            // Unlock states must be set before the stored selection is restored, because
            // SelectSpellIndex ignores locked buttons.
            InitData();

            if (GameSettingManager.selectedSpellIndex != -1)
            {
                SelectSpellIndex(GameSettingManager.selectedSpellIndex);
            }
        }

        /// <summary>
        /// Relies on Awake having set eventDispatcher, since Unity runs Awake before the first
        /// OnEnable on the same object.
        /// </summary>
        private void OnEnable()
        {
            eventDispatcher.AddListener<UnlockSpellEvent>(HandlerUnlockSpell);

        }

        private void OnDisable()
        {
            if(eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<UnlockSpellEvent>(HandlerUnlockSpell);
            }
        }

        #region EVENT HANDLER

        private void HandlerUnlockSpell(UnlockSpellEvent @event)
        {
            for(int i = 0; i < listSpell.Length; i++)
            {
                // The button is found by the spell it reports; only the first match is unlocked,
                // and an unknown spell changes nothing.
                if(listSpell[i].SelectThisSpell() == @event.Spell)
                {
                    listSpell[i].IsUnlock = true;
                    listSpell[i].PlayAnimationUnlock();
                    break;
                }
            }
        }

        #endregion

        private void InitData()
        {
            for (int i = 0; i < listSpell.Length; i++)
            {
                listSpell[i].Init(playerManager.IsSpellUnlock(listSpell[i].SelectThisSpell()));
            }
        }


        public void SelectSpellIndex(int index)
        {
            // A locked button is ignored; an index outside listSpell throws.
            if (listSpell[index].IsUnlock)
            {
                selectedSpell = listSpell[index].SelectThisSpell();
                ringMark.gameObject.SetActive(true);
                // Parenting the ring to the button and zeroing its anchored position places it at
                // the button's anchor point, so it moves with the button.
                ringMark.SetParent(listSpell[index].RectTransform);
                ringMark.anchoredPosition3D = Vector3.zero;
                gameplayParameter.SpellType = selectedSpell;
                GameSettingManager.selectedSpellIndex = index;

                eventDispatcher.Dispatch(new ToggleGameSettingEvent(ToggleSettingID.None));
            }
        }

        public void ShowSpellDescription(int spellIndex)
        {
            HideDescPanel();

            spellDescPanel.ShowDescription(listSpell[spellIndex].SpellVisual);
        }

        public void HideDescPanel()
        {
            spellDescPanel.Hide();
        }
    }
}
