/*
 * Keeps a server-wide record of achievement milestones for each ranking type, where a milestone
 * number is recorded only once, for the player whose value first reaches its threshold. Restore
 * loads every record from a Redis hash and rebuilds the in-memory indexes. TryInsert appends new
 * milestones, marks them dirty and broadcasts the change; the scanner-driven Save flushes only
 * dirty records, while Unload writes them all. Version holds the largest record ID, so clients ask
 * only for records newer than the version they already have. Reward claims are recorded as flags
 * on each player's profile.
 */
using ETModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;

namespace ETHotfix
{
    public static class ServerAchieveSystem
    {
        public static void Awake(this ServerAchieveComponent self)
        {
            // Restore and both save paths read and write this same hash key.
            self.HASH_KEY = RedisConst.DIST_KEY("ServerAchieve");
        }

        public static void Load(this ServerAchieveComponent self)
        {
            // Registers the parameterless Save as the periodic callback; if Scanner is null, no
            // periodic flush is set up.
            self.Scanner?.Set(self.Save);
        }

        /// <summary>
        /// Cache of log-source strings per type, filled lazily by GetLogFrom and shared by every
        /// component, since it is static.
        /// </summary>
        private static Dictionary<int, string> s_LogFroms = new Dictionary<int, string>();

        /// <summary>
        /// 载入数据
        /// </summary>
        public static ETTask Init(this ServerAchieveComponent self)
        {
            return self.Restore();
        }

        /// <summary>
        /// Each hash entry's key and value rebuild one record, and Version ends as the largest ID
        /// seen; a missing hash leaves Version at 0.
        /// </summary>
        private static async ETTask Restore(this ServerAchieveComponent self)
        {
            long version = 0;
            DData data = await Redis.COMMON.SafeLoadDDataAsync(self.HASH_KEY);
            if (data != null)
            {
                foreach (var e in data)
                {
                    DData one = (DData)e.Value;
                    ServerAchieve achieve = ServerAchieve.Restore(e.Key, one);
                    self.AddAchieve(achieve);
                    if (version < achieve.ID) version = achieve.ID;
                }
            }
            self.Version = version;
        }

        /// <summary>
        /// Keeps three indexes in step: Datas by ID, Type2Achieves by type and number, and Type2Max
        /// with the highest number per type. For example, adding numbers 1, 2 and 3 for type 5
        /// leaves Type2Max[5] = 3, so TryInsert next tests number 4.
        /// </summary>
        private static void AddAchieve(this ServerAchieveComponent self, ServerAchieve achieve)
        {
            self.Datas.Add(achieve.ID, achieve);
            if (self.Version < achieve.ID) self.Version = achieve.ID;
            self.Type2Achieves.Add(achieve.Type, achieve.No, achieve);
            if (!self.Type2Max.TryGetValue(achieve.Type, out var max) || max < achieve.No) self.Type2Max[achieve.Type] = achieve.No;
        }

        /// <summary>
        /// 停服操作
        /// </summary>
        public static ETTask Unload(this ServerAchieveComponent self)
        {
            return self.Save(false);
        }

        /// <summary>
        /// When check is true, only dirty records are written; when false, all records are written.
        /// Records are keyed by Index, which Restore receives back as the entry key.
        /// </summary>
        private static async ETTask Save(this ServerAchieveComponent self, bool check)
        {
            if (check)
            {
                if (self.Dirties.Count > 0)
                {
                    DData data = new DData(self.Dirties.Count);
                    foreach (var e in self.Dirties)
                    {
                        data.Set(e.Index, e.Export());
                    }
                    // Dirties is cleared before the await, so records inserted while the write is
                    // pending stay queued for the next flush.
                    self.Dirties.Clear();
                    await Redis.COMMON.SafeSaveDDataAsync(self.HASH_KEY, data);
                }
            }
            else
            {
                if (self.Datas.Count > 0)
                {
                    DData data = new DData(self.Datas.Count);
                    foreach (var e in self.Datas)
                    {
                        data.Set(e.Value.Index, e.Value.Export());
                    }
                    self.Dirties.Clear();
                    await Redis.COMMON.SafeSaveDDataAsync(self.HASH_KEY, data);
                }
            }
        }

