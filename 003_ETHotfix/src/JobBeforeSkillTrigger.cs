/*
 * Inserts this skill ahead of a skill release by any hero of the configured job. On
 * BeforeReleaseSkill, a hero whose job number equals TriggerValue and that passes CheckCamp gets
 * its pending release marked BeforeInterrupt and IsRelease. This skill is then released at that
 * hero's position with the hero locked as target.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 职业释放任意技能前
    /// 主动技能释放前插入普通攻击
    /// </summary>
    public class JobBeforeSkillTrigger : CommonTrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<SkillData>(MsgEvent.BeforeReleaseSkill.EventName(), (SkillData skillData) =>
            {
                if (!BaseTrigger(data)) return;
                SubUnit unit = skillData.Unit;
                if (unit == null || unit.RefData.IsHero == false) return;
                if ((int)unit.RefData.UnitJob != data.Config.TriggerValue.int_value) return;
                if (!data.CheckCamp(unit.TeamData)) return;
                skillData.GetReleaseData().SetBoolean("BeforeInterrupt", true);
                skillData.IsRelease = true;
                data.Deployer.LockTarget(unit);
                data.ReleaseSkill(unit.Position);
            });
        }
        /// <summary>
        /// Always false: release only comes from the BeforeReleaseSkill subscription.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
