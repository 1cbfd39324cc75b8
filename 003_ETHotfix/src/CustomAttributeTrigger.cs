/*
 * Fires when a named battle attribute of the unit reaches TriggerValue; subclasses supply the
 * attribute name.
 */
namespace ETHotfix
{
    /// <summary>
    /// 自定义特殊属性触发
    /// </summary>
    public class CustomAttrTrigger: CommonTrigger
    {
        /// <summary>
        /// The name is looked up in the unit's battle data; the base class uses an empty name.
        /// </summary>
        protected virtual string AttrName
        {
            get { return ""; }
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto))
            {
                return false;
            }

            var attr = data.Unit?.BattleData?.QueryFix64(AttrName)??Fix64.zero;
            var target = data.Config.TriggerValue;
            if (target == Fix64.zero) target = Fix64.one;
            // A TriggerValue of 0 is treated as 1. The attribute passes when it is at or above the
            // target minus Fix64TOLERANCE, which absorbs small rounding errors.
            return attr - target >= -GlobalConstant.Fix64TOLERANCE;
        }
    }

    /// <summary>
    /// 防御状态触发器
    /// </summary>
    public class CustomAttr_DefendTrigger : CustomAttrTrigger
    {
        protected override string AttrName
        {
            get { return "防御状态"; }
        }
    }
    
}
