/*
 * Creep-specific stats receiver built on StatsManager. Start registers the unit's hit box as the
 * collider that receives skill effects, running out of health triggers the controller's Die, and
 * side checks read the controller's isAlly. Pull, push and knock effects, unless resisted, run the
 * shared base handling and then start the controller's movement coroutines on this component, so
 * they follow this object's lifetime.
 */
using System.Collections;
using UnityEngine;


namespace Gameplay
{
    public class CreepStatsManager : StatsManager , ISkillAffectReceiver
    {
        [SerializeField] private CreepComponents components = default(CreepComponents);
        private CreepController controller;
        protected CreepSkillManager skillManager;
        [Space(5)] private IEnumerator getPullCoroutine;
        private IEnumerator getPushCoroutine;
        protected override void Awake()
        {
            // Base setup runs before the controller and skill manager are cached from the
            // component hub.
            base.Awake();
            controller = components.CreepController;
            skillManager = components.CreepSkillManager;
        }

        protected override void Start()
        {
            base.Start();
            // Ties the hit box collider to this receiver; the controller re-enables that collider
            // on every spawn.
            ColliderDictionary.AddAffectReceiver(components.MecanimBox, this);
        }
        
        protected override void OnRunOutOfHeal()
        {
            base.OnRunOutOfHeal();
            // Death is handled entirely by the controller, which unsubscribes, unregisters and
            // returns the unit to its pool.
            controller.Die();
        }

        public override void GetPulled(SPullEffect pullStruct)
        {
            // A resisted pull skips both the base handling and the movement.
            if (IsEffectResist) return;
            base.GetPulled(pullStruct);
            // The running pull coroutine is kept in a field.
            getPullCoroutine = controller.GetPullEffect(pullStruct);
            StartCoroutine(getPullCoroutine);
        }

        public override void GetPushed(SPushEffect pushStruct)
        {
            if (IsEffectResist) return;
            base.GetPushed(pushStruct);
            getPushCoroutine = controller.GetPushEffect(pushStruct);
            StartCoroutine(getPushCoroutine);
        }

        public override void GetKnocked(SKnockEffect knockStruct)
        {
            if (IsEffectResist) return;
            base.GetKnocked(knockStruct);
            // The knock coroutine is not stored; it only offsets the model's height and resets it
            // when done.
            StartCoroutine(controller.GetKnockEffect(knockStruct));
        }

        /// <summary>
        /// Empty override: whatever the base class does here is not run for creeps.
        /// </summary>
        public override void StealLifeOnCausedDamage(float causeDamage)
        {
        }

        /// <summary>
        /// Side membership comes from the controller, which SetParty sets.
        /// </summary>
        public override bool IsAlly
        {
            get
            {
                return controller.isAlly;
            }
        }
    }
}
