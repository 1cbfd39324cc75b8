/*
 * Keeps an integer counter per legion key, and a legion with no entry counts as 0.
 */
namespace ETModel
{
    /// <summary>
    /// 掷色子地图查找匹配计数
    /// </summary>
    public class DiceMapMatchCount : AGameplayObject
    {
        public override string DataKey => "p2";

        public bool IsEmpty => Count == 0;
        
        public DiceMapMatchCount(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        /// <summary>
        /// Adds value to the current count and returns the new total; for example, a stored 3 plus
        /// the default 1 gives 4, and a negative value lowers it.
        /// </summary>
        public int AddCount(string legion, int value = 1)
        {
            value += GetInt(legion, 0);
            SetInt(legion, value);
            return value;
        }
        
        public void SetCount(string legion, int value)
        {
            SetInt(legion, value);
        }

        public int GetCount(string legion)
        {
            return GetInt(legion, 0);
        }
    }
}
