/*
 * Ties a buff on the target to whether the caster's master still has summons from its master
 * skill. Only summon casters act. The buff is added when the master's SummonUnit count is exactly
 * 1, and an OnDead handler on the caster takes it off the target once that count reaches 0.
 */
using ETModel;

namespace ETHotfix
{
	public class SummonLiveBuffImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null) return true;

			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			long masterID = skillData.Unit.MasterID;
			int skillID = skillData.Unit.UnitData.MasterSkill;
			if (skillData.Unit.IsSummon)
			{
				//召唤时加buff
				if (CheckLive(battleField, masterID, skillID) == 1) SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID);
				//死亡时判断扣除buff
				long targetId = target.Id;
				skillData.Unit.OnDead += () =>
				{
					if (CheckLive(battleField, masterID, skillID) == 0)
					{
						SubUnit unit = battleField.GetUnit(targetId);
						if (unit != null) SingleComponent<SkillHelper>.Instance.AddBuff(skillData, unit, false);
					}
				};
			}
			await ETTask.CompletedTask;
			return true;
		}

		/// <summary>
		/// Returns the master skill's SummonUnit length, or 0 when the master, its skill component,
		/// the skill or its list is missing.
		/// </summary>
		int CheckLive(BaseBattleField battleField, long masterID, int skillID)
		{
			SubUnit master = battleField.GetUnit(masterID);
			if (master != null && master.SkillComponent != null)
			{
				SkillData skillData = master.SkillComponent.GetSkillData(skillID);
				if (skillData != null && skillData.SummonUnit != null) return skillData.SummonUnit.Length;
			}
			return 0;
		}
	}
}
