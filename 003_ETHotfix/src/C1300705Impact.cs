/*
 * Sets Motion_CustomFall on the target, waits 400 and then the configured LastTime, and places the
 * target at the landing height. That height is LandSkillY plus the map's battle height and skill Y
 * offset for the battle type.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class C1300705Impact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			BattleType battleType = skillData.BattleType;
			target.UnitData.BattleData.SetBoolean("Motion_CustomFall", true);
			// Captured before both waits, so any x or z movement during them is overwritten when
			// the position is set.
			Fix3 pos = target.Position;
			await skillData.BattleField.FrameTimer.WaitAsync(400);
			Fix64 fallTime = skillData.Config.LastTime;
			Fix64 landY = GlobalConstant.LandSkillY + SingleComponent<MapComponent>.Instance.GetBattleHeight((int)battleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(battleType);
			await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(fallTime));
			pos.y = landY;
			target.Position = pos;
			await ETTask.CompletedTask;
			return true;
		}
	}
}
