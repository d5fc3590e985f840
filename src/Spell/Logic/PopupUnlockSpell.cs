using Common.Utilities;
using GameEvent;
using GameEvent.Events.Spell;
using Gameplay;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Spell.Logic
{
    // Shows a spell with the price its database entry names, its button on while the spell is locked;
    // the button pays the price, unlocks the spell and tells the spell panel.
    public class PopupUnlockSpell : MonoBehaviour
    {
        [SerializeField] private SpellDatabase spellDatabase;
        [SerializeField] private Image imgSpellIcon;
        [SerializeField] private Text txtPrice;
        [SerializeField] private Button btnUnlock;

        private SpeelDataItem spell;

        private void Awake()
        {
            btnUnlock.onClick.AddListener(OnUnlockClicked);
        }

        public void Refresh(SpellType type)
        {
            spell = spellDatabase.data.Find(d => d.type == type);
            imgSpellIcon.sprite = spell.spellIcon;
            txtPrice.text = spell.unlockValue.ToString();
            btnUnlock.interactable = !Singleton<PlayerManager>.Instance.IsSpellUnlock(type);
        }

        private void OnUnlockClicked()
        {
            var playerManager = Singleton<PlayerManager>.Instance;
            if (!playerManager.IsValueVaild(spell.unlockType, spell.unlockValue, true)) return;
            playerManager.ConsumeResourceValue(spell.unlockType, -spell.unlockValue);
            playerManager.SetSpellUnlock(spell.type);
            btnUnlock.interactable = false;
            EventDispatcherPortal.Dispatch(new UnlockSpellEvent(spell.type));
        }
    }
}
