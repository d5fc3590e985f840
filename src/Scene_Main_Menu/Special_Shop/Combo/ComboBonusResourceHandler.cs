/*
 * Lays out a combo's bonus resources in a fixed pool of slot handlers found under a container.
 * Each Refresh first hides every slot. It then shows slot i for bonus i, taking the badge style
 * from the combo data asset and the icon from the item database.
 */
namespace Scene_Main_Menu.Special_Shop.Combo
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using Scene_Main_Menu.Special_Shop.Data;
    using Database;
    public class ComboBonusResourceHandler : MonoBehaviour
    {
        [SerializeField]
        private RectTransform container;

        /// <summary>
        /// Replaced in Awake by the handlers found under the container, so Refresh must not run
        /// before Awake.
        /// </summary>
        private List<BonusItemUiHandler> bonusItemUi = new List<BonusItemUiHandler>();

        private void Awake()
        {
            bonusItemUi = container.GetListComponent<BonusItemUiHandler>();
        }

        public void Refresh(List<GameResource> bonusList, ShopComboItemData database)
        {
            var itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            Clear();
            for (var i = 0; i < bonusList.Count; i++ )
            {
                var item = bonusList[i];
                this.bonusItemUi[i].gameObject.SetActive(true);
                // The slot count must be at least bonusList.Count, because slot i is indexed
                // directly. Slots past the list stay hidden from Clear.
                this.bonusItemUi[i].Refresh(database.GetBonusVisual(item.type), item.value, itemDatabaseManager.GetResourceSpr(item.type));
            }
        }

        /// <summary>
        /// Hides every slot so leftovers from a previously shown combo with more bonuses do not
        /// remain visible.
        /// </summary>
        void Clear() {
            for(var i=0;i < bonusItemUi.Count; i++) {
                this.bonusItemUi[i].gameObject.SetActive(false);
            }
        }
    }
}
