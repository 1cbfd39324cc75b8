/*
 * Routes admin operations, identified by an integer operation code, to handler methods on this
 * class, which read named fields from a DData request and return a DData result. The constructor
 * builds the routing table once by reflection, binding every public method tagged with
 * AdminApiAttribute whose declared app type passes AppTypeHelper.Is against the running process's
 * App.AppType. Static Invoke hands the code to the Proxy held by the AdminComponent singleton,
 * while Execute looks the code up in the table and awaits the bound handler. Handlers hold no
 * state of their own; they call into singleton components and systems and wrap outcomes with
 * AdminResult or ResponseUtil.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETHotfix
{
    /// <summary>
    /// 后台接口调用
    /// </summary>
    public class AdminApi : IAdminApi
    {
        /// <summary>
        /// Maps an operation code to a delegate bound to this instance. The constructor is the only
        /// writer and Execute the only reader. Dictionary.Add throws ArgumentException on a
        /// repeated key, so two registered methods with the same Oper make construction fail rather
        /// than one silently replacing the other.
        /// </summary>
        private readonly Dictionary<int, Func<DData, ETTask<DData>>> m_Api = new Dictionary<int, Func<DData, ETTask<DData>>>();

        /// <summary>
        /// Because this.GetType() is used, methods of a derived type are scanned as well. A handler
        /// must be registered here before Execute can reach it; nothing adds entries later.
        /// </summary>
        public AdminApi()
        {
            // CreateDelegate throws ArgumentException if a tagged method's signature differs from
            // Func<DData, ETTask<DData>>. Async and plain handlers both return ETTask<DData>, so
            // both kinds bind.
            Type funcType = typeof(Func<DData, ETTask<DData>>);
            MethodInfo[] infoArray = this.GetType().GetMethods(Reflection.BindingPublicInvoker);
            foreach (MethodInfo method in infoArray)
            {
                AdminApiAttribute attr = method.GetCustomAttribute<AdminApiAttribute>();
                // The app type check keeps a handler out of the table on processes it is not
                // declared for. Execute then treats its code as unknown; for example, AddBlackChat
                // is declared only for LoginServer.
                if (attr != null && AppTypeHelper.Is(attr.AppType, App.AppType))
                {
                    // The enum Oper is stored as its int value, which is the same form Invoke and
                    // Execute use for lookup.
                    m_Api.Add((int)attr.Oper, Delegate.CreateDelegate(funcType, this, method) as Func<DData, ETTask<DData>>);
                }
            }
        }

        /// <summary>
        /// Goes through the AdminComponent singleton's Proxy rather than this instance's table.
        /// Callers that hold only an AdminOper therefore need that component to exist.
        /// </summary>
        public static ETTask<DData> Invoke(AdminOper oper, DData args)
        {
            return SingleComponent<AdminComponent>.Instance.Proxy.Execute((int)oper, args);
        }

        public async ETTask<DData> Execute(int oper, DData args)
        {
            // A code with no entry, whether undefined or filtered out for this app type, gives a
            // common error with the code in its text instead of throwing.
            if (!m_Api.TryGetValue(oper, out Func<DData, ETTask<DData>> func))
            {
                return ResponseUtil.CommonError($"无效的指令:{oper}");
            }

            // Exceptions raised by the handler are not caught here and reach the caller of
            // Execute.
            return await func(args);
        }

        #region 通用

        /// <summary>
        /// Reads the integer "state" field and awaits the server state change before reporting
        /// success. These general handlers answer with ResponseUtil.Success, while later handlers
        /// use AdminResult.Success().
        /// </summary>
        [AdminApi(AdminOper.SetState)]
        public async ETTask<DData> SetState(DData args)
        {
            await SingleComponent<ServerStateComponent>.Instance.SetState(args.QueryInt("state"));
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Awaits the reload on the ServerStateComponent singleton; success is returned only after
        /// that await completes.
        /// </summary>
        [AdminApi(AdminOper.Reload)]
        public async ETTask<DData> Reload(DData args)
        {
            await ServerStateComponentSystem.Reload(SingleComponent<ServerStateComponent>.Instance);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Same pattern as Reload, awaiting the shutdown routine before replying.
        /// </summary>
        [AdminApi(AdminOper.Shutdown)]
        public async ETTask<DData> Shutdown(DData args)
        {
            await ServerStateComponentSystem.Shutdown(SingleComponent<ServerStateComponent>.Instance);
            return ResponseUtil.Success;
        }

        #endregion

        #region 角色相关

        /// <summary>
        /// Blocks a role for "time" with a "reason"; the result of AdminSystem.BlockRole is
        /// returned unchanged.
        /// </summary>
        [AdminApi(AdminOper.AddBlackRole, AppType.GameServer)] 
        public ETTask<DData> AddBlackRole(DData args)
        {
            return AdminSystem.BlockRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), args.QueryInt("time"), args.QueryString("reason"));
        }

        /// <summary>
        /// Removal reuses BlockRole with a time of 0 and no reason. Lifting a block is therefore
        /// the same call as a zero-length block.
        /// </summary>
        [AdminApi(AdminOper.DelBlackRole, AppType.GameServer)] 
        public ETTask<DData> DelBlackRole(DData args)
        {
            return AdminSystem.BlockRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), 0);
        }

        /// <summary>
        /// Chat ban for a role, with the same time/reason arguments as AddBlackRole.
        /// </summary>
        [AdminApi(AdminOper.AddBlackRoleChat, AppType.GameServer)]
        public ETTask<DData> AddBlackRoleChat(DData args)
        {
            return AdminSystem.BanRoleChat(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), args.QueryInt("time"), args.QueryString("reason"));
        }

        /// <summary>
        /// Lifts the chat ban by calling BanRoleChat with time 0, mirroring DelBlackRole.
        /// </summary>
        [AdminApi(AdminOper.DelBlackRoleChat, AppType.GameServer)]
        public ETTask<DData> DelBlackRoleChat(DData args)
        {
            return AdminSystem.BanRoleChat(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), 0);
        }

        /// <summary>
        /// Blocks the user owning the role, looked up by AdminSystem from the role string, with the
        /// given time and reason.
        /// </summary>
        [AdminApi(AdminOper.AddBlackUserByRole, AppType.GameServer)] 
        public ETTask<DData> AddBlackUserByRole(DData args)
        {
            return AdminSystem.BlockUserByRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), args.QueryInt("time"), args.QueryString("reason"));
        }

        /// <summary>
        /// Undo of AddBlackUserByRole through the same call with time 0.
        /// </summary>
        [AdminApi(AdminOper.DelBlackUserByRole, AppType.GameServer)] 
        public ETTask<DData> DelBlackUserByRole(DData args)
        {
            return AdminSystem.BlockUserByRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), 0);
        }

        /// <summary>
        /// Chat ban applied through the role's user, paired with DelBlackChatByRole below.
        /// </summary>
        [AdminApi(AdminOper.AddBlackChatByRole, AppType.GameServer)] 
        public ETTask<DData> AddBlackChatByRole(DData args)
        {
            return AdminSystem.BanChatByRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), args.QueryInt("time"), args.QueryString("reason"));
        }

        /// <summary>
        /// Undo through BanChatByRole with time 0.
        /// </summary>
        [AdminApi(AdminOper.DelBlackChatByRole, AppType.GameServer)] 
        public ETTask<DData> DelBlackChatByRole(DData args)
        {
            return AdminSystem.BanChatByRole(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), 0);
        }

        #endregion

        #region 活动黑白名单

        /// <summary>
        /// The "value" field is deserialised as a structured BlackIp record. Await
        /// ETTask.CompletedTask only lets this method keep its async ETTask signature, since the
        /// whitelist call is synchronous.
        /// </summary>
        [AdminApi(AdminOper.AddBlackIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> AddBlackIp(DData args)
        {
            BlackIp data = args.Query<BlackIp>("value");
            WhiteListSystem.AddBlackIp(SingleComponent<WhiteListComponent>.Instance, data);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Deletion takes a plain string under the same "value" key that AddBlackIp reads as an
        /// object, so callers send different shapes for add and delete.
        /// </summary>
        [AdminApi(AdminOper.DelBlackIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> DelBlackIp(DData args)
        {
            string value = args.QueryString("value");
            WhiteListSystem.DelBlackIp(SingleComponent<WhiteListComponent>.Instance, value);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Empties the IP blacklist in the WhiteListComponent singleton; no request fields are
        /// read.
        /// </summary>
        [AdminApi(AdminOper.ClearBlackIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> ClearBlackIp(DData args)
        {
            WhiteListSystem.ClearBlackIp(SingleComponent<WhiteListComponent>.Instance);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Structured WhiteIp record under "value", stored through WhiteListSystem like the
        /// blacklist.
        /// </summary>
        [AdminApi(AdminOper.AddWhiteIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> AddWhiteIp(DData args)
        {
            WhiteIp data = args.Query<WhiteIp>("value");
            WhiteListSystem.AddWhiteIp(SingleComponent<WhiteListComponent>.Instance, data);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// String key under "value" selects the white IP entry to remove.
        /// </summary>
        [AdminApi(AdminOper.DelWhiteIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> DelWhiteIp(DData args)
        {
            string value = args.QueryString("value");
            WhiteListSystem.DelWhiteIp(SingleComponent<WhiteListComponent>.Instance, value);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Clears every white IP entry held by the component.
        /// </summary>
        [AdminApi(AdminOper.ClearWhiteIp, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> ClearWhiteIp(DData args)
        {
            WhiteListSystem.ClearWhiteIp(SingleComponent<WhiteListComponent>.Instance);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// The whitelist component is updated on both allowed app types. Only on a LoginServer is
        /// the block also passed to LoginServerComponent, so a DistServer stops after the first
        /// call.
        /// </summary>
        [AdminApi(AdminOper.AddBlackUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> AddBlackUser(DData args)
        {
            BlackUser data = args.Query<BlackUser>("value");
            WhiteListSystem.AddBlackUser(SingleComponent<WhiteListComponent>.Instance, data);
            if (AppTypeHelper.Is(App.AppType, AppType.LoginServer))
            {
                await LoginServerComponentSystem.BlockUser(SingleComponent<LoginServerComponent>.Instance, data);
            }
            return AdminResult.Success();
        }

        /// <summary>
        /// Removes the blacklisted user named by the "value" string from the whitelist component.
        /// </summary>
        [AdminApi(AdminOper.DelBlackUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> DelBlackUser(DData args)
        {
            string value = args.QueryString("value");
            WhiteListSystem.DelBlackUser(SingleComponent<WhiteListComponent>.Instance, value);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Clears the user blacklist held by the whitelist component.
        /// </summary>
        [AdminApi(AdminOper.ClearBlackUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> ClearBlackUser(DData args)
        {
            WhiteListSystem.ClearBlackUser(SingleComponent<WhiteListComponent>.Instance);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Stores a structured WhiteUser record read from "value".
        /// </summary>
        [AdminApi(AdminOper.AddWhiteUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> AddWhiteUser(DData args)
        {
            WhiteUser data = args.Query<WhiteUser>("value");
            WhiteListSystem.AddWhiteUser(SingleComponent<WhiteListComponent>.Instance, data);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Removes a white user by the "value" string.
        /// </summary>
        [AdminApi(AdminOper.DelWhiteUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> DelWhiteUser(DData args)
        {
            string value = args.QueryString("value");
            WhiteListSystem.DelWhiteUser(SingleComponent<WhiteListComponent>.Instance, value);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Clears all white users.
        /// </summary>
        [AdminApi(AdminOper.ClearWhiteUser, (AppType.DistServer | AppType.LoginServer))]
        public async ETTask<DData> ClearWhiteUser(DData args)
        {
            WhiteListSystem.ClearWhiteUser(SingleComponent<WhiteListComponent>.Instance);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        #endregion

        #region 聊天黑名单

        /// <summary>
        /// Registered only on LoginServer. The chat ban is recorded in the whitelist component
        /// first, then applied by LoginServerComponent.BanChat, and success is returned after that
        /// await.
        /// </summary>
        [AdminApi(AdminOper.AddBlackChat, AppType.LoginServer)]
        public async ETTask<DData> AddBlackChat(DData args)
        {
            BlackChat data = args.Query<BlackChat>("value");
            WhiteListSystem.AddBlackChat(SingleComponent<WhiteListComponent>.Instance, data);
            await LoginServerComponentSystem.BanChat(SingleComponent<LoginServerComponent>.Instance, data);
            return AdminResult.Success();
        }

        /// <summary>
        /// The same "value" string serves as the key for both the whitelist removal and
        /// LoginServerComponent.UnBanChat.
        /// </summary>
        [AdminApi(AdminOper.DelBlackChat, AppType.LoginServer)]
        public async ETTask<DData> DelBlackChat(DData args)
        {
            string value = args.QueryString("value");
            WhiteListSystem.DelBlackChat(SingleComponent<WhiteListComponent>.Instance, value);
            await LoginServerComponentSystem.UnBanChat(SingleComponent<LoginServerComponent>.Instance, value);
            return AdminResult.Success();
        }

        /// <summary>
        /// Clears the chat blacklist in the whitelist component; this handler makes no
        /// LoginServerComponent call.
        /// </summary>
        [AdminApi(AdminOper.ClearBlackChat, AppType.LoginServer)]
        public async ETTask<DData> ClearBlackChat(DData args)
        {
            WhiteListSystem.ClearBlackChat(SingleComponent<WhiteListComponent>.Instance);
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        #endregion

        #region 屏蔽字

        /// <summary>
        /// Passes the "key" and "value" strings to WordFilterSystem on the WordFilterComponent
        /// singleton.
        /// </summary>
        [AdminApi(AdminOper.SetFilterWord, AppType.GameServer)]
        public async ETTask<DData> SetFilterWord(DData args)
        {
            WordFilterSystem.SetFilterWord(SingleComponent<WordFilterComponent>.Instance, args.QueryString("key"), args.QueryString("value"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        #endregion

        #region 队伍相关

        /// <summary>
        /// Renames the role given by "role" to "name"; AdminSystem's result is returned as is.
        /// </summary>
        [AdminApi(AdminOper.SetRoleName, AppType.GameServer)]
        public ETTask<DData> SetRoleName(DData args)
        {
            return AdminSystem.SetRoleName(SingleComponent<AdminComponent>.Instance, args.QueryString("role"), args.QueryString("name"));
        }

        /// <summary>
        /// All profile fields are read as strings except "time", an int. They are handed over in
        /// one call, so interpreting missing fields is left to AdminSystem.
        /// </summary>
        [AdminApi(AdminOper.SetPartyProfile, AppType.GameServer)]
        public ETTask<DData> SetPartyProfile(DData args)
        {
            return AdminSystem.SetPartyProfile(
                SingleComponent<AdminComponent>.Instance,
                args.QueryString("party"),
                args.QueryInt("time"),
                args.QueryString("name"),
                args.QueryString("notice"),
                args.QueryString("slogan"));
        }

        /// <summary>
        /// Removes "target" from "party" through AdminSystem.
        /// </summary>
        [AdminApi(AdminOper.PartyQuit, AppType.GameServer)]
        public ETTask<DData> PartyQuit(DData args)
        {
            return AdminSystem.PartyQuit(SingleComponent<AdminComponent>.Instance, args.QueryString("party"), args.QueryString("target"));
        }

        /// <summary>
        /// Sets the post of "target" in "party" to the integer "post".
        /// </summary>
        [AdminApi(AdminOper.PartySetPost, AppType.GameServer)]
        public ETTask<DData> PartySetPost(DData args)
        {
            return AdminSystem.PartySetPost(SingleComponent<AdminComponent>.Instance, args.QueryString("party"), args.QueryString("target"), args.QueryInt("post"));
        }

        #endregion

        #region 邮件
        
        /// <summary>
        /// Three checks run in order before anything is sent. A missing "name" gives error 5005, a
        /// role guid with no known name gives 5004, and a mismatch gives 5006. For example, role
        /// resolving to "A" with name "B" stops at 5006, so the caller must know both the guid and
        /// the current name.
        /// </summary>
        [AdminApi(AdminOper.SendFakeMoney, AppType.GameServer)] // 出现在chat 伪蛋神特效的信息
        public async ETTask<DData> SendFakeMoney(DData args)
        {
            string name = args.QueryString("name");
            if (string.IsNullOrEmpty(name))
            {
                return AdminResult.Error(5005);
            }
            string role = args.QueryString("role");
            string roleName = await NameComponentSystem.GetNameByGuid(SingleComponent<NameComponent>.Instance, role);
            if (string.IsNullOrEmpty(roleName))
            {
                return AdminResult.Error(5004);
            }
            if (name != roleName)
            {
                return AdminResult.Error(5006);
            }
            // The pushed payload carries only the integer "num"; name and role are used only for
            // the checks above.
            DData data = new DData("num", args.QueryInt("num"));
            SingleComponent<PlayerComponent>.Instance.Push(role, "PushFakeMoney", data);
            return AdminResult.Success();
        }

        /// <summary>
        /// With "type" 1, "role" holds a name and is first resolved to a guid; any other type
        /// treats it as a guid directly. Both a failed name lookup and missing stored data give
        /// 5004, and success returns the role data loaded from Database unmodified.
        /// </summary>
        [AdminApi(AdminOper.ExportRole, AppType.GameServer)]
        public async ETTask<DData> ExportRole(DData args)
        {
            string role = args.QueryString("role");
            if (args.QueryInt("type") == 1)
            {
                role = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, role);
                if (string.IsNullOrEmpty(role))
                {
                    return AdminResult.Error(5004);
                }
            }
            DData data = await Database.Instance.LoadRoleDataAsync(role);
            if (data == null)
            {
                return AdminResult.Error(5004);
            }
            return AdminResult.Success(data);
        }

        /// <summary>
        /// Result is keyed by the guid itself with the name as value, for example {guid: name},
        /// rather than under a fixed key.
        /// </summary>
        [AdminApi(AdminOper.GetRoleName, AppType.GameServer)]
        public async ETTask<DData> GetRoleName(DData args)
        {
            string role = args.QueryString("role");
            string name = await NameComponentSystem.GetNameByGuid(SingleComponent<NameComponent>.Instance, role);
            if (string.IsNullOrEmpty(name))
            {
                return AdminResult.Error(5004);
            }
            return AdminResult.Success(new DData(role, name));
        }

        /// <summary>
        /// The name is read from the "role" field. The reply pairs the guid with App.AppId under
        /// "dist".
        /// </summary>
        [AdminApi(AdminOper.GetRoleGuid, AppType.GameServer)]
        public async ETTask<DData> GetRoleGuid(DData args)
        {
            string name = args.QueryString("role");
            string guid = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, name);
            if (string.IsNullOrEmpty(guid))
            {
                return AdminResult.Error(5004);
            }
            DData data = new DData("dist", App.AppId, "role", guid);
            return AdminResult.Success(data);
        }

        /// <summary>
        /// Writes the "mail" sub-data to the role in "target" on the MailComponent entity
        /// singleton. WriteMail is not awaited, so success is returned right after the call.
        /// </summary>
        [AdminApi(AdminOper.SendMailRole, AppType.GameServer)]
        public async ETTask<DData> SendMailRole(DData args)
        {
            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, args.QueryString("target"), args.QueryData("mail"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// The whole request, not a sub-field, is passed to WriteEveryoneAsync, which reads what it
        /// needs from it.
        /// </summary>
        [AdminApi(AdminOper.SendMailDist, AppType.GameServer)]
        public async ETTask<DData> SendMailDist(DData args)
        {
            await MailComponentSystem.WriteEveryoneAsync(SingleEntity<MailComponent>.Instance, args);
            return AdminResult.Success();
        }

        /// <summary>
        /// An unknown "id" returns 2108. When "role" is present, the exported config goes to that
        /// role alone. When "role" is empty or missing, it is sent to everyone, so omitting "role"
        /// broadcasts the mail.
        /// </summary>
        [AdminApi(AdminOper.SendMailConfig, AppType.GameServer)]
        public async ETTask<DData> SendMailConfig(DData args)
        {
            int configId = args.QueryInt("id");
            var config = MailConfigCategory.Instance.Get(configId);
            if (config == null)
            {
                return AdminResult.Error(2108);
            }
            string role = args.QueryString("role");
            if (!string.IsNullOrEmpty(role))
            {
                MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, role, config.Export());
            }
            else
            {
                await MailComponentSystem.WriteEveryoneAsync(SingleEntity<MailComponent>.Instance, config.Export());
            }
            return AdminResult.Success();
        }

        #endregion

        #region 广播

        /// <summary>
        /// Sends a Notice-type horn message with "content" to the role in "role".
        /// </summary>
        [AdminApi(AdminOper.SendHornRole, AppType.GameServer)]
        public async ETTask<DData> SendHornRole(DData args)
        {
            Api.Horn.Send(HornType.Notice, args.QueryString("role"), args.QueryString("content"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Sends the Notice horn message across the dist through SendDist; no role is read.
        /// </summary>
        [AdminApi(AdminOper.SendHornDist, AppType.GameServer)]
        public async ETTask<DData> SendHornDist(DData args)
        {
            Api.Horn.SendDist(HornType.Notice, args.QueryString("content"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        #endregion

        #region 登录

        /// <summary>
        /// Toggles the dist in "dist" with the boolean "active" on the login server component.
        /// </summary>
        [AdminApi(AdminOper.EnableDist, AppType.LoginServer)]
        public async ETTask<DData> EnableDist(DData args)
        {
            SingleComponent<LoginServerComponent>.Instance.SetEnable(args.QueryInt("dist"), args.QueryBoolean("active"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Sets the maximum register count "num" for the dist in "dist".
        /// </summary>
        [AdminApi(AdminOper.SetMaxRegister, AppType.LoginServer)]
        public async ETTask<DData> SetMaxRegister(DData args)
        {
            SingleComponent<LoginServerComponent>.Instance.SetMaxRegister(args.QueryInt("dist"), args.QueryInt("num"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Sets the priority "value" for the dist in "dist".
        /// </summary>
        [AdminApi(AdminOper.SetDistPriority, AppType.LoginServer)]
        public async ETTask<DData> SetDistPriority(DData args)
        {
            SingleComponent<LoginServerComponent>.Instance.SetPriority(args.QueryInt("dist"), args.QueryInt("value"));
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        /// <summary>
        /// Writes the static App.MaintainTips in this process only; registered for DistServer.
        /// </summary>
        [AdminApi(AdminOper.SetMaintainTips, AppType.DistServer)]
        public async ETTask<DData> SetMaintainTips(DData args)
        {
            App.MaintainTips = args.QueryString("content");
            await ETTask.CompletedTask;
            return AdminResult.Success();
        }

        #endregion

        #region 充值/日志/背包

        /// <summary>
        /// "state" picks the query: 1 paid, 2 shipped, 5 refunded, 6 consumed, 0 built. Any other
        /// value, such as 3, queries all orders of the role.
        /// </summary>
        [AdminApi(AdminOper.QueryOrder, AppType.ChargeServer)]
        public async ETTask<DData> QueryOrder(DData args)
        {
            string role = args.QueryString("role");
            List<OrderLog> logs = null;
            int state = args.QueryInt("state");
            switch (state)
            {
                case 1:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRolePaidAsync(role);
                    break;
                case 2:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRoleShippedAsync(role);
                    break;
                case 5:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRoleRefundAsync(role);
                    break;
                case 6:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRoleConsumedAsync(role);
                    break;
                case 0:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRoleBuildAsync(role);
                    break;
                default:
                    logs = await SingleComponent<ChargeServerComponent>.Instance.QueryRoleAllAsync(role);
                    break;
            }
            // With no logs the reply is a bare success with no "orders" key, not an empty list, so
            // callers must handle its absence.
            if (logs == null || logs.Count == 0)
            {
                return AdminResult.Success();
            }
            // Each OrderLog is flattened into a nine-field DData. Gift type and gift id go out
            // under the short keys "giftt" and "gifti", which callers must match exactly.
            List<DData> data = new List<DData>(logs.Count);
            for (int i = 0; i < logs.Count; ++i)
            {
                OrderLog log = logs[i];
                // The constructor argument 9 matches the nine Set calls below.
                DData temp = new DData(9);
                temp.Set("billNo", log.BillNo);
                temp.Set("orderId", log.OrderId);
                temp.Set("product", log.Product);
                temp.Set("giftt", log.GiftType);
                temp.Set("gifti", log.GiftId);
                temp.Set("price", log.Price);
                temp.Set("paymode", log.PayMode);
                temp.Set("state", log.State);
                temp.Set("time", log.Time);
                data.Add(temp);
            }
            // The list is wrapped under "orders" inside the success result.
            DData result = new DData("orders", data);
            return AdminResult.Success(result);
        }

        /// <summary>
        /// Known failure descriptions from the charge system are mapped to admin error codes 6003,
        /// 6002, 6004 and 6005. Any other failure returns the charge system's own result unchanged,
        /// and success replaces its payload with a bare AdminResult.Success().
        /// </summary>
        [AdminApi(AdminOper.RefundOrder, AppType.GameServer)]
        public async ETTask<DData> RefundOrder(DData args)
        {
            DData result = await ChargeComponentSystem.CMD_P2G_STORE_REFUND(SingleComponent<ChargeComponent>.Instance, args);
            if (!ErrType.IsSuccess(result))
            {
                switch (ErrType.GetErrorDesc(result))
                {
                    case "Charge_Confirm_Receipt":
                        return AdminResult.Error(6003);
                    case "Charge_OrderNoExist":
                        return AdminResult.Error(6002);
                    case "Charge_OrderBadState":
                        return AdminResult.Error(6004);
                    case "Server_Mongo_Error":
                        return AdminResult.Error(6005);
                    default:
                        return result;
                }
            }
            return AdminResult.Success();
        }

        /// <summary>
        /// Same mapping as RefundOrder, without the Charge_Confirm_Receipt case, which falls to the
        /// default and passes through raw.
        /// </summary>
        [AdminApi(AdminOper.RepayOrder, AppType.GameServer)]
        public async ETTask<DData> RepayOrder(DData args)
        {
            DData result = await ChargeComponentSystem.CMD_P2G_STORE_REPAY(SingleComponent<ChargeComponent>.Instance, args);
            if (!ErrType.IsSuccess(result))
            {
                switch (ErrType.GetErrorDesc(result))
                {
                    case "Charge_OrderNoExist":
                        return AdminResult.Error(6002);
                    case "Charge_OrderBadState":
                        return AdminResult.Error(6004);
                    case "Server_Mongo_Error":
                        return AdminResult.Error(6005);
                    default:
                        return result;
                }
            }
            return AdminResult.Success();
        }

        /// <summary>
        /// Loads the player by role.UID(), and a missing player gives 5004. Items are sorted into
        /// four lists by config item type. The first matching branch wins, so each item lands in at
        /// most one list. Items with no config or no matching type are left out of the reply.
        /// </summary>
        [AdminApi(AdminOper.GetRoleBag, AppType.GameServer)]
        public async ETTask<DData> GetRoleBag(DData args)
        {
            string role = args.QueryString("role");
            Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(role.UID());
            if (player == null)
            {
                return AdminResult.Error(5004);
            }
            else
            {
                DData bag = new DData();
                List<DData> useKind = new List<DData>();
                List<DData> chipKind = new List<DData>();
                List<DData> equip = new List<DData>();
                List<DData> materia = new List<DData>();
                foreach (ItemEns container in player.ItemContainer.Values)
                {
                    // A DData is created for every container, but it is only added when a config
                    // exists and a branch matches.
                    DData item = new DData();
                    ItemConfig config = ItemConfigCategory.Instance.Get(container.ClassId);
                    if (config != null)
                    {
                        item.Set("classId", container.ClassId);
                        item.Set("amount", container.Amount);
                        var type = config.ItemType;
                        if (type.Is(ItemType.Boss | ItemType.InstancePve | ItemType.InstanceOther))
                        {
                            useKind.Add(item);
                        }
                        else if (type.Is(ItemType.ChipExchange))
                        {
                            materia.Add(item);
                        }
                        else if (type.Is(ItemType.Equip))
                        {
                            equip.Add(item);
                        }
                        else if (type.Is(ItemType.Stone))
                        {
                            chipKind.Add(item);
                        }
                    }
                }
                // Equipment is appended to the same equip list as equip-typed items. Null entries
                // and class ids without an item config are skipped.
                foreach (EquipEns container in player.Equips.Values)
                {
                    DData item = new DData();
                    if (container == null || ItemConfigCategory.Instance.Get(container.ClassId) == null)
                    {
                        continue;
                    }
                    item.Set("classId", container.ClassId);
                    item.Set("amount", container.Amount);
                    equip.Add(item);
                }
                bag.Set("useKind", useKind);
                bag.Set("equip", equip);
                bag.Set("chipKind", chipKind);
                bag.Set("materia", materia);
                // The bag is returned together with App.AppId as "dist" and the role string as
                // given.
                DData result = new DData("dist", App.AppId, "role", role, "bag", bag);
                return AdminResult.Success(result);
            }
        }

        /// <summary>
        /// Reports the player's count of the item id in "item", alongside App.AppId and the role; a
        /// missing player gives 5004.
        /// </summary>
        [AdminApi(AdminOper.QueryItem, AppType.GameServer)]
        public async ETTask<DData> QueryItem(DData args)
        {
            string role = args.QueryString("role");
            Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(role.UID());
            if (player == null)
            {
                return AdminResult.Error(5004);
            }
            else
            {
                long num = player.GetItemNum(args.QueryInt("item"));
                DData result = new DData("dist", App.AppId, "role", role, "num", num);
                return AdminResult.Success(result);
            }
        }

        /// <summary>
        /// A missing player gives 5004 and an unknown item gives a common "Data_Error", both
        /// checked before any change. The change itself runs inside PlayerSystem.Run with the label
        /// nameof(SetItem), and the DData the lambda fills is returned as the reply.
        /// </summary>
        [AdminApi(AdminOper.SetItem, AppType.GameServer)]
        public async ETTask<DData> SetItem(DData args)
        {
            string role = args.QueryString("role");
            Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(role.UID());
            if (player == null)
            {
                return AdminResult.Error(5004);
            }
            ItemConfig config = ItemConfigCategory.Instance.Get(args.QueryInt("item"));
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // The lambda captures args, player and config. It writes its outcome into d with
            // AdminResult.SetError or SetSuccess instead of returning a value.
            DData result = await PlayerSystem.Run(player, (Role r, DData d) =>
            {
                // The count is read before the change so the reply can show both values.
                long old = player.GetItemNum(config.Id);
                // "type" 1 gives "num" of the item with source "GM", 2 costs it, and any other
                // value sets error 1001 and returns before the count is re-read.
                int type = args.QueryInt("type");
                switch (type)
                {
                    case 1:
                        r.GiveBonus(config.Id, args.QueryInt("num"), "GM", 0);
                        break;
                    case 2:
                        r.CostItem(config.Id, args.QueryInt("num"), "GM");
                        break;
                    default:
                        AdminResult.SetError(d, 1001);
                        return;
                }
                // Re-reading through player after the change lets oldNum and newNum show the
                // effect the role actually saw.
                long news = player.GetItemNum(config.Id);
                DData data = new DData("dist", App.AppId, "role", role, "oldNum", old, "newNum", news);
                AdminResult.SetSuccess(d, data);
            }, nameof(SetItem));
            return result;
        }

        /// <summary>
        /// Kicks the role by its UID with the "prompt" text. Success echoes App.AppId and the role
        /// after the kickout await completes.
        /// </summary>
        [AdminApi(AdminOper.KickoutRole, AppType.GameServer)]
        public async ETTask<DData> KickoutRole(DData args)
        {
            string role = args.QueryString("role");
            await LoginComponentSystem.Kickout(SingleComponent<LoginComponent>.Instance, role.UID(), args.QueryString("prompt"));
            DData data = new DData("dist", App.AppId, "role", role);
            return AdminResult.Success(data);
        }

        /// <summary>
        /// Role resolution matches ExportRole: "type" 1 means a name, and an unresolved name gives
        /// 5004. A player that cannot be loaded gives a common "Data_Error" instead.
        /// </summary>
        [AdminApi(AdminOper.ExportRoleLowData, AppType.GameServer)]
        public async ETTask<DData> ExportRoleLowData(DData args)
        {
            string role = args.QueryString("role");
            if (args.QueryInt("type") == 1)
            {
                role = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, role);
                if (string.IsNullOrEmpty(role))
                {
                    return AdminResult.Error(5004);
                }
            }
            Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(role.UID());
            if (player == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData data = new DData();
            data.Set("guid", player.Guid);
            data.Set("name", player.Name);
            data.Set("dist", App.DistId);
            // "legionName" is added only when the player has joined a legion and that legion is
            // found in the zone, so callers must handle its absence.
            if (player.Legion != null && player.Legion.IsJoin)
            {
                Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, player.Legion.Guid);
                if (legion != null)
                {
                    data.Set("legionName", legion.Name);
                }
            }
            // Times are formatted through DateMgr.Local with millisecond precision.
            data.Set("createTime", DateMgr.Local.GetTimeDesc(player.Figure.CreateTime, "yyyy-MM-dd HH:mm:ss.fff"));
            data.Set("lastOnlineTime", DateMgr.Local.GetTimeDesc(player.Figure.LastOnlineTime, "yyyy-MM-dd HH:mm:ss.fff"));
            data.Set("level", player.Level);
            data.Set("exp", player.Exp);
            data.Set("chargeLevel", player.Charge.Level);
            data.Set("totalCharged", player.Charge.RealCharged);
            data.Set("blockTime", player.Role.SerProfile.BlockTime);
            data.Set("blockReason", player.Role.SerProfile.BlockReason);
            data.Set("banChatTime", player.Role.SerProfile.BanChatTime);
            data.Set("banChatReason", player.Role.SerProfile.BanChatReason);
            DData bag = new DData();
            List<DData> useKind = new List<DData>();
            List<DData> chipKind = new List<DData>();
            List<DData> equip = new List<DData>();
            List<DData> materia = new List<DData>();
            List<DData> other = new List<DData>();
            // "other" starts with gold and diamond under class ids 1001 and 1002, before any
            // container items.
            other.Add(new DData() { { "classId", 1001 }, { "amount", player.Profile.Gold } });
            other.Add(new DData() { { "classId", 1002 }, { "amount", player.Profile.Diamond } });
            // Same sorting as GetRoleBag, with an extra Label branch that feeds "other"; items
            // matching no branch are still left out.
            foreach (ItemEns container in player.ItemContainer.Values)
            {
                DData item = new DData();
                ItemConfig config = ItemConfigCategory.Instance.Get(container.ClassId);
                if (config != null)
                {
                    item.Set("classId", container.ClassId);
                    item.Set("amount", container.Amount);
                    var type = config.ItemType;
                    if (type.Is(ItemType.Boss | ItemType.InstancePve | ItemType.InstanceOther))
                    {
                        useKind.Add(item);
                    }
                    else if (type.Is(ItemType.ChipExchange))
                    {
                        materia.Add(item);
                    }
                    else if (type.Is(ItemType.Equip))
                    {
                        equip.Add(item);
                    }
                    else if (type.Is(ItemType.Stone))
                    {
                        chipKind.Add(item);
                    }
                    else if (type.Is(ItemType.Label))
                    {
                        other.Add(item);
                    }
                }
            }
            // Equipment goes into the equip list, skipping null entries and unknown class ids, as
            // in GetRoleBag.
            foreach (EquipEns container in player.Equips.Values)
            {
                DData item = new DData();
                if (container == null || ItemConfigCategory.Instance.Get(container.ClassId) == null)
                {
                    continue;
                }
                item.Set("classId", container.ClassId);
                item.Set("amount", container.Amount);
                equip.Add(item);
            }
            bag.Set("useKind", useKind);
            bag.Set("equip", equip);
            bag.Set("chipKind", chipKind);
            bag.Set("materia", materia);
            bag.Set("other", other);
            data.Set("bag", bag);
            return AdminResult.Success(data);
        }
        
        /// <summary>
        /// With "type" 1, "legion" holds a name resolved through GetGuidByLegion, and failure gives
        /// 5004. A legion not found in the zone gives 2307.
        /// </summary>
        [AdminApi(AdminOper.ExportLegionLowData, AppType.GameServer)]
        public async ETTask<DData> ExportLegionLowData(DData args)
        {
            string legion = args.QueryString("legion");
            if (args.QueryInt("type") == 1)
            {
                legion = await NameComponentSystem.GetGuidByLegion(SingleComponent<NameComponent>.Instance, legion);
                if (string.IsNullOrEmpty(legion))
                {
                    return AdminResult.Error(5004);
                }
            }
            Legion l = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, legion);
            if (l == null)
            {
                return AdminResult.Error(2307);
            }
            DData data = new DData();
            data.Set("actorId", l.ActorId);
            data.Set("name", l.Name);
            data.Set("dist", App.DistId);
            data.Set("legionDist", l.Dist);
            // The legion's creation time is formatted the same way as the role times in
            // ExportRoleLowData.
            data.Set("createTime", DateMgr.Local.GetTimeDesc(l.Profile.CreateTime, "yyyy-MM-dd HH:mm:ss.fff"));
            data.Set("level", l.Level);
            data.Set("exp", l.Exp);
            // Each member gets its own entry of the four keys in the "members" list.
            List<DData> members = new List<DData>();
            foreach (LegionMember member in l.Members.Values)
            {
                members.Add(new DData() { { "member_id", member.Guid }, { "member_name", member.Name }, { "member_level", member.Level }, { "member_post", member.Post } });
            }
            data.Set("members", members);
            return AdminResult.Success(data);
        }
        
        #endregion
        
        #region 礼包查询

        /// <summary>
        /// 获取礼包类型
        /// </summary>
        [AdminApi(AdminOper.QueryGiftType, AppType.GameServer)]
        public async ETTask<DData> QueryGiftType(DData args)
        {
            // Builds one map from gift key to {name, items...} from four config sources in order:
            // themes, activities, gift packs, then emall entries. Duplicate theme keys are logged
            // and the first kept. The later sources assign through the indexer, so an equal key
            // overwrites whatever an earlier source stored.
            DData results = new DData();
            foreach (var theme in ThemesConfigCategory.Instance.Values)
            {
                // Disabled themes, and themes without a gift type or name, are skipped before the
                // duplicate check.
                if (theme.Disable || string.IsNullOrEmpty(theme.GiftType) || string.IsNullOrEmpty(theme.Name))
                {
                    continue;
                }
                if (results.ContainsKey(theme.GiftType))
                {
                    Log.Error("exist repeat config : " + theme.GiftType);
                    continue;
                }
                DData temp = new DData();
                temp.Set("name", theme.Name);
                // The ?? falls back to the parent Theme's config only when the theme's own value
                // is null, so an empty string on the theme does not trigger the fallback.
                if (!string.IsNullOrEmpty(theme.Config ?? theme.Theme.Config))
                {
                    FillData(theme.GetCategory(), temp);
                }
                if (!string.IsNullOrEmpty(theme.Config2 ?? theme.Theme.Config2))
                {
                    // Up to three categories per theme are written under "items", "items2" and
                    // "items3" through FillData's key parameter.
                    FillData(theme.GetCategory2<ThemeConfigCategory>(), temp,"items2");
                }
                if (!string.IsNullOrEmpty(theme.Config3 ?? theme.Theme.Config3))
                {
                    FillData(theme.GetCategory3<ThemeConfigCategory>(), temp,"items3");
                }
                results[theme.GiftType] = temp;
            }
            foreach (var activity in ActivitiesConfigCategory.Instance.Values)
            {
                if (activity.Disable || string.IsNullOrEmpty(activity.GiftType) || string.IsNullOrEmpty(activity.Name))
                {
                    continue;
                }
                DData temp = new DData();
                temp.Set("name", activity.Name);
                if (!string.IsNullOrEmpty(activity.Config))
                {
                    FillData(activity.GetCategory(), temp);
                }
                results[activity.GiftType] = temp;
            }
            // Gift packs are filtered on Type and LocalName but keyed by pack.Name, and carry only
            // a name.
            foreach (var pack in GiftPacksConfigCategory.Instance.Values)
            {
                if (pack.Disable || string.IsNullOrEmpty(pack.Type) || string.IsNullOrEmpty(pack.LocalName))
                {
                    continue;
                }
                DData temp = new DData();
                temp.Set("name", pack.LocalName);
                results[pack.Name] = temp;
            }
            // Entries are keyed by ProductId and only skipped when Disable is set.
            foreach (var pack in EmallQQConfigCategory.Instance.Values)
            {
                if (pack.Disable)
                {
                    continue;
                }
                DData temp = new DData();
                temp.Set("name", pack.Name);
                results[pack.ProductId] = temp;
            }
            return AdminResult.Success(results);
        }

        /// <summary>
        /// A null category leaves data without the key at all. Otherwise entries lacking Product or
        /// Name are skipped, and the rest map the string form of Id to Name, for example Id 12
        /// named "X" becomes "12": "X". The key is set even when every entry was skipped, giving an
        /// empty map.
        /// </summary>
        private static void FillData(ThemeConfigCategory category, DData data,string key = "items")
        {
            if (category == null)
            {
                return;
            }
            var configs = category.Values;
            DData temp = new DData();
            foreach (var cfg in configs)
            {
                if (string.IsNullOrEmpty(cfg.Product) || string.IsNullOrEmpty(cfg.Name))
                {
                    continue;
                }
                temp.Set(cfg.Id.ToString(), cfg.Name);
            }
            data.Set(key, temp);
        }
        
        /// <summary>
        /// Same rules as the ThemeConfigCategory overload, for activity categories; QueryGiftType
        /// passes activity.GetCategory() here or to the other overload by its static type.
        /// </summary>
        private static void FillData(ActivityConfigCategory category, DData data,string key = "items")
        {
            if (category == null)
            {
                return;
            }
            var configs = category.Values;
            DData temp = new DData();
            foreach (var cfg in configs)
            {
                if (string.IsNullOrEmpty(cfg.Product) || string.IsNullOrEmpty(cfg.Name))
                {
                    continue;
                }
                temp.Set(cfg.Id.ToString(), cfg.Name);
            }
            data.Set(key, temp);
        }
        #endregion
    }
}
