/*
 * Keeps one integer level per legion key; GetLevel gives 0 for a legion with no stored level, and
 * IsEmpty is true while the inherited Count is 0.
 */
namespace ETModel
{
    /// <summary>
    /// 掷色子地图玩家等级数据
    /// </summary>
    public class DiceMapPlayerLevel : AGameplayObject
    {
        public override string DataKey => "p1";
        
        public bool IsEmpty => Count == 0;
        
        public DiceMapPlayerLevel(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        public void SetLevel(string legion, int value)
        {
            SetInt(legion, value);
        }

        public int GetLevel(string legion)
        {
            return GetInt(legion, 0);
        }
    }
}
