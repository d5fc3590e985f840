/*
 * Passive that only copies the level's physical damage taken reduction from config into the linked
 * stats manager.
 */
namespace Gameplay {
  using UnityEngine;

  public class TideHunterPassive : HeroSkill {
    [SerializeField] SingleValueConfig reducePhysicDamageTakenData;
    [SerializeField] TideHunterStatsManager tideHunterStatsManager;

    public override void GetSkillStatsOnLevel(int level) {
      tideHunterStatsManager.ReducePhysicDamageTaken = reducePhysicDamageTakenData.GetIndexValue(level);
    }
  }
}
