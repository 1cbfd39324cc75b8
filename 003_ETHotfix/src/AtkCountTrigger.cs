/*
 * Fires on every Nth normal attack, where N is TriggerValue; a TriggerValue of 0 means the skill
 * always fires.
 */
namespace ETHotfix
{
    /// <summary>
    /// 普攻次数触发(每几次)
    /// </summary>
    public class AtkCountTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            if (data.Config.TriggerValue == Fix64.zero) return true;
            var unit = data.Unit;
            var atkCount = unit.UnitData.BattleData.AtkNums;
            if (atkCount > 0)
            {
                // Example: a TriggerValue of 3 fires at AtkNums 3, 6 and 9.
                return atkCount % data.Config.TriggerValue == Fix64.zero;
            }

            // A zero or negative count fires only when its negation equals TriggerValue, for
            // example -3 with a TriggerValue of 3.
            return -atkCount == data.Config.TriggerValue;
        }
    }
}
