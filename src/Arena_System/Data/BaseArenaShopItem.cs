/*
 * Base shop entry that holds a serialized medal price. Until a subclass overrides them, its
 * virtual defaults make an entry unavailable, nameless and inert.
 */
namespace Arena_System.Data
{
	[System.Serializable]
	public class BaseArenaShopItem
	{
		[UnityEngine.SerializeField]
		protected int price;

		public int Price { get => price; set => price = value; }

		public virtual void OnItemPurchase()
		{
			
		}

		public virtual bool IsAvaiable(bool showMessage = false)
		{
			return false;
		}

		public virtual string GetDisplayName()
		{
			return string.Empty;
		}

		public virtual string GetDetail()
		{
			return string.Empty;
		}

        public virtual void RequestPurchaseItem()
        {
        }
    }
}
