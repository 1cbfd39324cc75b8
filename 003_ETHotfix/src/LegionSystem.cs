/*
 * Runs the player-facing legion commands. Each CMD_LEGION_* handler validates the request with a
 * Check* rule from this class and loads the role's legion with GetZoneLegionAsync, which returns
 * either a locally owned master or a replica of a legion owned by another district. When the copy
 * is the master (legion.IsMaster), the handler applies the change directly. Otherwise it forwards
 * the request to the owner with legion.SendMaster and the matching CMD_G2G_* opcode, where the
 * same rule runs again. Most diamond and item charges are taken on the caller's side only after
 * the master reports success. Search and apply also reach other districts once IsJoinZone reports
 * that the cross-server phase has begun.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	public static partial class LegionSystem
	{
        /// <summary>
        /// Redis set holding the guid of every legion this district owns. Init reads it to reload
        /// legions at startup, CreateLegion adds a new guid and Dismiss removes it.
        /// </summary>
        private static readonly string HASH_KEY_IDS = "LegionID";
        /// <summary>
        /// Redis set of dismissed legion guids. Dismiss adds a guid here, and DropLegionAsync later
        /// deletes that legion's keys before taking the guid out of this set.
        /// </summary>
        private static readonly string HASH_KEY_DELETED = "LegionBAK";

        /// <summary>
        /// Builds the sorted-set key for one legion's boss damage ranking at one difficulty. For
        /// example, legion "abc" at difficulty 3 gives "abc:boss:3".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static string BossTopKey(string legion, int difficulty) => $"{legion}:boss:{difficulty}";

        /// <summary>
        /// Pattern that matches the ranking keys of every difficulty for one legion.
        /// DropBossRankAsync(legion) passes it to RemoveByRegexAsync to remove them all at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static string BossTopKey(string legion) => string.Concat(legion, ":boss:*");

        /// <summary>
        /// The steps run in order of cost. CheckCreate runs first with name verification switched
        /// off, because the asynchronous word filter checks the name next. Then the name is
        /// reserved under a freshly generated guid. The 100 diamonds that CheckCreate requires are
        /// spent only after that reservation succeeds, so a name clash returns Name_Repeat without
        /// charging the role.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_CREATE(this LegionComponent self, Role role, ETModel.DData args)
        {
            string name = args.QueryString("name");
            //判定创建条件
            string err = self.CheckCreate(role, name, false);
            if (err != null)
                return ResponseUtil.CommonError(err);
            //检查名字
            err = await SingleComponent<WordFilterComponent>.Instance.VerifyLegionName(role.Player, name);
            if (err != null)
                return ResponseUtil.CommonError(err);
            // The guid exists before the legion object does, so NameComponent links the reserved
            // name to the same guid that CreateLegion later registers in HASH_KEY_IDS.
            string guid = RadixHelper.UID(IdGenerater.GenerateId());
            //尝试设置名字占用
            if (!await SingleComponent<NameComponent>.Instance.TrySetLegion(guid, name, false))
                return ResponseUtil.CommonError("Name_Repeat"); //名字重复
            role.UseDiamond(100, "创建军团");
            // CreateLegion stores the guid in Redis and builds the profile. It then makes the role
            // quit any current legion without the CheckQuit restrictions, and joins the creator at
            // post 50, which OnJoin logs as a creation rather than a join.
            await self.CreateLegion(role, guid, name, args.QueryInt("icon"));
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_DISMISS(this LegionComponent self, Role role, ETModel.DData args)
        {
            return ResponseUtil.CommonError("");
        }

        /// <summary>
        /// Each legion figure is built from the asking role's point of view. Local legions come
        /// first. In the cross-server phase, the lists returned by other districts for
        /// CMD_G2G_LEGION_SEARCH are appended. A district whose reply is missing, unsuccessful or
        /// has no "list" is skipped, so the command still succeeds with whatever was collected.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SEARCH(this LegionComponent self, Role role, ETModel.DData args)
        {
            string guid = role.Guid;
            var list = new List<LegionFigure>();
            foreach (var legion in self.Legions.Values)
            {
                list.Add(legion.BuildFigure(guid));
            }

            if (self.IsJoinZone())
            {
                var dic = await Api.Legion.SendZoneDists(OpCode.CMD_G2G_LEGION_SEARCH, new DData("role", role.Guid), App.DistId);
                if (dic != null)
                {
                    foreach (var data in dic.Values)
                    {
                        // Replies are judged one by one, so one district failing does not discard
                        // the others' results.
                        if (ErrType.IsSuccess(data))
                        {
                            var tmp = data.QueryArray<LegionFigure>("list");
                            if (tmp != null)
                                list.AddRange(tmp);
                        }
                    }
                }
            }
            return new DData("list", list);
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_VIEW(this LegionComponent self, Role role, ETModel.DData args)
        {
            return await Api.Legion.SendZoneDist(args.QueryString("id"), OpCode.CMD_G2G_LEGION_VIEW, args);
        }

        /// <summary>
        /// There are three outcomes. If dist equals this district, the legion must be a local
        /// master and everything happens here. If the legion is remote and the cross-server phase
        /// is active, only the role-side rules are checked locally; the request, enriched with role
        /// data, then goes to the owning district's CMD_G2G_LEGION_APPLY_JOIN. In every other case
        /// the reply is Legion_NoExist.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_APPLY_JOIN(this LegionComponent self, Role role, ETModel.DData args)
        {
            int dist = args.QueryInt("dist");
            string guid = args.QueryString("id");
            if (dist == App.DistId) //在本区
            {
                var legion = self.GetLegion(guid);
                if (legion == null)
                {
                    return ResponseUtil.CommonError("Legion_NoExist");
                }
                // A true join flag means entering at once instead of queuing an application.
                // CheckApply refuses it with Legion_Join_Fail when the legion has NeedAuth set.
                bool join = args.QueryBoolean("join");
                string err = self.CheckApply(role, legion, join);
                if (err != null)
                {
                    var error = ResponseUtil.CommonError(err);
                    // Error replies still carry the legion figure under "data", so the client can
                    // refresh its view of the legion it tried to enter.
                    return WithLegionProfile(legion, role, error);
                }

                if (join)
                {
                    string target = role.Guid;
                    // Before joining, the role's pending applications are dropped in every local
                    // legion and, in the cross-server phase, in other districts too. The loop
                    // below then checks membership from the legions' side, because CheckApply only
                    // looked at the role's own record.
                    self.RemoveApplicant(target);
                    foreach (var one in self.Legions.Values)
                    {
                        if (one.IsMember(target))
                            return ResponseUtil.CommonError("Legion_Joined");
                    }
                    // Post 0 is the ordinary member post. The creation path in CreateLegion is the
                    // one that passes 50.
                    self.Join(legion, role, 0);
                }
                else
                {
                    // Only the application is stored. Officers with the AgreeJoin permission see
                    // it through CMD_LEGION_LOAD_APPLICANTS and answer with the agree or reject
                    // commands.
                    legion.Apply(role);
                }
                return WithLegionProfile(legion, role);
            }
            else if (self.IsJoinZone())
            {
                // The one-argument CheckApply covers the unlock, cooling and already-joined rules.
                // The legion-side rules (auth, full, power) run in the owning district, which has
                // the real legion.
                string err = self.CheckApply(role);
                if (err != null)
                    return ResponseUtil.CommonError(err);

                args.Set("role", role.Guid);
                args.Set("power", role.MaxPower);
                // The owning district stores this profile either as the new member's data or
                // alongside the application. It is the same field set that BuildMemberProfile
                // produces for local joins.
                args.Set("profile", BuildMemberProfile(role.Figure.GetDData(), 0));
                bool join = args.QueryBoolean("join");
                if (join)
                    args.Set("extra", BuildMemberPayload(role));

                // The request goes to a district number, not to a legion guid, and the reply is
                // passed back to the client unchanged.
                var reply = await Api.Legion.SendZoneDist(dist, OpCode.CMD_G2G_LEGION_APPLY_JOIN, args);
                if (!ErrType.IsSuccess(reply))
                    return reply;
                if (join)
                {
                    // After a remote direct join, the local replica is fetched (waiting for it if
                    // needed). If the replica does not already list the role, it is refreshed from
                    // the "_update" export that the master attached. OnJoin then updates the
                    // role's own legion record, task progress and log on this district.
                    var legion = await self.GetZoneLegionAsync(guid);
                    if (legion != null && !legion.IsMember(role.Guid))
                        self.RefreshReplica(guid, reply.QueryData("_update"));
                    //本服中转一次军团数据
                    self.OnJoin(legion, role, 0);
                }
                return reply;
            }
            else
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
        }

        /// <summary>
        /// The rules are checked against the role's copy first so that obvious failures return
        /// quickly. On the master, the applicant is removed from every application list, refused if
        /// some local legion already holds them, and added through AgreeJoin, which rolls back if
        /// the applicant's district refuses. Otherwise the request goes to the master with the
        /// acting role added, and CMD_G2G_LEGION_AGREE_JOIN repeats CheckAgree there.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_AGREE_JOIN(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string target = args.QueryString("target");
            string err = self.CheckAgree(role, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (legion.IsMaster)
            {
                self.RemoveApplicant(target);
                foreach (var one in self.Legions.Values)
                {
                    if (one.IsMember(target))
                        return ResponseUtil.CommonError("Legion_Joined_Other");
                }
                // The member profile comes from the client request. AgreeJoin later overwrites it
                // with the profile returned by the applicant's own district when that call
                // succeeds.
                var reply = await self.AgreeJoin(legion, target, args.QueryData("profile"));
                if (!ErrType.IsSuccess(reply))
                    return reply;
            }
            else
            {
                args.Set("role", role.Guid);
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_AGREE_JOIN, args);
                if (!ErrType.IsSuccess(response))
                    return response;
            }
            TA.LogLegionAgree(role, legion, target);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// A null target means reject everyone. RefuseJoin then clears the whole list, and
        /// CheckRefuse returns an empty error code when that list is already empty.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_REJECT_JOIN(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string target = args.QueryString("target");
            string err = self.CheckRefuse(role, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (legion.IsMaster)
            {
                self.RefuseJoin(legion, target);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_REJECT_JOIN, new DData("role", role.Guid, "target", target));
                if (!ErrType.IsSuccess(response))
                    return response;
            }
            TA.LogLegionReject(role, legion, target);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// The check flag is true here, so CheckQuit's battle restrictions apply. CreateLegion
        /// calls the same Quit with false to force the old membership out.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_QUIT(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");
            else
                return await self.Quit(role, role.Legion.Guid, true);
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_KICKOUT(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string target = args.QueryString("target");
            string err = self.CheckKickout(role.Guid, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            // The post is read before the kick because Kickout removes the member, and the log
            // needs the post the target held at that moment.
            int post = legion.GetPost(target);
            if (legion.IsMaster)
            {
                await self.Kickout(legion, target);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_KICKOUT, new DData("role", role.Guid, "target", target));
                if (!ErrType.IsSuccess(response))
                    return response;
            }
            TA.LogLegionKickout(role, legion, target, post);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// CheckRename runs with name verification off because the asynchronous word filter does
        /// that check right after. Rename reserves the new name in NameComponent and can still fail
        /// with Name_Repeat, so the 500 diamonds, which CheckRename requires only when given a
        /// Role, are charged only after a successful reply from the master or the local rename.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_RENAME(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string name = args.QueryString("name");
            string err = self.CheckRename(role, legion, name, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            err = await SingleComponent<WordFilterComponent>.Instance.VerifyLegionName(role.Player, name);
            if (err != null)
                return ResponseUtil.CommonError(err);

            var response = legion.IsMaster
                         ? await self.Rename(legion, role.Guid, name)
                         : await legion.SendMaster(OpCode.CMD_G2G_LEGION_RENAME, new DData("role", role.Guid, "name", name));
            if (ErrType.IsSuccess(response))
            {
                //只有成功后才进行扣钻石操作
                role.UseDiamond(500, "军团改名");
            }
            return response;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SET_ICON(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            int icon = args.QueryInt("icon");
            // CheckSetIcon returns an empty code when the icon is unchanged, so that case ends
            // here as an error with no code instead of a success.
            string err = self.CheckSetIcon(role, legion, icon);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (!legion.IsMaster)
                return await legion.SendMaster(OpCode.CMD_G2G_LEGION_SET_ICON, new DData("role", role.Guid, "icon", icon));
            self.SetIcon(legion, role.Guid, icon);
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SET_POST(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string target = args.QueryString("target");
            int post = args.QueryInt("post");
            // CheckSetPost accepts post 0 or 40 only. Post 40 is also capped by the ViceLeader
            // count in the level config, and anything else gives Data_Error.
            string err = self.CheckSetPost(role, legion, target, post);
            if (err != null)
                return ResponseUtil.CommonError(err);

            // The target's previous post is captured before the change so the log can record both
            // old and new values.
            int prePost = legion.GetPost(target);
            if (legion.IsMaster)
            {
                legion.SetMemberPost(target, post);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_SET_POST, new DData("role", role.Guid, "target", target, "post", post));
                if (!ErrType.IsSuccess(response))
                    return response;
            }
            TA.LogLegionPost(role, legion, target, prePost);
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_TRANSFER(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string target = args.QueryString("target");
            // Only the current leader passes CheckTransfer. Transfer demotes the leader to post 0
            // before raising the target to 50, so there is never a moment with two members at post
            // 50 on the master.
            string err = self.CheckTransfer(role.Guid, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            int prePost = legion.GetPost(target);
            if (legion.IsMaster)
            {
                self.Transfer(legion, role.Guid, target);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_TRANSFER, new DData("role", role.Guid, "target", target));
                if (!ErrType.IsSuccess(response))
                    return response;
            }

            TA.LogLegionTransfer(role, legion);
            TA.LogLegionTransfer(role, legion, target, prePost);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// CheckImpeach blocks self-nomination and requires the leader to have been offline for a
        /// span that depends on the caller's post. On the master, the leader named in the profile
        /// drops to 0 and the caller takes post 50.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_IMPEACH(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string err = self.CheckImpeach(role.Guid, legion);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (!legion.IsMaster)
                return await legion.SendMaster(OpCode.CMD_G2G_LEGION_IMPEACH, new DData("role", role.Guid));
            self.Impeach(legion, role.Guid, legion.Profile.Leader);
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SET_NOTICE(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string text = args.QueryString("text");
            // The verify flag is false because the asynchronous word filter below checks the text.
            // CheckSetNotice still refuses any change while the legion's BanTime has not passed.
            string err = self.CheckSetNotice(role.Guid, legion, text, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            err = await SingleComponent<WordFilterComponent>.Instance.VerifyLegionNotice(role.Player, text);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (legion.IsMaster)
            {
                self.SetNotice(legion, role.Guid, text);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_SET_NOTICE, new DData("role", role.Guid, "text", text));
                if (!ErrType.IsSuccess(response))
                    return response;
            }
            TA.LogLegionNotice(role, legion);
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SEND_SLOGAN(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string text = args.QueryString("text");
            // CheckSendSlogan returns an empty code while the slogan is cooling down. It also
            // rejects a full legion, a changed text during BanTime, and, for a Role, a balance
            // below the 50 diamonds charged after the master succeeds.
            string err = self.CheckSendSlogan(role, legion, text, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            err = await SingleComponent<WordFilterComponent>.Instance.VerifyLegionSlogan(role.Player, text);
            if (err != null)
                return ResponseUtil.CommonError(err);

            if (legion.IsMaster)
            {
                self.SendSlogan(legion, role.Guid, text);
            }
            else
            {
                var response = await legion.SendMaster(OpCode.CMD_G2G_LEGION_SEND_SLOGAN, new DData("role", role.Guid, "text", text));
                if (!ErrType.IsSuccess(response))
                    return response;
            }

            role.UseDiamond(50, "军团宣言");
            TA.LogLegionSlogan(role, legion);
            // The notice goes to channel 2 once the cross-server phase has started and to channel
            // 1 before it. NotifySlogan attaches the legion figure to the chat.
            int channel = self.IsJoinZone() ? 2 : 1;
            NotifySlogan(role, legion, channel);
            return ResponseUtil.Success;
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_SET_SETTINGS(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            // The permission is checked on the caller's copy. The master checks it again in
            // CMD_G2G_LEGION_SET_SETTINGS before applying.
            if (!legion.IsPermit(role.Guid, (int)LegionOpCol.Setting))
                return ResponseUtil.CommonError("Legion_Privilege_Limit");

            string slogan = args.QueryString("slogan");
            // The word filter runs only for a non-empty slogan. SetSettings applies "auth",
            // "power" and "slogan" only when those keys are present in args.
            if (!string.IsNullOrEmpty(slogan))
            {
                string err = await SingleComponent<WordFilterComponent>.Instance.VerifyLegionSlogan(role.Player, slogan);
                if (err != null)
                    return ResponseUtil.CommonError(err);
            }
            if (legion.IsMaster)
            {
                // SetSettings can still refuse a power value that is not listed in
                // CommonConfig.LegionJoinPower, or a slogan change during BanTime.
                return self.SetSettings(legion, role.Guid, args);
            }
            else
            {
                args.Set("role", role.Guid);
                return await legion.SendMaster(OpCode.CMD_G2G_LEGION_SET_SETTINGS, args);
            }
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_QUERY_RECORD(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            // "type" selects the registered log handler, and "version" is the newest record the
            // client already holds. LoadRecords replies with just the version when the client is
            // up to date.
            if (legion.IsMaster)
                return await self.LoadRecords(legion, args.QueryString("type"), args.QueryLong("version"));
            else
                return await legion.SendMaster(OpCode.CMD_G2G_LEGION_QUERY_RECORD, args);
        }

        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_LOAD_APPLICANTS(this LegionComponent self, Role role, ETModel.DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            if (!legion.IsPermit(role.Guid, (int)LegionOpCol.AgreeJoin))
                return ResponseUtil.CommonError("Legion_Privilege_Limit");

            // An empty application list is reported as Legion_Apply_Expired instead of an empty
            // result.
            if (legion.Applicants.IsEmpty)
                return ResponseUtil.CommonError("Legion_Apply_Expired");

            // The result is keyed by applicant guid. Each value is that player's figure, resolved
            // asynchronously through Api.Figure, and the DData is sized for the applicant count.
            var result = new DData(legion.ApplicantCount);
            var guids = legion.Applicants.Keys.ToArray();

            await Api.Figure.ResolveAsync(guids, (data, key, figure) => data.Set(key, figure), result);
            return result;
        }

        /// <summary>
        /// Per-role donation counts are kept per config id. The times already used pick the price
        /// from CostCount: the first donation reads CostCount[0], the second CostCount[1], and so
        /// on until MaxTimes is reached. The cost is only checked before contacting the master and
        /// is deducted after the master accepts the experience. A refused donation therefore costs
        /// nothing and does not count.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_LEGION_DONATE(this LegionComponent self, Role role, ETModel.DData args)
        {
            int id = args.QueryInt("id");
            var id2Config = LegionDonateCostConfigCategory.Instance;
            var config = id2Config.Get(id);
            if (config == null)
            {
                //军团的捐献行为没有对应的捐献类型
                return ResponseUtil.CommonError("Data_Error");
            }
            int times = role.Legion.GetDonateTimes(id);
            if (times >= config.MaxTimes)
            {
                //捐献行为已达上限
                return ResponseUtil.CommonError("Data_Error");
            }
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");
            int costItem = config.CostItem;
            // This index is valid only while CostCount has at least MaxTimes entries, since times
            // ranges from 0 to MaxTimes - 1 here.
            int costCount = config.CostCount[times];
            if (!role.CheckCost(costItem, costCount))
                return ResponseUtil.CommonError("NotEnough_Item");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            if (legion.IsMaster)
            {
                legion.AddExp(config.Exp, role.Guid);
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_DONATE, new DData("role", role.Guid, "exp", config.Exp));
                if (!ErrType.IsSuccess(reply))
                    return reply;
            }
            //扣除消耗
            role.Cost(costItem, costCount, "公会捐献");
            role.Legion.AddDonateTimes(id);
            role.GiveBonus(config.GetBonusInfos(), "公会捐献");
            role.AddThemeProg((int)ThemeAchieveType.Theme_Quarter_DeliverySuccess);
            // Only donations paid in item 1002 add to the LegionDonateCount global attribute
            // record. Every successful donation adds the LegionDonate task record.
            if(costItem == 1002) {
                role.Player.AddGlobalAttrRecord(GlobalAttrRequire.LegionDonateCount);
            }
            role.AddTaskRecord(TaskType.LegionDonate);

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Writes the serialized legion figure, built from this role's view, under "data" into the
        /// given DData or a new one. It returns that same instance, so callers can decorate an
        /// error reply in place.
        /// </summary>
        internal static DData WithLegionProfile(Legion legion, Role role, DData data = null)
        {
            data ??= new DData();
            data.Set("data", legion.BuildFigure(role.Guid).Serialize());
            return data;
        }

        /// <summary>
        /// Guid overload for the CMD_G2G_* handlers, which receive only the role's guid and not a
        /// Role object.
        /// </summary>
        internal static DData WithLegionProfile(Legion legion, string role, DData data = null)
        {
            data ??= new DData();
            data.Set("data", legion.BuildFigure(role).Serialize());
            return data;
        }

        /// <summary>
        /// Sends a type 7 chat on the given channel carrying the legion figure, through
        /// ChatComponent on behalf of the role.
        /// </summary>
        internal static void NotifySlogan(Role role, Legion legion, int channel)
        {
            var chat = new Chat { Channel = channel, Type = 7, Legion = legion.BuildFigure() };
            SingleComponent<ChatComponent>.Instance.SendChat(role, chat);
        }

        /// <summary>
        /// Builds a type 8 chat on channel 3 without a legion figure and sends it for the role.
        /// </summary>
        internal static void SendAidChat(Role role, Legion legion)
        {
            var chat = new Chat { Channel = 3, Type = 8 };
            SingleComponent<ChatComponent>.Instance.SendChat(role, chat);
        }

        /// <summary>
        /// Returns false as soon as any member's offline time at the given moment is 604800 or
        /// less. It returns true only when every member is above that value, and also when the
        /// member dictionary is empty.
        /// </summary>
        internal static bool IsMemberInactive(Legion legion, long time)
        {
            foreach (LegionMember member in legion.Members.Values)
            {
                if (member.GetOfflineTimeAgo(time) <= 604800)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Packs the Scan sort key. The NeedAuth flag is written at offset 16 and the member count
        /// at offset 0 with width 10, so the flag outranks any count below that width and the count
        /// decides between legions with the same flag.
        /// </summary>
        internal static ulong GetDismissOrder(Legion legion)
        {
            ulong inform = 0;
            SortHelper.SetSortValueBits(ref inform, 16, legion.Profile.NeedAuth);
            SortHelper.SetSortValueBits(ref inform, 0, 10, legion.MemberCount);
            return inform;
        }
    }
}
