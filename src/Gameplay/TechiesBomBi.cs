/*
 * Techies' bomb throw. Start builds one BomBi for each bomb in the level-given count, each bound
 * to this skill. Every activation event throws the next bomb from throwPos in the controller's
 * direction. Bombs report hits back here, where base damage plus a stun is applied.
 */
using UnityEngine;

namespace Gameplay
{
    public class TechiesBomBi : HeroSkillDamage
    {
		[SerializeField] private SingleValueConfig bombiCountData;
		[SerializeField] private SBadEffect stunEffect;
		private int numberOfBoms;

		[SerializeField] private BomBi bomBiPrefab;
		[SerializeField] private Transform throwPos;
		int bomIndex;

		[SerializeField] private float timeLife = 0.5f;
		[SerializeField] private float speed = 3f;
		[SerializeField] private float originExploseRange = 3f;

		System.Collections.Generic.List<BomBi> bomBiPool = new System.Collections.Generic.List<BomBi>();

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			numberOfBoms = (int)bombiCountData.GetIndexValue(level);
		}

		public void BonusExploseRange(float bonusRange)
		{
			foreach (var bomBi in bomBiPool)
			{
				// This adds to each pooled bomb's current width, so only bombs already created get
				// the bonus, and repeated calls stack.
				bomBi.GetBonusExploseRange(bonusRange);
			}
		}

		protected override void Start()
		{
			base.Start();
			// Pool size is numberOfBoms at the time Start runs; a count of 0 leaves the pool
			// empty.
			for (int i = 0; i < numberOfBoms; i++)
			{
				BomBi b = Instantiate(bomBiPrefab);
				b.Init(this, controller.isAlly, originExploseRange);
				bomBiPool.Add(b);
			}
		}

		protected override void SetAnimation()
		{
			base.SetAnimation();
			// Resetting the index makes each cast throw from the first bomb again, so activations
			// per cast must not exceed the pool size.
			bomIndex = 0;
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);
			affectReceiver.GetBadEffect(stunEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			bomBiPool[bomIndex].SetMoveFromPosition(throwPos.position, controller.Direction, speed, timeLife);
			bomIndex++;
		}

		public override void OnFinishCausingDamage()
		{
			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}
		}
	}
}