        public static void Save(this ServerAchieveComponent self)
        {
            // Starts the dirty-only save without waiting for it to finish.
            self.Save(true).Coroutine();
        }

        public static ServerAchieve Get(this ServerAchieveComponent self, int type, int no)
        {
            return self.Type2Achieves.Get(type, no);
        }

        public static bool Contains(this ServerAchieveComponent self, int type, int no)
        {
            return self.Type2Achieves.Contains(type, no);
        }

        public static int GetMax(this ServerAchieveComponent self, int type)
        {
            // Returns 0 for a type with no records, so TryInsert then starts from number 1.
            return self.Type2Max.TryGetValue(type, out var max) ? max: 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ServerAchieveComponent self, Role role, int type, long value)
        {
            self.TryInsert(role, role.Guid, type, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ServerAchieveComponent self, string guid, int type, long value)
        {
            self.TryInsert(null, guid, type, value);
        }

        /// <summary>
        /// Walks forward from the current highest number and stops at the first threshold the value
        /// does not reach, so later milestones are not tested. Example: max 2 and thresholds 100,
        /// 200 and 300 for numbers 3 to 5, with a value of 250, inserts 3 and 4 and then breaks at
        /// 5. Every inserted record shares the same guid and time, and a single broadcast follows.
        /// </summary>
        private static void TryInsert(this ServerAchieveComponent self, Role role, string guid, int type, long value)
        {
            RankConfig rankConfig = RankConfigCategory.Instance.Get(type);
            ServerAchieveConfigCategory category = rankConfig.GetAchieveCatetory();
            if (category == null) return;

            if (role == null)
            {
                // When only a guid is given, the role is looked up among online players. If that
                // player is not found, records are still inserted but no horn is sent.
                role = SingleComponent<PlayerComponent>.Instance.Get(RadixHelper.UID(guid))?.Role;
            }

            bool send = false;
            int maxId = category.MaxId;
            int time = DateMgr.Game.Now;
            HornType hornType = rankConfig.AchieveHorn;
            for (int no = self.GetMax(type) + 1; no <= maxId; no++)
            {
                ServerAchieveConfig config = category.Get(no);
                if (value < config.Value) break;
                self.Insert(guid, type, no, time);
                send = true;
                if (hornType != HornType.None && role != null)
                {
                    role.Player.ServerHorn(hornType, role.Name, config.Value);
                }
            }
            // Clients are notified once per call, and only when something was inserted.
            if (send) self.Broadcast(type);
        }

        private static void Insert(this ServerAchieveComponent self, string guid, int type, int no, long time = 0)
        {
            ServerAchieve achieve = ServerAchieve.Create(guid, type, no, time);
            self.AddAchieve(achieve);
            // Marking the record dirty lets the next periodic Save persist it.
            self.Dirties.Add(achieve);
        }

        private static string GetLogFrom(int type)
        {
            // Caches the string so repeated claims for a type reuse one instance.
            if (!s_LogFroms.TryGetValue(type, out var from))
            {
                from = $"全服成就{type}";
                s_LogFroms[type] = from;
            }
            return from;
        }

        /// <summary>
        /// 广播通知
        /// </summary>
        public static void Broadcast(this ServerAchieveComponent self, int type)
        {
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(role => self.Notify(role, type), "ServerAchieve");
        }

        /// <summary>
        /// 通知数据更新
        /// </summary>
        public static void Notify(this ServerAchieveComponent self, Role role, int type = 0)
        {
            // The profile's per-type maxima are updated before the version message goes out.
            self.Sync(role);
            role.SendMessage(506, new DData("version", self.Version, "type", type));
        }

        public static void Sync(this ServerAchieveComponent self, Role role)
        {
            foreach (var e in self.Type2Max)
            {
                role.Profile.SetServerAchieve(e.Key, e.Value);
            }
            role.AddExtraMessage(6);
        }

        public static DData ExportToClient(this ServerAchieve self)
        {
            // The export is built once and cached on the record, so name, icon and frame keep the
            // values they had at the first export.
            if (self.Client != null) return self.Client;
            DData data = new DData(7);
            data.Set(ParamKey.GetParam(0), self.Type);
            data.Set(ParamKey.GetParam(1), self.No);
            data.Set(ParamKey.GetParam(2), self.Guid);
            data.Set(ParamKey.GetParam(3), FigureComponentSystem.GetName(SingleComponent<FigureComponent>.Instance, self.Guid));
            data.Set(ParamKey.GetParam(4), FigureComponentSystem.GetIcon(SingleComponent<FigureComponent>.Instance, self.Guid));
            data.Set(ParamKey.GetParam(5), FigureComponentSystem.GetFrame(SingleComponent<FigureComponent>.Instance, self.Guid));
            data.Set("time", self.Time);
            self.Client = data;
            return data;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        public static async ETTask<DData> CMD_SERVER_ACHIEVE_QUERY(this ServerAchieveComponent self, Role role, DData args)
        {
            long version = args.QueryLong("version", 0);
            // A client already at or above the current version gets only the version back, with no
            // data.
            if (version >= self.Version) return new DData("version", self.Version);

            DData data = new DData();
            foreach (var e in self.Datas)
            {
                // Only records newer than the client's version are sent. Example: with client
                // version 10 and server version 12, the records with IDs 11 and 12 are returned.
                if (e.Value.ID <= version) continue;
                DData next = e.Value.ExportToClient();
                data.Set(e.Value.Index, next);
            }

            // No real asynchronous work is done here; the method completes synchronously.
            await ETTask.CompletedTask;
            return new DData("version", self.Version, "data", data);
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        public static async ETTask<DData> CMD_SERVER_ACHIEVE_BONUS(this ServerAchieveComponent self, Role role, DData args)
        {
            int type = args.QueryInt("type", 0);
            int no = args.QueryInt("no", 0);
            // The checks run in order: recorded on the server, config present, not yet claimed by
            // this role.
            if (!self.Contains(type, no)) return ResponseUtil.CommonError("Reward_NotRecord");// 未达成
            ServerAchieveConfigCategory category = RankConfigCategory.Instance.Get(type)?.GetAchieveCatetory();
            if (category == null) return ResponseUtil.CommonError("Data_Error");
            if (role.Profile.CheckServerAchieveBonus(type, no)) return ResponseUtil.CommonError("Reward_Received");

            self.DoBonus(role, category, type, no, GetLogFrom(type));

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 一键领取
        /// </summary>
        public static async ETTask<DData> CMD_SERVER_ACHIEVE_BONUS_ALL(this ServerAchieveComponent self, Role role, DData args)
        {
            int type = args.QueryInt("type", 0);
            ServerAchieveConfigCategory category = RankConfigCategory.Instance.Get(type)?.GetAchieveCatetory();
            if (category == null) return ResponseUtil.CommonError("Data_Error");
            string from = GetLogFrom(type);
            int max = self.GetMax(type);
            // Starts from the profile's first unclaimed number and skips any that are already
            // claimed. Success is returned even if nothing was granted.
            for (int no = role.Profile.GetServerAchieveFirstUnBonus(type, max); no <= max; no++)
            {
                if (role.Profile.CheckServerAchieveBonus(type, no)) continue;
                self.DoBonus(role, category, type, no, from);
            }
            return ResponseUtil.Success;
        }

        private static void DoBonus(this ServerAchieveComponent self, Role role, ServerAchieveConfigCategory category, int type, int no, string logFrom)
        {
            ServerAchieveConfig config = category.Get(no);
            // A number with no config is left unclaimed.
            if (config == null) return;
            // The claimed flag is set before the bonus lookup, so a milestone with no bonus is
            // still marked as claimed.
            role.Profile.SetServerAchieveBonus(type, no, true);
            var bonus = config.GetFirstBonus();
            if (bonus == null) return;
            role.GiveBonus(bonus, logFrom);
        }
    }
}
