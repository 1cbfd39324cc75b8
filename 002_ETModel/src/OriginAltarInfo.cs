/*
 * Stores a role's origin altar progress under the data key "originaltar": best map, reset count,
 * best score and numbered node flags kept through the shared static s_NodeFlag descriptor.
 */
namespace ETModel
{
    
    public class OriginAltarInfo : IRoleObject
    {
        public override string DataKey
        {
            get
            {
                return "originaltar";
            }
        }
        public static BitFlagValue32 s_NodeFlag = new BitFlagValue32("0a");


        // 最高分数地图
        public int MaxMap
        {
            get
            {
                // Read with 1 as the second argument, where ResetTimes and MaxScore pass 0.
                return GetInt("p1", 1);
            }
            set
            {
                SetInt("p1", value);
            }
        }
        // 次数
        public int ResetTimes
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }
        // 最高分数
        public int MaxScore
        {
            get
            {
                return GetInt("p3", 0);
            }
            set
            {
                SetInt("p3", value);
            }
        }

        
        public OriginAltarInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        /// <summary>
        /// Both calls pass this, so the node bits belong to this instance even though the
        /// descriptor is static.
        /// </summary>
        public bool IsNodeActive(int key) { return s_NodeFlag.Check(this, key); }
        public void SetNode(int key, bool state = true) { s_NodeFlag.Set(this, key, state); }

    }

        
}
