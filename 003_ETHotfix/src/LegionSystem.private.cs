/*
 * Lifecycle, storage and cross-server plumbing for LegionComponent, plus the business operations
 * and Check* rules shared by the command handlers. Legions owned here live in Legions as masters,
 * while legions owned by other districts appear in Replicas; GetZoneLegionAsync returns whichever
 * exists and waits on the shared task when a replica is not present yet. Init loads masters from
 * the database, LateUpdate syncs and saves dirty ones, Scan dismisses surplus idle legions and
 * Unload drains everything through RecycleAsync. CMD_G2G_* handlers receive requests forwarded by
 * SendMaster and repeat the same Check* rule before calling the same private operation the local
 * path uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	public static partial class LegionSystem
	{
        #region 六系统

        /// <summary>
        /// The shared task must exist before any GetZoneLegionAsync or GetReplicaAsync call,
        /// because both wait on it for missing replicas.
        /// </summary>
        public static void Awake(this LegionComponent self)
        {
            self.Task = ShareTask.Create();
            Load(self);
        }

        /// <summary>
        /// 按日志类型重建军团日志处理器（重载后重新建）
        /// </summary>
        public static void Load(this LegionComponent self)
        {
            // The registry is cleared first so that a reload replaces every handler. Two
            // subclasses reporting the same Type would make Dictionary.Add throw.
            self.LogHandlers.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(ALegionLogHandler)))
            {
                ALegionLogHandler handler = (ALegionLogHandler)Activator.CreateInstance(type);
                self.LogHandlers.Add(handler.Type, handler);
            }
        }

        /// <summary>
        /// Returns null for an unregistered type, which LoadRecords turns into Data_Error.
        /// </summary>
        public static ILegionLogHandler GetLogHandler(this LegionComponent self, string type)
        {
            if (self.LogHandlers.TryGetValue(type, out var handler))
                return handler;
            else
                return null;
        }

        public static async ETTask Init(this LegionComponent self)
        {
            // JoinZoneTime is App.OpenDayTime plus 777600, compared directly with DateMgr.Game.Now
            // by IsJoinZone and IsCross. Cross-server search, apply and slogan behaviour start
            // from that moment.
            self.JoinZoneTime = App.OpenDayTime + 777600L;

            // Every guid in HASH_KEY_IDS is loaded in parallel inside one MultiTask. A guid whose
            // data is missing is only logged by LoadLegion.
            var ids = await Redis.COMMON.GetAllItemsFromSetAsync(HASH_KEY_IDS);
            if (ids != null && ids.Count > 0)
            {
                using (var task = MultiTask.Create())
                {
                    foreach (var id in ids)
                    {
                        task.Add(self.LoadLegion(id));
                    }
                    await task.Run();
                }
            }
        }

        public static async ETTask Unload(this LegionComponent self)
        {
            //清理缓存数据
            Log.EventYellow("等待军团数据全部保存。");
            // A pass removes only the legions that flushed and no longer report WaitForSave.
            // Others stay in Legions and are retried on the next pass, so this loop ends only once
            // every legion has been flushed and removed.
            while (self.Legions.Count > 0)
            {
                await self.DoRecycle();
            }
            Log.EventYellow("军团数据已全部保存完毕。");
        }

		private static async ETTask LoadLegion(this LegionComponent self, string guid)
        {
            // When the database has no data, the guid stays in HASH_KEY_IDS, and later starts will
            // warn about it again.
            var data = await Database.Instance.LoadLegionDataAsync(guid);
            if (data == null)
            {
                Log.Warning($"军团{guid}数据不存在。");
                return;
            }

            // Created with update false, so the loaded state is kept as stored instead of being
            // run through Legion.Update at load time.
            var legion = Create(guid, data, false);
            self.Legions.Add(guid, legion);

            //检测军团邮箱最后序列值
            var last = await Redis.COMMON.GetHashAllAsync(RedisMailBox.GetVersionHash(legion.Guid));
            if (last != null)
            {
                foreach (var kv in last)
                {
                    long version = long.Parse(kv.Value);
                    if (version > legion.GetLogRecordVersion(kv.Key))
                        legion.SetLogRecordVersion(kv.Key, version);
                }
            }
            LegionExtension.Update(legion);
        }

        private static async ETTask DoRecycle(this LegionComponent self)
        {
            // GetAll takes a snapshot array, so RecycleAsync can remove entries from Legions while
            // this loop runs. Each recycle is dispatched onto the legion's own actor with 10000
            // passed as the last argument.
            var legions = self.GetAll();
            using (var task = MultiTask.Create())
            {
                foreach (var legion in legions)
                {
                    string guid = legion.Guid;
                    task.Add(self.Dispatch(legion.ActorId, () => self.RecycleAsync(guid), "LegionSystem", 10000));
                }
                await task.Run();
            }
        }

        private static async ETTask RecycleAsync(this LegionComponent self, string guid)
        {
            // The legion is looked up again by guid because it may have been removed between
            // dispatch and execution. In that case nothing happens.
            var legion = self.GetLegion(guid);
            if (legion == null)
                return;

            await legion.FlushAsync();
            if (!legion.WaitForSave)
            {
                self.Legions.Remove(guid);
            }
        }

        /// <summary>
        /// Removes every key that starts with the guid followed by a colon, which includes the boss
        /// ranking keys from BossTopKey. The guid leaves HASH_KEY_DELETED only afterwards, so an
        /// interrupted run leaves it in the set for the next DropLegionAsync() pass.
        /// </summary>
        public static async ETTask DropLegionAsync(string legion)
        {
            await Redis.COMMON.RemoveByRegexAsync($"{legion}:*");
            await Redis.COMMON.RemoveItemFromSetAsync(HASH_KEY_DELETED, legion);
        }

        public static async ETTask DropLegionAsync()
        {
            // Drops each dismissed legion one after another, each awaiting its own pattern
            // removal.
            var legions = await Redis.COMMON.GetAllItemsFromSetAsync(HASH_KEY_DELETED);
            if (legions != null && legions.Count > 0)
            {
                foreach (string legion in legions)
                {
                    await DropLegionAsync(legion);
                }
            }
        }

        public static void LateUpdate(this LegionComponent self)
        {
            if (self.Dirties.Count <= 0)
                return;

            // The cross-server flag is computed once for the whole batch. Each dirty legion is
            // then synced to remote copies, flushed and saved in that order, and the set is
            // cleared after the loop.
            bool join = self.IsJoinZone();
            foreach (var legion in self.Dirties.Values)
            {
                legion.SyncToRemote(join);
                legion.Flush();
                legion.Save();
            }
            self.Dirties.Clear();
        }

        //每天执行，重置状态
        public static void OnDaily(this LegionComponent self)
        {
            // Only masters are updated. Replicas are left for their owning district to refresh.
            foreach (Legion legion in self.Legions.Values)
            {
                legion.Update();
            }
        }

        /// <summary>
        /// Runs only when more than 6 legions are held here, and targets at most the excess. The
        /// candidates are legions with no war in progress whose members are all inactive by
        /// IsMemberInactive. With 10 legions, count is 4; if 7 candidates are found, they are
        /// sorted by GetDismissOrder and the first 3 are removed from the list, so exactly 4 are
        /// dismissed.
        /// </summary>
        public static void Scan(this LegionComponent self)
        {
            //扫描军团数量达到上限的情况
            int count = self.Legions.Count - 6;
            if (count <= 0)
                return;
            int time = DateMgr.Game.Now;
            List<Legion> candidates = null;
            foreach (var legion in self.Legions.Values)
            {
                if (!legion.HasPlayingWar() && IsMemberInactive(legion, time))
                {
                    candidates ??= new();
                    candidates.Add(legion);
                }
            }
            if (candidates != null)
            {
                if (candidates.Count > count)
                {
                    SortHelper.SortQ(candidates, GetDismissOrder, false);
                    candidates.RemoveRange(0, candidates.Count - count); //多余的不处理
                }
                // Dismissal runs in the background, so the log line reports the candidates before
                // they have actually been dismissed.
                self.AutoDimiss(candidates).Coroutine();
                Log.EventRed($"检测到{candidates.Count}个无人军团。");
            }
        }

        private static async ETVoid AutoDimiss(this LegionComponent self, List<Legion> candidates)
        {
            using (var task = MultiTask.Create())
            {
                foreach (var legion in candidates)
                {
                    task.Add(self.Dismiss(legion));
                }
                await task.Run();
            }
        }

        public static void Broadcast(this LegionComponent self, string legion, ushort msgId, DData data)
        {
            // Works for both masters and replicas. An unknown guid is ignored silently.
            var legionIns = self.GetZoneLegion(legion);
            if (legionIns == null)
                return;
            legionIns.Broadcast(msgId, data);
        }
        #endregion

        #region 业务方法
        private static async ETTask CreateLegion(this LegionComponent self, Role role, string guid, string name, int icon)
        {
            // The guid goes into HASH_KEY_IDS before anything else, so a restart after this point
            // reloads the legion through Init.
            await Redis.COMMON.SafeAddItemToSetAsync(HASH_KEY_IDS, guid);

            // Created with update true so Legion.Update initialises a new empty legion. The
            // profile then sets creation time, leader, name, district and icon in one refresh.
            var legion = Create(guid, new DData(), true);
            self.Legions.Add(guid, legion);

            var profile = new DData(10);
            profile.Set("ct", DateMgr.Game.Now);
            profile.Set("leader", role.Guid);
            profile.Set("name", name);
            profile.Set("dist", App.DistId);
            profile.Set("icon", icon);
            legion.Profile.Refresh(profile, false);
            legion.RecordNews(role, LegionNewsType.Create);
            // The role's current membership, if any, is quit with check false, so CheckQuit's
            // battle restrictions cannot block creating a legion. An empty current guid makes Quit
            // return at once.
            await self.Quit(role, role.Legion.Guid, false);
            self.Join(legion, role, 50);
        }

        //军团接纳新成员
        private static void Join(this LegionComponent self, Legion legion, Role role, int post)
        {
            // The member profile gets two spare slots, the role's aid info is moved into the
            // legion, and OnJoin updates the role side.
            self.Join(legion, role.Guid, BuildMemberProfile(role.Figure.GetDData(), 2), null, post);
            legion.JoinAids(role.Legion.AidInfo);
            self.OnJoin(legion, role, post);
        }

        /// <summary>
        /// Shared by local joins and by forwarded joins where only a guid, a profile and an
        /// optional payload arrive. The join time is DateMgr.Game.Now.
        /// </summary>
        private static void Join(this LegionComponent self, Legion legion, string guid, DData profile, DData payload = null, int post = 0)
        {
            legion.Join(guid, DateMgr.Game.Now, profile, post);
            legion.OnJoin(guid, payload);
        }

        /// <summary>
        /// The role-side half of a join, run on the district that holds the Role even when the
        /// legion's master is elsewhere. Post 50 is logged as a creation and any other post as a
        /// join.
        /// </summary>
        private static void OnJoin(this LegionComponent self, Legion legion, Role role, int post)
        {
            //更新军团数据
            role.Legion.OnJoin(legion.Guid);
            role.AddTaskRecord(TaskType.JoinLegion);
            if (post == 50)
                TA.LogLegionCreate(role, legion);
            else
                TA.LogLegionJoin(role, legion);
        }

        /// <summary>
        /// An empty guid returns an empty success. With check false, CheckQuit is skipped and
        /// failures are written to the role's error log. The master gets "limit" set to the same
        /// flag, so it applies CheckQuit only when asked. After success the role leaves any
        /// WildRoar game of the legion, and its record is cleared with the result and whether the
        /// legion is still active. A dismissal is logged when the result says "last".
        /// </summary>
        private static async ETTask<DData> Quit(this LegionComponent self, Role role, string guid, bool check = true)
        {
            if (!string.IsNullOrEmpty(guid))
            {
                var legion = await self.GetZoneLegionAsync(guid);
                if (legion != null)
                {
                    if (check)
                    {
                        string err = self.CheckQuit(legion, role.Guid);
                        if (err != null)
                        {
                            return ResponseUtil.CommonError(err);
                        }
                    }

                    int post = legion.GetPost(role.Guid);
                    var result = legion.IsMaster
                               ? await self.Quit(legion, role.Guid)
                               : await legion.SendMaster(OpCode.CMD_G2G_LEGION_QUIT, new DData("role", role.Guid, "limit", check));
                    if (!ErrType.IsSuccess(result))
                    {
                        if (!check)
                            role.LogError($"退出军团{guid}失败，{result}。"); //强制逻辑时输出日志
                        return result;
                    }
                    //军团退出时，结束可能存在的游戏
                    await SingleComponent<WildRoarComponent>.Instance.ExitGame(role, legion);
                    role.Legion.OnQuit(legion.Guid, DateMgr.Game.Now, result, !legion.IsInactive());
                    TA.LogLegionQuit(role, legion, post);
                    if (result.QueryBoolean("last"))
                        TA.LogLegionDimiss(role, legion);
                }
                else
                {
                    // If the legion cannot be loaded, the role's record is still cleared with an
                    // empty result, so the membership does not stay stuck on a legion that can no
                    // longer be reached.
                    role.LogError($"退出军团{guid}时，获取军团对象失败。");
                    role.Legion.OnQuit(guid, DateMgr.Game.Now, DData.Empty, false);
                }
            }
            return new DData();
        }

        private static async ETTask<DData> Quit(this LegionComponent self, Legion legion, string role)
        {
            if (legion.IsMember(role))
            {
                // Leadership is read before legion.Quit removes the member.
                bool leader = legion.IsLeader(role);
                legion.Quit(role);

                // The result is the DData that legion.OnQuit produces for the leaving member. It
                // is returned to the caller, which passes it to role.Legion.OnQuit.
                var result = legion.OnQuit(role, 1);
                if (leader && !legion.IsEmpty)
                {
                    //当军团长退出时，查找副军团长，没有副军团长查找成员，将优先权力大的晋升为军团长
                    var candidate = legion.GetLeaderCandidate();
                    // The successor from GetLeaderCandidate receives post 50. This only runs when
                    // members remain.
                    legion.SetMemberPost(candidate, 50);
                }
                // The last member leaving marks the result with "last" and dismisses the legion
                // before the result is returned.
                if (legion.IsEmpty)
                {
                    result.Set("last", true);
                    await self.Dismiss(legion);
                }
                return result;
            }
            return new DData();
        }

        //解散军团
        private static async ETTask Dismiss(this LegionComponent self, Legion legion)
        {
            // Removes the legion from six rank boards. On the Scan path, where members remain,
            // each remaining member is removed and sent a PushLegionDismiss notice with name, guid
            // and time. The legion then leaves Legions, and its guid moves from HASH_KEY_IDS to
            // HASH_KEY_DELETED so DropLegionAsync can clear its keys later. Other districts
            // receive message 7205 carrying the guid.
            Api.Rank.Delete(RankID.Legion, legion.Guid);
            Api.Rank.Delete(RankID.LegionContribute, legion.Guid);
            Api.Rank.Delete(RankID.LegionWarBalance, legion.Guid);
            Api.Rank.Delete(RankID.LegionWarHonour, legion.Guid);
            Api.Rank.Delete(RankID.LegionBossDiamond, legion.Guid);
            Api.Rank.Delete(RankID.LegionBossContribution, legion.Guid);

            //清除其它玩家数据
            if (!legion.IsEmpty)
            {
                Log.Event("解散无人军团", $"开始解散军团({legion.Name}/{legion.Guid})，成员人数：{legion.MemberCount}");
                // The member keys are copied to an array first because legion.Quit changes Members
                // during the loop.
                foreach (var role in legion.Members.Keys.ToArray())
                {
                    if (legion.Quit(role, false))
                    {
                        var notify = legion.OnQuit(role, 3);
                        notify.Set("n", legion.Name);
                        notify.Set("id", legion.Guid);
                        notify.Set("ti", DateMgr.Game.Now);
                        legion.PushZoneRole(role, "PushLegionDismiss", notify);
                    }
                }
            }
            self.Legions.Remove(legion.Guid);
            await Redis.COMMON.SafeRemoveItemFromSetAsync(HASH_KEY_IDS, legion.Guid);
            await Redis.COMMON.SafeAddItemToSetAsync(HASH_KEY_DELETED, legion.Guid);
            Api.Legion.PostZoneDists((ushort)7205, new DData("legion", legion.Guid), 0);
        }

        public static async ETTask Kickout(this LegionComponent self, Legion legion, string guid)
        {
            // Nothing happens unless legion.Quit reports that the member was removed. The notice
            // then carries name, guid, time, whether the legion is still active ("p") and the "s"
            // value returned by KickoutGame, and it is pushed to the target's district.
            if (legion.Quit(guid))
            {
                var data = legion.OnQuit(guid, 3);
                data.Set("n", legion.Name);
                data.Set("id", legion.Guid);
                data.Set("ti", DateMgr.Game.Now);
                data.Set("p", !legion.IsInactive());

                var kickoutResult = await SingleComponent<WildRoarComponent>.Instance.KickoutGame(guid, legion);
                data.Set("s", kickoutResult.QueryLong("s"));

                legion.PushZoneRole(guid, "PushLegionKickout", data);
            }
        }

        private static DData BuildMemberPayload(Role role)
        {
            // The aid info sent along with a join, later handed to legion.OnJoin on the master.
            return new DData("aid", role.Legion.AidInfo);
        }

        private static void RemoveApplicant(this LegionComponent self, string target)
        {
            //为了防止已经下线的玩家有多个军团申请，需要全区处理
            foreach (var one in self.Legions.Values)
            {
                one.Applicants.Remove(target);
            }
            if (self.IsJoinZone())
            {
                Api.Legion.PostZoneDists((ushort)7207, new DData("target", target), App.DistId);
            }
        }

        //同意加入
        private static async ETTask<DData> AgreeJoin(this LegionComponent self, Legion legion, string guid, DData profile)
        {
            // The member is added first. The applicant's district, reached by the guid through
            // message 7211, then has to accept. If it refuses, the member is removed again with
            // Quit and the refusal is returned. If it accepts, the stored profile is refreshed
            // from the reply's "profile" and the join payload from "extra".
            self.Join(legion, guid, profile);

            var result = await Api.Legion.SendZoneDist(guid, (ushort)7211, new DData("id", legion.Guid, "role", guid));
            if (!ErrType.IsSuccess(result))
            {
                await self.Quit(legion, guid);
                return result;
            }
            //更新外部数据
            var data = legion.GetMember(guid);
            if (data != null)
            {
                data.Refresh(result.QueryData("profile"), true);
                legion.OnJoin(guid, result.QueryData("extra"));
            }
            return ResponseUtil.Success;
        }

        private static void RefuseJoin(this LegionComponent self, Legion legion, string target)
        {
            // A null target clears all pending applications, which matches CheckRefuse allowing a
            // null target to mean everyone.
            if (target != null)
            {
                legion.Applicants.Remove(target);
            }
            else
            {
                legion.Applicants.Clear();
            }
        }

        //改名
        private static async ETTask<DData> Rename(this LegionComponent self, Legion legion, string role, string name)
        {
            //设置名字占用，成功后才能改
            if (!await SingleComponent<NameComponent>.Instance.TrySetLegion(legion.Guid, name, false))
                return ResponseUtil.CommonError("Name_Repeat"); //名字重复

            // Only reached once NameComponent has accepted the new name for this guid, so two
            // legions cannot both take it. A news entry records the new name.
            legion.SetName(name, true);
            legion.RecordNews(role, LegionNewsType.Rename, name);
            return ResponseUtil.Success;
        }

        private static void SetIcon(this LegionComponent self, Legion legion, string role, int icon)
        {
            legion.Profile.Icon = icon;
        }

        private static void Transfer(this LegionComponent self, Legion legion, string leader, string target)
        {
            // Demoting first means only one member holds post 50 once both calls finish.
            legion.SetMemberPost(leader, 0);
            legion.SetMemberPost(target, 50);
        }

        private static void Impeach(this LegionComponent self, Legion legion, string member, string leader)
        {
            // Same order as Transfer, but the member who impeaches becomes leader and the leader
            // from the profile drops to 0.
            legion.SetMemberPost(leader, 0);
            legion.SetMemberPost(member, 50);
        }

        private static void SetNotice(this LegionComponent self, Legion legion, string role, string notice)
        {
            legion.Profile.Notice = notice;
        }

        private static void SendSlogan(this LegionComponent self, Legion legion, string role, string slogan)
        {
            // The slogan time is refreshed on every send, while the text is written only when it
            // differs from the current slogan.
            legion.Profile.SloganTime = DateMgr.Game.Now;
            if (legion.Profile.Slogan != slogan)
            {
                legion.Profile.Slogan = slogan;
            }
        }

        /// <summary>
        /// Keys are applied in the order auth, power, slogan, and the first failure returns at
        /// once. Earlier changes stay applied: args with auth set and an invalid power change
        /// NeedAuth and still reply Data_Error.
        /// </summary>
        private static DData SetSettings(this LegionComponent self, Legion legion, string role, DData args)
        {
            if (args.ContainsKey("auth"))
            {
                legion.Profile.NeedAuth = args.QueryBoolean("auth");
            }
            if (args.ContainsKey("power"))
            {
                int power = args.QueryInt("power");
                if (Array.IndexOf(CommonConfig.LegionJoinPower, power) < 0)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
                legion.Profile.AuthPower = power;
            }
            if (args.ContainsKey("slogan"))
            {
                if (DateMgr.Game.Now < legion.Profile.BanTime)
                {
                    return ResponseUtil.CommonError("Legion_Ban_Time");
                }
                legion.Profile.Slogan = args.QueryString("slogan");
            }
            return ResponseUtil.Success;
        }
        #endregion

        #region 简单访问方法
        /// <summary>
        /// Snapshot array of the masters, safe to iterate while Legions changes.
        /// </summary>
        public static Legion[] GetAll(this LegionComponent self) => self.Legions.Values.ToArray();

        /// <summary>
        /// Only masters are returned, never replicas. A null or empty guid gives null.
        /// </summary>
        public static Legion GetLegion(this LegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;

            if (self.Legions.TryGetValue(guid, out Legion legion))
                return legion;
            return null;
        }

        public static bool Exists(this LegionComponent self, string guid) => self.Legions.ContainsKey(guid);

        /// <summary>
        /// Linear search over the masters by exact name. The first match is returned.
        /// </summary>
        public static Legion GetLegionByName(this LegionComponent self, string name)
        {
            foreach (var legion in self.Legions.Values)
            {
                if (legion.Name == name)
                {
                    return legion;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the profile DData of a master, or null when this district does not own the guid.
        /// </summary>
        public static DData GetFigure(this LegionComponent self, string guid)
        {
            var legion = self.GetLegion(guid);
            if (legion == null)
                return null;
            return legion.Profile.GetDData();
        }

        /// <summary>
        /// Items whose guid is not a local master are left untouched. The resolver receives the
        /// item and the legion's profile DData.
        /// </summary>
        public static void Resolve<T>(this LegionComponent self, IList<T> source, Func<T, string> selector, Action<T, DData> resolver)
        {
            for (int i = 0, count = source.Count; i < count; i++)
            {
                T item = source[i];
                string guid = selector(item);
                var legion = self.GetLegion(guid);
                if (legion != null)
                {
                    resolver(item, legion.Profile.GetDData());
                }
            }
        }

        public static void Resolve(this LegionComponent self, ICollection<string> guids, Action<string, DData> resolver)
        {
            foreach (var guid in guids)
            {
                var legion = self.GetLegion(guid);
                if (legion != null)
                {
                    resolver(guid, legion.Profile.GetDData());
                }
            }
        }

        /// <summary>
        /// Records for legions not owned here are dropped, so callers must send them to the owning
        /// district.
        /// </summary>
        public static void Record(this LegionComponent self, string type, string target, params object[] args)
        {
            var legion = self.GetLegion(target);
            if (legion == null)
                return;
            legion.Record(type, args);
        }

        /// <summary>
        /// The handler's mailbox is read from the client's version onward. With a client at 20 and
        /// a mailbox at 20, only the version is returned. With a client at 15 and a mailbox at 20,
        /// the records are restored and returned along with version 20.
        /// </summary>
        public static async ETTask<DData> LoadRecords(this LegionComponent self, Legion legion, string type, long clientVersion)
        {
            var handler = self.GetLogHandler(type);
            if (handler == null)
                return ResponseUtil.CommonError("Data_Error");

            var mailbox = await handler.MB.ReadRangeAsync(legion.Guid, clientVersion);
            if (mailbox.Datas == null || clientVersion >= mailbox.Version)
            {
                return new DData("version", mailbox.Version);
            }
            var reply = await handler.Restore(mailbox.Datas);
            return new DData("version", mailbox.Version, "data", reply);
        }
        #endregion

        #region IHandler接口方法

        /// <summary>
        /// Exports the figure of every master, keyed by guid, for the cross-server side.
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_LOAD_LEGION_FIGURES(this LegionComponent self, DData args)
        {
            //跨服加载本服数据
            var data = new DData();
            foreach (var kv in self.Legions)
            {
                data.Set(kv.Key, kv.Value.ExportFigure());
            }
            return data;
        }

        public static async ETTask MSG_CS2G_LEGION_LOG_RECORD(this LegionComponent self, DData args)
        {
            var type = args.QueryString("type");
            var guid = args.QueryString("guid");
            // The list is passed on as the params array, so each element becomes one argument to
            // the legion's Record.
            var data = args.QueryArray<object>("list");
            self.Record(type, guid, data);
        }
        #endregion

        #region 跨服和本服数据传送
        //重置跨服数据,仅在拉取到跨服ID后执行
        public static void ResetZoneData(this LegionComponent self)
        {
            //发送军团信息到跨服
            var dic = new DData("dist", App.DistId);
            // One message 9015 carries the district number plus the figure of every master keyed
            // by guid. SyncZoneFigure uses the same message for a single legion.
            foreach (var kv in self.Legions)
            {
                dic.Set(kv.Key, kv.Value.ExportFigure());
            }
            Api.Legion.PostZone((ushort)9015, dic);
        }

        public static void SyncZoneFigure(this LegionComponent self, string guid, DData data)
        {
            var dic = new DData(guid, data, "dist", App.DistId);
            Api.Legion.PostZone((ushort)9015, dic);
        }

        //是否已进入跨服阶段
        public static bool IsJoinZone(this LegionComponent self) => DateMgr.Game.Now >= self.JoinZoneTime;

        /// <summary>
        /// Same test as IsJoinZone, against the same JoinZoneTime.
        /// </summary>
        public static bool IsCross(this LegionComponent self) => DateMgr.Game.Now >= self.JoinZoneTime;

        /// <summary>
        /// Synchronous lookup: the master first, then the replica. It never waits for a replica to
        /// load.
        /// </summary>
        public static Legion GetZoneLegion(this LegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;

            if (self.Legions.TryGetValue(guid, out Legion legion))
                return legion;
            if (self.Replicas.TryGetValue(guid, out LegionReplica replica))
                return replica;
            return null;
        }

        /// <summary>
        /// A master is returned at once. Otherwise, if no replica is present, the call waits on the
        /// shared task for this guid and then reads Replicas again, returning null if the replica
        /// is still missing.
        /// </summary>
        public static async ETTask<Legion> GetZoneLegionAsync(this LegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;

            if (self.Legions.TryGetValue(guid, out Legion legion))
                return legion;

            if (!self.Replicas.ContainsKey(guid))
            {
                //只有初始化完成时，才能返回数据
                await self.Task.Wait(guid);
            }

            if (self.Replicas.TryGetValue(guid, out LegionReplica replica))
                return replica;
            return null;
        }

        public static LegionReplica GetReplica(this LegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;

            if (self.Replicas.TryGetValue(guid, out LegionReplica replica))
                return replica;
            return null;
        }

        /// <summary>
        /// Like GetZoneLegionAsync but skips the masters, so it can return null for a legion this
        /// district owns.
        /// </summary>
        public static async ETTask<LegionReplica> GetReplicaAsync(this LegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;

            if (!self.Replicas.ContainsKey(guid))
            {
                //只有初始化完成时，才能返回数据
                await self.Task.Wait(guid);
            }

            if (self.Replicas.TryGetValue(guid, out LegionReplica replica))
                return replica;
            return null;
        }

        /// <summary>
        /// Only existing replicas are refreshed. Null data and unknown guids are ignored, so this
        /// never creates a replica.
        /// </summary>
        public static void RefreshReplica(this LegionComponent self, string guid, DData data)
        {
            if (data == null)
                return;

            if (self.Replicas.TryGetValue(guid, out LegionReplica replica))
            {
                replica.Refresh(data, true);
            }
        }

        public static void RemoveReplica(this LegionComponent self, string guid) => self.Replicas.Remove(guid);

        private static async ETTask LoadReplicaAsync(this LegionComponent self, string guid)
        {
            //加载不到数据，从对应服务器拉取
            var dist = App.Config.CrossServer.GetDistById(RadixHelper.AppId(guid));
            if (dist != null)
            {
                var result = await Api.Legion.SendZoneDist(dist.DistId, (ushort)7203, new DData("legion", guid));
                if (ErrType.IsSuccess(result))
                {
                    var data = result.QueryData("data");
                    if (data != null)
                    {
                        var replica = new LegionReplica(guid, data);
                        self.Replicas[guid] = replica;
                    }
                }
            }
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SEARCH(this LegionComponent self, DData args)
        {
            // Returns a plain success without "list" before the cross-server phase or when nothing
            // is owned here, and CMD_LEGION_SEARCH skips such replies.
            if (self.Legions.Count > 0 && self.IsJoinZone())
            {
                string role = args.QueryString("role");
                int index = 0;
                var list = new LegionFigure[self.Legions.Count];
                foreach (var one in self.Legions.Values)
                {
                    list[index++] = one.BuildFigure(role);
                }
                return new DData("list", list);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_VIEW(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("id"));
            if (legion == null)
                return ResponseUtil.CommonError("Legion_NoExist");

            // Returns the legion figure and one figure per member.
            var figure = legion.BuildFigure();
            var members = new List<LegionMemberFigure>(legion.MemberCount);
            foreach (LegionMember one in legion.Members.Values)
            {
                members.Add(one.BuildMemberFigure());
            }
            return new DData("legion", figure, "list", members);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_LOAD_REPLICA(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("legion"));
            if (legion == null)
                return ResponseUtil.CommonError("Legion_NoExist");

            var result = new DData("data", legion.ExportToReplica(false));
            return result;
        }

        public static async ETTask MSG_G2G_LEGION_SYNC_REPLICA(this LegionComponent self, DData args)
        {
            self.RefreshReplica(args.QueryString("legion"), args.QueryData("data"));
        }

        public static async ETTask MSG_G2G_LEGION_REMOVE_REPLICA(this LegionComponent self, DData args)
        {
            self.Replicas.Remove(args.QueryString("legion"));
        }

        public static async ETTask MSG_G2G_LEGION_SYNC_MASTER(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("legion"));
            // Only a master applies the sync. A replica or unknown guid ignores it.
            if (legion?.IsMaster == true)
                legion.Refresh(args.QueryData("data"), true);
        }

        public static async ETTask MSG_G2G_LEGION_REMOVE_APPLICANT(this LegionComponent self, DData args)
        {
            string target = args.QueryString("target");
            foreach (var one in self.Legions.Values)
            {
                one.Applicants.Remove(target);
            }
        }

        public static async ETTask MSG_G2G_LEGION_BROADCAST(this LegionComponent self, DData args)
        {
            var legion = self.GetZoneLegion(args.QueryString("legion"));
            if (legion == null)
                return;

            // Sends to the members held on this district, for either a master or a replica.
            legion.SendLocalMembers(args.QueryUShort("id"), args.QueryData("data"));
        }

        public static async ETTask MSG_G2G_LEGION_CHAT(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("legion"));
            if (legion == null)
                return;

            SingleComponent<ChatComponent>.Instance.SendToBox(3, legion.Guid, args.Query<Chat>("chat"));
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SYNC_CHAT(this LegionComponent self, Legion legion, DData args)
        {
            if (legion == null)
                return ResponseUtil.CommonError("");
            return SingleComponent<ChatComponent>.Instance.Sync(legion.Guid);
        }

        //申请者申请加入,
        //通过判定时，成功加入则返回玩家的profile数据给军团信息同步到申请者，军团长或者副军团队员才有申请的数据变更
        //本服和跨服流程相同
        //power:玩家当前最大军衔
        //join:判断是否直接加入军团而不是提交申请
        //profile:玩家信息
        public static async ETTask<DData> CMD_G2G_LEGION_APPLY_JOIN(this LegionComponent self, DData args)
        {
            // Owner side of a cross-district apply. The legion-level CheckApply runs with the
            // power the caller sent. A direct join removes the player's applications everywhere
            // and joins with the forwarded profile and payload; otherwise an application is
            // stored. When the player joined, the reply adds "_update", which the caller uses to
            // refresh its replica.
            var legion = self.GetLegion(args.QueryString("id"));
            if (legion == null)
                return ResponseUtil.CommonError("Legion_NoExist");

            string role = args.QueryString("role");
            long power = args.QueryLong("power");
            bool join = args.QueryBoolean("join");
            string err = self.CheckApply(legion, role, power, join);
            if (err != null)
            {
                var error = ResponseUtil.CommonError(err);
                return WithLegionProfile(legion, role, error);
            }

            if (join)
            {
                self.RemoveApplicant(role);
                self.Join(legion, role, args.QueryData("profile"), args.QueryData("extra"));
            }
            else
            {
                legion.Apply(role, args.QueryData("profile"));
            }
            var reply = WithLegionProfile(legion, role);
            if (join)
                reply.Set("_update", legion.ExportToReplica(true));
            return reply;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_AGREE_JOIN(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string target = args.QueryString("target");
            string err = self.CheckAgree(role, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            //本服专用逻辑
            //军团长选择通过，
            //先找到任意军团的申请数据删除，加入军团成功时修改该军团信息，
            //失败时通知申请者请求加入下一个军团
            self.RemoveApplicant(target);
            // AgreeJoin asks the applicant's district to accept, and removes the member again if
            // it refuses.
            return await self.AgreeJoin(legion, target, args.QueryData("profile"));
        }

        public static async ETTask<DData> CMD_G2G_LEGION_REJECT_JOIN(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string target = args.QueryString("target");
            string err = self.CheckRefuse(role, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.RefuseJoin(legion, target);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_JOIN(this LegionComponent self, DData args)
        {
            // Loads the player, possibly from storage, and runs the join inside that player's
            // context. It refuses with Legion_Joined_Other if the role already belongs to a
            // legion. Otherwise it replies with the profile and join payload and runs OnJoin.
            // RecycleIfInactive then allows a player loaded only for this call to be released.
            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(args.QueryString("role")));
            if (player == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var result = await player.Run(async (role, reply) =>
            {
                string guid = args.QueryString("id");
                if (role.Legion.IsJoin)
                {
                    reply.Copy(ResponseUtil.CommonError("Legion_Joined_Other"));
                    return;
                }
                var legion = await self.GetZoneLegionAsync(guid);
                reply.Set("profile", BuildMemberProfile(role.Figure.GetDData(), 0));
                reply.Set("extra", BuildMemberPayload(role));
                self.OnJoin(legion, role, 0);
            }, nameof(CMD_G2G_LEGION_JOIN));
            player.RecycleIfInactive(true);
            return result;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_QUIT(this LegionComponent self, Legion legion, DData args)
        {
            //军团邀请加入流程，玩家已加入军团回应时不需要检测，直接处理
            if (legion != null)
            {
                string role = args.QueryString("role");
                // "limit" carries the caller's check flag. When false, as in forced quits,
                // CheckQuit is skipped and the member is removed regardless of battles.
                if (args.QueryBoolean("limit"))
                {
                    string err = self.CheckQuit(legion, role);
                    if (err != null)
                    {
                        return ResponseUtil.CommonError(err);
                    }
                }

                // A null legion returns plain success, so the caller still clears the role's own
                // record.
                return await self.Quit(legion, role);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_KICKOUT(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string target = args.QueryString("target");
            string err = self.CheckKickout(role, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            await self.Kickout(legion, target);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_RENAME(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string name = args.QueryString("name");
            string err = self.CheckRename(role, legion, name, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            return await self.Rename(legion, role, name);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SET_ICON(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            int icon = args.QueryInt("icon");
            string err = self.CheckSetIcon(role, legion, icon);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.SetIcon(legion, role, icon);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SET_POST(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string target = args.QueryString("target");
            int post = args.QueryInt("post");
            string err = self.CheckSetPost(role, legion, target, post);
            if (err != null)
                return ResponseUtil.CommonError(err);

            legion.SetMemberPost(target, post);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_TRANSFER(this LegionComponent self, Legion legion, DData args)
        {
            string leader = args.QueryString("role");
            string target = args.QueryString("target");
            string err = self.CheckTransfer(leader, legion, target);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.Transfer(legion, leader, target);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_IMPEACH(this LegionComponent self, Legion legion, DData args)
        {
            string member = args.QueryString("role");
            string err = self.CheckImpeach(member, legion);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.Impeach(legion, member, legion.Profile.Leader);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SET_NOTICE(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string text = args.QueryString("text");
            string err = self.CheckSetNotice(role, legion, text, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.SetNotice(legion, role, text);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SEND_SLOGAN(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            string text = args.QueryString("text");
            string err = self.CheckSendSlogan(role, legion, text, false);
            if (err != null)
                return ResponseUtil.CommonError(err);

            self.SendSlogan(legion, role, text);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_SET_SETTINGS(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            if (!legion.IsPermit(role, (int)LegionOpCol.Setting))
                return ResponseUtil.CommonError("Legion_Privilege_Limit");

            return self.SetSettings(legion, role, args);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_QUERY_RECORD(this LegionComponent self, Legion legion, DData args)
        {
            return await self.LoadRecords(legion, args.QueryString("type"), args.QueryLong("version"));
        }

        public static async ETTask<DData> CMD_G2G_LEGION_DONATE(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            if (!legion.IsMember(role))
                return ResponseUtil.CommonError("Legion_NotJoin");

            legion.AddExp(args.QueryInt("exp"), role);
            return ResponseUtil.Success;
        }

        //增加活跃度数据
        public static async ETTask<DData> CMD_G2G_LEGION_ACTIVE(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("legion"));
            if (legion == null)
                return ResponseUtil.Success;
            legion.AddActive(args.QueryString("role"), args.QueryInt("value"));
            return ResponseUtil.Success;
        }

        #region 军团守护神
        public static async ETTask<DData> CMD_G2G_LEGION_BOSS_BALANCE(this LegionComponent self, Legion legion, DData args)
        {
            string role = args.QueryString("role");
            if (!legion.IsMember(role))
                return ResponseUtil.CommonError("Legion_NotJoin");

            int level = args.QueryInt("level");

            var cfg = LegionBossConfigCategory.Instance.GetConfig(level);
            // A stale difficulty, or a boss whose accumulated damage already reaches the config
            // HP, gives Legion_Boss_Finish.
            if (level != legion.Boss.Difficulty || legion.Boss.BossHp >= cfg.Hp)
            {
                return ResponseUtil.CommonError("Legion_Boss_Finish");
            }

            // Damage is capped at what remains. With cfg.Hp 1000, BossHp 900 and damage 300, only
            // 100 counts, and that capped value is returned so the caller records 100.
            long damage = Math.Min(args.QueryLong("damage"), cfg.Hp - legion.Boss.BossHp);
            await legion.TryBalanceLegionBoss(role, damage, cfg.Hp);
            return new DData("damage", damage);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_BOSS_RANKS(this LegionComponent self, DData args)
        {
            var legion = self.GetLegion(args.QueryString("id"));
            if (legion == null)
                return ResponseUtil.CommonError("Legion_NoExist");
            // Uses the rank and count sent by the caller, so districts without the legion can show
            // its boss ranking.
            return await self.QueryBossRankWithMeAsync(legion.Guid, args.QueryInt("level"), args.QueryInt("from"), args.QueryInt("count"), args.QueryString("role"));
        }

        public static async ETTask<DData> CMD_G2G_LEGION_ADD_AID(this LegionComponent self, Legion legion, DData args)
        {
            string roleId = args.QueryString("role");
            if (!legion.IsMember(roleId))
                return ResponseUtil.CommonError("Legion_NotJoin");

            //互助申请时数据已经检测过了
            var config = LegionAidConfigCategory.Instance.Get(args.QueryInt("key"));
            // One active aid per type per role. The config id itself was already validated by the
            // requesting district.
            if (legion.HasAid(roleId, config.Type))
            {
                return ResponseUtil.CommonError("");
            }

            string guid = legion.CreateNewAid(config.Id, config.Type, roleId, DateMgr.Game.Now, args.QueryString("name"));
            return new DData("guid", guid);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_AID_PROGRESS(this LegionComponent self, Legion legion, DData args)
        {
            string roleId = args.QueryString("role");
            if (!legion.IsMember(roleId))
                return ResponseUtil.CommonError("Legion_NotJoin");

            var aid = legion.GetAid(args.QueryString("guid"));
            if (aid == null)
                return ResponseUtil.CommonError("");

            //不检查个人进度和日进度，全局AID数准确就行
            aid.AidProgress++;
            aid.TodayProgress++;

            legion.RecordAidLog(aid.AidType, args.QueryString("name"), aid.Name);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2G_LEGION_AID_REWARD(this LegionComponent self, Legion legion, DData args)
        {
            var aid = legion.GetAid(args.QueryString("guid"));
            if (aid == null)
            {
                return ResponseUtil.CommonError("");
            }

            var config = LegionAidConfigCategory.Instance.Get(aid.AidID);
            // Same integer arithmetic as CMD_LEGION_REWARD_AID. With Times 10, Count 5, progress 7
            // and RewardProgress 0: subProgress is 7, count is 3, and RewardProgress grows by 6,
            // leaving 1 point of progress for a later claim.
            int subProgress = Math.Min(aid.AidProgress, config.Times) - aid.RewardProgress;
            if (subProgress <= 0)
                return ResponseUtil.CommonError("");

            int count = subProgress * config.Count / config.Times;
            if (count <= 0)
                return ResponseUtil.CommonError("");

            aid.RewardProgress += count * config.Times / config.Count;
            return new DData("count", count);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_WAR_GET_BOX(this LegionComponent self, Legion legion, DData args)
        {
            return TryGetLegionWarBox(legion, args.QueryString("role"), args.QueryInt("index"));
        }

        public static async ETTask<DData> CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST(this LegionComponent self, Legion legion, DData args)
        {
            var role = args.QueryString("role");
            var teamlist = args.QueryStringList("list");
            // Only members with the LegionCup permission may replace the team list.
            if (!legion.IsPermit(role, (int)LegionOpCol.LegionCup))
                return ResponseUtil.CommonError("Legion_Privilege_Limit");
            legion.CupInfo.TeamList = teamlist;
            return ResponseUtil.Success;
        }

        #endregion

        #region 军团红包
        public static async ETTask<DData> CMD_G2G_LEGION_REDPACKET_SEND(this LegionComponent self, Legion legion, DData args)
        {
            string roleId = args.QueryString("role");
            if (!legion.IsMember(roleId))
                return ResponseUtil.CommonError("Legion_NotJoin");

            int key = args.QueryInt("key");
            if (LegionRedPacketTaskConfigCategory.Instance.Contains(key) == false)
                return ResponseUtil.CommonError("Data_Error");

            // Picks a random config row between 1 and the config's MaxId, and the packet keeps it
            // to price each claim later.
            int random_id = (int)RandomX.I.Select(1, LegionRedPacketRandomConfigCategory.Instance.MaxId);
            string packetId = legion.CreateNewRedPacket(roleId, args.QueryString("name"), key, random_id, DateMgr.Game.Now);
            return new DData("guid", packetId);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_REDPACKET_GET(this LegionComponent self, Legion legion, DData args)
        {
            string roleId = args.QueryString("role");
            if (!legion.IsMember(roleId))
                return ResponseUtil.CommonError("Legion_NotJoin");

            string packetId = args.QueryString("guid");
            var packet = legion.GetRedPacket(packetId);
            // A missing packet and a repeat claim by the same role get the same
            // Theme_RedPacket_OutTime reply, and at most 10 roles can claim one packet.
            if (packet == null || packet.PlayerData.ContainsKey(roleId))
            {
                return ResponseUtil.CommonError("Theme_RedPacket_OutTime");
            }
            //匹配玩家的个数已达上限
            if (packet.PlayerData.Count >= 10)
            {
                return ResponseUtil.CommonError("Legion_RedPacketPlayerFull");
            }

            int index = legion.RandomAndSetRedPacketReward(packet, roleId);
            return new DData("index", index);
        }

        public static async ETTask<DData> CMD_G2G_LEGION_DAILYSHOP_BARGAIN(this LegionComponent self, Legion legion, DData args)
        {
            //转发来的砍价请求
            string roleId = args.QueryString("role");
            string name = args.QueryString("name");
            if (!legion.IsMember(roleId))
                return ResponseUtil.CommonError("Legion_NotJoin");

            // The bargain amount comes from the requesting district's GetBargain and must be
            // positive.
            int num = args.QueryInt("p1");
            if (num <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (legion.BargainInfo.BargainData?.Count >= 20)
            {
                return ResponseUtil.CommonError("Legion_Bargain_Failed");
            }

            // Entries are keyed by player name. Assigning the data back to itself goes through the
            // property's setter after the in-place change, and BuyCost drops by the amount.
            legion.BargainInfo.BargainData ??= new DData();
            legion.BargainInfo.BargainData.Set(name, num);
            legion.BargainInfo.BargainData = legion.BargainInfo.BargainData;
            legion.BargainInfo.BuyCost -= num;
            return ResponseUtil.Success;
        }

        #endregion
        #endregion

        #region 基础实体方法
        /// <summary>
        /// The Legion constructor always receives false. The update flag decides whether
        /// Legion.Update runs next: true for new legions, false for loaded ones.
        /// </summary>
        public static Legion Create(string guid, DData data, bool update = true)
        {
            var legion = new Legion(guid, data, false);
            if (update)
                legion.Update();
            return legion;
        }

        /// <summary>
        /// Copies each field named in FigureType.LegionMemberFigures plus "dist" from the figure.
        /// The capacity leaves extraSize spare slots for fields added later.
        /// </summary>
        public static DData BuildMemberProfile(DData args, int extraSize = 0)
        {
            var set = FigureType.LegionMemberFigures;
            var data = new DData(set.Count + 1 + extraSize);
            foreach (string one in set)
            {
                data.Set(one, args.Query(one));
            }
            data.Set("dist", args.Query("dist"));
            return data;
        }
        #endregion

        //创建前的检测
        public static string CheckCreate(this LegionComponent self, Role role, string name, bool verifyName = true)
        {
            // The rules in order are: not already in a legion, not in join cooling, feature 64
            // unlocked, feature 101 unlocked unless the player is in review hide, at least 100
            // diamonds, and, when verifyName is set, a valid name. The first failure decides the
            // error.
            if (role.Legion.IsJoin)
                return "Legion_Create_Joined";

            //军团冷却时间中
            if (role.Legion.InJoinCooling())
                return "Legion_Join_Span_Limit";

            if (!role.IsUnlock(64)) // 军团未解锁
                return "Unlock_Function";
            //军团功能未开启，未开启之前不允许创建军团
            if (!role.IsUnlock(101) && !role.Player.IsInReviewHide)
                return "Legion_Create_Vip_Limit";

            if (!role.CheckDiamond(100))
                return "NotEnough_Diamond";

            if (verifyName)
            {
                string err = SingleComponent<PlayerHelper>.Instance.VerifyLegionName(name, true, true);
                if (err != null)
                    return err;
            }
            return null;
        }

        //申请加入军团和直接加入军团之前的检测,直接加入军团跨服流程复用
        //legion:本服军团，可不填；否则表明加入跨服军团
        public static string CheckApply(this LegionComponent self, Role role, Legion legion = null, bool join = false)
        {
            // A locked feature returns an empty code rather than a named error. The legion-side
            // rules run only when a legion is passed.
            if (!role.IsUnlock(64))
                return string.Empty;

            if (role.Legion.InJoinCooling())
                return "Legion_Join_Span_Limit"; //军团冷却时间中

            if (role.Legion.IsJoin)
                return "Legion_Joined";
            if (legion != null)
            {
                return self.CheckApply(legion, role.Guid, role.MaxPower, join);
            }
            return null;
        }

        public static string CheckApply(this LegionComponent self, Legion legion, string role, long power, bool join = false)
        {
            // A direct join is refused when NeedAuth is set, and an application is refused when
            // one is already pending. Both need a free slot and power at least equal to AuthPower.
            if (join)
            {
                if (legion.Profile.NeedAuth)
                    return "Legion_Join_Fail";
            }
            else
            {
                if (legion.IsApplicant(role))
                    return "Legion_Applied";
            }
            if (legion.IsFull())
                return "Legion_Num_Limit";
            if (power < legion.Profile.AuthPower)
                return "Legion_Join_Auth";
            return null;
        }

        //修改名称前的检测
        public static string CheckRename(this LegionComponent self, object role, Legion legion, string name, bool verifyName = true)
        {
            // role may be a Role or a guid string. The diamond check runs only for a Role, so the
            // master's copy of this check, which receives a string, does not test the balance.
            // Rename cooling returns an empty code.
            if (!legion.IsPermit(role, (int)LegionOpCol.ModifyName))
                return "Legion_Privilege_Limit";
            if (legion.IsRenameCooling())
                return string.Empty;
            if (name == legion.Name)
                return "Name_Same";
            if (verifyName)
            {
                string err = SingleComponent<PlayerHelper>.Instance.VerifyLegionName(name, true, true);
                if (err != null)
                    return err;
            }
            if (role is Role r && !r.CheckDiamond(500))
                return "NotEnough_Diamond";
            return null;
        }

        //修改头像前的检测
        public static string CheckSetIcon(this LegionComponent self, object role, Legion legion, int icon)
        {
            // An unchanged icon returns an empty code, and an icon the legion has not unlocked
            // returns Legion_Icon_Unlock.
            if (!legion.IsPermit(role, (int)LegionOpCol.SetIcon))
                return "Legion_Privilege_Limit";
            if (icon == legion.Icon)
                return string.Empty;

            if (!legion.HasIcon(icon))
                return "Legion_Icon_Unlock";
            return null;
        }

        //同意加入之前的检测
        //最终成功时，通知请求者，这样可以安全的修改请求者数据
        public static string CheckAgree(this LegionComponent self, object role, Legion legion, string target)
        {
            // The applicant check comes before the permission check. A target who is no longer an
            // applicant but already a member gets Legion_Joined_Ours; anyone else gets
            // Legion_Apply_Expired.
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";
            if (!legion.IsApplicant(target))
            {
                if (legion.IsMember(target))
                    return "Legion_Joined_Ours";
                else
                    return "Legion_Apply_Expired";
            }
            if (!legion.IsPermit(role, (int)LegionOpCol.AgreeJoin))
                return "Legion_Privilege_Limit";
            if (legion.IsFull())
                return "Legion_Num_Limit";
            return null;
        }

        //拒绝加入之前的检测
        public static string CheckRefuse(this LegionComponent self, object role, Legion legion, string target)
        {
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";
            // A named target must still be an applicant, while a null target with no applicants
            // returns an empty code.
            if (target != null && !legion.IsApplicant(target))
            {
                return "Legion_Apply_Expired";
            }
            if (target == null && legion.ApplicantCount == 0)
                return string.Empty;
            if (!legion.IsPermit(role, (int)LegionOpCol.AgreeJoin))
                return "Legion_Privilege_Limit";
            return null;
        }

        //退出军团之前的检测
        public static string CheckQuit(this LegionComponent self, Legion legion, string role)
        {
            // Only members are checked. A sole member cannot leave during a war, and any member in
            // a WildRoar battle cannot leave.
            if (legion != null && legion.IsMember(role))
            {
                //最后一人退出且正在进行战斗，约定正在战斗中不能退出军团
                if (legion.MemberCount == 1 && legion.HasPlayingWar())
                {
                    return "Legion_War_In_Battle_Error";
                }

                //成员在军团战斗中，正在战斗中不能退出军团
                if (legion.HasPlayingWildRoar(role))
                {
                    return "Legion_WildRoar_In_Battle_Error";
                }
            }
            return null;
        }

        //踢人之前检测
        public static string CheckKickout(this LegionComponent self, string role, Legion legion, string target)
        {
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";

            var member = legion.GetMember(target);
            if (member == null)
                return "Legion_OtherNotJoin";

            // Permission depends on the target's current post, so a member may be allowed to kick
            // some posts but not others.
            if (!legion.IsPermit(role, (int)LegionOpCol.Kickout, member.Post))
                return "Legion_Privilege_Limit";
            return null;
        }

        //转让之前检测
        public static string CheckTransfer(this LegionComponent self, string role, Legion legion, string guid)
        {
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";

            // Only the current leader may transfer, and the target must already be a member.
            if (!legion.IsLeader(role))
                return "Legion_Privilege_Limit";

            var target = legion.GetMember(guid);
            if (target == null)
                return "Legion_OtherNotJoin";
            return null;
        }

        public static string CheckImpeach(this LegionComponent self, string role, Legion legion)
        {
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";

            var leader = legion.GetLeader();
            // The required offline span depends on the caller's post: 259200 for post 40 and
            // 432000 for every other post, compared with the leader's offline time.
            if (role == leader.Guid)
                return "Legion_Privilege_Limit"; //约定不能自荐

            int span = 0;
            if (legion.GetMember(role).Post == 40)
                span = 259200;
            else
                span = 432000;

            if (leader.GetOfflineTimeAgo() < span)
                return "Legion_Impeach_Limit"; //军团长持续离线天数不足
            return null;
        }

        //设置职位之前的检测
        public static string CheckSetPost(this LegionComponent self, object role, Legion legion, string guid, int post)
        {
            if (legion == null || legion.IsEmpty)
                return "Legion_NotJoin";

            var member = legion.GetMember(guid);
            if (member == null)
                return "Legion_OtherNotJoin";

            if (!legion.IsPermit(role, (int)LegionOpCol.SetPost, member.Post))
                return "Legion_Privilege_Limit";

            // Post 0 always passes this step. For post 40, with a ViceLeader limit of 2 at the
            // legion's level and two members already at 40, the result is Legion_Post_Upper.
            if (post != 0) //设置为成员时，不存在超限问题
            {
                if (post == 40)
                {
                    var cfg = LegionLevelConfigCategory.Instance.Get(legion.Level);
                    if (legion.GetMemberCount(post) >= cfg.ViceLeader)
                        return "Legion_Post_Upper";
                }
                else
                {
                    return "Data_Error";
                }
            }
            return null;
        }

        //设置公告之前的检测
        public static string CheckSetNotice(this LegionComponent self, string role, Legion legion, string text, bool verifyNotice = true)
        {
            // Permission first, then the ban time, then optional text verification, whose result
            // is returned directly.
            if (!legion.IsPermit(role, (int)LegionOpCol.SetNotice))
                return "Legion_Privilege_Limit";
            if (DateMgr.Game.Now < legion.Profile.BanTime)
            {
                return "Legion_Ban_Time";
            }

            if (verifyNotice)
            {
                return SingleComponent<PlayerHelper>.Instance.VerifyLegionNotice(text, true);
            }
            return null;
        }

        //发送宣言前的检测
        public static string CheckSendSlogan(this LegionComponent self, object role, Legion legion, string text, bool checkSlogan = true)
        {
            // Slogan cooling returns an empty code. A full legion cannot post a slogan. During
            // BanTime only the text identical to the current slogan is allowed, and the 50-diamond
            // check applies only when a Role is passed.
            if (!legion.IsPermit(role, (int)LegionOpCol.Setting))
                return "Legion_Privilege_Limit";

            if (legion.IsSloganCooling())
                return string.Empty;

            if (legion.IsFull())
                return "Legion_Num_Limit";

            if (DateMgr.Game.Now < legion.Profile.BanTime && text != legion.Profile.Slogan)
            {
                return "Legion_Ban_Time";
            }

            if (checkSlogan)
            {
                string err = SingleComponent<PlayerHelper>.Instance.VerifyLegionSlogan(text, true);
                if (err != null)
                    return err;
            }

            if (role is Role r && !r.CheckDiamond(50))
            {
                return "NotEnough_Diamond";
            }
            return null;
        }
    }
}
