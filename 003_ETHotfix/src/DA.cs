/*
 * Collects game analytics and talks to an HTTP data-acquisition service. The log methods build a
 * DData of role or server fields through AcquireUser, AcquireSimple or Acquire, add event fields,
 * and hand the record to Track or UserSet. Those two queue the write on Executor under the
 * DataPlatformComponent name. Each log method first checks Enable, which needs the singleton
 * component's DA consumer to be set. The hero comment methods instead build request arguments and
 * await Send, which posts JSON to the configured URL and returns parsed DData or an error DData.
 * Unload closes the consumer and clears DA, after which Enable turns false.
 */
#define ENABLE_TDANALYTICS
using ETModel;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Web;
using ThinkingData.Analytics;

namespace ETHotfix
{
    public static class DA
    {
        #region event handlers

        /// <summary>
        /// Calls to methods marked Conditional("ENABLE_DASYSTEM") are removed at compile time
        /// unless that exact symbol is defined in the calling file, so these events only run in
        /// such builds.
        /// </summary>
        [Conditional("ENABLE_DASYSTEM")]
        public static void SetLogin(Player player, int state)
        {
            if (!Enable()) return;
            var fig = player.Figure;
            var lastLogin = fig.LastOnlineTime;
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void SetLogout(Player player, int state)
        {
            if (!Enable()) return;
        }

        #endregion

        #region dispatch

        /// <summary>
        /// Exceptions thrown while building or queuing a record are caught and logged, so an
        /// analytics failure does not propagate to the gameplay code that called the method.
        /// </summary>
        [Conditional("ENABLE_DASYSTEM")]
        public static void LogRegister(Role role)
        {
            if (!Enable()) return;
            try
            {
                // The 4 extra slots match the userId, serverId, serverName and createTime keys
                // added after the 17 standard user fields.
                var data = AcquireUser(role, 4);
                data.Set("userId", role.SerProfile.Account);
                data.Set("serverId", App.DistId);
                data.Set("serverName", App.Name);
                data.Set("createTime", role.CreateTime);
                UserSet(data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void SetCharge(Role role, bool first)
        {
            if (!Enable()) return;
            try
            {
                DData data;
                // A first charge adds the three first-pay fields (time, level, combined chapter
                // code) to the user record; later charges only refresh the standard user fields.
                if (first)
                {
                    data = AcquireUser(role, 3);
                    data.Set("firstPayTime", role.Charge.LastChargeTime); //NOTE: 时间上稍有不同, 漏付款概率极低
                    data.Set("firstPayLevel", role.Level);
                    data.Set("firstPayChapter", GetBattleLevel(role.Profile));
                }
                else
                {
                    data = AcquireUser(role, 0);
                }
                UserSet(data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void LogUser(Role role)
        {
            if (!Enable()) return;
            try
            {
                // Pushes a fresh snapshot of the standard user fields with no extra keys.
                UserSet(AcquireUser(role, 0));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void LogOnline()
        {
            if (!Enable()) return;
            try
            {
                // aliveNum counts PlayerComponent entries and activeNum counts
                // PlayerSessionComponent entries, both read when the record is built rather than
                // when the queued Track runs.
                var data = Acquire(2);
                data.Set("aliveNum", SingleComponent<PlayerComponent>.Instance.Count);
                data.Set("activeNum", SingleComponent<PlayerSessionComponent>.Instance.Count);
                Track("logOnline", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void LogChat(Role role, Chat chat)
        {
            if (!Enable()) return;
            try
            {
                // Capacity 5 covers message, channel and state plus the optional targetId and
                // targetName, which are only set for chats with a target GUID.
                var data = AcquireSimple(role, 5);
                data.Set("message", chat.GetLogMessage());
                data.Set("channel", chat.Channel);
                data.Set("state", chat.State);
                if (!string.IsNullOrEmpty(chat.TargetGuid))
                {
                    data.Set("targetId", chat.TargetGuid);
                    data.Set("targetName", chat.TargetName);
                }
                Track("logChat", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        public static void LogChat(Role role, BulletChat chat)
        {
            if (!Enable()) return;
            try
            {
                var data = AcquireSimple(role, 3);
                data.Set("message", chat.GetLogMessage());
                // Bullet chat rooms go to the same logChat event with channel 10000 plus the room
                // number, so room 7 is recorded as channel 10007.
                data.Set("channel", 10000 + chat.Room);
                data.Set("state", chat.State);
                Track("logChat", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 生命游戏

        /// <summary>
        /// 发送评论
        /// </summary>
        public static async ETTask<DData> SendHeroComment(int unitId, string guid, string name, int distId, string distName, int score, string comment)
        {
            var properties = new DData();
            properties.Set("roleId", guid);
            properties.Set("roleName", name);
            properties.Set("serverId", distId.ToString());
            properties.Set("serverName", distName);
            properties.Set("heroUnitId", unitId.ToString());
            // Score and comment are optional: a score of 0 or less is left out entirely, which is
            // what lets GetHeroScore average only positive scores.
            if (score > 0) properties.Set("score", score);
            if (!string.IsNullOrEmpty(comment)) properties.Set("comment", comment);
            properties.Set("time", DateMgr.Local.Now);
            var api = "api/push/data/heroComment";
            var args = new DData();
            // The event id depends only on hero and role, so every comment one role sends for one
            // hero carries the same id.
            args.Set("event_id", $"comment_{unitId}_{guid}");
            args.Set("event_time", DateMgr.Local.NowStdFormat);
            args.Set("properties", properties);
            return await Send(api, args);
        }
        /// <summary>
        /// 发送评论点赞
        /// </summary>
        public static async ETTask<DData> SendHeroCommentGood(int unitId, string guid, string name, int distId, string distName, string commentId)
        {
            var properties = new DData();
            properties.Set("roleId", guid);
            properties.Set("roleName", name);
            properties.Set("serverId", distId.ToString());
            properties.Set("serverName", distName);
            // The comment id is sent with the hero unit id appended, so comment abc on hero 12
            // becomes abc_12.
            properties.Set("commentId", $"{commentId}_{unitId}");
            properties.Set("time", DateMgr.Local.Now);
            var api = "api/push/data/commentLike";
            var args = new DData();
            // This id must stay identical to the one rebuilt in SendHeroCommentCancelGood, which
            // deletes the like by this exact id.
            args.Set("event_id", $"like_{unitId}_{commentId}_{guid}");
            args.Set("event_time", DateMgr.Local.NowStdFormat);
            args.Set("properties", properties);
            return await Send(api, args);
        }
        /// <summary>
        /// 发送取消评论点赞
        /// </summary>
        public static async ETTask<DData> SendHeroCommentCancelGood(int unitId, string guid, string commentId)
        {
            var api = "api/pull-event-data/delete-by-id";
            var args = new DData();
            args.Set("eventType", "commentLike");
            args.Set("eventId", $"like_{unitId}_{commentId}_{guid}");
            args.Set("cascadeDelete", false);
            return await Send(api, args);
        }
        /// <summary>
        /// 获取评论
        /// </summary>
        public static async ETTask<DData> GetHeroComment(int unitId, bool isRelated, int page, int pageSize, string guid = null)
        {
            var filters = new DData();
            filters.Set("heroUnitId", unitId.ToString());
            // Passing a guid limits the results to that role's own comments; without it, all
            // comments on the hero are ranked.
            if (!string.IsNullOrEmpty(guid)) filters.Set("roleId", guid);
            var api = "api/pull-event-data/ranked-by-related";
            var args = new DData();
            args.Set("eventType", "heroComment");
            args.Set("filters", filters);
            args.Set("page", page);
            args.Set("pageSize", pageSize);
            if (isRelated) args.Set("sortBy", "relatedCount");
            else args.Set("sortBy", "time");
            return await Send(api, args);
        }
        /// <summary>
        /// 获取评分
        /// </summary>
        public static async ETTask<DData> GetHeroScore(int unitId)
        {
            var api = "api/pull-event-data/aggregation";
            var args = new DData();
            args.Set("eventType", "heroComment");
            args.Set("fieldKey", "score");
            args.Set("aggregation", "avg");
            // Filters to this hero and to scores greater than zero, so comments posted without a
            // score do not pull the average down.
            var filters = new DData("heroUnitId", unitId.ToString(), "score", new DData("$gt", 0));
            args.Set("filters", filters);
            return await Send(api, args);
        }

        #endregion

        #region 通用回调

        public static async ETTask<DData> SendLineArray(DData properties)
        {
            var api = "api/push/data/lineArray";
            var args = new DData();
            // A freshly generated instance id goes into the event id, giving each push its own id.
            args.Set("event_id", $"lineArray_{IdGenerater.GenerateInstanceId()}");
            args.Set("event_time", DateMgr.Local.NowStdFormat);
            args.Set("properties", properties);
            return await Send(api, args);
        }

        public static async ETTask<DData> Send(string api, DData args)
        {
            // An empty DataAcquisitionUrl means the service is off, and Send returns a NotOpen
            // error without making a request.
            var url = App.Options.Settings.DataAcquisitionUrl;
            if (string.IsNullOrEmpty(url)) return ResponseUtil.CommonError("NotOpen");
            var result = await HttpX.PostJsonAsync(url.EndsWith('/') ? url + api : url + "/" + api, args);
            // A null response is reported as a connection failure; any other result is parsed as
            // JSON into DData.
            if (result == null) return ResponseUtil.CommonError("Server_Connect_Fail");
            return DData.RestoreJson(result);
        }
        #endregion

        public static async ETTask Unload(this DataPlatformComponent self)
        {
            // The scanner is disposed first; DA is cleared only after Close has finished on the
            // executor, so Enable stays true until then.
            self.Scanner?.Dispose();
            self.Scanner = null;
            if (self.DA != null)
            {
                // Close runs through Executor under the same DataPlatformComponent name that Track
                // and UserSet queue on.
                await Executor.I.Wait(() => ((ITDConsumer)self.DA).Close(), nameof(DataPlatformComponent));
                self.DA = null;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static bool Enable()
        {
            return SingleComponent<DataPlatformComponent>.Instance.DA != null;
        }

        static DData AcquireSimple(Role role, int capacity)
        {
            // Sized for the five shared keys set here plus the caller's extra count.
            var data = new DData(5 + capacity);
            data.Set("roleId", role.Guid);
            data.Set("roleName", role.Name);
            data.Set("serverId", App.DistId);
            data.Set("serverName", App.Name);
            data.Set("time", DateMgr.Local.Now);
            return data;
        }

        static DData AcquireUser(Role role, int capacity)
        {
            // 17 is the number of keys this method sets itself; capacity is how many more the
            // caller will add.
            var data = new DData(17 + capacity);
            data.Set("roleId", role.Guid);
            data.Set("roleName", role.Name);
            data.Set("roleLevel", role.Level);
            data.Set("rolePower", role.MaxPower);
            var profile = role.Profile;
            data.Set("gold", profile.Gold);
            data.Set("diamond", profile.Diamond);
            data.Set("towerLevel", profile.TowerLevel);
            // chapterLevel holds the combined chapter code from GetBattleLevel, not a raw level.
            data.Set("chapterLevel", GetBattleLevel(profile));

            var fig = role.Figure;
            data.Set("lastLogin", fig.LastOnlineTime);
            data.Set("lastLogout", fig.LastOfflineTime);
            data.Set("onlineTime", fig.TotalOnlineTime);

            var charge = role.Charge;
            data.Set("money", charge.Voucher);
            data.Set("paySum", charge.TotalCharged);
            data.Set("payCash", charge.RealCharged);
            data.Set("payFake", charge.FakeCharged);
            data.Set("vipLevel", charge.Level);
            data.Set("time", DateMgr.Local.Now);
            return data;
        }

        static DData Acquire(int capacity)
        {
            var data = new DData(3 + capacity);
            data.Set("serverId", App.DistId);
            data.Set("serverName", App.Name);
            data.Set("time", DateMgr.Local.Now);
            return data;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int GetBattleLevel(PlayerProfile profile)
        {
            return GetBattleLevel(profile.BattleChapter, profile.BattleLevel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int GetBattleLevel(int chapter, int level)
        {
            // Packs chapter and level into one number: chapter 3, level 25 gives 3025. The result
            // stays unambiguous only while level is below 1000.
            return chapter * 1000 + level;
        }

        static void Track(string eventName, DData data)
        {
            // The consumer is looked up again inside the queued action, so a record that runs
            // after Unload cleared DA is dropped instead of throwing. The DData is captured by
            // reference, so later changes by the caller would show up in the write.
            Executor.I.Dispatch(() =>
            {
                var consumer = SingleComponent<DataPlatformComponent>.Instance?.DA;
                consumer?.Track(eventName, data);
            }, nameof(DataPlatformComponent));
        }

        static void UserSet(DData data)
        {
            Executor.I.Dispatch(() =>
            {
                var consumer = SingleComponent<DataPlatformComponent>.Instance?.DA;
                consumer?.UserSet(data);
            }, nameof(DataPlatformComponent));
        }

        static void Scan(this DataPlatformComponent self)
        {

        }

    }

}
