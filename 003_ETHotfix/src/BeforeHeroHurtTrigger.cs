/*
 * Fires the skill at a hero that is about to take damage, using the pending damage that comes with
 * the event. It can be limited to a number of uses and filtered by camp, site and requirement. It
 * can also be restricted to hits that would drop the hero across the "TriggerHpLine" percentage.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 英雄受击前触发
    /// </summary>
    public class BeforeHeroHurtTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            int maxCount = data.Config.TriggerValue.int_value;
            // Shared by every call of this skill's subscribed handler; a maxCount of 0 or less
            // means unlimited uses.
            int count = 0;
            Fix64 hpLine = data.Other.QueryFix64("TriggerHpLine")/Fix64.hundred;
            data.Subscribe<long, int>("BeforeHeroHurtTrigger", (id, virDamage) =>
            {
                if (!BaseTrigger(data)) return;
                if (maxCount > 0)
                {
                    if (count >= maxCount) return;
                }

                var unit = data.BattleField.GetUnit(id);
                
                if (unit == null || !unit.RefData.IsHero) return;
                if (!data.CheckCamp(unit.TeamData)) return;
                if (!SingleComponent<SkillHelper>.Instance.IsSatisfySite(data.Unit, data.Config.SkillSite, unit))
                {
                    return;
                }
                if (data.Config.SkillRequire > 0 &&
                    !SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(data, unit))
                {
                    return;
                }

                // Example: a line of 50 gives 0.5, and HP 600 of 1000 taking 200 damage goes from
                // 0.6 to 0.4, so the skill fires. It does not fire if HP is already at or below
                // the line, or if HP stays above the line after the hit.
                if (hpLine > Fix64.zero && unit.MaxHp > 0)
                {
                    var hp = unit.Hp - virDamage;
                    Fix64 rsHp = Fix64.New(unit.Hp) / unit.MaxHp;
                    Fix64 reHp = Fix64.New(hp) / unit.MaxHp;
                    
                    if (rsHp <= hpLine || reHp > hpLine)
                    {
                        return;
                    }
                }

                if (!CheckProp(data)) //概率条件不达标
                {
                    return;
                }
                // A charge is used only after the roll succeeds; the last charge marks the release
                // data "Disable".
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

        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
