/*
 * Runs a cross-server race between legions. Players join or leave their legion's entry, and they
 * use items that either add timed speed buffs or knock a random member out for a while. Each such
 * change recomputes the legion's distance and speed. Buff expiries are kept in each buff's "sq"
 * list and knockout expiries in DownPlayer. RefreshTimer arms one delay for the legion whose next
 * pending time comes first, and OnSettlement replays that legion's expired entries through
 * ChangeNewSpeed and ChangeNewSpeedEx, then rearms. JoinPlayer tracks members who are present and
 * not knocked out, and ClientResponse posts legion guids to each dist after changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    /// <summary>
    /// 跨服 荒野狂飙
    /// </summary>
    public static partial class ZoneWildRoarComponentSystem
    {
        /// <summary>
        /// Wipes the event back to an empty state. It clears the pending settlement target and its
        /// delay, zeroes the profile State and Version, removes every legion and drops three ranks.
        /// It ignores data and always returns success.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_G2CS_WILDROAR_RESET(this ETModel.ZoneWildRoarComponent self, ETModel.DData data)
        {
            self.SettlementGuid = string.Empty;
            DeleteTimer(self);
            self.Data.Profile.State = 0;
            self.Data.Profile.Version = 0;
            self.Data.Legions.Clear();
            Api.Rank.Drop(1013);
            Api.Rank.Drop(1015);
            Api.Rank.Drop(1014);
            return ETModel.ResponseUtil.Success;
        }
        /// <summary>
        /// 重置玩家数据
        /// </summary>
        public static void ResetPlayerData(this ETModel.ZoneWildRoarComponent self)
        {
            // Returns early on a missing component, data or legion map, so calling this before
            // data exists does nothing.
            if(self == null || self.Data == null || self.Data.Legions == null)
            {
                return;
            }
            if (self.Data.Legions.Values != null && self.Data.Legions.Values.Count > 0)
            {
                foreach (ETModel.WildRoarLegion legion in self.Data.Legions.Values)
                {
                    if (legion.Members != null && legion.Members.Count >= 0)
                    {
                        // Copies the member guids into a new list, which becomes the payload
                        // posted to the legion's dist.
                        List<string> members = new List<string>();
                        foreach (var item in legion.Members)
                        {
                            members.Add(item);
                        }
                        //单向传递-刷新排行榜数据  
                        Api.Zone.PostDist(legion.Dist, (ushort)7413, new ETModel.DData("guid", legion.Guid, "l", members));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 跨服 荒野狂飙
    /// </summary>
    public static partial class ZoneWildRoarComponentSystem
    {
        /// <summary>
        /// A day counts only when it is listed in PlayDays and the zone also reports that it is
        /// working.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static bool IsPlayDay(this ETModel.ZoneWildRoarComponent self, int day)
        {
            return WildRoarConfig.PlayDays.Contains(day) && Api.Zone.IsWorking();
        }
        public static void Load(this ETModel.ZoneWildRoarComponent self)
        {
            // On load the existing zone timer, if there is one, is rebound to OnTimer, and
            // SettlementTimer is pointed at OnSettlement.
            self.Timer?.SetHandler(self.OnTimer);
            self.SettlementTimer = self.OnSettlement;
        }

        private static void CreateTimer(this ETModel.ZoneWildRoarComponent self)
        {
            // Disposes any previous timer before replacing it, then starts the new one from the
            // stored Version and State.
            self.Timer?.Dispose();
            self.Timer = WildRoarConfig.CreateZoneTimer();
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// <summary>
        /// Arms the settlement timer for the legion whose next buff or knockdown end comes first.
        /// </summary>
        public static void RefreshTimer(this ETModel.ZoneWildRoarComponent self)
        {
            // Cancels any pending delay and clears the target first, so nothing stays armed when
            // no legion reports a pending time.
            DeleteTimer(self);
            self.SettlementGuid = string.Empty;
            long next = 0;
            foreach (ETModel.WildRoarLegion legion in self.Data.Legions.Values)
            {
                // Keeps the smallest nonzero GetRecently result and skips zero. For example,
                // legions reporting 500, 0 and 420 make 420 and its legion the target.
                long time = legion.GetRecently();
                if (time != 0 && (next == 0 || time < next))
                {
                    next = time;
                    self.SettlementGuid = legion.Guid;
                }
            }
            if (next != 0)
            {
                // The gap to the chosen time is multiplied by 1000, so a time 45 past Now gives a
                // delay of 45000.
                self.SettlementId = ETModel.TimerComponent.Instance.Delay((next - ETModel.DateMgr.Game.Now) * 1000, self.ScanSettlement);
            }
        }

        public static void DeleteTimer(this ETModel.ZoneWildRoarComponent self)
        {
            // A SettlementId of zero means no delay is armed; after a removal the id is reset so a
            // second call is harmless.
            if (self.SettlementId != 0)
            {
                ETModel.TimerComponent.Instance.Remove(self.SettlementId);
                self.SettlementId = 0;
            }
        }
        public static void OnSettlement(this ETModel.ZoneWildRoarComponent self)
        {
            // Settles only the legion chosen by the last RefreshTimer, and the following
            // RefreshTimer picks the next earliest legion, so one delay stays in flight.
            self.ChangeNewSpeed(self.SettlementGuid);

            self.RefreshTimer();
        }
        public static async ETModel.ETTask<ETModel.DData> CMD_G2CS_ZONE_WILDROAR_JOIN(this ETModel.ZoneWildRoarComponent self, ETModel.DData args)
        {
            // Joining is refused unless the day taken from the profile state is a play day and the
            // zone is working.
            if (!self.IsPlayDay(WildRoarState.GetDay(self.Data.Profile.State)))
            {
                return ETModel.ResponseUtil.CommonError("Legion_WildRoar_Join_No_Time");
            }
            var guid = args.QueryString("guid");
            var p = args.QueryString("p");
            var legion = self.Data.Legions.GetLegion(guid);
            // An unknown legion guid creates the legion from the name, icon and dist given in
            // args, with an empty member list.
            if (legion == null)
            {
                var data = new ETModel.DData(12);
                data.Set("name", args.QueryString("n"));
                data.Set("icon", args.QueryInt("i", 0));
                data.Set("dist", args.QueryInt("d", 0));
                legion = self.Data.Legions.New(guid, data) as ETModel.WildRoarLegion;
                legion.Members = new List<string>();
            }
            // A player already in the member list is rejected before the add, so a guid appears
            // once per legion.
            if (legion.CheckJoin(p))
            {
                return ETModel.ResponseUtil.CommonError("Legion_WildRoar_In_Join");
            }
            //防止重复进入
            legion.Members.Add(p);
            //强制对象脏设置
            legion.Members = legion.Members;
            // A player still knocked out is counted again when their knockout expires.
            if (!WildRoarState.IsPlay(self.Data.Profile.State) || !self.CheckPlayerIsDown(legion, p))
            {
                legion.JoinPlayer++;
            }

            // During play the legion first settles any entries already expired, then takes a
            // distance checkpoint at now with the new head count, and the settlement delay is
            // rearmed.
            if (WildRoarState.IsPlay(self.Data.Profile.State))
            {
                self.ChangeNewSpeed(guid);
                self.AddPlayerChangeSpeed(legion, ETModel.DateMgr.Game.Now);
                self.RefreshTimer();
            }
            return new ETModel.DData("j", true);
        }
        public static async ETModel.ETTask<ETModel.DData> CMD_G2CS_ZONE_WILDROAR_EXIT(this ETModel.ZoneWildRoarComponent self, ETModel.DData args)
        {
            var p = args.QueryString("p");
            var guid = args.QueryString("guid");
            var legion = self.Data.Legions.GetLegion(guid);
            // Only a known legion that lists the player changes anything; any other case returns
            // an empty DData.
            if (legion != null && legion.Members != null && legion.Members.Contains(p))
            {
                legion.Members.Remove(p);
                legion.Members = legion.Members;
                if (WildRoarState.IsPlay(self.Data.Profile.State))
                {
                    // A knocked-out player is not counted in JoinPlayer, so only a present player
                    // decrements it. Their DownPlayer entry remains, but ChangeNewSpeedEx will not
                    // count them back because they are no longer a member.
                    if (!self.CheckPlayerIsDown(legion, p))
                    {
                        legion.JoinPlayer--;
                    }
                    self.ChangeNewSpeed(guid);
                    self.AddPlayerChangeSpeed(legion, ETModel.DateMgr.Game.Now);
                    self.RefreshTimer();
                    return new ETModel.DData("e", true);
                }
                else
                {
                    // Outside play every leaving member decrements JoinPlayer.
                    legion.JoinPlayer--;
                    return new ETModel.DData("e", true);
                }
            }
            return new ETModel.DData();
        }
        /// <summary>
        /// 请求当前战局数据
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_G2CS_WILDROAR_GAME_DATA(this ETModel.ZoneWildRoarComponent self, ETModel.DData args)
        {
            // Game data is served only while the state is in play.
            if (!WildRoarState.IsPlay(self.Data.Profile.State))
            {
                return ETModel.ResponseUtil.CommonError("Data_Error");
            }
            List<ETModel.DData> list = new List<ETModel.DData>();
            foreach (ETModel.WildRoarLegion item in self.Data.Legions.Values)
            {
                list.Add(item.GetData());
            }
            return new ETModel.DData("list", list);
        }
        /// <summary>
        /// 使用道具
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_G2CS_WILDROAR_USE_ITEM(this ETModel.ZoneWildRoarComponent self, ETModel.DData args)
        {
            var pg = args.QueryString("pg");
            var p = args.QueryString("p");
            var meLegion = self.Data.Legions.GetLegion(pg);
            // The user must be a member of the legion named by pg.
            if (meLegion == null || !meLegion.CheckJoin(p))
            {
                return ETModel.ResponseUtil.CommonError("Legion_NotJoin");
            }
            var cfgId = args.QueryInt("i", 0);
            var config = WildRoarItemConfigCategory.Instance.Get(cfgId);
            if (config == null)
            {
                return ETModel.ResponseUtil.CommonError("Data_Error");
            }
            var name = args.QueryString("name");
            var now = ETModel.DateMgr.Game.Now;

            ETModel.WildRoarLegion wildRoarLegion = null;
            // Type selects the target: 1 is the legion leading at now, which may not be the user's
            // own; 2 is a legion by guid; 3 is the user's own legion; 4 is a legion by guid that
            // must have someone counted in JoinPlayer. Any other type leaves no target and fails
            // below.
            switch (config.Type)
            {
                case 1:
                    //领头羊
                    wildRoarLegion = self.Data.Legions.GetLegionTopOne(now);
                    if (wildRoarLegion != null && meLegion.Guid == wildRoarLegion.Guid)
                    {
                        return ETModel.ResponseUtil.CommonError("Legion_WildRoar_Target_Chagne");
                    }
                    break;
                case 2:
                    var guid = args.QueryString("guid");
                    //指定军团名
                    wildRoarLegion = self.Data.Legions.GetLegion(guid);
                    break;
                case 3:
                    wildRoarLegion = self.Data.Legions.GetLegion(pg);
                    break;
                case 4:
                    var pg2 = args.QueryString("guid");
                    //指定军团扣人，队友除外
                    wildRoarLegion = self.Data.Legions.GetLegion(pg2);
                    if (wildRoarLegion != null && wildRoarLegion.JoinPlayer == 0)
                    {
                        return ETModel.ResponseUtil.CommonError("Legion_WildRoar_Join_No_JoinPlayer");
                    }
                    break;
            }
            if (wildRoarLegion == null)
            {
                return ETModel.ResponseUtil.CommonError("Legion_WildRoar_No_Target");
            }
            // A MaxUse of zero means no cap. Otherwise the target's count from
            // GetItemUseUpperLimit for this item id must stay below MaxUse.
            if (config.MaxUse > 0 && wildRoarLegion.GetItemUseUpperLimit(config.Id) >= config.MaxUse)
            {
                return ETModel.ResponseUtil.CommonError("Legion_WildRoar_Use_Limitation");
            }
            (ValueTuple<string, int>, string, ValueTuple<string, int>, string) chats = ((string.Empty, 0), string.Empty, (string.Empty, 0), string.Empty);
            // Types 1 to 3 change speed through buffs, while type 4 knocks out a member.
            switch (config.Type)
            {
                case 1:
                case 2:
                case 3:
                    chats = self.AddBuff(config, wildRoarLegion, meLegion, name);
                    break;
                case 4:
                    chats = await self.DownPlayer(config, wildRoarLegion, meLegion, name);
                    break;
            }
            // The effect added a new expiry, so settlement is rearmed before clients are updated.
            self.RefreshTimer();
            self.ClientResponse();
            //累积积分
            var pr = await Api.Rank.QueryAsync(1014, p);
            await Api.Rank.TryInsertAsync(1014, p, config.Score + (pr == null ? 0 : pr.Score));
            //转交聊天
            if (!string.IsNullOrEmpty(chats.Item1.Item1))
                Api.Zone.PostDist(chats.Item2, (ushort)7415, new ETModel.DData("legion", chats.Item2, "des", chats.Item1.Item1, "i", chats.Item1.Item2));
            if (!string.IsNullOrEmpty(chats.Item3.Item1))
                Api.Zone.PostDist(chats.Item4, (ushort)7415, new ETModel.DData("legion", chats.Item4, "des", chats.Item3.Item1, "i", chats.Item3.Item2));
            return new ETModel.DData("j", true);
        }
        public static (ValueTuple<string, int>, string, ValueTuple<string, int>, string) AddBuff(this ETModel.ZoneWildRoarComponent self, WildRoarItemConfig config, ETModel.WildRoarLegion wildRoarLegion, ETModel.WildRoarLegion meLegion, string name)
        {
            // Builds a new Buffs DData, recomputing each entry's total "a" and the sum of all
            // totals, and then replaces the stored object with it.
            Fix64 add = config.Value;
            long time = config.Time;
            long now = ETModel.DateMgr.Game.Now;
            if (wildRoarLegion.Buffs == null)
            {
                wildRoarLegion.Buffs = new ETModel.DData();
            }
            var dData2 = new ETModel.DData();
            var flag = true;
            Fix64 fix64 = 0;
            foreach (var keyValue in wildRoarLegion.Buffs)
            {
                // Buff keys are item ids stored as strings, and they must parse as int.
                var key = int.Parse(keyValue.Key);
                var value1 = (ETModel.DData)keyValue.Value;

                if (key == config.Id)
                {
                    flag = false;
                    var data = value1.QueryLongList("sq", false);
                    if (data == null)
                    {
                        data = new List<long>();
                    }
                    // With MaxUse 0 the buff does not stack: the first expiry is pushed back by
                    // Time, and the total stays the single Value. For example, an expiry at now+60
                    // with Time 30 becomes now+90.
                    if (config.MaxUse == 0)
                    {
                        if (data.Count > 0)
                        {
                            data[0] += time;
                        }
                        else
                        {
                            data.Add(now + time);
                        }
                        dData2.Add(keyValue.Key, new ETModel.DData(3)
                        {
                            { "a", add },
                            { "num", data.Count },
                            { "sq", data },
                            { "ba", add }//单个数值
                        });
                        fix64 += add;
                    }
                    else
                    {
                        // A capped item stacks: each use adds its own expiry, and the total is
                        // Value times the count. For example, Value 0.2 with two entries gives
                        // 0.4.
                        data.Add(now + time);
                        var add2 = add * data.Count;
                        dData2.Add(keyValue.Key, new ETModel.DData(3)
                        {
                            { "a", add2 },
                            { "num", data.Count },
                            { "sq", data },
                            { "ba", add }//单个数值
                        });
                        fix64 += add2;
                    }
                }
                else
                {
                    // Other buffs are carried over unchanged, and their totals still count toward
                    // the sum.
                    dData2.Add(keyValue.Key, value1);
                    fix64 += value1.QueryFix64("a");
                }
            }


            // When there is no entry for this item yet, one is created with a single expiry at now
            // plus Time.
            if (flag)
            {
                var list = new List<long>();
                list.Add(now + time);
                dData2.Add(config.Id.ToString(), new ETModel.DData(3)
                {
                    { "a", add },
                    { "num", list.Count },
                    { "sq", list },
                    { "ba", add }//单个数值
                });
                fix64 += add;
            }
            // Distance is taken at now while StartTime and NewSpeed still hold their old values;
            // only after that are the start time and speed replaced.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(now);
            wildRoarLegion.StartTime = now;
            wildRoarLegion.Buffs = dData2;
            // Speed is base speed times one plus the summed totals, rounded to one decimal and
            // floored at 1. Base 10 with a sum of 0.4 gives 14.0, while a sum of -0.95 gives 0.5,
            // which is raised to 1.
            wildRoarLegion.NewSpeed = MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + fix64)).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1f;
            }
            (string, int) msg = new(string.Empty, 0);
            (string, int) msg2 = new(string.Empty, 0);
            // Item ids 1, 2 and 4 fill a message with the user's legion and name, posted with the
            // target's guid. Ids 1, 2, 4 and 5 also fill one with the user and target names,
            // tagged with the id times ten, such as 20 for id 2.
            switch (config.Id)
            {
                case 1:
                case 2:
                case 4:
                    msg = (meLegion.Name + "|" + name, config.Id);
                    break;
            }
            switch (config.Id)
            {
                case 1:
                case 2:
                case 4:
                case 5:
                    msg2 = (name + "|" + wildRoarLegion.Name, config.Id * 10);
                    break;
            }
            return (msg, wildRoarLegion.Guid, msg2, meLegion.Guid);

        }
        public static async ETModel.ETTask<(ValueTuple<string, int>, string, ValueTuple<string, int>, string)> DownPlayer(this ETModel.ZoneWildRoarComponent self, WildRoarItemConfig config, ETModel.WildRoarLegion wildRoarLegion, ETModel.WildRoarLegion meLegion, string meName)
        {
            long time = config.Time;
            long now = ETModel.DateMgr.Game.Now;
            if (wildRoarLegion.DownPlayer == null)
            {
                wildRoarLegion.DownPlayer = new ETModel.DData();
            }
            // Candidates are the members minus those already knocked out. The existing knockouts
            // are copied into a new DData, which replaces the old one.
            var resule = new List<string>();
            foreach (var item in wildRoarLegion.Members)
            {
                resule.Add(item);
            }
            var dData2 = new ETModel.DData();
            foreach (var item in wildRoarLegion.DownPlayer)
            {
                resule.Remove(item.Key);
                dData2.Add(item.Key, item.Value);
            }
            // One candidate is picked at random and knocked out until now plus Time, and
            // JoinPlayer drops by one.
            var random = ETModel.RandomX.I.SelectItem(resule);
            dData2.Add(random, now + time);
            wildRoarLegion.DownPlayer = dData2;

            wildRoarLegion.JoinPlayer--;

            // Uses the same checkpoint as AddBuff: distance at now, then a new start time and a
            // speed built from GetBuffAdd.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(now);
            wildRoarLegion.StartTime = now;
            wildRoarLegion.NewSpeed = MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1;
            }

            // The knocked-out player's profile is fetched only for its "n" name in the messages,
            // which is empty when absent.
            var data = await Api.Figure.GetAsync(random);

            (string, int) msg = new(string.Empty, 0);
            (string, int) msg2 = new(string.Empty, 0);
            // Only item id 3 produces messages here, and both of them name the knocked-out player.
            switch (config.Id)
            {
                case 3:
                    msg = (meLegion.Name + "|" + meName + "|" + (data?.QueryString("n") ?? string.Empty), config.Id);
                    break;
            }
            switch (config.Id)
            {
                case 3:
                    msg2 = (meName + "|" + wildRoarLegion.Name + "|" + (data?.QueryString("n") ?? string.Empty), config.Id * 10);
                    break;
            }
            return (msg, wildRoarLegion.Guid, msg2, meLegion.Guid);

        }

        /// <summary>
        /// A player is down while their guid is a key in DownPlayer; a missing legion or a missing
        /// map counts as not down.
        /// </summary>
        public static bool CheckPlayerIsDown(this ETModel.ZoneWildRoarComponent self, ETModel.WildRoarLegion wildRoarLegion, string guid)
        {
            if (wildRoarLegion == null || wildRoarLegion.DownPlayer == null)
            {
                return false;
            }
            foreach (var data in wildRoarLegion.DownPlayer)
            {
                if (data.Key == guid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 更改计算距离
        /// </summary>
        public static void ChangeNewSpeed(this ETModel.ZoneWildRoarComponent self, string guid)
        {
            // An unknown guid does nothing, which also covers an empty SettlementGuid.
            var wildRoarLegion = self.Data.Legions.GetLegion(guid);
            if (wildRoarLegion == null)
            {
                return;
            }
            //统一当前时间
            var now = ETModel.DateMgr.Game.Now;
            // Gathers every buff expiry and every knockout expiry that falls at or before now.
            var time = new List<long>();

            if (wildRoarLegion.Buffs != null)
            {
                foreach (var item in wildRoarLegion.Buffs)
                {
                    foreach (var q in ((ETModel.DData)item.Value).QueryLongList("sq", false))
                    {
                        if (q <= now)
                        {
                            time.Add(q);
                        }
                    }
                }
            }
            if (wildRoarLegion.DownPlayer != null)
            {
                foreach (var item in wildRoarLegion.DownPlayer)
                {
                    var down = (long)item.Value;
                    if (down <= now)
                    {
                        time.Add(down);
                    }
                }
            }


            if (time.Count > 0)
            {
                // Sorts the expired times with the timestamp cast to int as the key, then replays
                // them one time point at a time. Each step takes its checkpoint at its own time,
                // so the speed in force before an expiry applies up to that moment.
                ETModel.SortHelper.SortQ(time, (a) =>
                {
                    ulong result = 0;
                    ETModel.SortHelper.SetSortValueBits(ref result, 0, 31, (int)a, false);
                    return result;
                }, true);
                //时间顺序
                foreach (var item in time)
                {
                    //重设value 并计算
                    self.ChangeNewSpeedEx(wildRoarLegion, item);
                }
                // Clients are notified once after the whole replay, and only when something had
                // expired.
                self.ClientResponse();
            }
        }
        /// <param name="time">单个时间点</param>
        public static void ChangeNewSpeedEx(this ETModel.ZoneWildRoarComponent self, ETModel.WildRoarLegion wildRoarLegion, long time)
        {
            // Drops buff expiries at or before time and keeps later ones, recomputing the total
            // "a" as "ba" times the remaining count; a buff with none left disappears. For
            // example, ba 0.2 with expiries 100 and 160 at time 100 keeps 160 with a total of 0.2.
            Fix64 fix64 = 0;
            if (wildRoarLegion.Buffs != null)
            {
                var dData2 = new ETModel.DData();
                foreach (var item in wildRoarLegion.Buffs)
                {
                    var value = (ETModel.DData)item.Value;
                    var v = value.QueryLongList("sq", false);
                    var time_s = new List<long>();
                    foreach (var q in v)
                    {
                        if (q > time)
                        {
                            time_s.Add(q);
                        }
                    }
                    if (time_s.Count > 0)
                    {
                        Fix64 add = value.QueryFix64("ba");
                        Fix64 add2 = add * time_s.Count;
                        dData2.Add(item.Key, new ETModel.DData(3)
                        {
                            { "a", add2 },
                            { "num", time_s.Count },
                            { "sq", time_s },
                            { "ba", add }//单个数值
                        });
                        fix64 += add2;
                    }
                }
                wildRoarLegion.Buffs = dData2;
            }

            if (wildRoarLegion.DownPlayer != null)
            {
                var data = new ETModel.DData();
                foreach (var item in wildRoarLegion.DownPlayer)
                {
                    var v = (long)item.Value;
                    // Expired knockouts are removed. The player is counted back into JoinPlayer
                    // only if still a member, which matches the exit handler not decrementing for
                    // down players.
                    if (v <= time)
                    {
                        if (wildRoarLegion.Members.Contains(item.Key))
                        {
                            wildRoarLegion.JoinPlayer++;
                        }
                    }
                    else
                    {
                        data.Add(item.Key, item.Value);
                    }
                }
                wildRoarLegion.DownPlayer = data;
            }
            // The checkpoint uses the replayed time rather than now, so the segment up to that
            // moment keeps the speed that was in force before this step.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(time);
            wildRoarLegion.StartTime = time;
            wildRoarLegion.NewSpeed = MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1f;
            }
        }
        /// <param name="time">当前时间</param>
        public static void AddPlayerChangeSpeed(this ETModel.ZoneWildRoarComponent self, ETModel.WildRoarLegion wildRoarLegion, long time)
        {
            if (wildRoarLegion == null)
            {
                return;
            }
            // Runs after a join or an exit: a checkpoint at time, then a speed from the current
            // buffs with the same rounding and the same floor of 1, followed by a push to clients.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(time);
            wildRoarLegion.StartTime = time;
            wildRoarLegion.NewSpeed = MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1f;
            }
            self.ClientResponse();
        }
        /// <summary>
        /// 推送距离货币信息
        /// </summary>
        public static void ClientResponse(this ETModel.ZoneWildRoarComponent self)
        {
            // Nothing is posted while the zone is not working.
            if (!Api.Zone.IsWorking())
            {
                return;
            }
            //分派区服
            var dict = new Dictionary<int, List<string>>();
            // Groups legion guids by dist, with one post per dist. For example, legions A and B in
            // dist 3 and C in dist 5 give two posts: one listing A and B, and one listing C.
            foreach (ETModel.WildRoarLegion legion in self.Data.Legions.Values)
            {
                if (!dict.ContainsKey(legion.Dist))
                {
                    dict.Add(legion.Dist, new List<string>());
                }
                dict[legion.Dist].Add(legion.Guid);
            }
            foreach (var kvp in dict)
            {
                Api.Zone.PostDist(kvp.Key, (ushort)7406, new ETModel.DData("l", kvp.Value));
            }
        }
    }
}
