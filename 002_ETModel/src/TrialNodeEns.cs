namespace ETModel
{
    /// <summary>
    /// 随机节点
    /// </summary>
    public class TrialNodeEns : IRoleEntity
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public int NodeId { get => GetInt("Ni"); set => SetInt("Ni", value); }

        /// <summary>
        /// 层数（0开始）
        /// </summary>
        public int Storey { get => GetInt("Sy"); set => SetInt("Sy", value); }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get => GetInt("Te"); set => SetInt("Te", value); }

        /// <summary>
        /// 获取唯一ID
        /// </summary>
        /// <param name="node">节点ID</param>
        /// <param name="storey">层数</param>
        /// <returns></returns>
        public static long GetIID(int node, int storey) => (long)(storey * 100) + node;

        /// <summary>
        /// 该节点是否忽略预览
        /// </summary>
        public bool IsStart { get => GetBoolean("IsStart"); set => SetBoolean("IsStart", value); }

        /// <summary>
        /// Node fields live under short keys Ni, Sy and Te; subclasses add their own keys to the
        /// same record, so they must not reuse these names.
        /// </summary>
        public TrialNodeEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
    }
}
