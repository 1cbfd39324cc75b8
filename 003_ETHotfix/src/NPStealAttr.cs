/*
 * Takes a share of one stat from a target and gives it to the skill's caster. Execute computes
 * Percent% of the target's stat and, when LimitPercent is positive, caps it at LimitPercent% of
 * the caster's same stat. It then passes the amount to GlobalAttrHelper twice under one record
 * key, once for the target and once for the caster. The AttrDown and AttrUp effect flags are set
 * on them first.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 窃取属性
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/窃取属性")]
    public class NPStealAttr : NPImpactData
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

        /// <summary>
        /// 属性记录ID
        /// </summary>
        [CustomLabel("属性记录ID")]
        public long AttrKey;

        /// <summary>
        /// The Popup attribute on AttrType names this property as the source of its choices.
        /// </summary>
        public PopupValues<string> GetAttrTypes => BehaviourHelper.AttrType;

        /// <summary>
        /// 执行效果
        /// </summary>
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // This check runs before the availability check, so a dead or missing target returns
            // true even when the node is unavailable.
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (UnAvailable)
            {
                return false;
            }

            SubUnit caster = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData").Unit;
            Fix64 damageAttr = Fix64.zero;
            Fix64 limitDamageAttr = Fix64.zero;
            string addDamageKey = string.Empty;
            string addPrefixKey = string.Empty;
            // mark multiplies only the amount sent to the target. Only the Hp case sets it to 1,
            // so for every other stat the target receives the negated amount under the same key
            // name the caster receives positively.
            int mark = -1;
            switch (AttrType)
            {
                case "Hp":
                    // Percent is a percentage: Percent 10 becomes the factor 0.1 before conversion
                    // to Fix64.
                    damageAttr = target.UnitData.Hp * Fix64.New(Percent / 100);
                    // For Hp the target is lowered through the separate HpDec key with a positive
                    // amount, while the caster gains on Hp.
                    addDamageKey = "HpDec";
                    addPrefixKey = "Hp";
                    mark = 1;
                    if (LimitPercent > 0)
                    {
                        limitDamageAttr = caster.UnitData.Hp * Fix64.New(LimitPercent / 100);
                        // The cap keeps the smaller of the two amounts. Example: target Hp 1000
                        // with Percent 10 gives 100, and caster Hp 500 with LimitPercent 10 gives
                        // 50, so 50 is taken. With caster Hp 2000 the cap would be 200, and the
                        // full 100 is used.
                        if (damageAttr < limitDamageAttr)
                        {
                            limitDamageAttr = damageAttr;
                        }
                    }

                    break;
                case "Atn":
                    damageAttr = target.UnitData.GetAttack(AtkType.PhyAtk) * Fix64.New(Percent / 100);
                    addDamageKey = "Atn";
                    addPrefixKey = "Atn";
                    if (LimitPercent > 0)
                    {
                        limitDamageAttr = caster.UnitData.GetAttack(AtkType.PhyAtk) * Fix64.New(LimitPercent / 100);
                        if (damageAttr < limitDamageAttr)
                        {
                            limitDamageAttr = damageAttr;
                        }
                    }

                    break;
                case "Int":
                    damageAttr = target.UnitData.GetAttack(AtkType.SkillAtk) * Fix64.New(Percent / 100);
                    addDamageKey = "Int";
                    addPrefixKey = "Int";
                    if (LimitPercent > 0)
                    {
                        limitDamageAttr = caster.UnitData.GetAttack(AtkType.SkillAtk) * Fix64.New(LimitPercent / 100);
                        if (damageAttr < limitDamageAttr)
                        {
                            limitDamageAttr = damageAttr;
                        }
                    }
                    break;
                case "Def":
                    damageAttr = target.UnitData.GetDefend(AtkType.PhyAtk) * Fix64.New(Percent / 100);
                    addDamageKey = "Def";
                    addPrefixKey = "Def";
                    if (LimitPercent > 0)
                    {
                        limitDamageAttr = caster.UnitData.GetDefend(AtkType.PhyAtk) * Fix64.New(LimitPercent / 100);
                        if (damageAttr < limitDamageAttr)
                        {
                            limitDamageAttr = damageAttr;
                        }
                    }
                    break;
                case "Res":
                    damageAttr = target.UnitData.GetDefend(AtkType.SkillAtk) * Fix64.New(Percent / 100);
                    addDamageKey = "Res";
                    addPrefixKey = "Res";
                    if (LimitPercent > 0)
                    {
                        limitDamageAttr = caster.UnitData.GetDefend(AtkType.SkillAtk) * Fix64.New(LimitPercent / 100);
                        if (damageAttr < limitDamageAttr)
                        {
                            limitDamageAttr = damageAttr;
                        }
                    }
                    break;
            }

            // Without a positive LimitPercent, no case assigns limitDamageAttr, so it would stay
            // zero; this line makes the uncapped amount apply.
            if (LimitPercent <= 0)
            {
                limitDamageAttr = damageAttr;
            }

            // A positive AttrKey is used as the record key; otherwise one is built from the
            // skill's MainID. Both calls below share the key.
            long key = AttrKey > 0 ? AttrKey : ETHotfix.AttrType.BuildKey(100, RuntimeTree.SkillConfig.MainID);
            target.UnitData.SetEffectType(EffectType.AttrDown, true);
            SingleComponent<GlobalAttrHelper>.Instance.Invoke(target.BattleData, addDamageKey, limitDamageAttr * mark, key);
            caster.UnitData.SetEffectType(EffectType.AttrUp, true);
            SingleComponent<GlobalAttrHelper>.Instance.Invoke(caster.BattleData, addPrefixKey, limitDamageAttr, key);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
