/*
 * Base attribute holder that pairs a list of IAttrRule with named BaseAttr values, both taken from
 * Pools. The lookups read either the modified Value or the Initial value and return zero or null
 * for missing names. IsMatchRule asks each rule in turn. Init, Refresh, RefreshValue and PrintAttr
 * are empty hooks for subclasses.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class Charater : ICharater
    {
        public List<IAttrRule> Rules => m_Rules;
        public Dictionary<string, BaseAttr> Attrs => m_Attrs;

        protected readonly List<IAttrRule> m_Rules;
        protected Dictionary<string, BaseAttr> m_Attrs;

        public Charater()
        {
            m_Rules = Pools.GetList<IAttrRule>();
            m_Attrs = Pools.GetDict<string, BaseAttr>();
        }

        public virtual void Dispose()
        {
            if (m_Rules != null)
            {
                // Rules and attributes are disposed before their collections are cleared; m_Rules
                // is readonly and stays as an empty list, while m_Attrs is also set to null.
                m_Rules.ForEach(value => { value?.Dispose(); });
                m_Rules.Clear();
            }

            if (m_Attrs != null)
            {
                foreach (var item in m_Attrs)
                {
                    item.Value?.Dispose();
                }
                m_Attrs.Clear();
            }
            m_Attrs = null;
        }

        public virtual void Init(bool isPool = false) { }

        public virtual bool IsMatchRule(int value)
        {
            // One matching rule is enough, and an empty rule list never matches.
            foreach (var item in m_Rules)
            {
                if (item.IsMatchRule(value))
                {
                    return true;
                }
            }
            return false;
        }


        public virtual void Refresh(string attrName, PropertyValue attrValue) { }

        protected virtual void RefreshValue(BaseAttr attr, string attrName, string bindName, PropertyValue attrValue) { }

        public int GetIntBaseValue(string attrName)
        {
            // Reads the Initial value, before any modifiers, whereas GetInt reads the modified
            // Value.
            return GetBaseValue(attrName).int_value;
        }

        public Fix64 GetBaseValue(string attrName)
        {
            BaseAttr attr;
            if (m_Attrs.TryGetValue(attrName, out attr))
            {
                return attr.Initial.Value;
            }
            // Every lookup here treats a missing attribute as zero.
            return Fix64.zero;
        }


        public int GetInt(string attrName)
        {
            return Get(attrName).int_value;
        }

        public Fix64 Get(string attrName)
        {
            BaseAttr attr;
            if (m_Attrs.TryGetValue(attrName, out attr))
            {
                return attr.Value;
            }
            return Fix64.zero;
        }

        public BaseAttr GetBaseAttr(string attrName)
        {
            BaseAttr attr;
            if (m_Attrs.TryGetValue(attrName, out attr))
            {
                return attr;
            }
            return null;
        } 

        public Fix64 Get(string attrName, int sub)
        {
            // Always returns zero; sub is not used.
            return Fix64.zero;
        }

        public bool CheckAttr(string attrName)
        {
            return m_Attrs.ContainsKey(attrName);
        }

        public virtual void PrintAttr() { }
    }
}
