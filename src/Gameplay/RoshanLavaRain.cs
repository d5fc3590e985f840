/*
 * Calls down a timed rain of pooled meteors to the caster's left. Animation event "1" starts a
 * coroutine that drops one meteor every delayFall seconds at a random ground point. Each meteor
 * reports its index on landing, so the affect sender with that index moves to the impact point and
 * re-activates, with a shake and the next hit sound. Event "2" ends casting and raises the damage
 * for the next cast.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class RoshanLavaRain : HeroSkillDamage
    {
        [SerializeField] private SingleValueConfig powerMultiplierData;
        private float multiplier;

        [SerializeField] private AudioSource[] audio_Lava_Hit;
        private int audio_Index;
        public int Audio_Index {
            get {
                // Reading this property advances the counter. Starting from 0 with three sources,
                // reads return 1, 2, 0, 1.
                audio_Index = (audio_Index + 1) %audio_Lava_Hit.Length;
                return audio_Index;
            }
        }

        [Header("Effect Visual")]
        [SerializeField] private float meteorFallSpeed = 20;
        [SerializeField] private LavaMeteor[] meteorPool = new LavaMeteor[10];
        [SerializeField] private int numberOfLavaRain = 10;
        [SerializeField] private float delayFall = 0.3f;


        protected override void InitSkill()
        {
            base.InitSkill();
            for(int i = 0; i < meteorPool.Length; i++)
            {
                meteorPool[i].InitMeteor(this, i, meteorFallSpeed);
            }
            for(int i = 0; i < affectSenders.Count; i++)
            {
                // Senders are detached so they stay where meteors land instead of following the
                // caster. Sender i is paired with meteor i.
                affectSenders[i].transform.SetParent(null);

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
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        private void InvokeLava()
        {
            StartCoroutine(DoLavaRainCoroutine());
        }

        public void DoShakeOnHitGround()
        {
            ShakeOnHit();
            SoundManager.PlaySound(audio_Lava_Hit[Audio_Index]);
        }
        private IEnumerator DoLavaRainCoroutine()
        {
            int meteorIndex = 0;
            WaitForSeconds delay = new WaitForSeconds(delayFall);
            // numberOfLavaRain must not exceed the pool size or the sender count. With the
            // defaults, 10 meteors fall at 0.3 s, 0.6 s and so on up to 3.0 s.
            while (meteorIndex < numberOfLavaRain)
            {
                yield return delay;
                // The landing x is 2 to 16 units left of the caster, and the landing y is within
                // 0.6 of the caster's.
                meteorPool[meteorIndex].DoFall(new Vector3(trans.position.x + Random.Range(-16f, -2f), trans.position.y + Random.Range(-0.6f, 0.6f), 0));
                meteorIndex++;
            }
        }

        public void ExploseOnMeteorHitGround(int meteorIndex)
        {
            // Turning the sender off and on again after the move lets Unity's disable and enable
            // callbacks run again at the new spot.
            affectSenders[meteorIndex].SetActive(false);
            affectSenders[meteorIndex].transform.position = meteorPool[meteorIndex].GetGroundPosition();
            affectSenders[meteorIndex].SetActive(true);
            DoShakeOnHitGround();
        }


        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name) {
                case "1":
                    InvokeLava();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    skillDamages.value *= (1 + multiplier);
                    break;
            }
        }
    }
}
