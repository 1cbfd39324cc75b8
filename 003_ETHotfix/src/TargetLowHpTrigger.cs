/*
 * Polled condition over the targets selected for this release. It passes once any target's
 * HpPercent is at or below TriggerValue percent, and then locks the whole selection. Manual casts
 * pass on the first non-null target.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 攻击目标低血量触发，主城
    /// </summary>
    public class TargetLowHpTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            data.GetReleaseData().Set("Position", data.GetPosition());
            bool isTrigger = false;
            LongArray units = data.Deployer.GetSelectTargets(data.ReleaseID);
            if (units != null)
            {
                Fix64 triggerHpPercent = data.Config.TriggerValue / 100;
                for (int i = 0; i < units.Length; i++)
                {
                    SubUnit target = data.BattleField.GetUnit(units[i]);
                    if (target != null)
                    {
                        // Example: TriggerValue 25 gives a limit of 0.25, so a target at 0.2
                        // passes. On auto, a target with MaxHp of 0 never passes.
                        if (!isAuto || target.MaxHp > 0 && target.HpPercent <= triggerHpPercent)
                        {
                            isTrigger = true;
                            data.Deployer.LockTargets(units);
                            break;
                        }
                    }
                }

                // A locked array is kept; otherwise it is disposed here.
                if (!isTrigger)
                {
                    units.Dispose();
                }
            }
            return isTrigger;
        }
    }
}
