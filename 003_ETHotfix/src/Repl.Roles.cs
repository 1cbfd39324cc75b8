/*
 * Game-server commands for Repl on this process. They cover writing mail through
 * MailComponentSystem, kicking players, recycling, role export and import (locally or through the
 * role COS config), bulk creation of test accounts, and battle-record exports. Mail sent from a
 * config id is first looked up in MailConfigCategory and stops with a message when the id is
 * unknown. CopyAccounts registers random accounts in up to five rounds, copies one source role
 * into every role it got, and writes the account list to a file. The battle-record exports load an
 * index, query each record, strip stat data and save all of it in one indented JSON file.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Serializers;

using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using ETModel;
using static ETHotfix.AdminHelper;

namespace ETHotfix
{
    public partial class Repl
    {
        #region Mail

        /// <summary>
        /// 发送全局邮件
        /// </summary>
        public void SendMail(DData data)
        {
            AssertG();
            // WriteEveryoneAsync is started with Coroutine and not awaited, so the success text is
            // printed before the write finishes, and a later failure is not reported here.
            MailComponentSystem.WriteEveryoneAsync(SingleEntity<MailComponent>.Instance, data).Coroutine();
            Print("发送成功");
        }
        /// <summary>
        /// 发送给指定玩家的邮件
        /// </summary>
        public void SendMail(string guid, DData data)
        {
            AssertG();
            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guid, data, true);
            Print("发送成功");
        }

        public void SendMail(string[] guids, DData data)
        {
            AssertG();
            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guids, data, true);
            Print("发送成功");
        }

        /// <summary>
        /// 发送给全部玩家
        /// </summary>
        public void SendMail(int id)
        {
            AssertG();
            // Get returning null for an unknown id stops the send with a message; otherwise the
            // config's Export provides the mail DData.
            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }
            MailComponentSystem.WriteEveryoneAsync(SingleEntity<MailComponent>.Instance, config.Export()).Coroutine();
            Print("发送成功");
        }
        /// 发送给特定玩家
        public void SendMail(string guid, int id)
        {
            AssertG();
            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }
            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guid, config.Export(), true);
            Print("发送成功");
        }

        public void SendMail(string[] guids, int id)
        {
            AssertG();
            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }
            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guids, config.Export(), true);
            Print("发送成功");
        }

        public void SendEveryone(string title, string content, int[] bonusList, bool checkRoleCreated = true)
        {
            // Posts a Mail.Everyone with type 9, the converted bonuses as an attachment from
            // "管理员", and KeepSendTime. CheckRoleCreated is added only when checkRoleCreated is
            // true. This method calls no AssertG and prints nothing.
            DData[] bonus = BonusInfos.ToBonus(bonusList);
            var mail = Mail.Everyone.Create(title, content).SetType(9).SetAttach(bonus, "管理员", false).KeepSendTime();
            if (checkRoleCreated)
                mail.CheckRoleCreated();
            MailComponentSystem.Post(mail);
        }

        public void SendMailFromFile(int id, string file = "Cluster/MailRoles")
        {
            AssertG();
            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }
            // ConfigHelper.GetText returning null is treated as a missing file; the message names
            // it with a .txt extension.
            var text = ConfigHelper.GetText(file);
            if (text == null)
            {
                Print($"文件{file}.txt不存在");
                return;
            }
            var array = text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            int appId = App.AppId;
            // Only lines whose guid maps to this process's AppId through RadixHelper.AppId are
            // mailed, so a shared file is filtered down to this server's roles. Lines for other
            // apps are ignored, and the printed count covers only the kept roles.
            var roles = array.Where(v => RadixHelper.AppId(v) == appId).ToArray();
            if (roles.Length > 0)
            {
                MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, roles, config.Export(), true);
            }
            Print($"发送{roles.Length}个玩家");
        }
        #endregion

        #region Player
        /// <summary>
        /// 强制踢下线
        /// </summary>
        public void Kickout(string guid, string prompt = null)
        {
            AssertG();
            // The guid is converted to a UID with RadixHelper.UID before the kick. The kick task
            // is started and not awaited.
            LoginComponentSystem.Kickout(SingleComponent<LoginComponent>.Instance, RadixHelper.UID(guid), prompt).Coroutine();
        }

        /// <summary>
        /// 踢全部玩家下线
        /// </summary>
        public void Kickout(string prompt = null)
        {
            AssertG();
            var component = SingleComponent<PlayerSessionComponent>.Instance;
            // Starts one kick for each session returned by GetAll, using the session player's
            // ActorId. None of these kicks are awaited.
            var sessions = component.GetAll();
            foreach (var session in sessions)
                LoginComponentSystem.Kickout(SingleComponent<LoginComponent>.Instance, session.Player.ActorId, prompt).Coroutine();
        }

        public ETTask Recycle(bool force = true)
        {
            AssertG();
            // force defaults to true and is passed unchanged to PlayerComponentSystem.Recycle.
            return PlayerComponentSystem.Recycle(SingleComponent<PlayerComponent>.Instance, force);
        }
        #endregion

        #region COS backup
        public void SetRoleCosConfig(string appId, string secretId, string secretKey, string bucket, string region,
            string sessionToken = null, string folderUrl = null, int signExpireSeconds = 600)
        {
            AssertG();
            // Installs the fixed role COS config from the given values, then prints the folder
            // resolved from the config that is now in effect. Import and export through COS use
            // that config.
            TencentCosHelper.ConfigureRoleCos(new TencentCosHelper.FixedConfig
            {
                AppId = appId,
                SecretId = secretId,
                SecretKey = secretKey,
                SessionToken = sessionToken,
                Bucket = bucket,
                Region = region,
                FolderUrl = folderUrl,
                SignExpireSeconds = signExpireSeconds
            });
            var folder = TencentCosHelper.ResolveFolderUrl(TencentCosHelper.GetRoleCosConfig());
            Print("Role COS config is set, folder: " + folder);
        }

        public async ETTask ExportRole(string guid)
        {
            AssertG();
            Print(await PlayerComponentSystem.ExportRole(SingleComponent<PlayerComponent>.Instance, guid));
        }

        public async ETTask ExportRoleCos(string guid)
        {
            AssertG();
            Print(await PlayerComponentSystem.ExportRoleCos(SingleComponent<PlayerComponent>.Instance, guid));
        }

        public async ETTask ExportRoleByName(string name)
        {
            AssertG();
            // The name is looked up first. A null or empty guid stops the command with a message
            // before any export starts.
            var guid = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, name);
            if (string.IsNullOrEmpty(guid))
            {
                Print("Can't find player of name " + name);
                return;
            }
            Print(await PlayerComponentSystem.ExportRole(SingleComponent<PlayerComponent>.Instance, guid));
        }

        public async ETTask ImportRole(string guid, string fileName)
        {
            AssertG();
            Print(await PlayerComponentSystem.ImportRole(SingleComponent<PlayerComponent>.Instance, guid, fileName));
        }

        public async ETTask ImportRoleCos(string guid, string fromGuid, string prompt = null)
        {
            AssertG();
            Print(await PlayerComponentSystem.ImportRoleCos(SingleComponent<PlayerComponent>.Instance, guid, fromGuid, prompt));
        }
        #endregion

        #region Role
        public ETTask<DData> UnBindRole(string account, string role, GameChannel channel = GameChannel.None)
        {
            AssertG();
            // The account is formatted for the given channel, and the request carries this
            // process's DistId. It is sent as inner command 4012 to the LoginServer, and the DData
            // reply is returned.
            var args = new DData
            {
                ["account"] = ChannelHelper.FormatAccount(account, channel),
                ["dist"] = App.DistId,
                ["role"] = role
            };
            return InnerCommand.Send(AppType.LoginServer, 4012, args);
        }
        public ETTask CreateCopyRole(string account, string password, string name, string copyName)
        {
            AssertG();
            return RoleSystem.CreateAndCopy(account, password, name, copyName);
        }

        public async ETTask CopyAccounts(int num, string copyName, string prefix = "sa")
        {
            AssertG();
            // A count of zero or less returns at once, without a lookup or any registration.
            if (num <= 0)
                return;

            var accounts = new HashSet<string>();
            var roles = new HashSet<string>();
            var guid = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, copyName);
            // copyName may be a role name or a guid. When the name lookup returns null, copyName
            // itself is tried as the guid.
            if (guid == null) guid = copyName;
            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));
            if (player == null)
            {
                Print("Can't find role with guid " + copyName);
                return;
            }

            // Registration can return null for some generated accounts, so up to five rounds each
            // try the number still missing. If 10 are asked for and round one gets 8, round two
            // tries 2.
            for (int i = 0; i < 5; ++i)
            {
                var remain = num - accounts.Count;
                if (remain <= 0)
                    break;
                await this.InternalCopyAccounts(accounts, roles, remain, prefix);
            }

            // num is reset to the number of accounts actually registered, and that count sizes the
            // name list below.
            num = accounts.Count;
            if (num > 0)
            {
                int count = 0;
                var names = NameComponentSystem.GetValues(SingleComponent<NameComponent>.Instance, num);
                using (MultiTask task = MultiTask.Create())
                {
                    foreach (var rg in roles)
                    {
                        // count indexes the names from GetValues, so each copied role is named 指挥官
                        // followed by the next generated value.
                        var name = $"指挥官{names[count++]}";
                        task.Add(RoleSystem.CopyRole(player, rg, name));
                    }
                    await task.Run();
                }
                // After every copy has finished, the source player that GetOrLoad returned is
                // recycled if it is inactive.
                player.RecycleIfInactive();
            }
            if (accounts.Count > 0)
            {
                // Writes the accounts, one per line, to a file whose name starts with super_ and
                // includes the current game time.
                string file = App.Options.GetAccountFile($"super_{DateMgr.Game.NowFormat}.txt");
                await File.WriteAllTextAsync(file, string.Join('\n', accounts));
                Print($"成功生成{accounts.Count}个高级账号，输出路径：{file}");
            }
        }

        private async ETTask InternalCopyAccounts(HashSet<string> accounts, HashSet<string> roles, int num, string prefix)
        {
            using (MultiTask task = MultiTask.Create())
            {
                for (int i = 0; i < num; i++)
                {
                    // Each account is prefix plus a number from RandomX.I.Select(100000, 999999),
                    // such as "sa123456". The HashSets keep each account and role only once.
                    var account = $"{prefix}{RandomX.I.Select(100000, 999999)}";
                    task.Add(this.InternalCopyAccount(accounts, roles, account));
                }
                await task.Run();
            }
        }

        private async ETTask InternalCopyAccount(HashSet<string> accounts, HashSet<string> roles, string account)
        {
            // Every account is registered with the same fixed password. A null role means
            // registration failed, and the account is left out of both sets.
            var role = await RoleSystem.RegisterAccount(account, "123456");
            if (role != null)
            {
                accounts.Add(account);
                roles.Add(role);
            }
        }

        // 导出对局数据
        public async ETTask ExportBattleRecord(BattleType battleType, long group)
        {
            AssertG();

            // The load arguments carry group cast to int, while cmd below keeps group as the long
            // value for the per-record queries.
            int type = (int)battleType;
            var args = new DData
            {
                ["type"] = type,
                ["group"] = (int)group
            };
            // Nothing is written when the load returns null or an empty DData. Otherwise the "p"
            // and "t" lists of the result give the record ids to query.
            var ret = await BattleRecordSystem.CMD_LOAD_BATTLE_RECORD(SingleComponent<BattleRecordComponent>.Instance, args);
            if (ret != null && ret.Count > 0)
            {
                var cmd = new DData
                {
                    ["type"] = type,
                    ["group"] = group
                };
                int j = 1;
                var data = new DData();

                var plist = ret.QueryDataArray("p");
                if (plist != null)
                {
                    //对出手玩家
                    foreach (var item in plist)
                    {
                        var id = item.QueryString("id");
                        // cmd is reused for every query, with only id and power changing: power is
                        // true for the "p" entries and false for the "t" entries.
                        cmd["id"] = id; cmd["power"] = true;
                        var result = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(SingleComponent<BattleRecordComponent>.Instance, null, cmd);
                        if (result != null)
                        {
                            DData subData = null;
                            // A record comes either as DData under "d" or as bytes under "b" that
                            // DData.FromBytes decodes. With neither, subData stays null and null
                            // is stored under the key.
                            if (result.ContainsKey("d"))
                            {
                                subData = result.QueryData("d");
                            }
                            else
                            {
                                var bytes = result.QueryByteArray("b");
                                subData = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            // The "stat" part under "r" is removed before saving. The
                            // null-conditional calls let records without "r" pass through
                            // unchanged.
                            subData?.QueryData("r")?.Remove("stat");
                            // Keys come from one running counter starting at 1 and shared by both
                            // lists. Two "p" records and one "t" record give keys "1", "2" and
                            // "3"; queries that return null take no number.
                            data.SetData(j.ToString(), subData);
                            ++j;
                        }
                    }
                }

                var tlist = ret.QueryDataArray("t");
                if (tlist != null)
                {
                    //被击玩家
                    foreach (var item in tlist)
                    {
                        var id = item.QueryString("id");
                        cmd["id"] = id; cmd["power"] = false;
                        var result = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(SingleComponent<BattleRecordComponent>.Instance, null, cmd);
                        if (result != null)
                        {
                            DData subData = null;
                            if (result.ContainsKey("d"))
                            {
                                subData = result.QueryData("d");
                            }
                            else
                            {
                                var bytes = result.QueryByteArray("b");
                                subData = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            subData?.QueryData("r")?.Remove("stat");
                            data.SetData(j.ToString(), subData);
                            ++j;
                        }
                    }
                }

                // Creates the Error log folder if needed, then writes all records as one indented
                // JSON file named from the battle type, group and game time.
                var path = App.Options.GetLogFile("Error");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                var options = ETModel.App.Options;
                string file = options.GetLogFile($"Error/BattleRecord_{battleType}-{group}_{DateMgr.Game.NowFormat}.txt");
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
                Print("Success export battleRecord data to " + file);
            }
        }
        #endregion

        #region Query

        public async ETTask ExportPlayerBattleRecord(BattleType battleType, string logType, string guid)
        {
            AssertG();

            int type = (int)battleType;
            // Loads guid's log records of logType. Each entry's "p5" field is the record id that
            // is queried, with power false and the guid's UID as the group.
            var msg = await LogRecordComponentSystem.LoadRecordsByGuid(SingleComponent<LogRecordComponent>.Instance, guid, logType);
            if (msg != null && msg.Count > 0)
            {
                var args = new DData
                {
                    ["type"] = type,
                    ["group"] = RadixHelper.UID(guid)
                };
                var data = new DData();
                var recs = msg.QueryData("data");
                if (recs != null)
                {
                    foreach (var rec in recs)
                    {
                        // Each record value is read as DData and kept whole, so it can be stored
                        // under "baseLog" next to the queried data.
                        var info = rec.Value as DData;
                        var id = info.QueryString("p5");
                        args["id"] = id; args["power"] = false;
                        var ret = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(SingleComponent<BattleRecordComponent>.Instance, null, args);
                        if (ret != null)
                        {
                            DData subData = null;
                            if (ret.ContainsKey("d"))
                            {
                                subData = ret.QueryData("d");
                            }
                            else
                            {
                                var bytes = ret.QueryByteArray("b");
                                subData = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            subData?.QueryData("r")?.Remove("stat");
                            // Besides "stat", this export also removes "LadderInfo" from "r".
                            subData?.QueryData("r")?.Remove("LadderInfo");
                            subData.SetData("baseLog", info);
                            // Records are keyed by their key in the loaded "data" map, not by a
                            // running counter as in ExportBattleRecord.
                            data.SetData(rec.Key, subData);
                        }
                    }
                }

                var path = App.Options.GetLogFile("Error");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                var options = ETModel.App.Options;
                string file = options.GetLogFile($"Error/PlayerBattleRecord_{guid}_{battleType}-{logType}_{DateMgr.Game.NowFormat}.txt");
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
                Print("Success export battleRecord data to " + file);
            }
        }

        public ETTask<string> GetNameByGuid(string guid)
        {
            AssertG();
            // Both name lookups forward to NameComponentSystem. AddFakeMoney uses GetNameByGuid
            // for its name check.
            return NameComponentSystem.GetNameByGuid(SingleComponent<NameComponent>.Instance, guid);
        }

        public ETTask<string> GetGuidByName(string name)
        {
            AssertG();
            return NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, name);
        }
        #endregion
    }
}
