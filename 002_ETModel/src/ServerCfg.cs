/*
 * Describes one server node. Index, AppId and AppType are fixed when Create builds it, while
 * everything else lives in a DData that the getters read on each call and Export returns. Create
 * picks DistCfg for game servers and fills the data from the config; DistCfg then also takes
 * short-key updates through Refresh(DData).
 */
namespace ETModel
{
    /// <summary>
    /// 服务器配置
    /// </summary>
    public class ServerCfg
    {
        /// <summary>
        /// 索引
        /// </summary>
        public string Index { get; protected set; }

        /// <summary>
        /// 节点编号
        /// </summary>
        public int AppId { get; protected set; }

        /// <summary>
        /// 节点类型
        /// </summary>
        public AppType AppType { get; protected set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get { return DB.QueryString("name"); } }

        /// <summary>
        /// 状态。
        /// 1:正常
        /// 0:停用
        /// -1:运维中
        /// -2:已删除
        /// </summary>
        public int State { get { return DB.QueryInt("state"); } }

        public void SetState(int state)
        {
            // Writes into the same DData the getters read, so State reports the new value at once.
            DB.SetInt("state", state);
        }

        /// <summary>
        /// Does nothing here; only DistCfg overrides it.
        /// </summary>
        public virtual void Refresh(DData data) { }
        public DData Export()
        {
            return DB;
        }

        public override string ToString()
        {
            return DB.ToString();
        }

        public void Refresh(AServerConfig config)
        {
            DB.Set("id", config.AppId);
            DB.Set("name", config.Name);
            DB.Set("type", (int)config.AppType);

            // Game-server keys are written only for GameServerConfig, the same case in which
            // Create builds a DistCfg, so DistCfg's getters find them.
            if (config is GameServerConfig game)
            {

                DB.Set("dist", game.DistId);
                DB.Set("group", game.Group);
                DB.Set("no", game.GroupNo);
                DB.Set("disable", game.Disable);
            }
        }

        public static ServerCfg Create(AServerConfig config)
        {
            // The subtype is chosen before any field is set, so a GameServerConfig always yields a
            // DistCfg.
            ServerCfg r = config is GameServerConfig ? new DistCfg() : new ServerCfg();
            r.Index = config.AppIdStr;
            r.AppId = config.AppId;
            r.AppType = config.AppType;
            r.Refresh(config);
            return r;
        }

        protected readonly DData DB = new DData();
    }

    public class DistCfg : ServerCfg
    {
        public int DistId { get { return DB.QueryInt("dist"); } }
        public int Group { get { return DB.QueryInt("group"); } }
        public int GroupNo { get { return DB.QueryInt("no"); } }
        public int Register { get { return DB.QueryInt("register"); } }
        public int Limit { get { return DB.QueryInt("limit"); } }
        public long OpenTime { get { return DB.QueryInt("time"); } }
        public bool Disable { get { return DB.QueryBoolean("disable"); } }
        public int Priority { get { return DB.QueryInt("priority"); } }



        public override void Refresh(DData data)
        {
            // Maps the short keys r, l, t, d and p to register, limit, time, disable and priority;
            // disable is also set by Refresh(AServerConfig), so whichever runs last wins.
            DB.Set("register", data.QueryInt("r"));
            DB.Set("limit", data.QueryInt("l"));
            DB.Set("time", data.QueryInt("t"));
            DB.Set("disable", data.QueryBoolean("d"));
            DB.Set("priority", data.QueryInt("p"));
        }
    }
}
