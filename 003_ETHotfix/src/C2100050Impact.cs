/*
 * Kills every live unit of the caster's real enemy camp at once. For each site in
 * BattleUnitComponent.UnitSites it walks that site's unit list, adds the fixed buff 338 from the
 * caster, then calls ForceDead credited to the caster and this release. AddCanSelect is called on
 * the caster before the sweep.
 */
using ETModel;

namespace ETHotfix
{
    // 立即消灭所有敌人 祭祀科技
    public class C2100050Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");
            skillData.Unit.AddCanSelect();
            
            const int buffId = 338;
            var units = skillData.BattleField.BattleUnit.GetUnitsByCamp(skillData.RealEnemyCamp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
            {
                var enemies = units[BattleUnitComponent.UnitSites[i]];
                // Each site list is walked from its last index down to the first.
                for (int j = enemies.Length - 1; j >= 0; j--)
                {
                    var tid = enemies[j];
                    var unit = battleField.GetUnit(tid);
                    if (unit == null || unit.IsDie)
                    {
                        continue;
                    }
                    // The buff is added before ForceDead, while the unit is still alive.
                    SingleComponent<BuffHelper>.Instance.AddBuff(buffId, unit, skillData.Unit);
                    unit.ForceDead(skillData.UnitIID, releaseID);
                }
            }

			await ETTask.CompletedTask;
			return true;
		}
    }
}
