/*
 * Releases the skill at the position of a dying summon of a different real camp. Unlike the other
 * enemy-death triggers, it does not check which battlefield the unit is on. Trigger always returns
 * false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 敌方召唤物死亡
    /// </summary>
    public class EnemySummonDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.IsSummon && unit.RealCamp != data.Unit.RealCamp)
                {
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
