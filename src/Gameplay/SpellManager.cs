/*
 * Chooses the player's spell in Campaign mode and links it to the spell button. Start finds the
 * spell type from the gameplay parameters, gives its icon to the button image and initialises it.
 * OnTriggerSpell casts it and clears the spell tutorial step. Win or loss stops the spell image
 * from taking raycasts.
 */
using Tutorial;
using UnityEngine;
using UnityEngine.UI;
namespace Gameplay
{
    public class SpellManager : MonoBehaviour
    {
        #region Inspector
        [SerializeField] private GroupButtonSkill spellButton;
        [HeaderAttribute("Spells")]
        [SerializeField] private SpellSkill[] listSpells;
        #endregion
        private SpellSkill selectedSpell;

        [SerializeField] private Image imageSpell;
        void Start()
        {
            // Outside Campaign no spell is chosen and no event is subscribed, so OnTriggerSpell
            // does nothing.
            if (GameplayComponentCacher.Instance.GameplayParameters.GameMode != GameMode.Campaign)
            {
                return;
            }

            GetPlayerSpell();
            GameplayManager.Instance.gameEvent += Instance_gameEvent;
        }

        void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch(gameEvent)
            {
                case EGameplayEvents.AllyWin:
                case EGameplayEvents.AllyLose:
                    imageSpell.raycastTarget = false;
                    break;
            }
        }

        private void GetPlayerSpell()
        {
            SpellType playerChoice = GameplayComponentCacher.Instance.GameplayParameters.SpellType;

            if (playerChoice == SpellType.None)
            {
                // With no spell chosen the button is hidden and selectedSpell stays null.
                spellButton.gameObject.SetActive(false);
                return;
            }
            

            // The first entry whose type matches wins. listSpells needs an entry for every type
            // that can be chosen, because InitSpell below is called on the result without a null
            // check.
            for (int i = 0; i < listSpells.Length; i++)
            {
                if (listSpells[i].Spell == playerChoice)
                {
                    selectedSpell = listSpells[i];
                    imageSpell.sprite = listSpells[i].SpellIcon;
                    break;
                }
            }

            selectedSpell.InitSpell(spellButton);
            spellButton.gameObject.SetActive(true);
            
        }

        public void OnTriggerSpell()
        {
            if (selectedSpell != null)
            {
                selectedSpell.OnTriggerController();
                // Sent even when the spell is on cooldown and the cast is ignored.
                GameEvent.EventDispatcherPortal.Dispatch(new TutorialClearStepsEvent(TutorialType.UseSpell));
            }
        }
    }
}
