using Common.Utilities;
using GameEvent;
using GameEvent.Events.Spell;
using Gameplay;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Spell.Logic
{
    // Offers a locked spell for the resource its database entry names; buying unlocks it for good.
    public class PopupUnlockSpell : MonoBehaviour
    {
        [SerializeField] private SpellDatabase spellDatabase;
        [SerializeField] private Image imgSpellIcon;
        [SerializeField] private Text txtPrice;
        [SerializeField] private Button btnUnlock;

        private SpeelDataItem spell;

        public void Refresh(SpellType type)
        {
            spell = spellDatabase.data.Find(d => d.type == type);
            imgSpellIcon.sprite = spell.spellIcon;
            txtPrice.text = spell.unlockValue.ToString();
            btnUnlock.interactable = !Singleton<PlayerManager>.Instance.IsSpellUnlock(type);
        }

        public void OnUnlockClicked()
        {
            var playerManager = Singleton<PlayerManager>.Instance;
            if (!playerManager.ConsumeResourceValue(spell.unlockType, -spell.unlockValue, true)) return;
            playerManager.UnlockSpell(spell.type);
            btnUnlock.interactable = false;
            EventDispatcherPortal.Dispatch(new UnlockSpellEvent(spell.type));
            EventDispatcherPortal.ShowUIWithCoverEvent(transform as RectTransform, false, true, 230f);
        }
    }
}
