/*
 * Polled condition that passes while the owner's HpPercent is at or below TriggerValue percent; a
 * TriggerValue of 30 gives a limit of 0.3.
 */
namespace ETHotfix
{
    /// <summary>
    /// 低血量限制
    /// </summary>
    public class LowHpLimitTrigger: CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            Fix64 limitHp = data.Config.TriggerValue / 100;
            var unit = data.Unit;
            return unit != null && unit.HpPercent <= limitHp;
        }
    }
}
