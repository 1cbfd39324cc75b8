/*
 * Releases the skill at the position of a dying hero that is on the same battlefield and in a
 * different real camp from the owner. Trigger always returns false, so only the UnitDie
 * subscription releases it.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 任意敌方英雄死亡
    /// </summary>
    public class EnemyHeroDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.BattleField == data.BattleField
                 && unit.RefData.IsHero && unit.RealCamp != data.Unit.RealCamp)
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
