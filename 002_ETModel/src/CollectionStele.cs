/*
 * Keeps a role's collection stele progress under "collectionst": the deepest map, the reset count
 * and the automatic option. Per-node active states are stored as bit flags under "0a" through a
 * shared BitFlagValue32.
 */
namespace ETModel
{
    /// <summary>
    /// 收藏之碑
    /// </summary>
    public class CollectionStele : IRoleObject
    {
        public override string DataKey { get { return "collectionst"; } }

        /// <summary>
        /// 最深最大层数
        /// </summary>
        public int MaxMap { get => GetInt("p1", 1); set => SetInt("p1", value); }
        /// <summary>
        /// 重置次数
        /// </summary>
        public int RestTimes { get => GetInt("p2", 0); set => SetInt("p2", value); }

        /// <summary>
        /// 自动搜寻
        /// </summary>
        public bool AutoDecompose { get => GetBoolean("p3"); set => SetBoolean("p3", value); }
        public CollectionStele(DDomain domain, DData db) : base(domain, db, true) { }

        /// <summary>
        /// One static instance serves every role, because each call passes the object whose flags
        /// are used.
        /// </summary>
        public static BitFlagValue32 s_NodeFlag = new BitFlagValue32("0a");
        public bool IsNodeActive(int key)=> s_NodeFlag.Check(this, key);        
        /// <summary>
        /// Takes an explicit state, so a node can be switched off again by passing false.
        /// </summary>
        public void SetNode(int key,bool state) => s_NodeFlag.Set(this, key, state);
    }
}
