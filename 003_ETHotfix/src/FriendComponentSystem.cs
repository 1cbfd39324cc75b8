/*
 * Serves the friend system as extension methods on FriendComponent: client commands named
 * CMD_FRIEND_* and CMD_SETDUEL, handlers named CMD_G2G_* that act on behalf of another player, and
 * Check* validators that return an error key or null. Client commands validate against the
 * in-memory Role, then reach the other player through coded messages sent with Api.Zone.SendRole
 * and act on the reply. The G2G handlers take a role that may be null plus the guid "me", and they
 * write Redis directly or queue the change on the loaded player. Applications, blacklists, friend
 * binding and chat history live in Redis user hashes and named Lua scripts, reached through the
 * Redis* wrappers.
 */
#define ENABLE_TDANALYTICS

using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public static class FriendComponentSystem
    {
        /// <summary>
        /// Builds the Redis hash key for applications sent to guid; for example "abc" gives
        /// "abc:b:fa". RedisRemoveApply deletes single fields from this hash by applicant guid, so
        /// each field is one applicant.
        /// </summary>
        public static string APPLY_KEY(string guid)
        {
            return guid + ":b:fa";
        }

        /// <summary>
        /// Builds the blacklist hash key for guid, such as "abc:b:fb"; RedisBlackOut removes a
        /// field named by the blocked target's guid.
        /// </summary>
        public static string BLACK_KEY(string guid)
        {
            return guid + ":b:fb";
        }

        /// <summary>
        /// Uses the number of fields in the apply hash, which is the number of pending applicants,
        /// as the version; self is not used.
        /// </summary>
        public static async ETTask<long> GetApplyVersion(this FriendComponent self, string guid)
        {
            return await Redis.USER.GetHashCountAsync(APPLY_KEY(guid));
        }

        /// <summary>
        /// Returns the whole apply hash as a DData keyed by applicant guid; CMD_FRIEND_LOAD_APPLY
        /// then reads each value with QueryData, so each stored value must parse as a DData.
        /// </summary>
        public static async ETTask<DData> RedisLoadApplicants(string target)
        {
            return await Redis.USER.LoadDDataAsync(APPLY_KEY(target));
        }

        public static async ETTask<DData> RedisLoadBlack(string target)
        {
            return await Redis.USER.LoadDDataAsync(BLACK_KEY(target));
        }

        // me->applicant
        public static async ETTask<long> RedisApply(string me, string applicant, string info)
        {
            // The script takes its key list from RedisLua_FriendApply.KEYS and receives both guids
            // and the info text as arguments. CMD_G2G_FRIEND_APPLY reads its integer result: -1 to
            // -5 are outcomes it maps to responses, and any other value is pushed to the client as
            // the new apply version.
            string[] key = RedisLua_FriendApply.KEYS;
            var args = new string[] { me, applicant, info };
            return await Redis.USER.SafeEvalAsIntAsync("RedisLua_FriendApply", key, args);
        }

        // me->applicant
        public static async ETTask<bool> RedisRemoveApply(string me, string applicant)
        {
            // CMD_FRIEND_AGREE treats a false result as "the application no longer exists" and
            // refuses the agreement.
            return await Redis.USER.SafeRemoveHashAsync(APPLY_KEY(me), applicant);
        }

        public static async ETTask RedisRemoveApplyAll(string me)
        {
            // Deletes the whole apply hash, clearing every pending applicant in one call.
            await Redis.USER.SafeRemoveKeyAsync(APPLY_KEY(me));
        }

        // me->target
        public static async ETTask<long> RedisBlackIn(string me, string target, string info)
        {
            // Unlike the apply and bind wrappers, this uses the plain EvalAsIntAsync.
            // CMD_FRIEND_BLACK reads a negative result as the blacklist limit and a positive one
            // as a sign that the apply version must be reloaded; zero triggers neither.
            string[] key = RedisLua_FriendBlack.KEYS;
            string[] args = new string[] { me, target, info };
            return await Redis.USER.EvalAsIntAsync("RedisLua_FriendBlack", key, args);
        }

        // me->target
        public static async ETTask RedisBlackOut(string me, string target)
        {
            // Removes only the target's field from the caller's own blacklist hash.
            await Redis.USER.RemoveHashAsync(BLACK_KEY(me), target);
        }

        // me->target -- target->me
        public static async ETTask<long> RedisBind(string me, string target, string info)
        {
            // CMD_G2G_FRIEND_BIND maps the script results -1, -2 and -3 to refusals and treats any
            // other value as success.
            string[] key = RedisLua_FriendBind.KEYS;
            var args = new string[] { me, target, info };
            return await Redis.USER.SafeEvalAsIntAsync("RedisLua_FriendBind", key, args);
        }

        // me->target -- target->me
        public static async ETTask RedisUnbind(string me, string target)
        {
            // Removes target from the "fri" hash built by RedisConst.GenerateKey for me only.
            // CMD_G2G_FRIEND_UNBIND calls this when no loaded role exists to remove the friend in
            // memory.
            await Redis.USER.RemoveHashAsync(RedisConst.GenerateKey(me, "fri"), target);
        }

        public static async ETTask RedisChatDelete(string me, string target)
        {
            // Passes both guids as script arguments with no separate key list, and discards the
            // integer result.
            await Redis.USER.SafeEvalAsIntAsync("RedisLua_FriendChatDelete", new string[] { me, target });
        }

        public static async ETTask<int> RedisChatInsert(string me, string target, Chat chat)
        {
            // Stores the chat in its Redis text form. The script's integer result is narrowed to
            // int and sent back to clients as the conversation version "v".
            var result = await Redis.USER.SafeEvalAsIntAsync("RedisLua_FriendChatInsert", new string[] { me, target, chat.ToRedisText() });
            return (int)result;
        }

        public static async ETTask<DData> RedisChatLoad(string me, string target, int clientVer)
        {
            // Sends clientVer as text and rebuilds the reply into "version" plus a Chat[] "list".
            // A null reply yields an empty DData, and a missing or empty list leaves "list" out
            // entirely, unlike the batch overload, which sets it to null.
            string result = await Redis.USER.SafeEvalAsStringAsync("RedisLua_FriendChatLoad", new string[] { me, target, clientVer.ToString() });
            DData data = new DData();
            if (result != null)
            {
                DData rdata = DData.FromRedis(result);
                data.Set("version", rdata.Query("version"));
                string[] list = rdata.QueryStringArray("list", false);
                if (list != null && list.Length > 0)
                {
                    int count = list.Length;
                    Chat[] chatArr = new Chat[count];
                    for (int i = 0; i < count; i++)
                    {
                        Chat chat = new Chat();
                        chat.FromRedisText(list[i]);
                        chatArr[i] = chat;
                    }
                    data.Set("list", chatArr);
                }
            }
            return data;
        }

        /// <summary>
        /// The batch form takes a map of partner to version and returns one entry per partner.
        /// Partners without messages get a null "list". The map goes to the script as plain JSON,
        /// which cjson reads (DData's own text marks longs, such as the args' actorId, with an L).
        /// </summary>
        public static async ETTask<DData> RedisChatLoad(string me, DData args)
        {
            // The result is keyed by partner guid. Entries whose value is not a DData are skipped,
            // so the output can have fewer keys than the request.
            string result = await Redis.USER.SafeEvalAsStringAsync("RedisLua_FriendChatBatchLoad", new string[] { me, Serializer.JsonText.Serialize(args) });
            DData data = new DData();
            if (result != null)
            {
                DData rarg = DData.FromRedis(result);
                foreach (var arg in rarg)
                {
                    DData rdata = arg.Value as DData;
                    if (rdata == null) continue;
                    string[] list = rdata.QueryStringArray("list", false);
                    if (list != null && list.Length > 0)
                    {
                        int count = list.Length;
                        Chat[] chatArr = new Chat[count];
                        for (int i = 0; i < count; i++)
                        {
                            Chat chat = new Chat();
                            chat.FromRedisText(list[i]);
                            chatArr[i] = chat;
                        }
                        rdata.Set("list", chatArr);
                    }
                    else
                    {
                        // Sets an explicit null so that every partner in the script's reply still
                        // appears, each carrying a "list" key.
                        rdata.Set("list", null);
                    }
                    data.Set(arg.Key, rdata);
                }
            }
            return data;
        }

        public static async ETTask<DData> GetChatVersion(this FriendComponent self, string me)
        {
            // Reads the hash me + ":fcv" as a map from partner to version. Each value goes through
            // int.Parse, so a non-numeric value throws FormatException. A null result gives an
            // empty DData.
            var vs = await Redis.USER.GetHashAllAsync(me + ":fcv");
            DData vd = new DData();
            if (vs != null)
            {
                foreach (var tuple in vs)
                {
                    vd.Set(tuple.Key, int.Parse(tuple.Value));
                }
            }
            return vd;
        }

        // 解除关系(双方)
        public static async ETTask UnbindFriend(this FriendComponent self, Role role, string guid)
        {
            // Does nothing for a guid that is not a friend. Otherwise it first notifies the other
            // player with code 7103 and the caller's guid, then removes the friend locally, and
            // last deletes the caller's chat history with them.
            if (role.IsFriend(guid))
            {
                await Api.Zone.SendRole(guid, 7103, new DData("guid", role.Guid));
                role.RemoveFriend(guid);
                await RedisChatDelete(role.Guid, guid);
            }
        }

        // 好友赠赐点数到达
        public static void OnPointReceived(this FriendComponent self, Role role, string guid, long time = -1)
        {
            // An unknown friend is ignored. The default time of -1 sets the point flag
            // unconditionally; a given time sets it only when it falls on the current game day, so
            // a stamp from an earlier day is dropped.
            Friend friend = role.GetFriend(guid);
            if (friend == null) return;
            if (time < 0 || DateMgr.Game.IsSameDay(time))
            {
                friend.SetHasPoint(true);
            }
        }

        public static async ETTask<DData> GetRoleDuelAsync(this FriendComponent self, long actorId)
        {
            // Loads the player by actor id if it is not in memory; a missing player returns the
            // error "Team_View_Not_Found" rather than null.
            Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(actorId);
            if (player == null)
            {
                return ResponseUtil.CommonError("Team_View_Not_Found");
            }
            Role role = player.Role;
            DData figure = new DData(4);
            figure.Set("name", role.Name);
            figure.Set("icon", role.Icon);
            figure.Set("frame", role.Frame);
            figure.Set("power", role.GetTeam(TeamType.Duel).Power);
            DData opptData = role.Player.GetTeamDb(TeamType.Duel);
            // Every call stamps the duel team data with a fresh id from IdGenerater as "seed", so
            // two views of the same team carry different seeds.
            opptData.Set("seed", IdGenerater.GenerateId());
            return new DData("figure", figure, "opponent", opptData);
        }

        // 搜索
        public static async ETTask<DData> CMD_FRIEND_SEARCH(this FriendComponent self, Role role, DData args)
        {
            // An empty target gives CommonError("").
            string target = args.QueryString("target");
            if (string.IsNullOrEmpty(target)) return ResponseUtil.CommonError("");
            DData ret = new DData();
            // A target that looks like a UID is tried as a guid first. If it is not a UID, or no
            // figure is found for it, the code falls back to a name lookup. When both miss, the
            // result is an empty DData rather than an error.
            if (RadixHelper.IsUID(target))
            {
                DData figure = await Api.Figure.GetAsync(target);
                if (figure != null)
                {
                    ret.Set("guid", target);
                    ret.Set("data", figure);
                    return ret;
                }
            }
            string guid = await SingleComponent<NameComponent>.Instance.GetGuidByName(target);
            if (!string.IsNullOrEmpty(guid))
            {
                DData figure = await Api.Figure.GetAsync(guid);
                if (figure != null)
                {
                    ret.Set("guid", guid);
                    ret.Set("data", figure);
                }
            }
            return ret;
        }

        // 推荐
        public static async ETTask<DData> CMD_FRIEND_SUGGEST(this FriendComponent self, Role role, DData args)
        {
            // The client's "list" is handed to the selector as guids to exclude, together with the
            // role's MaxPower and the current time. The loop then feeds in every cached figure
            // except the caller, current friends and those below level 8. Take asks for 4 entries
            // built with BuildFriendFigure. Nothing is awaited, so this runs synchronously.
            List<string> black = args.QueryStringList("list");
            string uid = role.Guid;
            FriendContainer friends = role.Friends;
            self.Selector.Initialize(black, role.MaxPower, DateMgr.Game.Now);
            foreach (var kv in SingleComponent<FigureComponent>.Instance.Datas)
            {
                if (kv.Key == uid) continue;
                if (friends.Contains(kv.Key)) continue;
                DData figure = kv.Value;
                int level = figure.QueryInt("lv");
                if (level < 8) continue;
                self.Selector.Insert(kv.Key, figure);
            }
            DData result = new DData();
            self.Selector.Take(result, 4, FriendExtension.BuildFriendFigure);
            return result;
        }

        // 发送好友请求
        public static async ETTask<DData> CMD_FRIEND_APPLY(this FriendComponent self, Role role, DData args)
        {
            // CheckApply returns string.Empty for a missing guid, which becomes CommonError("").
            // The reply from SendRole is returned unchanged, so refusals produced on the target's
            // side reach the client as they are.
            string guid = args.QueryString("guid");
            string error = self.CheckApply(role, guid);
            if (error != null) return ResponseUtil.CommonError(error);
            DData content = new DData
            {
                { "guid", role.Guid },
                { "data", BuildApplyData(role) },
            };
            return await Api.Zone.SendRole(guid, 7101, content);
        }

        /// <summary>
        /// A negative now means "use the current game time". The data carries the sender's DistId
        /// and that time.
        /// </summary>
        private static DData BuildApplyData(Role role, int now = -1)
        {
            if (now < 0) now = DateMgr.Game.Now;
            return new DData("dist", role.Figure.DistId, "time", now);
        }

        public static async ETTask<DData> CMD_FRIEND_APPLY_ALL(this FriendComponent self, Role role, DData args)
        {
            // The content is built once, on the first guid that passes CheckApply, and reused, so
            // all targets get the same timestamp. Only successful sends appear in the result as
            // guid → true; guids that fail the check or the send are absent.
            List<string> guids = args.QueryStringList("list");
            if (guids == null || guids.Count == 0) return ResponseUtil.CommonError("");
            DData content = null;
            DData ret = new DData();
            foreach (var guid in guids)
            {
                if (self.CheckApply(role, guid) == null)
                {
                    if (content == null)
                    {
                        content = new DData
                        {
                            { "guid", role.Guid },
                            { "data", BuildApplyData(role) },
                        };
                    }
                    if (ErrType.IsSuccess(await Api.Zone.SendRole(guid, 7101, content)))
                    {
                        ret.Set(guid, true);
                    }
                }
            }
            return ret;
        }

        public static async ETTask<DData> CMD_FRIEND_AGREE(this FriendComponent self, Role role, DData args)
        {
            // Validates before touching Redis, so a rejected agree leaves the application in
            // place.
            string guid = args.QueryString("guid");
            string error = self.CheckAgree(role, guid);
            if (error != null) return ResponseUtil.CommonError(error);
            // 自己是接收方 - 防两个人频繁切换 - 把 redis 事务交给申请方一侧处理
            if (!await RedisRemoveApply(role.Guid, guid))
            {
                // Reloading the apply version on a miss makes the client refresh a stale
                // application list.
                role.LoadFriendApplyVersion();
                return ResponseUtil.CommonError("Friend_Apply_Miss");
            }
            // The time is taken once, so the data sent to the applicant and the local friendData
            // share the same "time".
            int now = DateMgr.Game.Now;
            DData data = BuildApplyData(role, now);
            DData figure = role.Figure.GetDData().BuildFriendFigure();
            DData content = new DData
            {
                { "guid", role.Guid },
                { "data", data },
                { "figure", figure },
            };
            // The reply carries the applicant's friend figure. Its "dist" is copied into
            // friendData, and the whole reply is passed to AddFriend.
            DData result = await Api.Zone.SendRole(guid, 7102, content);
            if (ErrType.IsSuccess(result))
            {
                DData friendData = new DData
                {
                    { "time", now },
                    { "dist", result.Query("dist") }
                };
                role.AddFriend(guid, friendData, result);
            }
            // Runs on success and on failure, because the application was already removed from
            // Redis above.
            role.LoadFriendApplyVersion();
            return result;
        }

        public static async ETTask<DData> CMD_FRIEND_AGREE_ALL(this FriendComponent self, Role role, DData args)
        {
            // A list that is null or empty gives CommonError(""). The loop stops once the friend
            // list is full. Every guid visited before that goes into "removed", even if its
            // removal or check failed, so the client can drop it from its list.
            List<string> guids = args.QueryStringList("list");
            if (guids == null || guids.Count == 0) return ResponseUtil.CommonError("");
            DData content = null;
            DData figures = null;
            int count = 0;
            int now = DateMgr.Game.Now;
            List<string> removed = new List<string>();
            foreach (string guid in guids)
            {
                if (role.Friends.IsFull()) break;
                removed.Add(guid);
                // The application is removed before CheckAgree runs, so an application that fails
                // the check is still consumed. For example, with [a, b], where a is already a
                // friend and b succeeds, removed is [a, b] and count is 1.
                if (await RedisRemoveApply(role.Guid, guid) && self.CheckAgree(role, guid) == null)
                {
                    if (content == null)
                    {
                        content = new DData
                        {
                            { "guid", role.Guid },
                            { "data", BuildApplyData(role, now) },
                            { "figure", role.Figure.GetDData().BuildFriendFigure() }
                        };
                    }
                    DData result = await Api.Zone.SendRole(guid, 7102, content);
                    if (ErrType.IsSuccess(result))
                    {
                        count++;
                        DData friendData = new DData
                        {
                            { "time", now },
                            { "dist", result.Query("dist") }
                        };
                        // Unlike the single agree, AddFriend gets no figure here. The replies are
                        // collected and pushed to the client once, as message 1102, after the
                        // loop.
                        role.AddFriend(guid, friendData, null);
                        if (figures == null) figures = new DData();
                        figures.Add(guid, result);
                    }
                }
            }
            if (figures != null)
            {
                role.SendMessage(1102, figures);
            }
            role.LoadFriendApplyVersion();
            return new DData
            {
                { "removed", removed },
                { "count", count },
            };
        }

        public static async ETTask<DData> CMD_FRIEND_REJECT(this FriendComponent self, Role role, DData args)
        {
            string guid = args.QueryString("guid");
            // Rejects only a null guid. Whether a field was actually removed is ignored, and the
            // reply is always Success.
            if (guid == null) return ResponseUtil.CommonError("");
            await RedisRemoveApply(role.Guid, guid);
            role.LoadFriendApplyVersion();
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_REJECT_ALL(this FriendComponent self, Role role, DData args)
        {
            // Clears every pending application at once and then refreshes the client's apply
            // version.
            await RedisRemoveApplyAll(role.Guid);
            role.LoadFriendApplyVersion();
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_DELETE(this FriendComponent self, Role role, DData args)
        {
            string guid = args.QueryString("guid");
            // An empty or missing guid is refused before any message goes to another player.
            if (string.IsNullOrEmpty(guid)) return ResponseUtil.CommonError("");
            await self.UnbindFriend(role, guid);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_DELETE_ALL(this FriendComponent self, Role role, DData args)
        {
            // Starts every UnbindFriend through one MultiTask and awaits them together. Each call
            // is a no-op for a guid that is not a friend.
            List<string> list = args.QueryStringList("list");
            using (MultiTask task = MultiTask.Create())
            {
                foreach (string guid in list)
                {
                    task.Add(self.UnbindFriend(role, guid));
                }
                await task.Run();
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_BLACK(this FriendComponent self, Role role, DData args)
        {
            // The raw request args are stored as the blacklist entry's info.
            string target = args.QueryString("guid");
            if (string.IsNullOrEmpty(target)) return ResponseUtil.CommonError("");
            long code = await RedisBlackIn(role.Guid, target, args.ToRedis());
            // The limit is checked before unbinding, so a blacklist that is full leaves the
            // friendship intact.
            if (code < 0) return ResponseUtil.CommonError("Friend_Black_Limit");
            await self.UnbindFriend(role, target);
            // The friendship is broken only after a successful blacklist insert, and a positive
            // script result also refreshes the apply version. The reply maps target to its figure,
            // or is empty if no figure is found.
            if (code > 0) role.LoadFriendApplyVersion();
            DData data = new DData();
            DData figure = await Api.Figure.GetAsync(target);
            if (figure != null) data.Set(target, figure);
            return data;
        }

        public static async ETTask<DData> CMD_FRIEND_BLACK_OUT(this FriendComponent self, Role role, DData args)
        {
            string target = args.QueryString("guid");
            if (string.IsNullOrEmpty(target)) return ResponseUtil.CommonError("");
            // Only the caller's own blacklist entry is removed; nothing is sent to the target.
            await RedisBlackOut(role.Guid, target);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_LOAD(this FriendComponent self, Role role, DData args)
        {
            // With no friends it returns at once without calling the figure API. The callback
            // writes one BuildFriendFigure entry into data for each figure it is handed.
            if (role.Friends.Count <= 0) return new DData();
            string[] keys = role.Friends.Keys.ToArray();
            DData data = new DData(keys.Length);
            await Api.Figure.ResolveAsync(keys, (DData a, string key, DData figure) =>
            {
                a.Set(key, figure.BuildFriendFigure());
            }, data);
            return data;
        }

        public static async ETTask<DData> CMD_FRIEND_LOAD_APPLY(this FriendComponent self, Role role, DData args)
        {
            // The applicant entries come from Redis, and the callback enriches each stored entry
            // in place with the resolved figure. The lookup is skipped when there are no
            // applicants.
            DData data = await RedisLoadApplicants(role.Guid);
            if (data.Count > 0)
            {
                await Api.Figure.ResolveAsync(data.Keys, (DData a, string key, DData figure) =>
                {
                    a.QueryData(key).BuildFriendFigure(figure);
                }, data);
            }
            return data;
        }

        public static async ETTask<DData> CMD_FRIEND_LOAD_BLACK(this FriendComponent self, Role role, DData args)
        {
            // Works like the applicant load, applied to the caller's blacklist hash.
            DData data = await RedisLoadBlack(role.Guid);
            if (data.Count > 0)
            {
                await Api.Figure.ResolveAsync(data.Keys, (DData a, string key, DData figure) =>
                {
                    a.QueryData(key).BuildFriendFigure(figure);
                }, data);
            }
            return data;
        }

        public static async ETTask<DData> CMD_FRIEND_LOCK(this FriendComponent self, Role role, DData args)
        {
            // Toggles the lock. CheckLock enforces its limit only when the friend is currently
            // unlocked, so unlocking always passes.
            string guid = args.QueryString("guid");
            string error = self.CheckLock(role, guid);
            if (error != null) return ResponseUtil.CommonError(error);
            Friend friend = role.GetFriend(guid);
            friend.SetLocked(!friend.IsLocked());
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_POINT_SEND(this FriendComponent self, Role role, DData args)
        {
            // The friend is marked as sent only after the other player accepts code 7104, and only
            // then do the theme and daily task progress counters advance by 1.
            string guid = args.QueryString("guid");
            string error = self.CheckPointSend(role, guid);
            if (error != null) return ResponseUtil.CommonError(error);
            DData data = new DData("guid", role.Guid, "time", DateMgr.Game.Now);
            DData result = await Api.Zone.SendRole(guid, 7104, data);
            if (!ErrType.IsSuccess(result)) return result;
            Friend friend = role.GetFriend(guid);
            friend.SetPointSend(true);
            // 主题活动
            ThemeExtension.AddThemeProg(role, 35, 1, 0);
            // 训练场
            RoleExtension.AddDailyTaskProg(role, 18, 1);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_POINT_RECV(this FriendComponent self, Role role, DData args)
        {
            // Each claim raises the daily claim count and grants 20 of item 1038. CheckPointRecv
            // refuses once the daily count reaches 20.
            string guid = args.QueryString("guid");
            string error = self.CheckPointRecv(role, guid);
            if (error != null) return ResponseUtil.CommonError(error);
            role.GetFriend(guid).SetPointRecv(true);
            role.Daily.FriendPointTimes++;
            // 发放奖励
            role.GiveBonus(1038, 20, "好友礼物");
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_FRIEND_POINT_ALL(this FriendComponent self, Role role, DData args)
        {
            // Claims are capped by the 20 per day minus those already used. For example, with
            // FriendPointTimes at 17, max is 3, so 5 pending points yield 3 claims and a bonus of
            // 60. When max ≤ 0, claiming is skipped and only sending runs.
            int max = 20 - role.Daily.FriendPointTimes;
            if (max > 0)
            {
                int count = 0;
                foreach (Friend friend in role.Friends.Values)
                {
                    if (friend.HasNewPoint())
                    {
                        count++;
                        friend.SetPointRecv(true);
                        if (count >= max) break;
                    }
                }
                if (count > 0)
                {
                    role.Daily.FriendPointTimes += count;
                    // 发放奖励
                    role.GiveBonus(1038, count * 20, "好友礼物");
                }
            }
            // Sends a point to every friend not yet sent, all concurrently and sharing one data
            // object. Failed sends are left unmarked for a later attempt.
            using (MultiTask task = MultiTask.Create())
            {
                DData data = new DData("guid", role.Guid, "time", DateMgr.Game.Now);
                foreach (Friend friend in role.Friends.Values)
                {
                    if (!friend.IsPointSend())
                    {
                        task.Add(SendPoint(role, friend, data));
                    }
                }
                await task.Run();
            }
            DData ret = new DData();
            DData rewards = role.ExportBonus();
            if (rewards != null) ret.Add("rewards", rewards);
            return ret;
        }

        internal static async ETTask SendPoint(Role role, Friend friend, DData data)
        {
            // Matches CMD_FRIEND_POINT_SEND after validation: the flag and progress counters
            // change only when the send succeeds.
            var result = await Api.Zone.SendRole(friend.Guid, 7104, data);
            if (ErrType.IsSuccess(result))
            {
                friend.SetPointSend(true);
                // 主题活动
                ThemeExtension.AddThemeProg(role, 35, 1, 0);
                // 训练场
                RoleExtension.AddDailyTaskProg(role, 18, 1);
            }
        }

        public static async ETTask<DData> CMD_FRIEND_DRAW(this FriendComponent self, Role role, DData args)
        {
            // Validates and charges item 1038 before drawing.
            int num = args.QueryInt("num");
            string error = SingleComponent<DrawHelper>.Instance.CheckDraw(role, num, DrawType.Friend);
            if (error != null) return ResponseUtil.CommonError(error);
            int cost = SingleComponent<DrawHelper>.Instance.GetNeedToken(DrawType.Friend, num);
            role.CostItem(1038, cost, "友情招募", true);
            int bonusTimes = VER.Disable ? 0 : 0;
            // GuardFriendTimes goes in as a counter. TryDraw takes the param by ref, and its
            // updated NormalTimes is written back unless VER.Disable is set.
            DrawParam param = new DrawParam(role.DrawInfo.GuardFriendTimes, bonusTimes);
            param.SetExtra(80, HornType.DrawPurple, false);
            DData ret = role.TryDraw(DrawType.Friend, num, ref param, "友情招募");
            if (!VER.Disable)
            {
                role.DrawInfo.GuardFriendTimes = param.NormalTimes;
            }
            // The totals and accumulated draw score grow by num whatever the flag. Any bonus the
            // draw produced is exported into "rewards".
            role.DrawInfo.TotalFriendTimes += num;
            role.DrawInfo.AccuScore += DrawAccuConfig.GetDrawScore(DrawType.Friend, num);
            DData rewards = role.ExportBonus();
            if (rewards != null) ret.Add("rewards", rewards);
            return ret;
        }

        // 查看人物对战站位
        public static ETTask<DData> CMD_FRIEND_DUEL(this FriendComponent self, Role role, DData args)
        {
            string guid = args.QueryString("guid");
            // Delegates the guid lookup to Api.Player and returns its task without awaiting it.
            return Api.Player.GetRoleDuelAsync(guid);
        }

        // 设置影响他人查看的隐私身份设定
        public static async ETTask<DData> CMD_SETDUEL(this FriendComponent self, Role role, DData args)
        {
            int state = args.QueryInt("state");
            // state must be a defined DuelStateType value.
            if (!Enum.IsDefined(typeof(DuelStateType), state)) return ResponseUtil.CommonError("Data_Error");
            // The new setting is allowed only once DateMgr.Game.Now reaches DuelCoolTime + 259200
            // (72 × 3600). For example, with DuelCoolTime at 1000 and Now at 200000, the change is
            // refused.
            if (role.Profile.DuelCoolTime + 72 * 3600 > DateMgr.Game.Now) return ResponseUtil.CommonError("Data_Expired");
            role.Profile.DuelState = state;
            role.Profile.DuelCoolTime = DateMgr.Game.Now;
            return ResponseUtil.Success;
        }

        // 发送好友聊天信息
        public static async ETTask<DData> CMD_FRIEND_CHAT(this FriendComponent self, Role role, DData args)
        {
            string guid = args.QueryString("guid");
            Chat chat = args.Query<Chat>("c");
            string error = self.CheckChat(role, guid, chat.Type, chat.Message);
            if (error != null) return ResponseUtil.CommonError(error);
            // Only type 2 messages are screened: a chat ban gives state 1, a fraud match gives 2,
            // and a word filter hit gives 3 with the text filtered.
            if (chat.Type == 2)
            {
                if (role.SerProfile.IsBanChat || role.Player.User.IsBanChat)
                {
                    chat.State = 1;
                }
                else if (!WordFilter.I.CheckFraud(chat.Message))
                {
                    chat.State = 2;
                }
                else if (!WordFilter.I.CheckWord(chat.Message))
                {
                    chat.State = 3;
                    chat.Filter();
                }
            }
            // The server overwrites the id, time and sender identity fields, so values sent by the
            // client for them are discarded.
            chat.Id = IdGenerater.GenerateId();
            chat.Time = DateMgr.Game.Now;
            chat.ActorId = role.ActorId;
            chat.Name = role.Name;
            chat.Icon = role.Icon;
            chat.HeadFrame = role.Frame;
            chat.ChatFrame = role.Profile.ChatFrame;
            chat.Title = role.Figure.Title;
            // States 1 and 2 are not delivered to the target, but they are still stored in the
            // sender's history and echoed back to the sender with the version.
            if (chat.State != 1 && chat.State != 2)
            {
                 await Api.Zone.SendRole(guid, 7106, new DData("c", chat, "guid", role.Guid));
            }
            int version = await RedisChatInsert(role.Guid, guid, chat);
            role.SendMessage(1103, new DData("c", chat, "v", version, "guid", guid));
            if (chat.Type == 2)
            {
                // The target fields are set after the Redis insert, so the stored copy does not
                // carry them; they are filled here for the analytics log call.
                chat.TargetGuid = guid;
                chat.TargetName = args.QueryString("name");
                TA.LogChat(role, args.QueryInt("dist"), guid, chat.TargetName, chat.GetLogMessage(), chat.State);
            }
            return ResponseUtil.Success;
        }

        // 加载好友聊天信息
        public static async ETTask<DData> CMD_FRIEND_LOAD_CHAT(this FriendComponent self, Role role, DData args)
        {
            // An empty request returns Success without touching Redis. Otherwise args is the map
            // from partner to client version that the batch load expects.
            if (args.Count == 0) return ResponseUtil.Success;
            DData data = await RedisChatLoad(role.Guid, args);
            return data;
        }

        public static async ETTask<DData> CMD_G2G_FRIEND_APPLY(this FriendComponent self, Role role, string me, DData args)
        {
            string error = null;
            string guid = args.QueryString("guid");
            // When role is null the player is not loaded here, so the local checks are skipped and
            // only the script's checks apply. Passing false selects the "Friend_Num_limit_Other"
            // wording.
            if (role != null)
            {
                error = self.CheckApply(role, guid, false);
                if (error != null) return ResponseUtil.CommonError(error);
            }
            DData data = args.QueryData("data");
            long code = await RedisApply(me, guid, data.ToRedis());
            switch (code)
            {
                case -1:
                    return ResponseUtil.CommonError("Friend_Binded");
                case -2:
                    return ResponseUtil.CommonError("Friend_Num_limit_Other");
                case -3:
                    // Code -3 counts as success but returns before the apply version push below.
                    return ResponseUtil.Success;
                case -4:
                    return ResponseUtil.CommonError("Friend_Apply_Black");
                case -5:
                    return ResponseUtil.CommonError("Friend_Apply_Limit");
            }
            if (role != null)
            {
                // Any result not matched above is forwarded to the loaded player as their new
                // apply version.
                role.SendFriendApplyVersion(code);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_FRIEND_BIND(this FriendComponent self, Role role, string me, DData args)
        {
            string error = null;
            string guid = args.QueryString("guid");
            // Checks run only on a loaded role, with the wording for the other side.
            if (role != null)
            {
                error = self.CheckAgree(role, guid, false);
                if (error != null) return ResponseUtil.CommonError(error);
            }
            DData data = args.QueryData("data");
            DData figure = args.QueryData("figure");
            long code = await RedisBind(me, guid, data.ToRedis());
            switch (code)
            {
                case -1:
                    return ResponseUtil.CommonError("Friend_Binded");
                case -2:
                    return ResponseUtil.CommonError("Friend_Num_limit_Other");
                case -3:
                    return ResponseUtil.CommonError("Friend_Apply_Black");
            }
            if (role != null)
            {
                // The new friend is added through an action queued on the player, using the data
                // and figure from the request.
                role.Player.SendAction((Role r) => r.AddFriend(guid, data, figure), "CMD_G2G_FRIEND_BIND");
            }
            DData myFigure = await Api.Figure.GetAsync(me);
            // Returns this side's friend figure; the agreeing player reads "dist" from it and
            // keeps the rest as the friend's figure.
            return myFigure.BuildFriendFigure();
        }

        public static async ETTask<DData> CMD_G2G_FRIEND_UNBIND(this FriendComponent self, Role role, string me, DData args)
        {
            string guid = args.QueryString("guid");
            // A loaded role removes the friend through a queued action; otherwise the Redis friend
            // entry is removed directly. Chat history is deleted in both cases.
            if (role != null)
            {
                role.Player.SendAction((Role r) => r.RemoveFriend(guid), "CMD_G2G_FRIEND_UNBIND");
            }
            else
            {
                await RedisUnbind(me, guid);
            }
            await RedisChatDelete(me, guid);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_FRIEND_POINT(this FriendComponent self, Role role, string me, DData args)
        {
            string guid = args.QueryString("guid");
            // A loaded role marks the point through a queued action with no time, so the flag is
            // set unconditionally. Otherwise the args are pushed to the player component under
            // "PushFriendPoint".
            if (role != null)
            {
                role.Player.SendAction((Role r) => self.OnPointReceived(role, guid), "CMD_G2G_FRIEND_POINT");
            }
            else
            {
                SingleComponent<PlayerComponent>.Instance.Push(me, "PushFriendPoint", args);
            }
            return ResponseUtil.Success;
        }

        public static ETTask<DData> CMD_G2G_FRIEND_DUEL(this FriendComponent self, DData args)
        {
            // The actor id is read from the "role" key of the request.
            return self.GetRoleDuelAsync(args.QueryLong("role"));
        }

        public static async ETTask<DData> CMD_G2G_FRIEND_CHAT(this FriendComponent self, Role role, string me, DData args)
        {
            string guid = args.QueryString("guid");
            Chat chat = args.Query<Chat>("c");
            // Stores the chat under me's own conversation key, so each side keeps its own copy.
            // With a null role it is stored but not pushed to any client.
            int version = await RedisChatInsert(me, guid, chat);
            role?.SendMessage(1103, new DData("c", chat, "v", version, "guid", guid));
            return ResponseUtil.Success;
        }

        #region Check

        /// <summary>
        /// me only selects the wording: "Friend_Num_Limit" for the caller, "Friend_Num_limit_Other"
        /// for the other side.
        /// </summary>
        public static string CheckFull(this FriendComponent self, Role role, bool me = true)
        {
            if (role.Friends.IsFull())
            {
                return me ? "Friend_Num_Limit" : "Friend_Num_limit_Other";
            }
            return null;
        }

        /// <summary>
        /// Returns string.Empty for a missing target; callers treat any non-null value as an error.
        /// The checks run in order: the caller's own guid, an existing friend, a full friend list.
        /// </summary>
        public static string CheckApply(this FriendComponent self, Role role, string target, bool me = true)
        {
            if (string.IsNullOrEmpty(target)) return string.Empty;
            if (target == role.Guid) return "Friend_NotMe";
            if (role.IsFriend(target)) return "Friend_Binded";
            if (role.Friends.IsFull())
            {
                return me ? "Friend_Num_Limit" : "Friend_Num_limit_Other";
            }
            return null;
        }

        /// <summary>
        /// Uses the same order of checks as CheckApply. Callers in this class run it before
        /// agreeing and on the binding side before the bind script.
        /// </summary>
        public static string CheckAgree(this FriendComponent self, Role role, string target, bool me = true)
        {
            if (string.IsNullOrEmpty(target)) return string.Empty;
            if (target == role.Guid) return "Friend_NotMe";
            if (role.IsFriend(target)) return "Friend_Binded";
            if (role.Friends.IsFull())
            {
                return me ? "Friend_Num_Limit" : "Friend_Num_limit_Other";
            }
            return null;
        }

        /// <summary>
        /// Locking a friend is refused once 4 friends are already locked. For example, with 4
        /// locked friends, the count reaches 4 and returns "Friend_Lock_Limit". The count is
        /// skipped when the friend is already locked, since that call will unlock.
        /// </summary>
        public static string CheckLock(this FriendComponent self, Role role, string target)
        {
            if (string.IsNullOrEmpty(target)) return string.Empty;
            Friend friend = role.GetFriend(target);
            if (friend == null) return "Friend_NoBind";
            if (!friend.IsLocked())
            {
                int count = 0;
                foreach (object kv in role.Friends.Values)
                {
                    if (((Friend)kv).IsLocked())
                    {
                        count++;
                        if (count >= 4) return "Friend_Lock_Limit";
                    }
                }
            }
            return null;
        }

        public static string CheckPointSend(this FriendComponent self, Role role, string guid)
        {
            // A missing guid, a non-friend, or a point already sent each returns its own error;
            // null means sending may proceed.
            if (string.IsNullOrEmpty(guid)) return string.Empty;
            Friend friend = role.GetFriend(guid);
            if (friend == null) return "Friend_NoBind";
            if (friend.IsPointSend()) return "Friend_Point_Sended";
            return null;
        }

        public static string CheckPointRecv(this FriendComponent self, Role role, string guid)
        {
            if (string.IsNullOrEmpty(guid)) return string.Empty;
            // The daily limit is checked before the friend lookup, so at 20 claims even an unknown
            // guid gets "Friend_Point_Limit".
            if (role.Daily.FriendPointTimes >= 20) return "Friend_Point_Limit";
            Friend friend = role.GetFriend(guid);
            if (friend == null) return "Friend_NoBind";
            if (friend.IsPointRecv()) return "Friend_Point_Recv";
            if (!friend.HasPoint()) return "Friend_Point_None";
            return null;
        }

        /// <summary>
        /// Returns null when there is work left: any friend not yet sent, or, while claims remain
        /// under 20, any friend with a new point. With no friends it returns "Friend_Point_All".
        /// </summary>
        public static string CheckPointAll(this FriendComponent self, Role role)
        {
            bool claim = true;
            if (role.Daily.FriendPointTimes >= 20) claim = false;
            foreach (Friend friend in role.Friends.Values)
            {
                if (!friend.IsPointSend()) return null;
                if (claim && friend.HasNewPoint()) return null;
            }
            return "Friend_Point_All";
        }

        public static string CheckChat(this FriendComponent self, Role role, string guid, int type, string message = null)
        {
            // The chat time limit is checked first, then the guid and friendship. Only type 2
            // messages have their content checked.
            string str = SingleComponent<ChatComponent>.Instance.CheckTimeLimit(role);
            if (str != null) return str;
            if (string.IsNullOrEmpty(guid)) return "Friend_NoAppoint";
            if (!role.IsFriend(guid)) return "Friend_NoBind";
            if (type == 2) return SingleComponent<ChatComponent>.Instance.CheckMessage(message);
            return null;
        }

        #endregion
    }
}
