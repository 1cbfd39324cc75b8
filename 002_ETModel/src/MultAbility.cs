/*
 * A pooled ability holding several Fix64 values keyed by integer type. Create takes an instance
 * from the pool, stores a first value and makes it active. The Set, Add, Sub, Times and Divide
 * methods then edit single entries, GetAbilityValue reads one, and GetTotleValue sums those named
 * by a rule list. OnDispose deactivates the instance and empties its values before Dispose.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 具有多种类型的属性类技能
    /// </summary>
    public class MultAbility : Pool<MultAbility>, IAbility
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        protected bool m_IsActive;

        /// <summary>
        /// 值类型字典
        /// </summary>
        private Dictionary<int, Fix64> m_Values = new Dictionary<int, Fix64>();

        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsActive => m_IsActive;

        private AbilityTag m_Tag = AbilityTag.MinMuit;

        /// <summary>
        /// 技能标签
        /// </summary>
        public AbilityTag AbilityTag => m_Tag;

        public void OnDispose()
        {
            m_IsActive = false;
            // Clearing here means an instance taken again from the pool after OnDispose starts
            // without the values from its previous use.
            m_Values.Clear();
            Dispose();
        }

        public void EndAbility()
        {
            // Here ending sets the flag to true, and Create relies on this to make new instances
            // active.
            m_IsActive = true;
        }

        public Fix64 GetAbilityValue(int type)
        {
            // An inactive instance reads as 0 for every type, as do types that were never set.
            if (!m_IsActive)
                return 0;

            if (m_Values.TryGetValue(type, out Fix64 value))
                return value;
            return 0;
        }

        /// <summary>
        /// 更改技能的“值类型属性值”
        /// </summary>
        public void SetValue(int type, Fix64 value)
        {
            if (m_Values.ContainsKey(type))
                m_Values[type] = value;
            else
                m_Values.Add(type, value);
        }

        /// <summary>
        /// 增加技能的“值类型属性值”
        /// </summary>
        public void AddValue(int type, Fix64 value)
        {
            if (m_Values.ContainsKey(type))
                m_Values[type] += value;
            else
                m_Values.Add(type, value);
        }

        /// <summary>
        /// 减少技能的“值类型属性值”
        /// </summary>
        public void SubValue(int type, Fix64 value)
        {
            // A missing type is stored as the negated value, so subtracting 5 from nothing gives
            // -5.
            if (m_Values.ContainsKey(type))
                m_Values[type] -= value;
            else
                m_Values.Add(type, -value);
        }

        /// <summary>
        /// 乘以技能的“值类型属性值”
        /// </summary>
        public void TimesValue(int type, Fix64 value)
        {
            // Missing types stay missing; no entry is created.
            if (m_Values.ContainsKey(type))
                m_Values[type] *= value;
        }

        /// <summary>
        /// 除以技能的“值类型属性值”
        /// </summary>
        public void DivideValue(int type, Fix64 value)
        {
            if (m_Values.ContainsKey(type))
                m_Values[type] /= value;
        }

        /// <summary>
        /// 获取需要计算的最后属性值
        /// </summary>
        public Fix64 GetTotleValue(List<IAttrRule> rules)
        {
            Fix64 totle = Fix64.zero;
            // Sums the values whose type matches each rule's Value. A type listed twice in rules
            // is counted twice, and m_IsActive is not checked.
            foreach (var rule in rules)
            {
                if (m_Values.TryGetValue(rule.Value, out Fix64 temp))
                    totle += temp;
            }
            return totle;
        }

        public static MultAbility Create(AbilityTag tag, int key, Fix64 value)
        {
            MultAbility ability = Pool<MultAbility>.Take(true);
            ability.m_Tag = tag;
            ability.m_Values[key] = value;
            ability.EndAbility();
            return ability;
        }
    }
}
