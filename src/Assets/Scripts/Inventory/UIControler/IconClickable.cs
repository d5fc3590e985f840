using Common.Utilities;
using Database;
using GameEvent.Events;
using Hero.Data;
using Hero.Models;
using Inventory.Models;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Inventory.UIControler
{
    // An item (or hero) icon with its amount; a click publishes ItemClickEvent for the shown item.
    public class IconClickable : MonoBehaviour
    {
        [SerializeField] protected Image icon;
        [SerializeField] protected Text textValue;

        public ActionType ActionType;

        public BaseItem Item { get; protected set; }

        protected virtual void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(OnItemClick);
        }

        public void ShowIcon(int itemId, int value = 0)
        {
            var database = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
            var item = database.GetItemById(itemId);
            Item = item == null ? null : item.GetCopy();
            if (Item != null && value > 0) Item.ItemValue = value;
            var visual = database.GetItemVisual(itemId);
            if (icon != null) icon.sprite = visual == null ? null : visual.Icon;
            if (textValue != null) textValue.text = value > 0 ? value.ToString() : string.Empty;
        }

        public void ShowIcon(BaseItem item, int value = 0)
        {
            ShowIcon(item.ItemId, value);
        }

        // A recipe material: what the player has out of what is needed.
        public void ShowMaterialIcon(BaseItem item, int needValue)
        {
            ShowIcon(item.ItemId);
            Item = item;
            if (textValue != null) textValue.text = item.ItemValue + "/" + needValue;
        }

        public void ShowIcon(ItemIdWithvalue item)
        {
            ShowIcon(item.ItemId, item.ItemValue);
        }

        public void ShowIcon(HeroId heroId, int star, int level)
        {
            Item = null;
            var visual = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.GetHeroVisual(heroId);
            if (icon != null) icon.sprite = visual == null ? null : visual.HeroIcon;
            if (textValue != null) textValue.text = "Lv." + level;
        }

        public void ShowIcon(MinimalHeroData hero)
        {
            ShowIcon(hero.id, hero.star, hero.level);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void OnItemClick()
        {
            if (Item != null)
            {
                MessageBroker.Default.Publish(new ItemClickEvent {Item = Item, ItemId = Item.ItemId, SlotId = -1, Type = ActionType});
            }
        }
    }
}
