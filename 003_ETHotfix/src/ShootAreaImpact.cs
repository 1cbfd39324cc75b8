/*
 * Fires one projectile from the caster's arrow offset toward the release position and waits until
 * shortly before it lands. The last Shoot argument is 10 plus a DisplayRandom.Next(-2, 3) offset.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	public class ShootAreaImpact : AImpactEffect
	{
		public override bool OnlyArray => true;

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 endPos = releaseData.Query<Fix3>("Position");
			Fix3 startPos = skillData.Position + skillData.Unit.UnitData.ArrowOffset;
			Fix64 hitTime = SingleComponent<SkillHelper>.Instance.Shoot(releaseData, startPos, endPos, 10 + skillData.BattleField.BattleInfo.DisplayRandom.Next(-2, 3));
			//设置发射时间
			if (hitTime > 0.15f) hitTime -= 0.1f;
			await skillData.BattleField.FrameTimer.WaitAsync(hitTime.MicroSec());
			return true;
		}
	}
}
