/*
 * Default polled trigger: it runs the base checks and the auto-trigger check.
 */
namespace ETHotfix
{
    /// <summary>
    /// 普通触发
    /// </summary>
    public class CommonTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            if (!data.CheckAutoTrigger(isAuto)) return false;
            // For "Common" triggers, a positive TriggerValue caps normal uses; for example, a
            // value of 2 blocks the skill once NormalCount reaches 2.
            if (data.Config.SkillTriggerType == "Common" && data.Config.TriggerValue > 0 && data.NormalCount >= data.Config.TriggerValue)
            {
                return false;
            }
            return true;
        }
    }
}
