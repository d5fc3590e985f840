/*
 * A damage area that can move or stay still, used by several skills. Init links it to its skill,
 * sets the party layer and stores speed, life and hit rate. GetInvoked places it and starts a
 * coroutine that waits, moves it, switches its affect sender on once per interval until its life
 * runs out, then stops it, stops the particles and hides it after a delay. OnFinishCausingDamage
 * switches the sender off and passes the end of a damage pass back to the skill.
 */
#pragma warning disable 0414, 0108, 0649
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class FireTornado : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D rigid2D;
        [SerializeField]
        private ParticleSystem fxApprear;
		[SerializeField]
		private ParticleSystem fxParticleSystem;
		[SerializeField]
		private SkillAffectSender affacter;
		

		private ISkill skillSource;

		private float moveSpeed;
        [SerializeField]
		private float timeLife;
		[SerializeField]
        private float delayActiveDamage = 1f;
        [SerializeField]
        private float delayDisable = 2f;
        private float delayDamage;
		private IEnumerator tornadoCoroutine;

		private int dir;

        public void Init(ISkill skill, bool isAlly, Transform parent, float speed, float duration, float damageCountPerSec)
        {
            skillSource = skill;
            transform.parent = parent;
            moveSpeed = speed;
            timeLife = duration;
            // The interval between hits is the inverse of the rate, so 3 hits per second gives
            // about 0.333 seconds.
            delayDamage = 1 / damageCountPerSec;

			affacter.SetAffacterStuff(skill);
			// The collider's layer follows the owner's party so it hits the intended side.
			SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter.gameObject, isAlly);
		}

        public void GetInvoked(Vector3 position, int direction)
        {
			// Calling this again restarts the area, and the old run is stopped so only one
			// coroutine drives it.
			if (tornadoCoroutine != null)
			{
				StopCoroutine(tornadoCoroutine);
			}

			transform.position = position;
			gameObject.SetActive(true);

            if (fxApprear != null)
            {
                fxApprear.Play();
            }
			fxParticleSystem.Play();

			dir = direction;
			tornadoCoroutine = DoTornadoDacing();
			StartCoroutine(tornadoCoroutine);
        }

		public void OnFinishCausingDamage()
		{
			affacter.SetActive(false);
			skillSource.OnFinishCausingDamage();
		}

		private IEnumerator DoTornadoDacing()
		{
			yield return CommonStaticFields.WaitForSeconds(delayActiveDamage);

			// The velocity is set only after the appear delay, so the area stands still while it
			// appears.
			rigid2D.velocity = new Vector2(dir * moveSpeed, 0);

			float time = 0;
			// This gives roughly timeLife × rate activations, for example about 15 for 5 seconds
			// at 3 per second.
			while (time < timeLife)
			{
				// The sender is switched on again each interval because OnFinishCausingDamage
				// switches it off after every pass.
				affacter.SetActive(true);

				yield return CommonStaticFields.WaitForSeconds(delayDamage);
				time += delayDamage;
			}

			rigid2D.velocity = Vector2.zero;

			if (fxApprear != null)
			{
				fxApprear.Stop();
			}
			fxParticleSystem.Stop();

			// The delay before hiding lets the stopped particles finish.
			yield return CommonStaticFields.WaitForSeconds(delayDisable);
			gameObject.SetActive(false);
		}

		public void SetRange(float range)
		{
			affacter.SetRangeCollider(range);
		}

		public bool IsActive()
		{
			return gameObject.activeInHierarchy;
		}
    }
}
