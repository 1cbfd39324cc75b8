/*
 * Polled condition that first checks the owner's HpPercent against TriggerValue percent. If the
 * owner is low enough, it finds the living Spider-race unit with the lowest Hp among site-1 units
 * of the owner's real camp. It locks the skill onto that unit and passes only if one exists.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 蜘蛛种族残血触发
    /// </summary>
    public class SpiderSacrificeTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            Fix64 triggerHpPercent = data.Config.TriggerValue / 100;
            var unit = data.Unit;
            bool isTrigger = unit != null && unit.HpPercent <= triggerHpPercent;//先判断自身
            if (isTrigger)
            {
                //再判断是否蜘蛛
                SubUnit target = null;
                LongArray armys = data.BattleField.BattleUnit.GetSiteUnitsByCamp(data.RealCamp, 1);
                if (armys != null)
                {
                    for (int i = 0; i < armys.Length; i++)
                    {
                        // The variable unit is reused for the scan, since the owner check is
                        // already done.
                        unit = data.BattleField.GetUnit(armys[i]);
                        if (unit != null && unit.IsDie == false && unit.RefData.UnitRace == UnitRace.Spider)
                        {
                            // On equal Hp the first unit found is kept; with Hp 80, 50, 50 the
                            // first 50 is chosen.
                            if (target == null || target.Hp > unit.Hp)
                            {
                                target = unit;
                            }
                        }
                    }
                }
                isTrigger = target != null;
                if (isTrigger)
                {
                    data.Deployer.LockTarget(target);//切换锁定目标
                }
            }
            return isTrigger;
        }
    }
}
