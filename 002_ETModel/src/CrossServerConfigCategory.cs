/*
 * Describes cross-server zones. Each zone groups the game server dists listed in its ZoneConfig
 * and may take part in a merge with other zones at MergedTime. After base linking, Bind fills
 * Servers by dist id and Servers2 by game server Id, picks the first dist it finds as the main
 * dist, and tells each game config which zone it belongs to. The version methods compare a
 * caller's version against MergedTime to decide whether this zone is active: a merge source works
 * before that point and a merge target works from it onward.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class CrossServerConfigCategory : AServerConfigCategory<CrossServerConfig>
    {
        public static CrossServerConfigCategory Instance;

        public override AppType AppType => AppType.CrossServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class CrossServerConfig : AServerConfig
    {
        /// <summary>
        /// 跨服作用域包括多少个区
        /// </summary>
        public int Count => Servers.Count;

        /// <summary>
        /// 主分区，新服应该在这个区登录，以及处理一些公共的业务
        /// </summary>
        public int MainDist { get; private set; }

        public GameServerConfig MainDistConfig { get; private set; }

        public GameServerConfig LastDistConfig { get; private set; }

        public long MergedTime { get; private set; }

        public int MergedTarget { get; private set; }

        public List<int> MergedSource { get; private set; }

        /// <summary>
        /// A zone is in a merge when MergedTime is positive. It is a source when it names a
        /// positive MergedTarget, and a target when ZoneConfigCategory returned a source list.
        /// </summary>
        public bool IsMerged => MergedTime > 0;

        public bool IsMergedSource => MergedTarget > 0;

        public bool IsMergedTarget => MergedSource != null;

        public readonly Dictionary<int, GameServerConfig> Servers = new();
        public readonly Dictionary<int, GameServerConfig> Servers2 = new();

        public override CrossServerConfig CrossServer => this;

        protected override void OnInitialized()
        {
            // Looks up a Redis config by this AppId when the Redis column gave none of type Cross;
            // a missing config is tolerated here and reported by Validate.
            if (!this.Redis.ContainsKey("Cross"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis(this.AppId);
                if (config != null)
                {
                    this.Redis.Add(config.Type, config);
                }
            }
        }

        public override void Bind()
        {
            base.Bind();

            var config = ZoneConfigCategory.Instance.Get(Id);
            // A zone with no ZoneConfig or no Dists keeps empty maps and MergedTime 0, so it
            // counts as unmerged.
            if (config != null && config.Dists != null)
            {
                MergedTime = config.Time;
                MergedTarget = config.Merged;
                MergedSource = ZoneConfigCategory.Instance.GetGroup(Id);

                foreach (var distId in config.Dists)
                {
                    var dist = GameServerConfigCategory.Instance.GetDist(distId);
                    if (dist != null)
                    {
                        // The first dist in ZoneConfig order that resolves to a game config
                        // becomes MainDist; dist ids with no game config are skipped entirely.
                        if (MainDist == 0)
                        {
                            MainDist = dist.DistId;
                            MainDistConfig = dist;
                        }
                        // Dictionary.Add throws if the same dist id or game server Id appears
                        // twice in a zone.
                        Servers.Add(distId, dist);
                        Servers2.Add(dist.Id, dist);
                        dist.Bind(this);
                    }
                }

                LastDistConfig = GameServerConfigCategory.Instance.GetDist(config.LastDist);
            }

            BattleServer = BattleServerConfigCategory.Instance.Get(DB.QueryInt("AppBattle")) ??
                (BattleServerConfig)BattleServerConfigCategory.Instance.Select(Id);
        }

        public override void Validate()
        {
            if (!this.Redis.ContainsKey("Cross"))
            {
                throw new System.ArgumentException(
                    $"{AppType}({Id}) not config redis {"Cross"}, please add {AppId} of type {"Cross"} in {nameof(RedisConfig)}");
            }
            if (Servers.Count == 0)
            {
                Log.Warning($"{AppType}({Id}) not config dists, please check {nameof(ZoneConfig)} is right.");
            }
        }

        public GameServerConfig GetDist(int distId)
        {
            return Servers.TryGetValue(distId, out var dist) ? dist : null;
        }

        /// <summary>
        /// 容错，请务必确认DistId正确性，不要使用无效Id，特别是DistIdInZone低2位可能为0的
        /// </summary>
        public GameServerConfig GetDistById(int id)
        {
            return Servers2.TryGetValue(id, out var dist) ? dist : null;
        }

        public RedisProxyComponent GetRedisConnection()
        {
            return ETModel.Redis.GetConnection(this.Redis["Cross"]);
        }

        public IEnumerable<int> GetDists()
        {
            return Servers.Keys;
        }

        public bool IsDistJoin(int distId)
        {
            return Servers.ContainsKey(distId);
        }

        public bool Contains(int appId)
        {
            return Servers2.ContainsKey(appId);
        }

        public bool IsMainDist(int distId)
        {
            return MainDist == distId;
        }

        public bool IsMergeActivated(long version)
        {
            return version >= MergedTime;
        }

        public bool IsWorking(long version)
        {
            // With MergedTime 100, an unmerged zone always works; a source works at 99 but not at
            // 100; any other merged zone works from 100 on.
            return !IsMerged || IsWorkingCore(version);
        }

        bool IsWorkingCore(long version)
        {
            return IsMergedSource ? version < MergedTime : version >= MergedTime;
        }

        public bool EndOfWorking(long version, long nextVersion)
        {
            // True only for the step that crosses MergedTime on a source: version 99 with
            // nextVersion 100 gives true, while 100 with 101 gives false.
            return IsMerged && IsMergedSource && version < MergedTime && nextVersion >= MergedTime;
        }

        public bool BeginOfWorking(long prevVersion, long version)
        {
            // The mirror of EndOfWorking for a target: prevVersion 99 and version 100 with
            // MergedTime 100 gives true.
            return IsMerged && IsMergedTarget && prevVersion < MergedTime && version >= MergedTime;
        }

        public CrossServerConfig GetMergedTarget()
        {
            return m_Category.Get(MergedTarget) as CrossServerConfig;
        }

        public List<CrossServerConfig> GetMergedSources()
        {
            // MergedSource must be non-null, so this is meant for a merge target; ids are resolved
            // through the owning category.
            var result = new List<CrossServerConfig>(MergedSource.Count);
            foreach (var id in MergedSource)
            {
                result.Add(m_Category.Get(id) as CrossServerConfig);
            }
            return result;
        }

        public bool CheckMerge()
        {
            // Stops at the first source zone absent from the category and logs which one, so a
            // target whose sources are not all configured is not merged.
            foreach (var id in MergedSource)
            {
                if (!m_Category.Contains(id))
                {
                    Log.EventYellow($"战区 [{Id}] 执行合并时，缺少被合并战区 [{id}] 的配置，跳过合并");
                    return false;
                }
            }
            return true;
        }

        public void FilterWorldKey(DData profile, long version, string key, bool incremental)
        {
            // For a working zone, a full (non-incremental) profile gets the key added with null
            // when it is absent. For a zone not working at this version, the key is removed.
            if (IsWorkingCore(version))
            {
                if (!incremental && !profile.ContainsKey(key))
                {
                    profile.Set(key, null);
                }
            }
            else
            {
                profile.Remove(key);
            }
        }
    }
}
