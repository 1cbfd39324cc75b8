/*
 * Releases the skill at the position of a dying summon of the same real camp. A Summon-type skill
 * ignores deaths of units whose UnitId equals its own SummonId. Trigger always returns false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 召唤物死亡时触发
    /// </summary>
    public class SummonDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.IsSummon && unit.RealCamp == data.Unit.RealCamp)
                {
                    if(data.Config.SkillType == SkillType.Summon && unit.UnitId == data.Config.SummonId)
                    {
                        return; //排除召唤自身技能召唤方面的义务
                    }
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
