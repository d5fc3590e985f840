/*
 * Shows one hero's level and exp bar while a bonus exp amount is added. ShowHeroExpBonus saves the
 * predicted level and exp to HeroManager at once and then replays the gain on the bar. After a 0.8
 * s pause, CalcualteDataAndPlayAnimationLevelup and PlayAnimationFillLevelbar call each other
 * through the tween's OnComplete. The bar fills once for each level gained and once more for the
 * remainder. The fields hold the running state of that chain.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using Database;
using DG.Tweening;
using GameConfigs;
using GameSetting;
using Hero.Config;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
  public class HeroExpBonusSlot : MonoBehaviour
  {
    [SerializeField] private Image imgAvatar;
    [SerializeField] private Image expBar;
    [SerializeField] private Text textLevel;
    [SerializeField] private HeroStarManager starShower;
    [SerializeField] private Text textLevelNotify;
    
    private bool isShowLevelUp;
    private int currentLevel;
    private int currentExp;
    private int star;
    
    private int _totalExp;
    private int _totalLevelGain;
    private LevelFormula _levelFormula;
    private float effectDuration;

    /// <summary>
    /// Initialize Hero avatar, stars, etc.
    /// </summary>
    /// <param name="heroID">Ref Hero datatype</param>
    /// <param name="bonusExp">Bonus exp</param>
    public void ShowHeroExpBonus(HeroId heroID, int bonusExp)
    {
      // HeroId.None hides the slot and skips all other work.
      gameObject.SetActive(heroID != HeroId.None);
      if (heroID == HeroId.None)
      {
        return;
      }
      
      HeroDatabaseManager heroDatabase = DatabaseManager.Instance.HeroDatabaseManager;
      _levelFormula = heroDatabase.LevelFormula;
      var heroData = HeroManager.Instance.GetHero(heroID);
      
      //Present visual
      imgAvatar.sprite = heroDatabase.VisualCategory.HeroIconList[heroID];
      star = heroData.HeroStar;
      starShower.SetStar(star);
      currentLevel = heroData.HeroLevel;
      // Colors are indexed by star - 1, so star must be at least 1.
      var color = heroDatabase.VisualCategory.HeroColors[star - 1];
      textLevel.text = CommonStaticFields.NumberToString(currentLevel);
      textLevel.color = color;
      
      // A hero already at max level gets a full bar and the max-level label, and no exp is added
      // or saved.
      if (currentLevel == GameConfigManager.Instance.GetValue().HERO_LEVEL_MAX)
      {
        textLevelNotify.text = GameSettingManager.GetString("LevelMax Word");
        textLevelNotify.gameObject.SetActive(true);
        expBar.fillAmount = 1f;
        return;
      }
      //Calculate and update data
      currentExp = heroData.HeroExp;
      _totalExp = bonusExp + currentExp;
      PredictLevelStruct levelStruct = _levelFormula.LevelPredict(star, currentLevel, currentExp, bonusExp);
      HeroManager.Instance.SetLevel(heroID, levelStruct.LevelPredict, levelStruct.ExpPredict);
      _totalLevelGain = levelStruct.LevelPredict - currentLevel;
      // Each bar fill runs for 1 / levels-gained seconds, so a four-level gain fills each bar in
      // 0.25 s. With no level gained, the single fill takes 1 s.
      effectDuration = 1f / (_totalLevelGain > 0 ? _totalLevelGain : 1);
      StartCoroutine(DoPresentBonusEffect());
    }

    private IEnumerator DoPresentBonusEffect()
    {
      int expNextLevel = _levelFormula.GetExpForLevel(star, currentLevel + 1);
      expBar.fillAmount = (float)currentExp / (float)expNextLevel;
      yield return CommonStaticFields.WaitForSeconds(0.8f);
      CalcualteDataAndPlayAnimationLevelup();
    }

    private void CalcualteDataAndPlayAnimationLevelup()
    {
      textLevel.text = CommonStaticFields.NumberToString(currentLevel);
      if (currentLevel == GameConfigManager.Instance.GetValue().HERO_LEVEL_MAX)
      {
        textLevelNotify.text = GameSettingManager.GetString("LevelMax Word");
        textLevelNotify.gameObject.SetActive(true);
        return;
      }

      // _totalExp reaches 0 after the last partial fill, which ends the chain here.
      if (_totalExp == 0)
        return;

      if (isShowLevelUp)
      {
        textLevelNotify.text = GameSettingManager.GetString("LevelUp Word");
        textLevelNotify.gameObject.SetActive(true);
      }

      int expNextLevel = _levelFormula.GetExpForLevel(star, currentLevel + 1);
      float startValue = 0f;
      float endValue = 0f;
      startValue = (float)currentExp / (float)expNextLevel;
      expBar.fillAmount = startValue;
      // Example: currentExp 30, bonus 100 and next-level threshold 80 give _totalExp 130, which is
      // not below 80. The bar fills from 30/80 to full, 50 remains and the level rises. The next
      // call, with a threshold of say 100, fills 0 to 0.5 and sets _totalExp to 0.
      if (_totalExp < expNextLevel)
      {
        endValue = (float) _totalExp / (float) expNextLevel;
        _totalExp = 0;
      }
      else
      {
        endValue = 1;
        currentExp = 0;
        _totalExp -= expNextLevel;
        currentLevel++;
        isShowLevelUp = true;
      }
      
      PlayAnimationFillLevelbar(startValue, endValue);
    }

    public void PlayAnimationFillLevelbar(float startValue, float endValue)
    {
      expBar.fillAmount = startValue;
      expBar.DOFillAmount(endValue, effectDuration).OnComplete(CalcualteDataAndPlayAnimationLevelup);
    }
  }

}
