/*
 * Holds the creep-specific references assigned in the inspector: controller, stats manager and
 * skill manager. It exposes these, along with the inherited layer setter and skeleton animation,
 * which the creep state classes read in their constructors. Start links death handling to the
 * controller. GetHealthBar takes a health bar and a head-marks bar from GameplayEffector and makes
 * both follow this transform.
 */
using UnityEngine;
using Spine.Unity;

namespace Gameplay
{
	public class CreepComponents : CharacterComponents 
	{
		[SpaceAttribute(20)]
        [SerializeField]
        private CreepController controller = default;

		[SerializeField]
        private CreepStatsManager creepStatsManager = default;

        [SerializeField]        
        private CreepSkillManager creepSkillManager = default;

        public CreepController CreepController 
        {
            get {return controller;}
        }

        public CreepStatsManager CreepStatsManager
        {
            get {return creepStatsManager; }
        }

        public CreepSkillManager CreepSkillManager
        {
            get {return creepSkillManager;}
        }

        public CharacterLayerSetter CharacterLayerSetter
        {
            get {return characterLayerSetter;}
        }

        public SkeletonAnimation SkeletonAnimation
        {
            get {return skeletonAnimation;}
        }

		void Start()
        {
            // HandleOnCharacterDie runs whenever the controller raises OnDieAction.
            controller.OnDieAction += HandleOnCharacterDie;
        }
    
        /// <summary>
        /// Get display on head marks and health bar
        /// </summary>
        /// <param name="isAlly"></param>
        public override void GetHealthBar(bool isAlly)
        {
            healthBar = GameplayEffector.Instance.GetAvailableHealthBar(isAlly);

            healthBar.SetTargetToFollow(this.trans, healthBarHeight);

            onHeadMarksBar = GameplayEffector.Instance.GetHeadMarksInstance();

            // The head marks sit 0.6 units above the health bar height.
            onHeadMarksBar.FollowATarget(this.trans, healthBarHeight + 0.6f);
        }
	}
}
