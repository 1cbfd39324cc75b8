namespace ETModel
{
    /// <summary>
    /// 寄售奖励板
    /// </summary>
    public class RewardBoardEns : IRoleEntity
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public long IID { get; protected set; }

        /// <summary>
        /// 寄售配置ID
        /// </summary>
        public int ConfigID { get => GetInt("cfg"); set => SetInt("cfg", value); }
        /// <summary>
        /// 描述用ID
        /// </summary>
        public int DescID { get => GetInt("id"); set => SetInt("id", value); }
        /// <summary>
        /// 状态
        /// </summary>
        public int State { get => GetInt("s"); set => SetInt("s", value); }
        /// <summary>
        /// 完成时间
        /// </summary>
        public int FinishTime { get => GetInt("et"); set => SetInt("et", value); }
        /// <summary>
        /// 箱子开启时间
        /// </summary>
        public int StartTime { get => GetInt("st"); set => SetInt("st", value); }
        /// <summary>
        /// 完成方式的类型
        /// </summary>
        public int FinishType { get => GetInt("t"); set => SetInt("t", value); }
        /// <summary>
        /// 寄售任务的部队id
        /// </summary>
        public long[] Units { get => GetLongArray("us"); set => Set("us", value); }

        /// <summary>
        /// Boards are created dirty, so a new board is persisted immediately.
        /// </summary>
        public RewardBoardEns(DContainer container, string index, DData db) : base(container, index, db, true)
        {

        }

        protected override void OnCreated()
        {
            // The unique ID is derived from the index string, not stored, so renaming the index
            // changes the IID.
            IID = RadixHelper.UID(Index);
        }
    }
}
