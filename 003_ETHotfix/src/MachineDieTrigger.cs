/*
 * Releases the skill at the position of a dying Machine-race unit of the same real camp on the
 * same battlefield. With ExcludeSelf, the owner's own death is ignored. Trigger always returns
 * false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 机械死亡
    /// </summary>
    public class MachineDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                if (data.Config.SkillRequire == SkillRequire.ExcludeSelf && data.UnitIID == id) return;//排除自我
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.BattleField == data.BattleField
                 && unit.RefData.UnitRace == UnitRace.Machine && unit.RealCamp == data.Unit.RealCamp)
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
