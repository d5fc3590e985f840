/*
 * Passive with no cast of its own: on each level it passes the level and the bleed config to the
 * linked basic attack, which sets its poison ticks and damage.
 */
namespace Gameplay {
  using UnityEngine;

  public class SandkingPassive : HeroSkill {
    [SerializeField] PairValueConfig bleedDamageData;
    [SerializeField] SandkingNormalAttack normalAttack;

    public override void GetSkillStatsOnLevel(int level) {
      normalAttack.GetEffectStatsData(level, bleedDamageData);
    }
  }
}
