/*
 * Serializable shop entry that sells an amount of one player resource. It stores the resource type
 * and amount, a payment type with its price, an image, and base, bonus and sale numbers. On a
 * completed purchase it credits the amount of that resource to the player through the player
 * manager. Only type and value feed the purchase. The other fields are just stored and exposed
 * through properties, and saleValue has only a getter. Instances are edited inside
 * ResourceShopData assets.
 */
using UnityEngine;
using PlayerData;
using Common.Utilities;
using GameEvent.Events;
using Scene_Main_Menu.Special_Shop;
using System;

[Serializable]
public class ResourceShopItem : IShopItem
{
    [SerializeField]
    private string id;
    [SerializeField]
    private PlayerResourceType type;
    /// <summary>
    /// Amount credited on purchase; Value exposes it.
    /// </summary>
    [SerializeField]
    private int value;
    [SerializeField]
    private PaymentType playmentType;
    [SerializeField]
    private int payValue;
    [SerializeField]
    private Sprite itemImg;
    [SerializeField]
    private int baseValue;
    [SerializeField]
    private int bonusValue;
    /// <summary>
    /// Exposed through SaleValue without a setter, so it can only be changed in the inspector.
    /// </summary>
    [SerializeField]
    [Space(10)]
    private int saleValue;

    public int SaleValue
    {
        get
        {
            return saleValue;
        }
    }

    public int BaseValue
    {
        get
        {
            return baseValue;
        }

        set
        {
            this.baseValue = value;
        }
    }

    public int BonusValue
    {
        get
        {
            return bonusValue;
        }

        set
        {
            this.bonusValue = value;
        }
    }

    public string Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public PlayerResourceType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }



    public int Value
    {
        get
        {
            return this.value;
        }

        set
        {
            this.value = value;
        }
    }

    public PaymentType PaymentType
    {
        get
        {
            return this.playmentType;
        }
        set
        {
            this.playmentType = value;
        }
    }

    public int PayValue
    {
        get
        {
            return this.payValue;
        }
        set
        {
            this.payValue = value;
        }
    }

    public Sprite ItemImg
    {
        get
        {
            return itemImg;
        }

        set
        {
            itemImg = value;
        }
    }

    /// <summary>
    /// Passes a positive value, which adds to the resource. ShopPanelManager passes negative
    /// amounts to subtract.
    /// </summary>
    public void OnPurchaseCompleted()
    {
        Singleton<PlayerManager>.Instance.ConsumeResourceValue(type, value, true);
    }
}
