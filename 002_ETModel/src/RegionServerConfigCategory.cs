/*
 * Builds the region server category and groups region configs by their "Group" value, so a group's
 * master and members can be found. Initialize indexes configs in m_Values order, which makes the
 * first config of each group its master. Each config's Bind compares itself with that master, so
 * the category must be initialized before Bind runs. Each config also adds a Region redis entry
 * for its app id when none is set, and validation fails without one.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class RegionServerConfigCategory : AServerConfigCategory<RegionServerConfig>
    {
        public static RegionServerConfigCategory Instance;

        public override AppType AppType => AppType.RegionServer;

        public override void Initialize()
        {
            base.Initialize();

            foreach (var config in m_Values)
            {
                CollectionHelper.Add(m_Groups, config.Group, config);
            }

            // Instance is assigned only after grouping, so code that reaches it sees complete
            // groups.
            Instance = this;
        }

        #region Union
        private readonly Dictionary<int, List<RegionServerConfig>> m_Groups = new Dictionary<int, List<RegionServerConfig>>();

        public RegionServerConfig GetMaster(int group)
        {
            if (m_Groups.TryGetValue(group, out var members))
            {
                return members[0];
            }
            // An unknown group falls back to the category's Default config instead of returning
            // null.
            return Default;
        }

        public List<RegionServerConfig> GetConfigs(int group)
        {
            if (m_Groups.TryGetValue(group, out var members))
            {
                return members;
            }
            return null;
        }

        #endregion
    }

    public class RegionServerConfig : AServerConfig
    {
        protected bool m_IsMaster;

        public override RegionServerConfig RegionServer => this;
        public int Group { get; protected set; }

        public override bool IsMaster => m_IsMaster;

        protected override void OnInitialized()
        {
            // Configs with no Group value all land together in group 0.
            Group = DB.QueryInt("Group", 0);

            if (!Redis.ContainsKey("Region"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis(AppId);
                if (config != null) Redis.Add(config.Type, config);
            }
        }

        public override void Bind()
        {
            base.Bind();
            m_IsMaster = GetCategory<RegionServerConfigCategory>().GetMaster(Group) == this;

            BattleServer = BattleServerConfigCategory.Instance.Get(DB.QueryInt("AppBattle", 0));
            // Uses the battle server named by AppBattle. When that lookup yields null, it falls
            // back to one selected by this config's id.
            BattleServer ??= BattleServerConfigCategory.Instance.Select(Id);
        }

        public RegionServerConfig GetMaster()
        {
            return GetCategory<RegionServerConfigCategory>().GetMaster(Group);
        }

        public List<RegionServerConfig> GetMembers()
        {
            return GetCategory<RegionServerConfigCategory>().GetConfigs(Group);
        }

        public override void Validate()
        {
            if (!Redis.ContainsKey("Region"))
            {
                throw new ArgumentException($"{AppType}({Id}) not config redis Region, please add {AppId} of type Region in {nameof(RedisConfig)}");
            }
        }
    }
}
