/*
 * Releases the skill at the position of any dying unit that is on the same battlefield and in a
 * different real camp from the skill owner. Trigger always returns false, so the UnitDie
 * subscription is the only path to release.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 任意敌方单位死亡
    /// </summary>
    public class EnemyDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            //订阅单位死亡事件
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.BattleField == data.BattleField && unit.RealCamp != data.Unit.RealCamp)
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
