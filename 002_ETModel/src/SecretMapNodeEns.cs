/*
 * Stores one secret-map node's progress and packs chapter, map and node into one long IID, with
 * static helpers to unpack it that SecretMapAssignEns also calls. A State of 99 marks the node as
 * passed.
 */
namespace ETModel
{
    /// <summary>
    /// 放在活动
    /// </summary>
    public class SecretMapNodeEns : IRoleEntity
    {
        /// <summary>
        /// 章 地图（3位） 节点（8位）
        /// </summary>
        public long IID { get; private set; }

        /// <summary>
        /// 节点状态 救援中 通关
        /// </summary>
        public int State { get => GetInt("st"); set => SetInt("st", value); }
        public const int Done = 99;
        public bool IsDone => State == Done;

        /// <summary>
        /// 配置id
        /// </summary>
        public int Config { get => GetInt("cfg"); set => SetInt("cfg", value); }

        /// <summary>
        /// 记录预制路径
        /// </summary>
        public string Prefab { get => GetString("p"); set => SetString("p", value); }

        /// <summary>
        /// 当前层
        /// </summary>
        public int Layer { get => GetInt("l"); set => SetInt("l", value); }


        /// <summary>
        /// 冷却时间 这个是可以刷新成功然后根据随机概率相加最后走的
        /// </summary>
        public int CoolTime { get => GetInt("ct"); set => SetInt("ct", value); }

        /// <summary>
        /// 设置通过状态
        /// </summary>
        /// <param name="isDone"></param>
        public void SetDone(bool isDone)
        {
            // If the node is already in the requested state, nothing is written, so an unpassed
            // node keeps its in-progress state.
            if (IsDone == isDone)
                return;

            if (isDone)
                State = Done;
            else
            {
                // Clearing deletes the "st" key instead of writing a value, so State then reads
                // whatever GetInt returns for a missing key.
                if (State == Done)
                    Remove("st");
            }
        }

        public int Chapter => GetChapter(IID);
        public int Map => GetMap(IID);

        public SecretMapNodeEns(DContainer container, string index, DData db) : base(container, index, db, true)
        {
        }

        protected override void OnCreated()
        {
            if (GetLong("IID", 0) <= 0)
                IID = RadixHelper.UID(Index);
            else
                IID = GetLong("IID", 0);
        }

        public static long GetIID(int chapter, int map, int node)
        {
            // Map takes three decimal digits and node eight. For example, chapter 2, map 15, node
            // 37 gives 2015 * 100000000 + 37 = 201500000037; a map of 1000 or more, or a node of
            // 100000000 or more, spills into the next field.
            return (chapter * 1000 + map) * 100000000L + node;
        }

        public static int GetChapter(long iid)
        {
            return (int)(iid / 100000000000L);
        }

        public static int GetMap(long iid)
        {
            // Drops the eight node digits, then keeps the last three: 201500000037 gives 2015,
            // then 15.
            return (int)(iid / 100000000 % 1000);
        }

        public static int GetNode(long iid)
        {
            return (int)(iid % 100000000);
        }

        public static int GetChapterMap(long iid)
        {
            return (int)(iid / 100000000);
        }
    }
}
