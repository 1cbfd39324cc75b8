/*
 * Describes one composed attribute bonus, made of a type code, a target match, a condition and an
 * accumulated Fix64 value, and renders it as text. Every setter returns the same object so calls
 * can be chained, e.g. new ComposeBattleAttr().SetType(t).SetUpper(u).AddValue(v). SetValue,
 * AddValue and SetUpper each re-clamp Value to Upper, while Limit is only stored and shown.
 * ComposeBattleAttrHelper supplies the value/label pairs that GetTip uses to name Type and
 * ConditionType.
 */
using System.Collections.Generic;
using NPBehave;

namespace ETHotfix
{
    /// <summary>巫师元素组合属性</summary>
    public static class ComposeBattleAttrHelper
    {
        /// <summary>
        /// Values and Options are parallel lists: Options[i] labels Values[i], so both have to grow
        /// together.
        /// </summary>
        public static PopupValues<int> GetTypes = new PopupValues<int>()
        {
            Values = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 },
            Options = new List<string>() { "伤害增加", "护甲穿透", "技能伤害（自己为目标）", "对目标主技能伤害",
                        "主技能伤害（自己为目标）", "对目标暴击率", "受到伤害减少", "伤害增加（自己为目标）",
                        "预受伤抵抗比例（自己为目标）", "伤害减免（自己为目标）" }
        };

        public static PopupValues<int> GetConditionTypes = new PopupValues<int>()
        {
            Values = new List<int>() { 0, 1, 2, 100, 101, 104, 108, 105, 106, 107, 102, 103 },
            Options = new List<string>() { "目标拥有Buff", "目标每一层Buff", "目标满层Buff", "目标拥有Buff类型", "目标拥有属性", "目标属性值", "目标每x%属性值", "友军英雄每存活一个",
                "友军英雄存活数量大于", "友军英雄存活数量小于", "目标拥有感电", "目标受到技能ID" }
        };
    }

    public class ComposeBattleAttr
    {
        public long InstId;
        public int Type;
        public int UnitMatchType;
        public int ConditionType;
        public int ComposeId;              //组合id 记录buffid
        public long LongComposeId;           //组合唯一 评分组件用到的
        public string ComposeKey;          //组合id 添加时用的校验id

        /// <summary>
        /// All three start at Fix64.zero, so a fresh object has no cap and no limit.
        /// </summary>
        public global::Fix64 Value = global::Fix64.zero;
        public global::Fix64 Limit = global::Fix64.zero;
        public global::Fix64 Upper = global::Fix64.zero;

        /// <summary>
        /// The prefix is LongComposeId when it is above 0. Otherwise it is ComposeId through
        /// Id2Tip, with '_' and ComposeKey added when the key is set, e.g. key "a" gives
        /// '[&lt;tip&gt;_a], &lt;type&gt;'. The value argument is shown only when nonzero. The
        /// stored total Value always follows, then Limit and Upper when each is positive.
        /// </summary>
        public string GetTip(global::Fix64 value)
        {
            string typeTip = BehaviourHelper.GetOption(ComposeBattleAttrHelper.GetTypes, Type);
            string conditionTip = BehaviourHelper.GetOption(ComposeBattleAttrHelper.GetConditionTypes, ConditionType);
            string unitMatchTip;
            if (UnitMatchType == 0)
            {
                unitMatchTip = string.Empty;
            }
            else
            {
                unitMatchTip = BehaviourHelper.GetOption(BehaviourHelper.GetAttrTargets(),
                    BehaviourHelper.GetExtAttrType(UnitMatchType));
            }
            string shell = $"针对{unitMatchTip}单位, {conditionTip}->";
            if(LongComposeId > 0)
            {
                shell = $"[{LongComposeId}], {typeTip}";
            }
            else
            {
                shell = $"[{BehaviourHelper.Id2Tip(ComposeId)}";
                if (!string.IsNullOrEmpty(ComposeKey))
                {
                    shell += "_" + ComposeKey + $"], {typeTip}";
                }
                else
                {
                    shell += $"], {typeTip}";
                }
            }
            // 添加数值
            if (value != global::Fix64.zero)
            {
                shell += $" 数值为：{value}";
            }
            shell += $" [总：{Value}]";

            if (Limit > global::Fix64.zero)
            {
                shell += $" [限制：{Limit}]";
            }
            if (Upper > global::Fix64.zero)
            {
                shell += $" [上限：{Upper}]";
            }
            return shell;
        }

        public ComposeBattleAttr SetInstId(long instId)
        {
            this.InstId = instId;
            return this;
        }

        public ComposeBattleAttr SetType(int type)
        {
            this.Type = type;
            return this;
        }

        public ComposeBattleAttr SetUnitMatchType(int unitMatchType)
        {
            this.UnitMatchType = unitMatchType;
            return this;
        }

        public ComposeBattleAttr SetConditionType(int conditionType)
        {
            this.ConditionType = conditionType;
            return this;
        }

        public ComposeBattleAttr SetComposeId(int composeId)
        {
            this.ComposeId = composeId;
            return this;
        }

        public ComposeBattleAttr SetLongComposeId(long value)
        {
            this.LongComposeId = value;
            return this;
        }

        public ComposeBattleAttr SetComposeKey(string value)
        {
            this.ComposeKey = value;
            return this;
        }

        /// <summary>
        /// An Upper of 0 or less means no cap. Example: with Upper 50 and Value 40, AddValue(20)
        /// gives 60, which is clamped to 50. Only the upper side is clamped; negative values pass
        /// through.
        /// </summary>
        private void CheckUpper()
        {
            if (this.Upper > global::Fix64.zero && this.Value > this.Upper)
            {
                this.Value = this.Upper;
            }
        }

        public ComposeBattleAttr SetValue(global::Fix64 value)
        {
            this.Value = value;
            this.CheckUpper();
            return this;
        }

        public ComposeBattleAttr AddValue(global::Fix64 value)
        {
            this.Value += value;
            this.CheckUpper();
            return this;
        }

        public ComposeBattleAttr SetLimit(global::Fix64 value)
        {
            this.Limit = value;
            return this;
        }

        /// <summary>
        /// Lowering Upper below the current Value clamps Value at once; raising Upper later does
        /// not restore the clipped amount.
        /// </summary>
        public ComposeBattleAttr SetUpper(global::Fix64 value)
        {
            this.Upper = value;
            this.CheckUpper();
            return this;
        }
    }
}
