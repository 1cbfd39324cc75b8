/*
 * Base class of every skill trigger: it decides whether a skill may fire now and offers shared
 * checks to subclasses. Event-driven subclasses subscribe in Init and call BaseTrigger and the
 * camp, site and probability helpers from their callbacks. Polled subclasses override Trigger and
 * chain to base.Trigger, which runs BaseCheck. BaseCheck adds release-state, buff and exclusivity
 * rules on top of BaseTrigger, which holds the cooldown, usage, summon, range and common
 * probability checks. CheckPropEx keeps a failure counter per skill in the unit's battle data and
 * forces a success after a set number of misses.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 触发抽象类
    /// </summary>
    public abstract class ATrigger
    {
        /// <summary>
        /// Called once per skill to set up the trigger, for example to subscribe to battle events.
        /// </summary>
        public abstract void Init(SkillData data);

        /// <summary>
        /// 是否即时触发类型
        /// </summary>
        public virtual bool IsInstant => true;

        /// <summary>
        /// 获取对象，用于构建类型非唯一的触发器
        /// </summary>
        public virtual ATrigger GetObj()
        {
            // Instant triggers return null here. A non-instant trigger that does not override this
            // method throws, so every stateful trigger must return a fresh instance of itself.
            if(IsInstant) return null;
            throw new Exception($"尝试获取未重写实例对象: {GetType()}");
        }

        public virtual void Dispose(SkillData data)
        {
        }

        /// <summary>
        /// Polled check. Event-only subclasses override it to return false, so they fire only from
        /// their subscriptions.
        /// </summary>
        public virtual bool Trigger(SkillData data, bool isAuto)
        {
            return BaseCheck(data, isAuto);
        }

        /// <summary>
        /// 主动技能触发时，需要典型技能管理器参考的数据
        /// </summary>
        public bool BaseCheck(SkillData data, bool isAuto)
        {
            if (data.Config == null || data.Unit == null)
            {
                return false;
            }

            // A skill that is already releasing, or is marked relative, cannot start again.
            if (data.IsRelease || data.IsRelative)
            {
                return false;
            }

            // Any positive CantRelease counter blocks the release.
            if (data.Unit.UnitData.BattleData.CantRelease > 0)
            {
                return false;
            }

            var buffComponent = data.Unit.BuffComponent;
            if (buffComponent != null && buffComponent.UnableSkill)
            {
                return false;
            }

            // Release types from GapEquipSkill upward, except ShapeSkill, skip every later check;
            // they pass only when the type is NewGuardSkill or later.
            if (data.Config.SkillReleaseType >= SkillReleaseType.GapEquipSkill && data.Config.SkillReleaseType != SkillReleaseType.ShapeSkill)
            {
                return data.Config.SkillReleaseType >= SkillReleaseType.NewGuardSkill ? true : false;
            }

            if (!BaseTrigger(data, isAuto))
            {
                return false;
            }

            // Fails when the skill is auto-triggered while the unit is flagged "InAttack". It also
            // fails when an active, animated or "IsExclusive" skill would start while another
            // skill is still running (InSkillCount above zero).
            if (isAuto && data.Unit.BattleData.QueryBoolean("InAttack") || //战斗中且只能有一个攻击技能
                ((data.Config.SkillReleaseType == SkillReleaseType.Active || data.Config.AttackAnim > 0 || data.Config.Other.QueryBoolean("IsExclusive", false)) && data.SkillComponent.InSkillCount > 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 自动触发技能时，需要参考的数据
        /// </summary>
        public bool BaseTrigger(SkillData data, bool isAuto = true)
        {
            // A finished battle, or a missing unit, config, skill component or battlefield, blocks
            // every trigger.
            if (data.Config == null || data.Unit == null || data.SkillComponent == null || data.BattleField == null ||
                data.BattleField.IsOver)
            {
                return false;
            }

            if (!(data.Unit.BattleData?.IsSkillAvailable(data.SkillID) ?? false))
            {
                return false;
            }
            
            if (data.Unit.BattleData?.IsSkillMaxLimit(data.SkillID) ?? false) //判断技能次数剩余
            {
                return false;
            }

            // Skills that have a cooldown cannot fire while a release is in progress.
            if (data.Config.CoolTime > 0 && data.IsRelease)
            {
                return false;
            }

            // The cooldown must be fully recovered, meaning CDPercent is one or more.
            if (data.CDPercent < Fix64.one)
            {
                return false;
            }

            if (!data.CheckSummon(true))
            {
                return false;
            }

            // Only auto triggers use the area check. A negative TriggerArea means the unit's
            // attack range plus 3; for example, AtkArea 5 checks a range of 8.
            if (isAuto && data.Config.TriggerArea != Fix64.zero)
            {
                if (!data.CheckTriggerArea(data.Config.TriggerArea > 0
                        ? data.Config.TriggerArea
                        : data.Unit.UnitData.AtkArea + 3))
                {
                    return false;
                }
            }

            if (!CheckCommonProp(data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 概率检查
        /// </summary>
        public bool CheckProp(SkillData data)
        {
            // Both wrappers read the roll chance and the optional miss limit from the skill's
            // Other data; a limit of 0 turns off the forced success.
            var guaranteed = data.Other.QueryInt("PropGuaranteed", 0);
            return CheckPropEx(data, "Prop", guaranteed);
        }

        /// <summary>
        /// 通用概率检查
        /// </summary>
        public bool CheckCommonProp(SkillData data)
        {
            var guaranteed = data.Other.QueryInt("CommonPropGuaranteed", 0);
            return CheckPropEx(data, "CommonProp",guaranteed);
        }
        private bool CheckPropEx(SkillData data, string type, int guaranteed)
        {
            // Chance per roll. Zero or a negative value passes with no roll, as long as BattleInfo
            // exists.
            var prop = data.Other.QueryFix64(type);

            // Without battle info the check fails, even when no chance is configured.
            if (data.BattleField?.BattleInfo == null)
            {
                return false;
            }
            
            if (prop > 0)
            {
                int failCount = 0;
                bool isGuaranteed = false;
                string key = string.Empty;
                if (guaranteed > 0)
                {
                    // The miss counter is stored per chance type and skill id on the unit, so
                    // "Prop" and "CommonProp" keep separate counts.
                    key = $"{type}_{data.SkillID}";
                    failCount = data.Unit?.BattleData?.QueryInt(key) ?? 0;
                    ++failCount;
                    // Example: with a limit of 5 and 4 stored misses, the count becomes 5 here.
                    // The roll then succeeds without using the random source, and the counter is
                    // reset to 0.
                    if (failCount >= guaranteed)
                    {
                        isGuaranteed = true;
                    }
                }

                Fix64 ran;
                if (isGuaranteed)
                {
                    ran = Fix64.zero;
                }
                else
                {
                    // A forced success skips this call, so it consumes no value from the fight
                    // random sequence.
                    ran = data.BattleField.BattleInfo.FightRandom.Next(Fix64.hundred, 10000);
                }
                
                bool ret = ran < prop;
                if (ret)
                {
                    failCount = 0;
                }
                
                // On failure the stored counter grows by one; on success it is written back as 0.
                if (guaranteed > 0 && !string.IsNullOrEmpty(key))
                {
                    data.Unit?.BattleData?.SetOther(key, failCount);
                }

                if (!ret)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检测阵营
        /// </summary>
        public bool CheckTriggerUnitCamp(SkillData data, SubUnit sourceUnit)
        {
            if (sourceUnit == null)
            {
                return false;
            }

            // Compares the team objects directly, not the camps.
            if (sourceUnit.TeamData != data.Unit.TeamData) //不是这个技能的阵营;用的是队伍，不是直接用阵营
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查来源单位
        /// </summary>
        public bool CheckFromUnit(SkillData data, SubUnit unit)
        {
            if (data == null)
            {
                return false;
            }

            // The site to test is read from "BattleCheckSite" and defaults to 0.
            var site = data.Other.QueryInt("BattleCheckSite", 0);
            if (!SingleComponent<SkillHelper>.Instance.IsSatisfySite(data.Unit, (SkillSite) site, unit))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查目标单位
        /// </summary>
        public bool CheckToUnit(SkillData data, SubUnit unit)
        {
            if (unit == null || data == null)
            {
                return false;
            }

            // Target checks run in this order: camp, then the site from the config, then the
            // requirement check when SkillRequire is positive.
            if (!data.CheckCamp(unit.TeamData))
            {
                return false;
            }
            
            //判断目标对单位
            if (!SingleComponent<SkillHelper>.Instance.IsSatisfySite(data.Unit, data.Config.SkillSite, unit))
            {
                return false;
            }

            if (data.Config.SkillRequire > 0 &&
                !SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(data, unit))
            {
                return false;
            }

            return true;
        }
    }
}
