/*
 * Polled condition over the targets selected for this release. It passes once any target's
 * Hp/MaxHp ratio is at or above TriggerValue percent, and then locks the whole selection. Manual
 * casts pass on the first non-null target.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 技能释放前的自动选择的攻击目标，攻击前检测其
    /// 属性值是否满足高的条件 ，如生命最高ore血量最高等
    /// </summary>
    public class TargetHighHpTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            data.GetReleaseData().Set("Position", data.GetPosition());
            bool isExist = false;
            LongArray units = data.Deployer.GetSelectTargets(data.ReleaseID);
            if (units != null)
            {
                Fix64 limit = data.Config.TriggerValue / 100;
                for (int i = 0; i < units.Length; i++)
                {
                    SubUnit target = data.BattleField.GetUnit(units[i]);
                    if (target != null)
                    {
                        // Example: TriggerValue 80 gives a limit of 0.8, so a target at 850/1000
                        // passes. On auto, a target with MaxHp of 0 never passes.
                        if (!isAuto || target.MaxHp > 0 && target.Hp * 1f / target.MaxHp >= limit)
                        {
                            isExist = true;
                            data.Deployer.LockTargets(units);
                            break;
                        }
                    }
                }

                // An array handed to LockTargets is kept; only an unused array is disposed.
                if (!isExist)
                {
                    units.Dispose();
                }
            }
            return isExist;
        }
    }
}
