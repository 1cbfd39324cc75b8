/*
 * Fires the skill at a unit once that unit has finished initialising. The base checks must pass
 * and the unit's team must be in an allowed camp; polling never fires this skill.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// 单位初始化后触发
    /// </summary>
    public class AfterUnitInitTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long>("AfterUnitInit", (id) =>
            {
                if (!BaseTrigger(data)) return;

                // Ids that no longer resolve to a unit are ignored.
                var unit = data.BattleField.GetUnit(id);
                if (unit != null)
                {
                    if (!data.CheckCamp(unit.TeamData)) return;
                    data.Deployer.LockTarget(unit);
                    data.ReleaseSkill(unit.Position);
                }
            });
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
