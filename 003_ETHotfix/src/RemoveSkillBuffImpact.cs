/*
 * Removes, from a living target, the buffs tied to another of the caster's skills, chosen by the
 * config's OtherValue as a skill id. Nothing happens if the caster is dead, has no skill component
 * or lacks that skill.
 */
using ETModel;

namespace ETHotfix
{
	public class RemoveSkillBuffImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			if (target == null || target.IsDie) return true;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			SubUnit master = skillData.Unit;
			if (master == null || master.IsDie) return true;
			if (master.SkillComponent == null) return true;
			SkillData otherSkill = master.SkillComponent.GetSkillData(skillData.Config.OtherValue.int_value);
			if (otherSkill != null)
			{
				// Passing false as the third argument makes this AddBuff call take the buff off,
				// as the log line states.
				SingleComponent<SkillHelper>.Instance.AddBuff(otherSkill, target, false, 0L, false, true);
				if (GlobalConstant.PrintBattleLog)
					target.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(master.UnitData.UnitId)} 技能[{otherSkill.SkillID}]相关Buff已移除", master.IsEnemy);
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
