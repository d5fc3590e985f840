using Common.Utilities;
using Gameplay;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Spell.Logic
{
    // Shows a spell with the price its database entry names, its button on while the spell is locked.
    public class PopupUnlockSpell : MonoBehaviour
    {
        [SerializeField] private SpellDatabase spellDatabase;
        [SerializeField] private Image imgSpellIcon;
        [SerializeField] private Text txtPrice;
        [SerializeField] private Button btnUnlock;

        public void Refresh(SpellType type)
        {
            var spell = spellDatabase.data.Find(d => d.type == type);
            imgSpellIcon.sprite = spell.spellIcon;
            txtPrice.text = spell.unlockValue.ToString();
            btnUnlock.interactable = !Singleton<PlayerManager>.Instance.IsSpellUnlock(type);
        }
    }
}
