/*
 * Shows a panel with each party hero's campaign exp bonus. Start fills one HeroExpBonusSlot per
 * hero in the ally party, then slides the slot group to y -200 over 0.4 s. It holds for 2.7 s,
 * slides the group to -450 and deactivates the panel half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
  /// <summary>
  /// Class for controlling Exp Gain Campaign panel
  /// </summary>
  public class ExpBonusPanelController : MonoBehaviour
  {
    [SerializeField] private HeroExpBonusSlot[] heroSlots;
    [SerializeField] private RectTransform groupSlots;
    private PartyDataGameplay allyPartyData;

    private IEnumerator Start()
    {
      allyPartyData = GameplayComponentCacher.Instance.AllyData;
      PresentExpBonus();
      groupSlots.DOLocalMoveY(-200f, 0.4f).SetEase(Ease.InOutQuad);
      yield return CommonStaticFields.WaitForSeconds(2.7f);
      // Move down and hide
      groupSlots.DOLocalMoveY(-450f, 0.4f).SetEase(Ease.InOutQuad);
      yield return CommonStaticFields.WaitForSeconds(0.5f);
      gameObject.SetActive(false);
    }

    /// <summary>
    /// Update all slots
    /// </summary>
    private void PresentExpBonus()
    {
      int bonusExp = GameplayComponentCacher.Instance.GameplayParameters.ExpCampainBonus;
      
      // Slot i shows hero i, so heroSlots needs at least as many entries as listHeroes.
      for (int i = 0; i < allyPartyData.listHeroes.Count; i++)
      {
        heroSlots[i].ShowHeroExpBonus(allyPartyData.listHeroes[i].HeroID, bonusExp);
      }
    }
  }
}
