/*
 * Holds one game server's listing record on top of DDirtyObject, with each property stored under a
 * short key ("id", "n", "s", "r", "l", "t", "d", "p"). The id packs a group and a number at 100000
 * per group. Refresh reloads the data and then, where UNITY_CLIENT is defined, recomputes
 * DisplayState from State, Register, Limit and Priority. A local player count and a sync flag sit
 * beside the stored data and are not written into it. Create builds new records from the
 * login-server config and marks them dirty.
 */
using System.Diagnostics;

namespace ETModel
{
    /// <summary>
    /// 服务器信息
    /// </summary>
    public class DistInfo : DDirtyObject
    {
        /// <summary>
        /// 每组单服的最多数量
        /// </summary>
        public const int MaxDistPerGroup = 100000;

        /// <summary>
        /// 繁忙人数
        /// </summary>
        public const int BusyNum = 1500;

        /// <summary>
        /// 服务器分组ID和编号
        /// <para>分组ID = DistId / 100000， 从1开始</para>
        /// <para>编号 = DistId % 100000</para>
        /// <para>编号范围为： 0-99999，对外ID的起始值为： 1</para>
        /// <para>DistId到编号的对应关系如下： 100001->1, 100002->2 ... 99999->99999, 100000->0</para>
        /// </summary>
        public int Group => DistId / MaxDistPerGroup;

        /// <summary>
        /// 服务器分组编号
        /// </summary>
        public int GroupNo => DistId % MaxDistPerGroup;

        /// <summary>
        /// 服务器唯一编号
        /// </summary>
        public int DistId { get => GetInt("id"); set => SetInt("id", value); }

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string Name { get => GetString("n"); set => SetString("n", value); }

        /// <summary>
        /// 状态
        /// </summary>
        public int State { get => GetInt("s"); set => SetInt("s", value); }

        /// <summary>
        /// 人数
        /// </summary>
        public int Register { get => GetInt("r"); set => SetInt("r", value); }

        /// <summary>
        /// 人数上限
        /// </summary>
        public int Limit { get => GetInt("l"); set => SetInt("l", value); }

        /// <summary>
        /// 开服时间
        /// </summary>
        public int OpenTime { get => GetInt("t"); set => SetInt("t", value); }

        /// <summary>
        /// 是否被禁用
        /// </summary>
        public bool Disable { get => GetBoolean("d"); set => SetBoolean("d", value); }

        /// <summary>
        /// 优先级
        /// <para>0:正常， 1:优先</para>
        /// </summary>
        public int Priority { get => GetInt("p"); set => SetInt("p", value); }

        /// <summary>
        /// 是否已经满员
        /// </summary>
        public bool IsFull => Register >= Limit;

        /// <summary>
        /// 显示使用的状态
        /// </summary>
        public int DisplayState { get; private set; }

        /// <summary>
        /// markAdDirty is passed on to DDirtyObject; only CreateDefault sets it to true.
        /// </summary>
        protected DistInfo(string dist, DData data, bool markAdDirty = false) : base(dist, data, markAdDirty) { }

        /// <summary>
        /// 恢复
        /// </summary>
        public static DistInfo Restore(string dist, DData data)
        {
            return new DistInfo(dist, data);
        }

        public override void Refresh(DData db)
        {
            base.Refresh(db);
            // Runs after base.Refresh, so DisplayState is computed from the freshly loaded State,
            // Register, Limit and Priority.
            ParseState();
        }
        
        /// <summary>
        /// With Conditional, calls to this method are removed where UNITY_CLIENT is not defined, so
        /// there DisplayState stays at its default 0 (DistState.Close).
        /// </summary>
        [Conditional("UNITY_CLIENT")]
        private void ParseState()
        {
            // State is compared with DistState values. A record made by CreateDefault holds
            // ServerState.Close (4), which falls to the default branch and shows as Close.
            switch (State)
            {
                //  维护
                case DistState.Maintain:
                    DisplayState = DistState.Maintain;
                    break;
                //  正常
                case DistState.Normal:
                    //  满员或忙碌时显示为满员
                    DisplayState = (IsFull || IsBusy() ? DistState.Full : DistState.Normal);
                    // Example: Register 1600 with Limit 3000 and Priority 0 counts as busy, so a
                    // Normal server is shown as Full.
                    break;
                //  关闭
                default:
                    DisplayState = DistState.Close;
                    break;
            }
        }

