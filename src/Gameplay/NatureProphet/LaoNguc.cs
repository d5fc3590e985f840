/*
 * Trap object driven by its Spine animation. DropTrap moves it, shows it, plays the leaf effect
 * and starts the animation with no mixing. Phase 0 waits for event "1", which turns on the
 * affecter and enters phase 1. In phase 1 Update counts duration down while looping track time
 * between startIdleFrame and endIdleFrame at 30 frames per second. When time runs out it jumps to
 * endIdleFrame and enters phase 2, letting the rest play until event "3" hides the trap. Colliders
 * entering the trigger are passed to the owning skill's AffectOnTarget.
 */
using UnityEngine;
using Spine;

namespace Gameplay.NatureProphet
{
	public class LaoNguc : MonoBehaviour, ISkillAffecter
	{
		[SerializeField]
		private SpineEffectAnimationEventTrigger spineDayLeo;

		[SerializeField]
		private GameObject affacter;

		[SerializeField]
		private ParticleSystem fxLeaf;

		[SerializeField]
		private int startIdleFrame = 15;

		[SerializeField]
		private int endIdleFrame = 25;

		private ISkill iSkill;
		private float duration;
		/// <summary>
		/// Phase: 0 before the trap lands, 1 while holding, 2 while finishing.
		/// </summary>
		private int pharse;
		private float counter;
		private TrackEntry entry;
		private float animTime;

		public void Init(ISkill iSkill, Transform parent, bool isAlly, float duration)
		{
			this.iSkill = iSkill;
			// The affecter's layer follows the party so the trigger reacts according to the
			// caster's side.
			SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter, isAlly);
			this.duration = duration;
			spineDayLeo.Init(false);
			transform.SetParent(parent);
			// Hidden until DropTrap shows it.
			gameObject.SetActive(false);
		}

		public void ActivateAffacter()
		{
			affacter.SetActive(true);
		}

		public void DeactiveAffacter()
		{
			affacter.SetActive(false);
			// Turning the affecter off also tells the skill its damage is finished.
			iSkill.OnFinishCausingDamage();
		}

		public void SetAffacterStuff(ISkill affecter)
		{
		}

		public void OnTriggerEnter2D(Collider2D col)
		{
			var receiver = ColliderDictionary.GetReceiver(col);
			if (receiver != null)
			{
				iSkill.AffectOnTarget(receiver);
			}
		}

		void Update()
		{
			switch (pharse)
			{
				case 0:
					break;
				case 1:
					counter -= Time.deltaTime;
					if (counter <= 0)
					{
						pharse = 2;
						// Example: with frames 15 and 25, holding loops between 0.5 s and about
						// 0.833 s, then resumes from 0.833 s.
						SetAnimationTime(endIdleFrame * 1f / 30f);
					}
					else
					{
						animTime = spineDayLeo.GetTrackTime();
						if (animTime > endIdleFrame * 1f / 30f)
						{
							SetAnimationTime(startIdleFrame * 1f / 30f);
						}
					}
					break;
				case 2:
					break;
			}
		}

		public void DropTrap(Vector3 position)
		{
			transform.position = position;
			animTime = 0;
			pharse = 0;
			// The hold time is the duration captured in Init.
			counter = duration;
			gameObject.SetActive(true);
			fxLeaf.Play();
			entry = spineDayLeo.SetTrackEntryAnimation(true, "animation", false);
			// Zero mixing makes the animation start immediately instead of blending in.
			entry.MixDuration = 0f;
			entry.MixTime = 0f;
			entry.Event += Entry_Event;
		}

		void Entry_Event(TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					// Only the first "1" per drop starts the hold.
					if (pharse == 0)
					{
						pharse = 1;
						ActivateAffacter();
					}
					break;
				case "2":
					break;
				case "3":
					spineDayLeo.SetActive(false);
					gameObject.SetActive(false);
					break;
				default:
					break;
			}
		}

		private void SetAnimationTime(float timeFrame)
		{
			entry.TrackTime = timeFrame;
			// AnimationLast is set to the new time so events between the old and new time are not
			// fired by the jump.
			entry.AnimationLast = entry.TrackTime;
		}
	}
}
