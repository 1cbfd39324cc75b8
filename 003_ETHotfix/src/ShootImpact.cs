/*
 * Shoots at a skill release's targets. ExecuteArray first sets "LockOnce" on the release. With no
 * target array it fires one shot at the stored position and waits for its flight time; otherwise
 * the base per-target loop runs, and Execute spawns a bullet per target carrying "SkillDamage"
 * times that target's extra-damage factor.
 */
using ETModel;

namespace ETHotfix
{
	public class ShootImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			releaseData.SetBoolean("LockOnce", true); //设置选中目标不刷新标记
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			// Only a null array takes the positional path; an empty, non-null array still goes to
			// the base handling.
			if (targets == null)
			{
				Fix3 endPos = releaseData.Query<Fix3>("Position");
				Fix3 startPos = skillData.Position + skillData.Unit.UnitData.ArrowOffset;
				Fix64 time = SingleComponent<SkillHelper>.Instance.Shoot(releaseData, startPos, endPos);
				await skillData.BattleField.FrameTimer.WaitAsync(time.MicroSec());
				return true;
			}
			else
				return await base.ExecuteArray(battleField, releaseID, targets);
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64 damage = releaseData.QueryFix64("SkillDamage");
			BulletFactory.SkillShoot(skillData.Unit, target, skillData, damage * SingleComponent<SkillHelper>.Instance.GetExtDamage(skillData, target, releaseID), releaseID);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
