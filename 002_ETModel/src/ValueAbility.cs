/*
 * A pooled ability holding one Fix64 value with a tag and an active flag. Create takes an instance
 * from the pool, sets the tag and value, and calls EndAbility, which here sets the flag to true.
 * The Set, Add, Sub, Times and Divide methods then change the value in place.
 */
namespace ETModel
{
    /// <summary>
    /// 值类型挂载属性
    /// </summary>
    public class ValueAbility : Pool<ValueAbility>, IAbility
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        protected bool m_IsActive;

        /// <summary>
        /// 技能属性值
        /// </summary>
        protected Fix64 m_Value;

        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsActive => m_IsActive;

        /// <summary>
        /// Returns the stored value whether or not the ability is active.
        /// </summary>
        public Fix64 Value => m_Value;

        /// <summary>
        /// Stays AbilityTag.MinMuit until Create assigns the given tag.
        /// </summary>
        private AbilityTag m_Tag = AbilityTag.MinMuit;

        /// <summary>
        /// 技能标签
        /// </summary>
        public AbilityTag AbilityTag => m_Tag;

        public void OnDispose()
        {
            // Only the flag is cleared; m_Value keeps its old number until Create assigns a new
            // one.
            m_IsActive = false;
            Dispose();
        }

        public virtual void EndAbility()
        {
            m_IsActive = true;
        }

        public static ValueAbility Create(AbilityTag tag, Fix64 value)
        {
            ValueAbility ability = Pool<ValueAbility>.Take(true);
            ability.m_Tag = tag;
            ability.m_Value = value;
            ability.EndAbility();
            return ability;
        }

        /// <summary>
        /// 更改技能的属性值
        /// </summary>
        public void SetValue(Fix64 value)
        {
            m_Value = value;
        }

        /// <summary>
        /// 增加技能的属性值
        /// </summary>
        public void AddValue(Fix64 value)
        {
            m_Value += value;
        }

        /// <summary>
        /// 减少技能的属性值
        /// </summary>
        public void SubValue(Fix64 value)
        {
            m_Value -= value;
        }

        /// <summary>
        /// 乘以技能的属性值
        /// </summary>
        public void TimesValue(Fix64 value)
        {
            m_Value *= value;
        }

        /// <summary>
        /// 除以技能的属性值
        /// </summary>
        public void DivideValue(Fix64 value)
        {
            m_Value /= value;
        }
    }
}
