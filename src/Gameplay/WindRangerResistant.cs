/*
 * Once at Start, passes this level's debuff-resist value to the stat manager's origin DebuffResist
 * stat; later level changes do not reapply it here.
 */
namespace Gameplay
{
    using UnityEngine;

    public class WindRangerResistant : HeroSkill
    {
        [SerializeField] private SingleValueConfig effectResistData;

        protected override void Start()
        {
            base.Start();
            statManager.ChangeOriginStats(ECharacterStat.DebuffResist, effectResistData.GetIndexValue(skillLevel));
        }
    }
}
