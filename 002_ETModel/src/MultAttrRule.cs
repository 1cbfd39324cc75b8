/*
 * A pooled rule that matches composite integers: the part above the last three digits must equal
 * its own value, and the last three digits must be zero or one of the sub-rule values gathered
 * from the list given to Create.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class MultAttrRule : Pool<MultAttrRule>, IAttrRule
    {
        private Dictionary<int, byte> m_SubRules = new Dictionary<int, byte>();

        protected int m_Value;
        public int Value => m_Value;

        public bool IsMatchRule(int value)
        {
            // Values up to 109999 never match. With m_Value 120000 and sub-rule 5, both 120005 and
            // 120000 match, but 121005 does not; since the front part is always a multiple of
            // 1000, m_Value must be one too.
            if (value <= s_MaxSingle) return false;
            if (GetFrontRuleValue(value) != m_Value) return false;
            else
            {
                var val = GetBehindRuleValue(value);
                return val == 0 || m_SubRules.ContainsKey(val);
            }
        }

        private int GetFrontRuleValue(int value)
        {
            return (value / 1000) * 1000;
        }

        private int GetBehindRuleValue(int value)
        {
            return value % 1000;
        }

        public static MultAttrRule Create(int value, List<IAttrRule> rules)
        {
            MultAttrRule rule = Take(true);
            rule.m_SubRules.Clear();
            rule.m_Value = value;
            rules.ForEach(v =>
            {
                // Dictionary.Add throws on a repeated Value, so the rules passed in must have
                // distinct values.
                rule.m_SubRules.Add(v.Value, 1);
            });
            return rule;
        }

        private static int s_MaxSingle = 109999;
    }
}
