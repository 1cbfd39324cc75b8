using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 放在玩家
    /// </summary>
    public class SecretMapAssignEns : IRoleEntity
    {
        /// <summary>
        /// 索引对应配置id 滤掉章节 地图
        /// </summary>
        public long IID { get; private set; }

        /// <summary>
        /// 配置id
        /// </summary>
        public int Config { get => GetInt("cfg"); set => SetInt("cfg", value); }

        /// <summary>
        /// 派驻英雄
        /// </summary>
        public long[] List { get => GetLongArray("ls"); set => Set("ls", value); }

        /// <summary>
        /// 开始发生时间
        /// </summary>
        public int StartTime { get => GetInt("st"); set => SetInt("st", value); }

        /// <summary>
        /// 结束时间
        /// </summary>
        public int EndTime { get => GetInt("et"); set => SetInt("et", value); }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool IsComplete { get => GetBoolean("isc", false); set => SetBoolean("isc", value); }

        /// <summary>
        /// Chapter, map and node are decoded from IID using the same layout as SecretMapNodeEns.
        /// See GetIID there.
        /// </summary>
        public int Chapter => SecretMapNodeEns.GetChapter(IID);
        public int Map => SecretMapNodeEns.GetMap(IID);
        public int Node => SecretMapNodeEns.GetNode(IID);

        public SecretMapAssignEns(DContainer container, string index, DData db) : base(container, index, db, true)
        {
        }

        protected override void OnCreated()
        {
            // IID is derived from the index only when no positive "IID" value is stored in the
            // record. Otherwise the stored value is used.
            if (GetLong("IID", 0) <= 0)
                IID = RadixHelper.UID(Index);
            else
                IID = GetLong("IID", 0);
        }
    }
}
