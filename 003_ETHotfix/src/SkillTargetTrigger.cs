/*
 * Polled condition that passes when target selection for this release finds at least TriggerValue
 * units, or at least 1 when TriggerValue is not positive. On success it locks those units as
 * targets.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 选中的目标数量大于一定阈值
    /// </summary>
    public class SkillTargetTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            // Manual casts of handle-type skills pass without selecting targets.
            if (data.Config.IsHandle && !isAuto) return true;

            data.GetReleaseData().Set("Position", data.GetPosition());
            bool isExist = false;
            int triggerValue = data.Config.TriggerValue > 0 ? data.Config.TriggerValue.int_value : 1;
            LongArray units = data.Deployer.GetSelectTargets(data.ReleaseID);
            if (units != null)
            {
                if (units.Length >= triggerValue)
                {
                    isExist = true;
                    // When TriggerValue is exactly 1 and one unit is found, that unit is locked
                    // and the array is disposed. Otherwise the whole array goes to LockTargets and
                    // is not disposed here. Arrays below the threshold are disposed.
                    if (data.Config.TriggerValue == Fix64.one && units.Length == 1)
                    {
                        data.Deployer.LockTarget(data.BattleField.GetUnit(units[0]));
                        units.Dispose();
                    }
                    else
                    {
                        data.Deployer.LockTargets(units);
                    }
                }
                else
                {
                    units.Dispose();
                }
            }
            return isExist;
        }
    }
}
