using System.Linq;
using CommonComponents.UiControler;
using Hero.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    // A hero's name, level and stats (items included), one TextAttributeUi row a stat.
    public class HeroInfoUi : MonoBehaviour
    {
        [SerializeField] private Text textName;
        [SerializeField] private Text textLevel;
        [SerializeField] private Transform attributeContainer;
        [SerializeField] private GameObject skillButtons;

        public BaseHero Hero { get; set; }

        public void RefreshUi(bool showSkillButton = false)
        {
            if (skillButtons != null) skillButtons.SetActive(showSkillButton);
            if (Hero == null) return;
            if (textName != null) textName.text = Hero.HeroName;
            if (textLevel != null) textLevel.text = Hero.HeroLevel.ToString();
            if (attributeContainer == null) return;
            var attributes = (Hero.GetHeroBaseAttribute() + Hero.GetAttributeItemBouns()).GetAttributeDisplay().ToList();
            for (int i = 0; i < attributeContainer.childCount; i++)
            {
                var row = attributeContainer.GetChild(i).GetComponent<TextAttributeUi>();
                if (row == null) continue;
                if (i < attributes.Count) row.RefreshUi(attributes[i].Key, attributes[i].Value.value + attributes[i].Value.unit);
                else row.Clear();
            }
        }

        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
