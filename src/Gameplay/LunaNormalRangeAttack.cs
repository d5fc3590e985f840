/*
 * Basic ranged attack that fires pooled bullets and can queue follow-up shots. A press while the
 * attack is already casting adds one to a stack capped at maxStackBuffer. The animation's event
 * "1" fires a bullet, and event "2" calls OnFinishCastingSkill. That method then hands off to a
 * queued other skill, starts another attack from the stack, or ends the cast. Damage values come
 * from the stat manager and are rebuilt whenever physical damage or crit stats change. Damage
 * reported back through ReportTakenDamage is summed and turned into life steal once
 * OnFinishCausingDamage runs.
 */
using UnityEngine;

namespace Gameplay
{
	public class LunaNormalRangeAttack : HeroSkill
	{
		[SerializeField] protected Transform shotPoint;
		[SerializeField] private string[] strAtkName;
		private int atkNumber = 0;

		public string AtkClip
		{
			get
			{
				// Each read advances the counter before indexing, so with three names the reads
				// return indices 1, 2, 0, 1 and so on. An empty strAtkName array makes the modulo
				// throw.
				atkNumber = (atkNumber + 1) % strAtkName.Length;
				return strAtkName[atkNumber];
			}
		}

		[Header("Sound Effect")]
		[SerializeField] private AudioSource[] audio_Whoosh_Shot;
		private int audio_Whoosh_Index;
		public int Audio_Whoosh_Index
		{
			get
			{
				// Same rotation as AtkClip, cycling through the whoosh sources so consecutive
				// shots use different AudioSources.
				audio_Whoosh_Index = (audio_Whoosh_Index + 1)%audio_Whoosh_Shot.Length;
				return audio_Whoosh_Index;
			}
		}

		/// <summary>
		/// Number of queued follow-up attacks. Presses during a cast raise it, clamped to
		/// 0..maxStackBuffer. Each attack start lowers it by one, and a broken cast or a switch to
		/// another skill resets it to 0.
		/// </summary>
		[SerializeField] private int currentStackCount;
		[SerializeField] private int maxStackBuffer = 1;
		private float totalCausedDamage;
		[SerializeField] protected SSkillDamages skillDamages = new SSkillDamages();
		[SerializeField] private SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();

		private bool isPierceBullet = false;
		public bool IsPierceBullet
		{
			set
			{
				isPierceBullet = value;
			}
		}

		[Space(10)]
		[SerializeField] private LunaFxBullet[] bulletPool;
		[SerializeField] private LunaFxBullet[] powerBulletPool;
		[SerializeField] private float bulletSpeed = 25;
		[SerializeField] private float bulletLifeTime = 0.3f;
		private int bulletIndex;
		public int BulletIndex
		{
			get
			{
				// Rotates over bulletPool's length. The power pool reuses this index through its
				// own modulo in FireBullet.
				bulletIndex = (bulletIndex + 1)%bulletPool.Length;
				return bulletIndex;
			}
		}

		protected override void InitSkill()
		{
			base.InitSkill();

			foreach (var myBullet in bulletPool)
			{
				myBullet.InitBullet(this, controller.isAlly);
				myBullet.SetPierceStatus(false);
			}

			foreach (var myBullet in powerBulletPool)
			{
				myBullet.InitBullet(this, controller.isAlly);
				myBullet.SetPierceStatus(true);
			}
		}

		protected override void InitStructDamages()
		{
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;

			HandleOnStatsChanged(ECharacterStat.PhysicDamages);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
			switch (statType)
			{
				case ECharacterStat.PhysicDamages:
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					// The stat manager returns a recomputed damage struct that replaces the field,
					// so critical and damage changes all lead to a full rebuild.
					skillDamages.value = 0;
					skillDamages = statManager.GetSkillDamageStruct(skillDamages);
					break;
			}
		}

		/// <summary>
		/// Chained attack taken from the stack: the hero faces the current input direction and does
		/// not need a fresh trigger.
		/// </summary>
		private void KeepAttack()
		{
			controller.FlipRotationWithInput();
			controller.ToCastingState(this);

			--currentStackCount;

			StartCooldown();
			SetAnimation();
		}

		public override void OnTriggerController()
		{
			// When ready, the press goes through the controller's pointer-down path for skill 0.
			// When not ready but mid-cast, it only buffers one more attack.
			if (isReady)
			{
				controller.OnPointerDownSkill(0);
			}
			else
			{
				if (skillManager.IsCastingThisSkill(this))
				{
					currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer);
				}
			}
		}

		public override bool IsAvailable()
		{
			// Always true, so readiness is checked by isReady inside OnTriggerSkill and
			// OnFinishCastingSkill instead.
			return true;
		}

		public override void OnTriggerSkill()
		{
			// Not ready: the queued next skill is cleared and the controller is told the cast
			// finished, without starting an animation.
			if (!isReady)
			{
				skillManager.TheNextCastingSkill = null;
				controller.OnDoneCastSomeSkill(0);
				return;
			};

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);

			--currentStackCount;

			StartCooldown();
			SetAnimation();
		}

		public override void OnFinishCastingSkill()
		{
			// A queued different skill takes priority over buffered attacks. The stack is only
			// consumed when the cooldown is ready, otherwise the cast ends normally.
			if (skillManager.TheNextCastingSkill != null)
			{
				skillManager.CastSelectedSkill();
				return;
			}
			else if (currentStackCount > 0 && isReady)
			{
				KeepAttack();
				return;
			}

			base.OnFinishCastingSkill();
		}

		public override void OnBreakCastingSkill()
		{
			base.OnBreakCastingSkill();
			// Runs after base handling so an interrupted cast leaves no buffered attacks to
			// resume.
			currentStackCount = 0;
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
		}

		public override void ReportTakenDamage(float value)
		{
			totalCausedDamage += value;
		}

		public override void OnFinishCausingDamage()
		{
			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}
		}

		//===============Controller=================//
		public override void OnPointerDownSkill(int skillID)
		{
			// ID 0 is this attack and only buffers another shot. Any other ID selects and casts
			// that skill immediately and drops the stack.
			if (skillID==0)
			{
				currentStackCount = Mathf.Clamp(currentStackCount+1, 0, maxStackBuffer);
				return;
			}

			skillManager.SelectSkillWithID(skillID);
			skillManager.CastSelectedSkill();
			currentStackCount = 0;

		}

		public void FireBullet()
		{
			SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);

			if (isPierceBullet)
			{
				// Pierce mode uses the power pool. BulletIndex is wrapped by bulletPool's length,
				// so the extra modulo keeps it in range: with 4 normal and 2 power bullets, index
				// 3 becomes 1. The sign of localScale.x gives the facing direction.
				powerBulletPool[BulletIndex % powerBulletPool.Length].SetMoveFromPosition(shotPoint.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletLifeTime);
			}
			else
			{
				bulletPool[BulletIndex].SetMoveFromPosition(shotPoint.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletLifeTime);
			}
		}

		protected virtual void SetAnimation()
		{
			var newTrackEntry = controller.SetAnimation("Atk1", AnimationType.Attack, false);
			// The handler is attached to each new track entry, so it only receives events from
			// this attack's animation.
			newTrackEntry.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name) 
			{
				case "1":
					FireBullet();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			// On death every pooled bullet, normal and power, is reparented under this skill's
			// transform.
			foreach (var myBullet in bulletPool)
			{
				myBullet.SetParent(transform);
			}

			foreach (var myBullet in powerBulletPool)
			{
				myBullet.SetParent(transform);
			}
		}
	}
}
