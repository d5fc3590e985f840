/*
 * Fires a volley of projectiles toward random ally hero positions during the cast animation.
 * OnTriggerSkill resets the bullet counter, and each animation event "1" launches the next pooled
 * bullet from its matching fire point. Each hit moves the first affect sender to the impact point
 * and activates it, while an idle explosion effect plays there. Event "2" ends casting and raises
 * the damage for the next cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class RoshanHeadFire : HeroSkillDamage
    {
        [SerializeField] private SingleValueConfig powerMultiplierData;
        private float multiplier;

        [Space(20)]
        [Header("Effect Visual")]
        [SerializeField] private Transform[] firePosition;
        [SerializeField] private ParticleSystem[] fxExplose;
        [SerializeField] private DirectionMoveVelocity[] bullet;

        private int bulletIndex;
        private AllyManager allyManager;
        private float bulletTimeLife = 3;

        protected override void InitSkill()
        {
            base.InitSkill();
            allyManager = AllyManager.Instance;
            for(int i = 0; i < bullet.Length; i++)
            {
                bullet[i].Init(OnBulletHitOther);
            }
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(0);
            cooldown = cooldownData.GetIndexValue(0);
            skillDamages.value = damageData.GetIndexValue(0);
            multiplier = powerMultiplierData.GetIndexValue(0);
        }

        public override void OnTriggerSkill()
        {
            bulletIndex = 0;
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void ReportTakenDamage(float value){}

        public override void OnFinishCausingDamage() { }

        private void FireABullet()
        {
            // Aims 2 units left of a random hero's x at height -3. The bullet gets a 3 second
            // lifetime.
            Vector3 destination = new Vector3(allyManager.GetRandomHeroXPosition() - 2, -3, 0);
            bullet[bulletIndex].SetMoveToDestination(firePosition[bulletIndex].position, destination, bulletTimeLife);
            // The index resets only in OnTriggerSkill. So one cast cannot have more "1" events
            // than there are bullets and fire points.
            bulletIndex++;
        }

        public void OnBulletHitOther(Vector3 position)
        {
            //Position for other
            position += Vector3.left * 2;

            for(int i = 0; i < fxExplose.Length; i++)
            {
                // Uses the first explosion that is not already playing. If all of them are busy,
                // no explosion is shown, but the damage sender still activates.
                if(!fxExplose[i].isPlaying)
                {
                    fxExplose[i].transform.position = position;
                    fxExplose[i].Play();
                    break;
                }
                
            }
            affectSenders[0].transform.position = position;
            ActivateTheFirstAffecter();
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name) {
                case "1":
                    FireABullet();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    skillDamages.value *= (1 + multiplier);
                    break;
            }
        }
    }

}
