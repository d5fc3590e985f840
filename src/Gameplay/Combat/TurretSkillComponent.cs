/*
 * Skill component for turrets that also drives a separately assigned normalAttack skill. Each of
 * its eight overrides runs the base handling first, then the matching normalAttack call. These
 * cover init, awake, enable, start, disable, spawn, per-frame update with deltaTime, and death.
 */
using UnityEngine;

namespace Gameplay.Combat
{
    public class TurretSkillComponent : SkillComponent
    {
        /// <summary>
        /// Drives the basic attack alongside the base component's handling, with its lifecycle
        /// calls coming from this component's overrides.
        /// </summary>
        [SerializeField]
        private Skill normalAttack;

        public override void OnInitComponent(ICharacter character)
        {
            base.OnInitComponent(character);
            normalAttack.OnInitSkill(character);
        }

        public override void OnAwakeComponent()
        {
            base.OnAwakeComponent();
            normalAttack.OnAwakeSkill();
        }

        public override void OnEnableComponent()
        {
            base.OnEnableComponent();
            normalAttack.OnEnableSkill();
        }

        public override void OnStartComponent()
        {
            base.OnStartComponent();
            normalAttack.OnStartSkill();
        }

        public override void OnDisableComponent()
        {
            base.OnDisableComponent();
            normalAttack.OnDisableSkill();
        }
        public override void OnCharacterSpawned()
        {
            base.OnCharacterSpawned();
            normalAttack.OnCharacterSpawned();
        }

        public override void OnUpdateComponent(float deltaTime)
        {
            base.OnUpdateComponent(deltaTime);
            normalAttack.OnUpdateSkill(deltaTime);
        }

        public override void OnCharacterDead()
        {
            base.OnCharacterDead();
            normalAttack.OnCharacterDead();
        }
    }
}
