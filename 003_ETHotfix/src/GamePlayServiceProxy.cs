/*
 * Base proxy shared by the game-server play services, with three groups of members. The rank-board
 * overrides pass the RankComponent singleton, plus the caller's arguments, to RankComponentSystem.
 * The ServerCommand handlers take DData sent from other servers and hand it to the player, mail,
 * log-record, friend, rank or push-notification component. The routing methods at the end reach
 * other servers through the session at Config.Area.InnerIPPort: SendArea and PostArea address the
 * area server directly, while SendDist, SendDists, PostDist and PostDists either run the handler
 * in-process through Invoke or wrap the message in an AreaServiceRelay request or message that
 * carries a target DistId and a Skip value.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// Every rank override passes SingleComponent&lt;RankComponent&gt;.Instance as the first
    /// argument. The proxy declares no fields of its own and relies on the inherited Id, Config and
    /// Invoke.
    /// </summary>
    public class GamePlayServiceProxy : APlayServiceProxy
    {
        // ============================================ 排行榜管理 ============================================
        public override ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // rankDate and joinTime default to 0 and are passed on unchanged. RankComponentSystem
            // decides what a 0 means.
            return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// The Dictionary overloads take several guid-to-score pairs in one call. Maps with int
        /// scores and maps with long scores are separate overloads.
        /// </summary>
        public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, scores, rankDate, joinTime);
        }

        public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
            return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, scores, rankDate, joinTime);
        }

        /// <summary>
        /// In this overload joinTimes comes before rankDate, unlike every other insert overload, so
        /// positional callers must order these arguments to match.
        /// </summary>
        public override ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
            return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, guids, scores, joinTimes, rankDate);
        }

        /// <summary>
        /// Returns ETTask&lt;long&gt; instead of a bool, so the caller gets back the long value
        /// produced by the increment.
        /// </summary>
        public override ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            return RankComponentSystem.TryIncrementAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
        }

        public override ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0)
        {
            return RankComponentSystem.DeleteAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, rankDate);
        }

        public override ETTask<bool> DropAsync(int type, int subType, long rankDate = 0)
        {
            return RankComponentSystem.DropAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate);
        }

        public override ETTask<int> CountAsync(int type, int subType, long rankDate = 0)
        {
            return RankComponentSystem.CountAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate);
        }

        /// <summary>
        /// capacity is passed through as given, and the int result comes straight from
        /// RankComponentSystem.
        /// </summary>
        public override ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0)
        {
            return RankComponentSystem.TruncateAsync(SingleComponent<RankComponent>.Instance, type, subType, capacity, rankDate);
        }

        /// <summary>
        /// The two QueryAsync overloads differ only in their third parameter: a string guid or an
        /// int rank. A call with an int argument binds to the rank overload.
        /// </summary>
        public override ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false)
        {
            return RankComponentSystem.QueryAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, rankDate, withMember);
        }

        public override ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false)
        {
            return RankComponentSystem.QueryAsync(SingleComponent<RankComponent>.Instance, type, subType, rank, rankDate, withMember);
        }

        public override ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
        {
            return RankComponentSystem.QueryRangeAsync(SingleComponent<RankComponent>.Instance, type, subType, from, count, rankDate, withMember);
        }

        public override ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
        {
            return RankComponentSystem.QueryByScoreAsync(SingleComponent<RankComponent>.Instance, type, subType, from, to, rankDate, withMember);
        }

        public override ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
            return RankComponentSystem.QueryAroundAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, above, below, rankDate, withMember);
        }

        /// <summary>
        /// Unlike the other rank calls, rankDate and time have no defaults here and must always be
        /// supplied.
        /// </summary>
        public override ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0)
        {
            return RankComponentSystem.BalanceRankAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate, time, balanceType);
        }

        // ============================================ 玩家服务 ============================================
        [ServerCommand((ushort)PlayersCommand.G2G_PlayersPush)]
        public async ETTask<DData> MSG_G2G_PLAYER_PUSH(DData args)
        {
            // Awaits the component call and then replies with the inherited Success response.
            // Nothing returned by the component is forwarded to the sender.
            await PlayerComponentSystem.MSG_G2G_PLAYER_PUSH(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        // ============================================ 邮件服务 ============================================
        [ServerCommand((ushort)MailsCommand.G2G_SendMail)]
        public async ETTask<DData> MSG_G2G_SEND_MAIL(DData args)
        {
            // The mail component is fetched through SingleEntity<MailComponent>, not through
            // SingleComponent as in the neighbouring handlers.
            await MailComponentSystem.MSG_G2G_SEND_MAIL(SingleEntity<MailComponent>.Instance, args);
            return Success;
        }

        // ============================================ 消息服务 ============================================
        [ServerCommand((ushort)PlayersCommand.G2G_RoleMessage)]
        public async ETTask<DData> MSG_G2G_ROLE_MESSAGE(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_ROLE_MESSAGE(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        [ServerCommand((ushort)PlayersCommand.G2G_RoleNotice)]
        public async ETTask<DData> MSG_G2G_ROLE_NOTICE(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_ROLE_NOTICE(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        [ServerCommand((ushort)PlayersCommand.G2G_RoleConfirm)]
        public async ETTask<DData> MSG_G2G_ROLE_CONFIRM(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_ROLE_CONFIRM(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        [ServerCommand((ushort)PlayersCommand.G2G_RoleOption)]
        public async ETTask<DData> MSG_G2G_ROLE_OPTION(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_ROLE_OPTION(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        // ============================================ 回放服务 ============================================
        [ServerCommand((ushort)LogRecordCommand.G2G_AddLogRecord)]
        public async ETTask<DData> MSG_G2G_LOG_RECORD(DData args)
        {
            // Same await-then-Success pattern as above, so the sender never sees the outcome of
            // the log-record call.
            await LogRecordComponentSystem.MSG_G2G_LOG_RECORD(SingleComponent<LogRecordComponent>.Instance, args);
            return Success;
        }

        [ServerCommand((ushort)LogRecordCommand.G2G_ClearLogRecord)]
        public async ETTask<DData> MSG_G2G_CLEAR_LOG_RECORD(DData args)
        {
            await LogRecordComponentSystem.MSG_G2G_CLEAR_LOG_RECORD(SingleComponent<LogRecordComponent>.Instance, args);
            return Success;
        }

        // ============================================ 喇叭服务 ============================================
        [ServerCommand((ushort)PlayersCommand.G2G_PlayerHorn)]
        public async ETTask<DData> MSG_G2G_HORN_ROLE(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_HORN_ROLE(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        [ServerCommand((ushort)PlayersCommand.G2G_ServerHorn)]
        public async ETTask<DData> MSG_G2G_HORN_SERVER(DData args)
        {
            await PlayerComponentSystem.MSG_G2G_HORN_SERVER(SingleComponent<PlayerComponent>.Instance, args);
            return Success;
        }

        // ============================================ 队伍管理 ============================================
        [ServerCommand((ushort)TeamCommand.G2G_RoleTeam)]
        public ETTask<DData> CMD_G2G_ROLE_TEAM(DData args)
        {
            // This handler is not async: it returns the component's ETTask<DData> directly, so the
            // caller receives the component's own response. The await-then-Success handlers above
            // do not do this.
            return PlayerComponentSystem.CMD_G2G_ROLE_TEAM(SingleComponent<PlayerComponent>.Instance, args);
        }

        [ServerCommand((ushort)TeamCommand.G2G_RoleTeamPower)]
        public ETTask<DData> CMD_G2G_ROLE_TEAM_POWER(DData args)
        {
            return PlayerComponentSystem.CMD_G2G_ROLE_TEAM_POWER(SingleComponent<PlayerComponent>.Instance, args);
        }

        [ServerCommand((ushort)PlayersCommand.G2G_QueryPlayer)]
        public ETTask<DData> CMD_G2G_QUERY_PALYER(DData args)
        {
            return PlayerComponentSystem.CMD_G2G_QUERY_PALYER(SingleComponent<PlayerComponent>.Instance, args);
        }

        [ServerCommand((ushort)PlayersCommand.G2G_RoleAttrib)]
        public ETTask<DData> CMD_G2G_ROLE_ATTRIB(DData args)
        {
            return PlayerComponentSystem.CMD_G2G_ROLE_ATTRIB(SingleComponent<PlayerComponent>.Instance, args);
        }

        // ============================================ 好友服务 ============================================
        [ServerCommand((ushort)FriendsCommand.G2G_Duel)]
        public ETTask<DData> CMD_G2G_FRIEND_DUEL(DData args)
        {
            return FriendComponentSystem.CMD_G2G_FRIEND_DUEL(SingleComponent<FriendComponent>.Instance, args);
        }

        // ============================================ 排行榜 ============================================
        [ServerCommand((ushort)RanksCommand.Balance)]
        public ETTask<DData> CMD_AS2G_RANK_BALANCE(DData args)
        {
            // The rank command handlers also return the component's response directly instead of a
            // fixed Success.
            return RankComponentSystem.CMD_AS2G_RANK_BALANCE(SingleComponent<RankComponent>.Instance, args);
        }

        [ServerCommand((ushort)RanksCommand.BalanceDist)]
        public ETTask<DData> CMD_AS2G_RANK_BALANCE_DIST(DData args)
        {
            return RankComponentSystem.CMD_AS2G_RANK_BALANCE_DIST(SingleComponent<RankComponent>.Instance, args);
        }

        [ServerCommand((ushort)RanksCommand.Insert)]
        public ETTask<DData> CMD_AS2G_RANK_INSERT(DData args)
        {
            return RankComponentSystem.CMD_AS2G_RANK_INSERT(SingleComponent<RankComponent>.Instance, args);
        }

        [ServerCommand((ushort)RanksCommand.BatchInsert)]
        public ETTask<DData> CMD_AS2G_RANK_BATCH_INSERT(DData args)
        {
            return RankComponentSystem.CMD_AS2G_RANK_BATCH_INSERT(SingleComponent<RankComponent>.Instance, args);
        }

        // ============================================ 推送服务 ============================================
        [ServerCommand((ushort)PushCommand.PushNotification)]
        public async ETTask<DData> CMD_AS2G_PUSHNOTIFACTION(DData args)
        {
            string guid = args.QueryString("guid");
            string title = args.QueryString("title");
            string content = args.QueryString("content");
            // Reads field "fbt" from the USER Redis hash whose key is built by
            // RedisConst.GenerateKey from the guid and "sp".
            string token = await Redis.USER.GetHashAsync(RedisConst.GenerateKey(guid, "sp"), "fbt");
            // A role with no stored token is not treated as an error: the handler replies Success
            // and sends no push.
            if (string.IsNullOrEmpty(token))
            {
                return ResponseUtil.Success;
            }
            // The result of PushNotification is not checked, and Success is returned either way.
            PushNotificationSystem.PushNotification(SingleComponent<PushNotificationComponent>.Instance, token, title, content);
            return ResponseUtil.Success;
        }

        // ============================================ 分服发送接口 ============================================
        private async ETTask<DData> SendRelay(int distId, int skip, ushort msgId, DData args)
        {
            // Follows the same request and error flow as SendArea, but the request also carries
            // DistId and Skip. SendDist passes a real dist with Skip 0, and SendDists passes
            // DistId 0 with the caller's skip.
            try
            {
                // Service = Id tags the request with this proxy's id, and Data holds the
                // serialized args.
                var response = await App.GetSession(Config.Area.InnerIPPort).Call(new AreaServiceRelayRequest()
                {
                    DistId = distId,
                    Skip = skip,
                    Service = Id,
                    MsgId = msgId,
                    Data = args.ToBytes(),
                });

                // Any non-success error code becomes the generic "Server_Error" reply, and the
                // original code is not passed on.
                if (response.Error != ErrorCode.ERR_Success)
                {
                    return ResponseUtil.CommonError("Server_Error");
                }

                // The cast assumes a successful reply is an InnerResponse. Any other type throws
                // inside the try block and is reported as "Server_Error" by the general catch.
                return DData.FromBytes(((InnerResponse)response).Data);
            }
            catch (RpcException e)
            {
                Log.Warning($"Send {GetInvokerName(msgId)} error:\n {e}");
                // RPC errors with codes up to 100000 are reported as "Server_Connect_Fail" and
                // higher codes as "Server_Error". For example, 100000 maps to Server_Connect_Fail
                // and 100001 maps to Server_Error.
                return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
            }
            catch (Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
        }

        private void PostRelay(int distId, int skip, ushort msgId, DData args)
        {
            // A positive skip lowers Config.Count by one, and the method returns without sending
            // once nothing is left. For example, Count 1 with skip 3 gives 0, so no message is
            // sent. PostDist also passes through this check, so a Count of 0 drops single-dist
            // posts too.
            int count = Config.Count;
            if (skip > 0) count -= 1;
            if (count <= 0) return;

            // Send is fire-and-forget: no reply is awaited and no error is reported to the caller.
            App.GetSession(Config.Area.InnerIPPort).Send(new AreaServiceRelayMessage
            {
                DistId = distId,
                Skip = skip,
                Service = Id,
                MsgId = msgId,
                Data = args.ToBytes(),
            });
        }

        /// <summary>
        /// 服务是否分服加入
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsFirstDist()
        {
            // Asks Config whether this process's own App.DistId is the first dist.
            return Config.IsFirstDist(App.DistId);
        }

        public override async ETTask<DData> SendArea(ushort msgId, DData args)
        {
            // The trace is written before the call, so it appears even when the request then
            // fails.
            Tracer.Area.Trace("Game service({0}) send area command({1}), with args: {2}", Id, GetInvokerName(msgId), args);

            try
            {
                // The request has no target dist, so it goes to the area server addressed by
                // Config.Area.InnerIPPort, identified by service Id and msgId.
                var response = await App.GetSession(Config.Area.InnerIPPort).Call(new AreaServiceRequest()
                {
                    Service = Id,
                    MsgId = msgId,
                    Data = args.ToBytes(),
                });

                if (response.Error != ErrorCode.ERR_Success)
                {
                    return ResponseUtil.CommonError("Server_Error");
                }

                return DData.FromBytes(((InnerResponse)response).Data);
            }
            catch (RpcException e)
            {
                Log.Warning($"Send {GetInvokerName(msgId)} error:\n {e}");
                return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
            }
            catch (Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
        }

        public override void PostArea(ushort msgId, DData args)
        {
            // PostArea traces, then sends an AreaServiceMessage without waiting. The caller gets
            // no reply and no error.
            Tracer.Area.Trace("Game service({0}) post area message({1}), with args: {2}", Id, GetInvokerName(msgId), args);

            App.GetSession(Config.Area.InnerIPPort).Send(new AreaServiceMessage()
            {
                Service = Id,
                MsgId = msgId,
                Data = args.ToBytes()
            });
        }

        public override async ETTask<DData> SendDist(int distId, ushort msgId, DData args)
        {
            // The join check runs before both the trace and the local shortcut. A dist that has
            // not joined gets "Server_Join_Area_Error", even when it is this process's own dist.
            if (!Config.IsDistJoin(distId))
            {
                return ResponseUtil.CommonError("Server_Join_Area_Error");
            }

            Tracer.Area.Trace("Game service({0}) send command({2}) to dist {1}, with args: {3}", Id, distId, GetInvokerName(msgId), args);
            // When the target is this process's dist, the handler runs in-process through Invoke
            // and skips the network hop entirely.
            if (distId == App.DistId)
            {
                return await Invoke(msgId, args);
            }
            else
            {
                return await SendRelay(distId, 0, msgId, args);
            }
        }

        public override async ETTask<Dictionary<int, DData>> SendDists(ushort msgId, DData args, int skip = 0)
        {
            // Uses the same count rule as PostRelay. When the adjusted count is zero or less, the
            // method returns an empty dictionary without sending anything.
            int count = Config.Count;
            if (skip > 0) count -= 1;
            if (count <= 0) return new Dictionary<int, DData>();

            Tracer.Area.Trace("Game service({0}) send batch command({1}), with args: {2}", Id, GetInvokerName(msgId), args);
            // DistId 0 marks the relay as a batch, and skip is forwarded unchanged.
            var response = await SendRelay(0, skip, msgId, args);
            // A failed relay returns null, not an empty dictionary, so callers have to handle both
            // results.
            if (!response.IsSuccess()) return null;

            // The "as" cast yields null when the "result" value is missing or is not a
            // Dictionary<int, DData>.
            return response.Query("result") as Dictionary<int, DData>;
        }

        public override void PostDist(int distId, ushort msgId, DData args)
        {
            // Unlike SendDist, a dist that has not joined is logged as an error, and the message
            // is dropped without any reply.
            if (!Config.IsDistJoin(distId))
            {
                Log.Error($"区组{distId}尚未加入服务({Id})，发送消息{GetInvokerName(msgId)}，参数：{args}");
                return;
            }

            Tracer.Area.Trace("Game service({0}) post message({2}) to dist {1}, with args: {3}", Id, distId, GetInvokerName(msgId), args);
            if (distId == App.DistId)
            {
                // Coroutine starts the local handler without awaiting it, and its DData result is
                // discarded.
                Invoke(msgId, args).Coroutine();
            }
            else
            {
                PostRelay(distId, 0, msgId, args);
            }
        }

        public override void PostDists(ushort msgId, DData args, int skip = 0)
        {
            // Goes straight to PostRelay with DistId 0. The only gate is the count check there; no
            // join check is made, unlike PostDist.
            Tracer.Area.Trace("Game service({0}) post batch message({1}), with args: {2}", Id, GetInvokerName(msgId), args);
            PostRelay(0, skip, msgId, args);
        }
    }
}
