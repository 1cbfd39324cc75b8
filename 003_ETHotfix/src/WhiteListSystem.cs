/*
 * Keeps in-memory black and white lists of IP addresses and accounts, plus a list of muted chat
 * accounts, in the dictionaries of a WhiteListComponent, and answers lookups against them. Init
 * fills the dictionaries from the admin Mongo store. The *Async admin methods change a dictionary
 * first, then write the change to Mongo and post the matching AdminOper to the configured login
 * servers, and also to the dist servers except for chat mutes. CMD_A2M_LOAD_WHITELIST packs the
 * dictionaries under the keys p1 to p5, and SyncRemote fetches them from the manager server and
 * merges them under those same keys. The plain Add/Del/Clear methods only touch memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 黑白名单系统
    /// </summary>
    public static class WhiteListSystem
    {



        /// <summary>
        /// Loads every stored list into the dictionaries by overwriting by key, so running it again
        /// leaves no duplicates.
        /// </summary>
        public static async ETTask Init(this WhiteListComponent self)
        {
            #region 加载黑名单
            {
                // The black lists are paged 800 at a time; skip moves forward by the size of each
                // page, so after the loop it holds the total loaded and is what the log line
                // reports.
                var skip = 0;
                while (true)
                {
                    var blackIps = await Mongo.Admin.FindManyAsync<BlackIp>(Mongo.Filter<BlackIp>().Empty, limit: 800, skip: skip);
                    if (blackIps == null || blackIps.Count == 0) break;
                    skip += blackIps.Count;
                    foreach (var ip in blackIps)
                    {
                        self.BlackIps[ip.Address] = ip;
                    }
                    // A short page means the store is drained. For example, 1700 records come back
                    // as pages of 800, 800 and 100, and skip ends at 1700 without a fourth query.
                    // An exact multiple of 800 costs one more query, which returns empty and stops
                    // at the check above.
                    if (blackIps.Count < 800) break;
                }
                Log.Info($"加载{skip}个IP黑名单");

                skip = 0;
                while (true)
                {
                    var blackUsers = await Mongo.Admin.FindManyAsync<BlackUser>(Mongo.Filter<BlackUser>().Empty, limit: 800, skip: skip);
                    if (blackUsers == null || blackUsers.Count == 0) break;
                    skip += blackUsers.Count;
                    foreach (var user in blackUsers)
                    {
                        self.BlackUsers[user.Account] = user;
                    }
                    if (blackUsers.Count < 800) break;
                }
                Log.Info($"加载{skip}个账号黑名单");

                skip = 0;
                while (true)
                {
                    var blackChats = await Mongo.Admin.FindManyAsync<BlackChat>(Mongo.Filter<BlackChat>().Empty, limit: 800, skip: skip);
                    if (blackChats == null || blackChats.Count == 0) break;
                    skip += blackChats.Count;
                    foreach (var user in blackChats)
                    {
                        self.BlackChats[user.Account] = user;
                    }
                    if (blackChats.Count < 800) break;
                }
                Log.Info($"加载{skip}个禁言账号");
            }
            #endregion

            #region 加载白名单
            {
                // White lists are read with a single call capped at 500 rows and are not paged, so
                // any rows past the first 500 are not loaded.
                List<WhiteIp> whiteIps = await Mongo.Admin.FindManyAsync<WhiteIp>(Mongo.Filter<WhiteIp>().Empty, limit: 500);
                if (whiteIps != null && whiteIps.Count > 0)
                {
                    foreach (var ip in whiteIps)
                    {
                        self.WhiteIps[ip.Address] = ip;
                    }
                }
            }
            {
                List<WhiteUser> whiteUsers = await Mongo.Admin.FindManyAsync<WhiteUser>(Mongo.Filter<WhiteUser>().Empty, limit: 500);
                if (whiteUsers != null && whiteUsers.Count > 0)
                {
                    foreach (var user in whiteUsers)
                    {
                        self.WhiteUsers[user.Account] = user;
                    }
                }
            }
            #endregion
        }

        public static async ETTask Unload(this WhiteListComponent self)
        {
            await ETTask.CompletedTask;
        }

        // 数据库操作
        // 黑白ip用户 add del clear
        public static async ETTask<DData> AddBlackIpAsync(this WhiteListComponent self, string blackIp, int time, string reason)
        {
            // An address that does not parse returns the 4005 error result before anything in
            // memory or in the store is changed.
            if(!IPAddress.TryParse(blackIp, out IPAddress address))
            {
                return AdminResult.Error(4005);
            }
            // A positive time is a duration and becomes an absolute expiry on the DateMgr.Game.Now
            // clock. For example, time 3600 with Now at 1000 is stored as 4600, and IsBlackIP
            // reports the address while Now is below 4600. Zero and negative values are stored
            // unchanged, and IsBlackIP treats a negative Time as never expiring.
            if (time > 0)
            {
                time += DateMgr.Game.Now;
            }
            var ip = new BlackIp { Address = address, Time = time, Reason = reason };
            // The dictionary is updated before the store write, so lookups see the entry at once.
            // The filter matches on the parsed address, so adding an address that is already
            // listed replaces its record.
            self.BlackIps[ip.Address] = ip;
            return await SyncAddOper(AdminOper.AddBlackIp, ip, v => v.Address == address);
        }
        public static async ETTask<DData> DelBlackIpAsync(this WhiteListComponent self, string blackIp)
        {
            if (!IPAddress.TryParse(blackIp, out IPAddress address))
            {
                return AdminResult.Error(4005);
            }
            // value stays null when the address was not listed. SyncDelOper then still deletes
            // from the store, but it posts nothing to the servers.
            self.BlackIps.Remove(address, out BlackIp value);

            return await SyncDelOper(AdminOper.DelBlackIp, blackIp, value, v => v.Address == address);
        }
        /// <summary>
        /// Not async, so the dictionary is cleared at the moment of the call, and the returned task
        /// covers only the store delete and the broadcast.
        /// </summary>
        public static ETTask<DData> ClearBlackIpAsync(this WhiteListComponent self)
        {
            self.BlackIps.Clear();

            return SyncClearOper<BlackIp>(AdminOper.ClearBlackIp);
        }
        // 白名单
        public static async ETTask<DData> AddWhiteIpAsync(this WhiteListComponent self, string whiteIp, string memo)
        {
            if (!IPAddress.TryParse(whiteIp, out IPAddress address))
            {
                return AdminResult.Error(4005);
            }
            var ip = new WhiteIp { Address = address, Memo = memo };
            self.WhiteIps[ip.Address] = ip;

            return await SyncAddOper(AdminOper.AddWhiteIp, ip, v => v.Address == address);
        }
        public static async ETTask<DData> DelWhiteIpAsync(this WhiteListComponent self, string whiteIp)
        {
            if (!IPAddress.TryParse(whiteIp, out IPAddress address))
            {
                return AdminResult.Error(4005);
            }
            self.WhiteIps.Remove(address, out WhiteIp value);

            return await SyncDelOper(AdminOper.DelWhiteIp, whiteIp, value, v => v.Address == address);
        }
        public static ETTask<DData> ClearWhiteIpAsync(this WhiteListComponent self)
        {
            self.WhiteIps.Clear();

            return SyncClearOper<WhiteIp>(AdminOper.ClearWhiteIp);
        }
        // 黑 白 账号
        public static async ETTask<DData> AddBlackUserAsync(this WhiteListComponent self, string blackUser, int time, string reason
            , string channel)
        {
            if (string.IsNullOrEmpty(blackUser)) return AdminResult.Error(5003);
            blackUser = blackUser.FormatAccount(channel);
            // Same expiry conversion as AddBlackIpAsync: a positive duration is added to
            // DateMgr.Game.Now, and a negative time stays permanent.
            if (time > 0)
            {
                time += DateMgr.Game.Now;
            }
            var user = new BlackUser { Account = blackUser, Time = time, Reason = reason };
            self.BlackUsers[blackUser] = user;

            return await SyncAddOper(AdminOper.AddBlackUser, user, v => v.Account == blackUser);
        }
        public static async ETTask<DData> DelBlackUserAsync(this WhiteListComponent self, string blackUser
            , string channel)
        {
            if (string.IsNullOrEmpty(blackUser)) return AdminResult.Error(5003);
            // Formatting with the same channel as the add is required, because the raw account
            // string is not the dictionary key.
            blackUser = blackUser.FormatAccount(channel);
            self.BlackUsers.Remove(blackUser, out BlackUser value);

            return await SyncDelOper(AdminOper.DelBlackUser, blackUser, value, v => v.Account == blackUser);
        }
        public static ETTask<DData> ClearBlackUserAsync(this WhiteListComponent self)
        {
            self.BlackUsers.Clear();

            return SyncClearOper<BlackUser>(AdminOper.ClearBlackUser);
        }
        public static async ETTask<DData> AddWhiteUserAsync(this WhiteListComponent self, string whiteUser, string memo
            , string channel)
        {
            if (string.IsNullOrEmpty(whiteUser)) return AdminResult.Error(5003);
            // White accounts have no time field, so an entry stays until it is deleted or cleared.
            whiteUser = whiteUser.FormatAccount(channel);
            var user = new WhiteUser { Account = whiteUser, Memo = memo };
            self.WhiteUsers[whiteUser] = user;

            return await SyncAddOper(AdminOper.AddWhiteUser, user, v => v.Account == whiteUser);
        }
        public static async ETTask<DData> DelWhiteUserAsync(this WhiteListComponent self, string whiteUser
            , string channel)
        {
            if (string.IsNullOrEmpty(whiteUser)) return AdminResult.Error(5003);
            whiteUser = whiteUser.FormatAccount(channel);
            self.WhiteUsers.Remove(whiteUser, out WhiteUser value);

            return await SyncDelOper(AdminOper.DelWhiteUser, whiteUser, value, v => v.Account == whiteUser);
        }
        public static ETTask<DData> ClearWhiteUserAsync(this WhiteListComponent self)
        {
            self.WhiteUsers.Clear();

            return SyncClearOper<WhiteUser>(AdminOper.ClearWhiteUser);
        }

        /// <summary>
        /// Chat mutes go through the same flow as account bans, but they pass dist false, so only
        /// login servers are told.
        /// </summary>
        public static async ETTask<DData> AddBlackChatAsync(this WhiteListComponent self, string blackUser, int time, string reason
            , string channel)
        {
            if (string.IsNullOrEmpty(blackUser)) return AdminResult.Error(5003);
            blackUser = blackUser.FormatAccount(channel);
            if (time > 0)
            {
                time += DateMgr.Game.Now;
            }
            var user = new BlackChat { Account = blackUser, Time = time, Reason = reason };
            self.BlackChats[blackUser] = user;

            return await SyncAddOper(AdminOper.AddBlackChat, user, v => v.Account == blackUser, false);
        }
        public static async ETTask<DData> DelBlackChatAsync(this WhiteListComponent self, string blackUser
            , string channel)
        {
            if (string.IsNullOrEmpty(blackUser)) return AdminResult.Error(5003);
            blackUser = blackUser.FormatAccount(channel);
            self.BlackChats.Remove(blackUser, out BlackChat value);

            // dist false here keeps the delete broadcast on the same login-only set of servers as
            // AddBlackChatAsync.
            return await SyncDelOper(AdminOper.DelBlackChat, blackUser, value, v => v.Account == blackUser, false);
        }
        public static ETTask<DData> ClearBlackChatAsync(this WhiteListComponent self)
        {
            self.BlackChats.Clear();

            // Passing false keeps the clear on the login-only server set that the other chat-mute
            // operations use.
            return SyncClearOper<BlackChat>(AdminOper.ClearBlackChat, false);
        }

        /// <summary>
        /// 通用add处理流程
        /// </summary>
        private static async ETTask<DData> SyncAddOper<T>(AdminOper oper, T value, Expression<Func<T, bool>> filter, bool dist = true)
        {
            // 保存到数据库
            try
            {
                // Writes the record to the store, replacing any document that matches filter. The
                // third argument is true.
                await Mongo.Admin.ReplaceAsync(filter, value, true);
            }
            catch (Exception e)
            {
                // A store failure returns the 1007 error with the exception message and skips the
                // broadcast, so other servers only hear about changes that were saved.
                return AdminResult.Error(1007, e.Message);
            }
            // 同步到游戏服务器
            var managerConfig = App.Config.ManagerServer;
            // nameof(value) is "value", the same key SyncDelOper uses. On add the payload is the
            // whole record; on delete it is only the key string.
            var args = new DData(nameof(value), value);
            if (dist)
            {
                // dist chooses the receivers: login servers plus dist servers when true, login
                // servers only when false.
                await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer).Concat(managerConfig.GetServers(AppType.DistServer)), oper, args);
            }
            else
            {
                await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer), oper, args);
            }

            return AdminResult.Success();
        }

        private static async ETTask<DData> SyncDelOper<T>(AdminOper oper, string key, T value
            , Expression<Func<T, bool>> filter, bool dist = true)
        {
            // Unlike add and clear, a store failure does not return early. The error is kept in
            // result and the broadcast still goes out, so the servers drop the entry even when the
            // store delete threw.
            DData result = null;
            try
            {
                await Mongo.Admin.DeleteAsync(filter);
            }
            catch (Exception e)
            {
                result = AdminResult.Error(1007, e.Message);
            }
            // 同步到游戏服务器
            if (value != null)
            {
                var managerConfig = App.Config.ManagerServer;
                var args = new DData("value", key);
                if (dist)
                {
                    await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer).Concat(managerConfig.GetServers(AppType.DistServer)), oper, args);
                }
                else
                {
                    await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer), oper, args);
                }
            }
            // Returns the kept error when the delete threw, and success otherwise.
            return result ?? AdminResult.Success();
        }
        private static async ETTask<DData> SyncClearOper<T>(AdminOper oper, bool dist = true)
        {
            try
            {
                // An empty filter matches every document of type T, so this removes the whole
                // list.
                await Mongo.Admin.DeleteManyAsync(Mongo.Filter<T>().Empty);
            }
            catch (Exception e)
            {
                return AdminResult.Error(1007, e.Message);
            }
            var managerConfig = App.Config.ManagerServer;
            if (dist)
            {
                // A clear needs no arguments, so an empty DData is sent. A store failure returned
                // above, and in that case nothing is posted.
                await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer).Concat(managerConfig.GetServers(AppType.DistServer)), oper, new DData());
            }
            else
            {
                await WebAdminApi.Post(managerConfig.GetServers(AppType.LoginServer), oper, new DData());
            }

            return AdminResult.Success();
        }
        ///////////////////////////////
        // 同步指令
        /// <summary>
        /// 获取黑白名单列表
        /// </summary>
        public static async ETTask<DData> CMD_A2M_LOAD_WHITELIST(this WhiteListComponent self, DData args)
        {
            var result = new DData();
            result.Set("p1", self.BlackIps.Values);
            result.Set("p2", self.WhiteIps.Values);
            result.Set("p3", self.BlackUsers.Values);
            result.Set("p4", self.WhiteUsers.Values);
            result.Set("p5", self.BlackChats.Values);
            return result;
        }
        /////////////////////////////////
        // 调用方法
        public static void Awake(this WhiteListComponent self)
        {
            // 加载本地白名单
            self.LoadLocalIPs();
            // Load can be called again later to reload the file list without touching LocalIps.
            self.Load();
        }
        /// <summary>
        /// Reloads only LocalWhiteIps; the database-backed lists are left as they are.
        /// </summary>
        public static void Load(this WhiteListComponent self)
        {
            self.LoadIPs();
        }
        //////////////////////////////////
        // IPAddress
        // 判断黑名单 
        public static bool IsBlackIP(this WhiteListComponent self, string ip)
        {
            // Text that does not parse is reported as not blacklisted rather than throwing.
            if (!IPAddress.TryParse(ip, out IPAddress address))
            {
                return false;
            }
            return self.IsBlackIP(address);
        }
        public static bool IsBlackIP(this WhiteListComponent self, IPAddress address)
        {
            // A listed address only counts while its ban is live, meaning Time is negative or Time
            // is still ahead of DateMgr.Game.Now. Expired entries stay in the dictionary but
            // return false here.
            if (self.BlackIps.TryGetValue(address, out BlackIp value))
            {
                if (value.Time < 0 || DateMgr.Game.Now < value.Time)
                {
                    return true;
                }
            }
            return false;
        }
        // 判断白名单
        public static bool IsWhiteIP(this WhiteListComponent self, string ip)
        {
            if (!IPAddress.TryParse(ip, out IPAddress address))
            {
                return false;
            }
            return self.IsWhiteIP(address);
        }
        /// <summary>
        /// An address is white if it is in any of three sets: the stored WhiteIps, the addresses
        /// from the config file, or the local addresses. The first match returns true.
        /// </summary>
        public static bool IsWhiteIP(this WhiteListComponent self, IPAddress address)
        {
            if (self.WhiteIps.ContainsKey(address)) return true;
            if (self.LocalWhiteIps.Contains(address)) return true;
            return self.LocalIps.Contains(address);
        }
        //////////////////////////////////
        // 用户
        // 判断黑名单 
        public static bool IsBlackUser(this WhiteListComponent self, string user)
        {
            // Same live-ban rule as IsBlackIP. The key must already be the formatted account.
            if (self.BlackUsers.TryGetValue(user, out BlackUser value))
            {
                if (value.Time < 0 || DateMgr.Game.Now < value.Time)
                {
                    return true;
                }
            }
            return false;
        }
        // 判断白名单
        public static bool IsWhiteUser(this WhiteListComponent self, string user)
        {
            // Presence alone decides, since white accounts have no expiry.
            return self.WhiteUsers.ContainsKey(user);
        }

        // 禁言
        public static bool IsBlackChat(this WhiteListComponent self, string user)
        {
            // Same live-ban rule as IsBlackUser, applied to chat mutes; an expired mute returns
            // false but stays stored.
            if (self.BlackChats.TryGetValue(user, out BlackChat value))
            {
                if (value.Time < 0 || DateMgr.Game.Now < value.Time)
                {
                    return true;
                }
            }
            return false;
        }

        ///////////////////////////////////////////
        // 黑白名单操作
        // IP
        public static void AddBlackIp(this WhiteListComponent self, BlackIp ip)
        {
            // Memory-only: it changes the dictionary and does not write to the store or post to
            // other servers.
            self.BlackIps[ip.Address] = ip;
        }
        public static void DelBlackIp(this WhiteListComponent self, string ip)
        {
            // IPAddress.Parse throws FormatException on text that is not an address, unlike the
            // TryParse checks in the async methods.
            self.BlackIps.Remove(IPAddress.Parse(ip));
        }
        public static void ClearBlackIp(this WhiteListComponent self)
        {
            self.BlackIps.Clear();
        }

        public static void AddWhiteIp(this WhiteListComponent self, WhiteIp ip)
        {
            self.WhiteIps[ip.Address] = ip;
        }
        public static void DelWhiteIp(this WhiteListComponent self, string ip)
        {
            self.WhiteIps.Remove(IPAddress.Parse(ip));
        }
        public static void ClearWhiteIp(this WhiteListComponent self)
        {
            self.WhiteIps.Clear();
        }
        // 黑白账号
        public static void AddBlackUser(this WhiteListComponent self, BlackUser user)
        {
            // Memory-only, keyed by the record's Account. Callers pass a record whose account is
            // already formatted.
            self.BlackUsers[user.Account] = user;
        }
        public static void DelBlackUser(this WhiteListComponent self, string user)
        {
            // Memory-only removal; a missing key is a no-op.
            self.BlackUsers.Remove(user);
        }
        public static void ClearBlackUser(this WhiteListComponent self)
        {
            self.BlackUsers.Clear();
        }

        public static void AddWhiteUser(this WhiteListComponent self, WhiteUser user)
        {
            self.WhiteUsers[user.Account] = user;
        }
        public static void DelWhiteUser(this WhiteListComponent self, string user)
        {
            self.WhiteUsers.Remove(user);
        }
        public static void ClearWhiteUser(this WhiteListComponent self)
        {
            self.WhiteUsers.Clear();
        }
        // 禁言账号
        public static void AddBlackChat(this WhiteListComponent self, BlackChat user)
        {
            // Memory-only; keyed by the already formatted account in the record.
            self.BlackChats[user.Account] = user;
        }
        public static void DelBlackChat(this WhiteListComponent self, string user)
        {
            self.BlackChats.Remove(user);
        }
        public static void ClearBlackChat(this WhiteListComponent self)
        {
            self.BlackChats.Clear();
        }

        public static string GetBlackIps(this WhiteListComponent self)
        {
            // Lists every key joined with ';', including entries whose ban has expired, since no
            // time check is made here.
            return string.Join(';', self.BlackIps.Select(x => x.Key.ToString()));
        }
        public static string GetWhiteIps(this WhiteListComponent self)
        {
            // Joins stored, local and file-configured addresses into one string, so an address
            // held in more than one set appears more than once.
            return string.Join(';', self.WhiteIps.Select(x => x.Key.ToString()).Concat(
                self.LocalIps.Select(v => v.ToString())).Concat(
                    self.LocalWhiteIps.Select(v => v.ToString())));
        }
        public static string GetBlackUsers(this WhiteListComponent self)
        {
            return string.Join(';', self.BlackUsers.Select(x => x.Key));
        }
        public static string GetWhiteUsers(this WhiteListComponent self)
        {
            return string.Join(';', self.WhiteUsers.Select(x => x.Key));
        }
        public static string GetBlackChats(this WhiteListComponent self)
        {
            return string.Join(';', self.BlackChats.Select(x => x.Key));
        }

        /// <summary>
        /// Returns the record even when its mute has expired; callers that need the live state
        /// should use IsBlackChat.
        /// </summary>
        public static BlackChat GetBlackChat(this WhiteListComponent self, string user)
        {
            if (self.BlackChats.TryGetValue(user, out BlackChat value))
            {
                return value;
            }
            return null;
        }
        /// <summary>
        /// Returns the record whatever its Time, so expired bans are returned too.
        /// </summary>
        public static BlackUser GetBlackUser(this WhiteListComponent self, string user)
        {
            if (self.BlackUsers.TryGetValue(user, out BlackUser value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Like the Get* strings, but the white sources are kept apart (whiteips, localips,
        /// configips) so a reader can tell where an address came from.
        /// </summary>
        public static DData GetDetail(this WhiteListComponent self)
        {
            var result = new DData();
            result.Set("blackips", string.Join(';', self.BlackIps.Select(x => x.Key.ToString())));
            result.Set("whiteips", string.Join(';', self.WhiteIps.Select(x => x.Key.ToString())));
            result.Set("localips", string.Join(';', self.LocalIps.Select(v => v.ToString())));
            result.Set("configips", string.Join(';', self.LocalWhiteIps.Select(v => v.ToString())));
            result.Set("blackusers", string.Join(';', self.BlackUsers.Select(x => x.Key)));
            result.Set("whiteusers", string.Join(';', self.WhiteUsers.Select(x => x.Key)));
            result.Set("blackchats", string.Join(';', self.BlackChats.Select(x => x.Key)));
            return result;
        }
        ////////////////////////////////////////
        // 加载IP
        private static void LoadIPs(this WhiteListComponent self)
        {
            // Clearing first makes a reload replace the old file list instead of adding to it, so
            // addresses taken out of the file are dropped.
            self.LocalWhiteIps.Clear();
            // 从文本中加载
            var text = ConfigHelper.GetText("Cluster/WhiteIPs", ".txt");
            if (!string.IsNullOrEmpty(text))
            {
                // Splitting on both '\n' and '\r' with empty entries removed handles LF and CRLF
                // endings and skips blank lines.
                foreach (var v in text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var str = v.Trim();
                    // Trimmed lines starting with '#' are comments. Lines that do not parse as an
                    // address are skipped without any log entry.
                    if (!str.StartsWith("#") && IPAddress.TryParse(str, out IPAddress address))
                    {
                        self.LocalWhiteIps.Add(address);
                    }
                }
            }
        }

        /// <summary>
        /// 同步远程消息
        /// </summary>
        public static async ETTask SyncRemote(this WhiteListComponent self)
        {
            Log.Event($"开始同步CMD_A2M_LOAD_WHITELIST指令");
            DData result;
            // Retries with no upper bound, waiting 1000 on TimerComponent between tries, so the
            // caller's await only finishes once the manager server answers successfully.
            while (true)
            {
                result = await InnerCommand.Send(AppType.ManagerServer, InnerOpcode.CMD_A2M_LOAD_WHITELIST, DData.Empty);
                if (ErrType.IsSuccess(result))
                {
                    break;
                }
                Log.EventRed($"同步CMD_A2M_LOAD_WHITELIST指令失败，重试中。。。");
                await TimerComponent.Instance.WaitAsync(1000);
            }
            // Entries received are merged by key over what is already in memory. Local entries
            // missing from the reply are kept, and a missing or null list is skipped.
            var blackIps = result.QueryList<BlackIp>("p1", false);
            if (blackIps != null)
            {
                foreach (var v in blackIps)
                {
                    self.BlackIps[v.Address] = v;
                }
            }
            var whiteIps = result.QueryList<WhiteIp>("p2", false);
            if (whiteIps != null)
            {
                foreach (var v in whiteIps)
                {
                    self.WhiteIps[v.Address] = v;
                }
            }
            // 黑白名单账户
            var blackUsers = result.QueryList<BlackUser>("p3", false);
            if (blackUsers != null)
            {
                foreach (var v in blackUsers)
                {
                    self.BlackUsers[v.Account] = v;
                }
            }
            var whiteUsers = result.QueryList<WhiteUser>("p4", false);
            if (whiteUsers != null)
            {
                foreach (var v in whiteUsers)
                {
                    self.WhiteUsers[v.Account] = v;
                }
            }
            // p5 holds the chat mutes, matching the fifth key set by CMD_A2M_LOAD_WHITELIST.
            var blackChats = result.QueryList<BlackChat>("p5", false);
            if (blackChats != null)
            {
                foreach (var v in blackChats)
                {
                    self.BlackChats[v.Account] = v;
                }
            }
            Log.Event($"完成同步CMD_A2M_LOAD_WHITELIST指令");
        }
    }
}
