/*
 * Turns part of the skill's damage into a bonus attribute on the caster. The bonus is
 * "CauseSkillDamage" × Percent / 100. It is stored in a group keyed by 100 and the SkillID, so
 * bonuses from repeated casts add up. With a positive LimitPercent, the running total is capped at
 * that percentage of the caster's base attribute. A caster without that base attribute gets
 * nothing, and the node succeeds.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 技能转换属性
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/技能转换属性")]
    public class NPSkillConvertAttr : NPImpactData
    {
        /// <summary>
        /// 属性类型
        /// </summary>
        [Popup("GetAttrTypes", true), CustomLabel("属性类型")]
        public string AttrType;

        /// <summary>
        /// 比例
        /// </summary>
        [CustomLabel("比例%")]
        public float Percent;

        /// <summary>
        /// 限制比例
        /// </summary>
        [CustomLabel("限制比例%（不超过自身属性）")]
        public float LimitPercent;
        [CustomLabel("超过限制比例时是否返回失败")]
        public bool CanReturnFail;

        public PopupValues<string> GetAttrTypes => BehaviourHelper.AttrType;

        protected override void OnInit()
        {
            // Always targets the caster, whatever the tree selects.
            IsSelfTarget = true;
        }

        /// <summary>
        /// 执行效果
        /// </summary>
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (UnAvailable)
            {
                return false;
            }

            DData data = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = data.Query<SkillData>("SkillData");
            SubUnit caster = skillData.Unit;
            Fix64? originPrefix = caster.GetBaseAttr(this.AttrType);
            // The bonus already granted by earlier casts of this skill, or null if none has been
            // granted yet.
            Fix64? originDamage = caster.BattleData.Groups.GetGroup(ETHotfix.AttrType.BuildKey(100, skillData.SkillID))?.GetValue(this.AttrType);
            if (originPrefix == null)
            {
                await ETTask.CompletedTask;
                return true;
            }
            Fix64 damage = data.QueryFix64("CauseSkillDamage");
            // Percent is a percentage, so 50 halves the damage.
            damage *= Fix64.New(Percent / 100f);
            if (LimitPercent > 0)
            {
                Fix64 tempDamage = originPrefix.Value * Fix64.New(LimitPercent / 100f);
                // 已有属性超过限制值停止转换
                if (originDamage != null)
                {
                    // Once the cap is reached, nothing is added. The node returns false only when
                    // CanReturnFail is set.
                    if (originDamage.Value >= tempDamage)
                    {
                        await ETTask.CompletedTask;
                        return !CanReturnFail;
                    }

                    if (damage + originDamage.Value > tempDamage)
                    {
                        // With a base of 1000 and LimitPercent 20, the cap is 200. An existing 150
                        // plus a new 80 is trimmed to 50.
                        damage = tempDamage - originDamage.Value;
                    }
                }
                else
                {
                    if (damage > tempDamage)
                    {
                        damage = tempDamage;
                    }
                }
            }

            caster.UnitData.SetEffectType(EffectType.AttrUp, true);
            // Adds the bonus through GlobalAttrHelper under the per-skill key, so
            // NPRemoveStealAttr-style clearing of that key removes it.
            SingleComponent<GlobalAttrHelper>.Instance.Invoke(caster.BattleData, AttrType, damage, ETHotfix.AttrType.BuildKey(100, skillData.SkillID));
            await ETTask.CompletedTask;
            return true;
        }
    }
}
