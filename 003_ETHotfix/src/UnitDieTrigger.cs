/*
 * Releases the skill when any unit dies that passes the camp, site, requirement and property
 * checks, with that unit locked as target. A positive TriggerValue caps the releases counted in
 * the closure and marks the release data Disable at the cap. A value of zero or less means no cap.
 */
using ETModel;
namespace ETHotfix
{
    /// <summary>
    /// 单位死亡时触发
    /// </summary>
    public class UnitDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            var value = data.Config.TriggerValue.int_value;
            int maxCount = value;
            int count = 0;
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                // Example with a cap of 1: the first qualifying death sets Disable and releases,
                // and every later death returns here.
                if (maxCount > 0 && count >= maxCount) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit == null)
                {
                    return;
                }
                if (!data.CheckCamp(unit.TeamData)) return;
                if (!SingleComponent<SkillHelper>.Instance.IsSatisfySite(data.Unit, data.Config.SkillSite, unit)) return; //参战方和参战位置判断 
                if (data.Config.SkillRequire > SkillRequire.None)
                {
                    if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(data, unit)) return; //参战方和参战位置判断 
                }
                if (!CheckProp(data)) return;
                if (maxCount > 0)
                {
                    count++;
                    if (count >= maxCount)
                    {
                        data.GetReleaseData().SetBoolean("Disable", true);
                    }
                }
                data.Deployer.LockTarget(unit);
                // With SkillReleasePos.Self the skill is released without a position argument;
                // otherwise it is released at the dead unit's position.
                if (data.Config.SkillReleasePos == SkillReleasePos.Self)
                {
                    data.ReleaseSkill();
                }
                else
                {
                    data.ReleaseSkill(unit.Position);
                }
            });
        }
        /// <summary>
        /// Always false: release only comes from the UnitDie subscription.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
