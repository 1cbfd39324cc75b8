/*
 * Gives the caster a shield worth a percentage of each target's remaining shield. ExecuteArray
 * routes through ExecuteArrayWithCastle, and Execute builds the buff from BuffHelper's Shield
 * data.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 技能：偷护盾
	/// </summary>
	public class StealShieldImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets) => await ExecuteArrayWithCastle(battleField, releaseID, targets);

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			int num = target.UnitData.Shield.TotalRemainShield;
			if (num > 0)
			{
				// The Shield buff data gets a fresh id and value before AddBuff: 400 remaining
				// shield at OtherValue 25 gives 100.
				BuffData buffData = SingleComponent<BuffHelper>.Instance.Shield;
				buffData.Id = battleField.IDGenerater.Get();
				buffData.Value = num * skillData.OtherValue / Fix64.hundred;
				SingleComponent<BuffHelper>.Instance.AddBuff(buffData, skillData.Unit, skillData.Unit, false);
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
