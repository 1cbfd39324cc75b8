/*
 * A pooled rule that matches one exact integer; Create stores the value and Dispose resets it to
 * zero before handing the instance back to the pool.
 */
namespace ETModel
{
    public class AttrRule : Pool<AttrRule>,IAttrRule
    {
        protected int m_Value;
        public int Value => m_Value;

        public virtual bool IsMatchRule(int value)
        {
            return value == Value;
        }

        public override void Dispose()
        {
            m_Value = 0;
            base.Dispose();
        }

        public static AttrRule Create(int value, bool isPool = false)
        {
            AttrRule rule = Pool<AttrRule>.Take(isPool);
            rule.m_Value = value;
            return rule;
        }
    }
}
