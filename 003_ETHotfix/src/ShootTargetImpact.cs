/*
 * Fires a shot at a target or, for the ShootTarget_Pos subtype, at the stored release position. It
 * then waits in two steps: until 0.2 before the hit, when it writes the end point to "Position"
 * and sets "MoveDown", and then the last 0.2. Afterwards it can run the ShakeCamera impact and
 * waits the config MagicTime.
 */
using ETModel;

namespace ETHotfix
{
	public class ShootTargetImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			// A missing or empty target list still fires once, through DoTarget with a null
			// target.
			if (targets == null || targets.Length == 0)
			{
				if (battleField.UnAvailableSkill(releaseID)) return false;
				return await DoTarget(battleField, releaseID, null);
			}
			else
				return await base.ExecuteArray(battleField, releaseID, targets);
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64 hitTime;
			Fix3 endPos;
			if (skillData.Config.SkillSubType == SkillSubType.ShootTarget_Pos)
			{
				Fix3 startPos = SingleComponent<SkillHelper>.Instance.GetShootStart(releaseData);
				endPos = releaseData.Query<Fix3>("Position");
				hitTime = SingleComponent<SkillHelper>.Instance.Shoot(releaseData, startPos, endPos);
			}
			else
				hitTime = SingleComponent<SkillHelper>.Instance.Shoot(releaseData, target, out endPos);
			Fix64 pretime = 0.2f;
			await skillData.BattleField.FrameTimer.WaitAsync((hitTime - pretime).MicroSec());
			// The release is checked again after every wait, because it can become unavailable
			// while the timer runs.
			if (battleField.UnAvailableSkill(releaseID)) return false;

			releaseData.Set("Position", endPos);
			releaseData.SetBoolean("MoveDown", true);//如果存在这个值，那么就检测单位，空间坐标下移至单位空间坐标

			await skillData.BattleField.FrameTimer.WaitAsync(pretime.MicroSec());
			if (battleField.UnAvailableSkill(releaseID)) return false;

			if (skillData.Other.QueryBoolean("ShakeCamera", false))
				await SkillDeployerFactory.CreateImpact("ShakeCamera").DoArray(skillData.BattleField, releaseID);
			Fix64 magiceTime = skillData.Config.MagicTime;
			if (magiceTime > Fix64.zero) await skillData.BattleField.FrameTimer.WaitAsync(magiceTime.MicroSec());
			return true;
		}
	}
}
