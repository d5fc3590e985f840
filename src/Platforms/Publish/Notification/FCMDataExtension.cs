/*
 * Provides a shared vocabulary for push-notification payloads. FCMKey names the data fields,
 * grouped by the notification kind that uses them. NorificationId numbers the notification kinds.
 * IFCMNotification lets an implementer supply the player id.
 */
namespace Platforms.Publish.Notification
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting a member mid-list
    /// renumbers every later key; for example, NotificationType is currently 7.
    /// </summary>
    public enum FCMKey
    {
        //----------LEVEL-UP HERO----------
        //HERO name
        HeroId,
        //Level
        HeroLevel,
        //Star
        HeroStar,

        //----------LEVEL-UP HERO SKILL----------
        //HERO name
        //HeroID
        // SKILL id
        HeroSkillLevel,

        //----------CRAFT EQUIPMENT----------
        //ITEM id
        ItemId,
        //COMBO id
        ComboId,

        //----------Time Expr ---------
        TimeExpr,

        //----------SCHEDULED----------
        //NOTIFICATION TYPE
        NotificationType,

        //-----------3991 Resource Pack------------
        ListPackId,
        ListPackValue,
        ListPackType,
        ListSaleValue,
        SaleEventId,
        SaleTime,

        //-----------Hot Sale -------------
        ResourceType,
        ResourceValue,
    }

    public interface IFCMNotification
    {
        string GetPlayerId();
    }

    /// <summary>
    /// The explicit values keep each id fixed even if members are reordered, and Default (0) is
    /// what an unset field holds.
    /// </summary>
    public enum NorificationId
    {
        Default = 0,

        RestoreHero = 1,
        RestoreCombo = 2,



        //------Event---------
        EventGiveAwayItem5Star = 3,
        EventGiveAwayHero = 4,
        EventGiveAwayGem = 5,


        //------3991 Resource Pack-------
        EventSelloffHeroPack = 6,
        EventSelloffGoldPack = 7,
        EventSelloffGemPack = 8,
        EventSelloffFirstPurchase = 9,

        //------Hot Sale Packet-------
        AddResource = 10,
        AddItem = 11
    }
}
