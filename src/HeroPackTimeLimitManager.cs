/*
 * Owns the limited-time hero pack data and answers whether the offer as a whole and each pack are
 * available. The database asset is loaded in Start, so the accessors that read the list depend on
 * Start having run. Whether the offer is shown comes from a remote setting. Each pack's
 * availability combines hero ownership with the pack's lifetime.
 */
using System.Collections.Generic;
using UnityEngine;
using DradaNo.SubEvents.HeroPackWithLimitTime.Data;
using Common.Utilities;
using GameConfigs;
using PlayerData;
using DradaNo.SubEvents.HeroPackWithLimitTime.Ui;

/// <summary>
/// Published after a pack has been granted; it carries no data.
/// </summary>
public class HeroTimeLimitPurchasedEvent
{

}

public class HeroPackTimeLimitManager : Singleton<HeroPackTimeLimitManager>
{
    private DradaNo.SubEvents.HeroPackWithLimitTime.Data.HeroPackLimitTimeDatabase database;
    private string databasePath = "Data/Events/HeroPackLimitTimeDatabase";
    public void WarmUp()
    {
    }

    private void Start()
    {
        InitData();
    }

    private void InitData()
    {
        database = Utilities.LoadScriptableObject<DradaNo.SubEvents.HeroPackWithLimitTime.Data.HeroPackLimitTimeDatabase>(databasePath);
    }

    #region API
    public List<DradaNo.SubEvents.HeroPackWithLimitTime.Data.HeroPackTimeLimitItem> GetHeroComboData()
    {
        return database.ComboDataList;
    }

    public bool GetActiveStatusFromRemoteConfig()
    {
        // Reads the remote flag named by the game config, and returns false when the key is
        // absent.
        return RemoteSettings.GetBool(Singleton<GameConfigManager>.Instance.Config.IS_SHOW_NOEL_HERO_PACK, false);
    }

    public int GetNumberAvailablePackage()
    {
        var heroManager = Singleton<Hero.Manager.HeroManager>.Instance;
        var count = 0;
        // Counts the packs whose hero the player does not own and whose LifeTime.IsBetweenRange
        // accepts the current local DateTime.Now ticks.
        foreach(var item in database.ComboDataList)
        {
            if(heroManager.IsContainHero(item.HeroData.id) == false)
            {
                if(item.LifeTime.IsBetweenRange(System.DateTime.Now.Ticks))
                {
                    count++;
                }
            }
        }

        return count;
    }

    public bool IsPackageAvaiable(HeroPackTimeLimitItem package)
    {
        var heroManager = Singleton<Hero.Manager.HeroManager>.Instance;

        return heroManager.IsContainHero(package.HeroData.id) == false
            && package.LifeTime.IsBetweenRange(System.DateTime.Now.Ticks);
    }
    #endregion
}