        /// <summary>
        /// 是否忙碌
        /// </summary>
        public bool IsBusy()
        {
            int priority = Priority;
            // A priority of 10 or more overrides the busy rules, so such a server is never busy
            // whatever its Register.
            if (priority >= DistPriority.Recommend)
                return false;

            // Below 10, the server is busy when marked DistPriority.Busy or when its stored
            // Register reaches 1500; LocalRegister is not counted.
            return priority == DistPriority.Busy || Register >= DistInfo.BusyNum;
        }

        /// <summary>
        /// 获取优先级
        /// </summary>
        public int GetPriority()
        {
            int priority = Priority;
            // Every value below Recommend is reported as Normal (0), e.g. a stored 1 (Busy) reads
            // back as 0, while 10 and above pass through unchanged.
            if (priority < DistPriority.Recommend)
                return DistPriority.Normal;

            return priority;
        }

        /// <summary>
        /// 解析服务器ID分组，第一个是组，第二个是编号
        /// </summary>
        public static (int, int) ParseGroup(int distId)
        {
            // Example: 100005 splits into (1, 5) and 200000 into (2, 0); BuildGroup(1, 5) gives
            // 100005 back.
            return (distId / MaxDistPerGroup, distId % MaxDistPerGroup);
        }

        /// <summary>
        /// 生成组分组总ID
        /// </summary>
        public static int BuildGroup(int group, int no)
        {
            return group * MaxDistPerGroup + no;
        }

        #region 本地状态

        /// <summary>
        /// 本地人数
        /// </summary>
        public int LocalRegister => m_LocalRegister;

        /// <summary>
        /// 总人数
        /// </summary>
        public int GetRegister()
        {
            // Adds the unsaved local count to the stored count; IsFull and IsBusy look at the
            // stored count only.
            return m_LocalRegister + Register;
        }

        /// <summary>
        /// 本地人数加N
        /// </summary>
        public void AddRegister(int count = 1)
        {
            m_LocalRegister += count;
        }

        /// <summary>
        /// 本地人数减N
        /// </summary>
        public void SubRegister(int count = 1)
        {
            // No lower bound is applied, so the local count can drop below zero.
            m_LocalRegister -= count;
        }

        public void SetSyncable()
        {
            // Once set, nothing in this class resets the flag.
            m_Syncable = true;
        }

        public bool IsSyncable()
        {
            return m_Syncable;
        }

        #endregion

        public static DistInfo Create(string dist)
        {
            // Looks the server up in the login-server config; the int overload does the same by
            // numeric id.
            var config = App.Config.LoginServer.GetDist(dist);
            return CreateDefault(config);
        }

        public static DistInfo Create(int dist)
        {
            var config = App.Config.LoginServer.GetDist(dist);
            return CreateDefault(config);
        }

        private static DistInfo CreateDefault(GameServerConfig config)
        {
            // New records start disabled, with ServerState.Close, a register count of 0 and a
            // limit of App.MaxRegister.
            var data = new DData
            {
                {"id", config.DistId },
                {"n", config.Name },
                {"t", config.OpenTime },
                {"d", true },
                {"s", ServerState.Close },
                {"r", 0 },
                {"l", App.MaxRegister }
            };

            // The record is keyed by the config's DistIdStr and marked dirty.
            return new DistInfo(config.DistIdStr, data, true);
        }

        /// <summary>
        /// 本地人数
        /// </summary>
        private int m_LocalRegister = 0;

        /// <summary>
        /// 是否已经推送过
        /// </summary>
        private bool m_Syncable = false;
    }
}
