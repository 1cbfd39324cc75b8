/*
 * Releases the skill at a dying hero's position, with that hero locked as target, once the hero
 * passes the camp, site, requirement and property checks. A positive TriggerValue caps the number
 * of releases counted in the closure. When the cap is reached, the release data is marked Disable.
 * A value of 0 or less means no cap.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 英雄死亡时触发
    /// </summary>
    public class HeroDieTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            var value = data.Config.TriggerValue.int_value;
            int maxCount = value;
            int count = 0;
            // With NoRelive set, a hero that has already died before (DieCount above 0) is
            // ignored.
            bool noRelive = data.Config.Other.QueryBoolean("NoRelive");// 不能死而复生
            data.Subscribe<long>(MsgEvent.UnitDie.EventName(), (long id) =>
            {
                if (!BaseTrigger(data)) return;
                if (maxCount > 0 && count >= maxCount) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit == null || unit.RefData.IsHero == false) return;
                if (!data.CheckCamp(unit.TeamData)) return;
                if (noRelive && unit.DieCount > 0) return;//禁止死而复生
                if (!SingleComponent<SkillHelper>.Instance.IsSatisfySite(data.Unit, data.Config.SkillSite, unit)) return; //参战方和参战位置判断 
                if (data.Config.SkillRequire > SkillRequire.None)
                { 
                    if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(data, unit)) return; //参战方和参战位置判断 
                }
                if (!CheckProp(data)) return;
                // Example with a cap of 2: the first death makes the count 1. The second makes it
                // 2 and sets Disable. Any third death is dropped by the earlier count check.
                if (maxCount > 0)
                {
                    count++;
                    if (count >= maxCount)
                    {
                        data.GetReleaseData().SetBoolean("Disable", true);
                    }
                }
                data.Deployer.LockTarget(unit);
                data.ReleaseSkill(unit.Position);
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
