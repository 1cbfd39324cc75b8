/*
 * Extension methods that keep a role's own legion record in step with the shared legion: joining
 * stores the legion id and triggers an asynchronous load, and quitting clears membership and can
 * stamp a rejoin cooldown. The load fetches the legion, copies the role's figure stats into its
 * member entry and pushes the legion snapshot to the client, and a master query follows for
 * non-master legions. Daily and weekly updates zero per-period counters, and the weekly update
 * first mails any unclaimed aid-achievement rewards. Red packet task state is built here and
 * stored on the member entry.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 离线军团信息扩展方法
    /// </summary>
    public static class LegionInfoExtension
    {
        /// <summary>
        /// The id must be set before LoadLegion runs, because the load reads Legion.Guid from the
        /// owning role to find the legion.
        /// </summary>
        public static void OnJoin(this LegionInfo self, string legion)
        {
            self.Guid = legion;
            self.AidInfo = null;

            self.Domain.LoadLegion();
        }

        /// <summary>
        /// A quit for a legion other than the current one changes nothing. The time stored when
        /// punish is true drives InJoinCooling and GetJoinCountdown.
        /// </summary>
        public static void OnQuit(this LegionInfo self, string legion, long time, DData payload, bool punish = true)
        {
            if(self.Guid == legion)
            {
                self.Guid = null;
                // Aid info is taken back from the payload's "aid" entry rather than cleared,
                // whereas OnJoin sets it to null.
                self.AidInfo = payload.QueryData("aid");
                self.LegionBossDamage = 0;
                self.LegionBossDifficulty = 0;
                self.Domain.SendMessage(1004, ResponseUtil.Null);

                if(punish)
                {
                    // 产生退出时间
                    self.QuitTime = time;
                }
            }
        }

        public static void LoadLegion(this Role self)
        {
            self.LoadLegionAsync().Coroutine();
        }

        /// <summary>
        /// Copies five figure stats onto the member, writing a field only when its value differs,
        /// so unchanged fields are left untouched.
        /// </summary>
        static void SyncLoginMember(FigureInfo figure, LegionMember member)
        {
            if (member.LastOfflineTime != figure.LastOfflineTime)
                member.LastOfflineTime = figure.LastOfflineTime;
            if (member.LastOnlineTime != figure.LastOnlineTime)
                member.LastOnlineTime = figure.LastOnlineTime;
            if (member.Power != figure.MaxPower)
                member.Power = figure.MaxPower;
            if (member.PvpPower != figure.PvpPower)
                member.PvpPower = figure.PvpPower;
            if (member.Frame != figure.Frame)
                member.Frame = figure.Frame;
        }

        static async ETVoid LoadLegionAsync(this Role self)
        {
            var guid = self.Legion.Guid;
            // With no legion id, the client still receives message 1001 so it learns there is no
            // membership, and no lookup is made.
            if (string.IsNullOrEmpty(guid))
            {
                self.SendMessage(1001, new DData("uid", guid));
                return;
            }

            var payload = new DData(2);
            payload.Set("uid", guid);

            Legion legion = null;
            DData version = null;
            LegionMember member = null;

            if(!string.IsNullOrEmpty(guid))
            {
                legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, guid);
                if(legion != null)
                {
                    // The role can belong to a legion id while missing from its member list; then
                    // "uid" is overwritten with null, so the client receives no id and no data.
                    member = legion.GetMember(self.Guid);
                    if(member != null)
                    {
                        SyncLoginMember(self.Figure, member);
                        payload.Set("data", legion.ExportToDbase(self));

                        version = new DData("version", legion.GetLogRecordVersion());
                    }
                    else
                    {
                        payload.Set("uid", null);
                    }
                }
            }

            // When the legion lookup returns null, this payload carries only the original "uid"
            // and no "data".
            self.SendMessage(1001, payload);

            // 初始化军团日志版本
            if (version != null)
                self.SendMessage(1005, version);

            // 向团长发送成员数据请求，以进行校正操作
            if (member != null && !legion.IsMaster)
            {
                // 获取团长数据并校正
                var result = await legion.SendMaster(7233, null);
                if(ErrType.IsSuccess(result))
                {
                    // Runs only after the awaited master reply reports success; a failed reply
                    // sends nothing.
                    self.SendMessage(508, result); 
                }
            }
        }

        /// <summary>
        /// 更新推送军团数据
        /// </summary>
        public static void SyncLegion(this Role self)
        {
            // Uses the synchronous lookup, so nothing is pushed if the legion is not already
            // available; any missing legion, member or diff ends the call silently.
            Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, self.Legion.Guid);
            if (legion == null)
                return;

            LegionMember member = legion.GetMember(self.Guid);
            if (member == null)
                return;

            var diffChanges = legion.ExportToUpdate();
            if (diffChanges == null)
                return;

            // message权限
            string messageKey = "a";
            // Only members at ViceLeader post or above receive the "a" entry; for lower posts it
            // is removed before sending.
            if (diffChanges.ContainsKey(messageKey) && member.Post < LegionPost.ViceLeader)
            {
                diffChanges.Remove(messageKey);
            }

            // Removing "a" can leave the diff empty, and an empty diff is not sent.
            if (diffChanges.Count > 0)
            {
                self.SendMessage(1002, diffChanges);
            }
        }

        public static void RefreshAidAchieve(this LegionInfo self)
        {
            var list = new System.Collections.Generic.List<BonusInfo>();
            foreach (LegionAidAchieveConfig v in LegionAidAchieveConfigCategory.Instance.Values)
            {
                // A config entry counts only once the weekly aid count reaches its Times
                // threshold; for example 7 aids meets entries needing 3 and 5 but not 10.
                if (self.WeeklyAidTimes >= v.Times)
                {
                    var check = self.CheckAidAchieve(v.Id);

                    // Entries for which CheckAidAchieve returns false have their bonuses added;
                    // all qualifying bonuses are merged into a single mail.
                    if (!check)
                        list.AddRange(v.GetBonusInfos());
                }
            }

            if (list.Count > 0)
            {
                var endTime = DateMgr.Game.GetDayStartTime();

                var mail = Mail.Personal.Create(Mail_LegionWeeklyAidTitle, Mail_LegionWeeklyAidContent);
                mail.SetAttach(list, "军团互助");
                mail.SetSendTime(endTime);
                MailComponentSystem.Post(mail, self.Domain.Guid);
            }

            // The reset happens after the mail is built, so the checks above still see this week's
            // records; the counter is zeroed even when no mail was sent.
            self.ResetAidAchieve(LegionAidAchieveConfigCategory.Instance.MaxId);
            self.WeeklyAidTimes = 0;
        }

        private static string Mail_LegionWeeklyAidTitle = ETModel.Mail.Localize("Mail_LegionWeeklyAidTitle");
        private static string Mail_LegionWeeklyAidContent = ETModel.Mail.Localize("Mail_LegionWeeklyAidContent");

        /// <summary>
        /// 更新同步红包数据
        /// </summary>
        public static async ETTask SyncRedPacketData(this LegionInfo self)
        {
            // Exits early for a role not in a legion, or when the legion or member cannot be
            // found, leaving the member's stored red packet data unchanged.
            if (!self.Domain.Legion.IsJoin)
                return;

            Legion legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, self.Guid);
            if (legion == null)
                return;

            var member = legion.GetMember(self.Domain.Guid);
            if (member == null)
                return;

            var result = self.GetSyncRedPacketData();

            member.RedPacketData = result;
        }

        public static void UpdateDaily(this LegionInfo self)
        {
            self.RefreshDonate();
            self.RefreshLegionBoss();

            self.FreeAidTimes = 0;
            self.DiamondAidTimes = 0;
            self.WildRoarItems = null;
            self.WildRoarRewardStage = 0;
            self.WildRoarPlayerScoreD = 0;
            self.DailyRedPacketCount = 0;
            self.DailyRedPacketDiamond = 0;
            self.DailyShopBargain = false;
            self.DailyShopBuy = false;

            self.ResetWildRoarShop();
        }

        public static void UpdateWeekly(this LegionInfo self)
        {
            self.RefreshAidAchieve();
        }

        /// <summary>
        /// Cooling lasts 60*60 = 3600 units of DateMgr.Game.Now after QuitTime; with QuitTime 1000
        /// and Now 2000, 2000 &lt; 4600 is true.
        /// </summary>
        public static bool InJoinCooling(this LegionInfo self)
        {
            return DateMgr.Game.Now < self.QuitTime + 60 * 60;
        }

        public static long GetJoinCountdown(this LegionInfo self)
        {
            // With the same numbers this returns 4600 - 2000 = 2600; once the cooldown has passed
            // the result is zero or negative.
            return self.QuitTime + 60 * 60 - DateMgr.Game.Now;
        }

        public static void RefreshDonate(this LegionInfo self)
        {
            self.ResetDonateTimes(LegionDonateCostConfigCategory.Instance.MaxId);
        }

        public static void RefreshLegionBoss(this LegionInfo self)
        {
            self.LegionBossTimes = 0;
            self.LegionBossBuyTimes = 0;
        }

        public static bool IsAidChatCooling(this LegionInfo self)
        {
            // Same pattern as the join cooldown, with a window of 5*60 = 300 units after
            // AidChatTime.
            return DateMgr.Game.Now < self.AidChatTime + 5 * 60;
        }

        public static long GetAidChatCountdown(this LegionInfo self)
        {
            return self.AidChatTime + 5 * 60 - DateMgr.Game.Now;
        }

        public static void ResetWildRoarShop(this LegionInfo self)
        {
            self.ResetWildRoarShop(WildRoarItemConfigCategory.Instance.MaxId);
        }

        /// <summary>
        /// 获取同步红包数据
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static DData GetSyncRedPacketData(this LegionInfo self)
        {
            var tasks = LegionRedPacketTaskConfigCategory.Instance.GetValues();
            var result = new DData();
            foreach (var v in tasks)
            {
                var record = self.GetRedPackTaskTimes(v.Id);
                // For daily tasks the stored count is sent whenever it is positive; a zero count
                // is left out.
                if (v.IsDaily)
                {
                    if (record > 0)
                    {
                        result.Set(v.Id.ToString(), record);
                    }
                }
                else if (record <= 0)
                {
                    var p = RoleExtension.GetTaskProg(self.Domain, v.Record, v.Args);
                    // For example, with Times 5 and progress 7 the task id maps to 1; progress 4
                    // leaves it out.
                    if (p >= v.Times)
                    {
                        result.Set(v.Id.ToString(), 1);
                    }
                }
            }
            return result;
        }
    }
}
