/*
 * Base class for play-service proxies that registers incoming handlers, dispatches them, and
 * routes outgoing messages. Initialize copies identity from a PlayServiceConfig, then scans the
 * concrete type's public methods by reflection and binds those marked with ServerCommand or
 * RoleCommand attributes into delegate tables keyed by message id. The two Invoke overloads
 * dispatch from those tables, so Initialize must run first; until then every call gets
 * Server_Command_Missing. Outgoing traffic resolves a guid or actor id to a game server config and
 * its DistId, then goes through the abstract SendDist/PostDist primitives. The notice, push, horn,
 * log, attribute and rank helpers build payloads or fill defaults on top of them.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using MsgArgs = ETHotfix.Api.MsgArgs;


namespace ETHotfix
{
    /// <summary>
    /// 游戏服务代理，模块接口描述
    /// 仅用于编写逻辑时可用的接口，有完整消息内容，复杂对象参数以及异步的接口
    /// 
    /// 为了保证灵活性，用户自定义服务中可以实现此类中定义的 虚函数 和 抽象函数
    /// 并且也可以添加的更多符合当前服务需求的函数
    /// </summary>
    public abstract class APlayServiceProxy : IPlayServiceProxy
    {
        #region 服务方法代理

        /// <summary>
        /// Server-command handlers keyed by MsgId, filled by RegisterHandlers and read by
        /// Invoke(msgId, args); Add throws on a duplicate id, so each id may be claimed by one
        /// method only.
        /// </summary>
        protected readonly Dictionary<ushort, Func<DData, ETTask<DData>>> m_Invokers = new Dictionary<ushort, Func<DData, ETTask<DData>>>();
        /// <summary>
        /// Trace labels in the form "msgId/MethodName", added alongside each m_Invokers entry and
        /// read only through GetInvokerName.
        /// </summary>
        protected readonly Dictionary<ushort, string> m_InvokerNames = new Dictionary<ushort, string>();
        /// <summary>
        /// Role-command handlers keyed by MsgId; filled only when this app is a GameServer,
        /// otherwise left empty so role Invoke always reports a missing command.
        /// </summary>
        protected readonly Dictionary<ushort, Func<Role, DData, ETTask<DData>>> m_Commands = new Dictionary<ushort, Func<Role, DData, ETTask<DData>>>();

        /// <summary>
        /// 成功的消息返回
        /// </summary>
        protected static readonly DData Success = new DData();

        /// <summary>
        /// 服务方法特性
        /// </summary>
        [AttributeUsage(AttributeTargets.Method, Inherited = true)]
        protected class MethodAttribute : Attribute { }

        /// <summary>
        /// 服务器调用特性
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        protected class ServerCommandAttribute : MethodAttribute
        {
            /// <summary>
            /// Key under which the decorated method is stored in m_Invokers and m_InvokerNames.
            /// </summary>
            public readonly ushort MsgId;

            public ServerCommandAttribute(ushort msgId) { MsgId = msgId; }
        }

        /// <summary>
        /// 角色调用特性
        /// </summary>
        [AttributeUsage(AttributeTargets.Method, Inherited = true)]
        protected class RoleCommandAttribute : MethodAttribute
        {
            /// <summary>
            /// Key in m_Commands and the id handed to RoleCommandSystem.Register.
            /// </summary>
            public readonly ushort MsgId;
            /// <summary>
            /// Passed through to RoleCommandSystem.Register only; it is not part of the m_Commands
            /// key, so two categories cannot share one MsgId here.
            /// </summary>
            public readonly ushort Category;

            public RoleCommandAttribute(ushort category, ushort msgId)
            {
                Category = category;
                MsgId = msgId;
            }
        }

        #endregion


        #region 服务生命周期

        /// <summary>
        /// 服务提供者
        /// </summary>
        public virtual IPlayService Provider { get; }

        /// <summary>
        /// 服务配置
        /// </summary>
        public PlayServiceConfig Config { get; protected set; }

        /// <summary>
        /// 服务ID
        /// </summary>
        public int Id { get; protected set; }

        /// <summary>
        /// 服务编号
        /// </summary>
        public int No { get; protected set; }

        /// <summary>
        /// 服务类ID
        /// </summary>
        public int Service { get; protected set; }

        /// <summary>
        /// 初始化（实现事件行为，外部接口）
        /// </summary>
        /// <param name="config"></param>
        public void Initialize(PlayServiceConfig config)
        {
            // Identity properties are set before RegisterHandlers and OnInitialized so both can
            // read Id, No, Service and Config.
            Id = config.Id;
            No = config.No;
            Config = config;
            Service = config.Service;

            // Handlers are bound before the subclass hook runs, so OnInitialized can rely on the
            // invoker and command tables being complete.
            RegisterHandlers();

            OnInitialized();
        }

        /// <summary>
        /// 注册消息处理器
        /// </summary>
        public void RegisterHandlers()
        {
            // Evaluated once per registration; it decides whether RoleCommand methods are bound at
            // all in this process.
            var isRoleServer = AppTypeHelper.Is(App.AppType, AppType.GameServer);

            // Delegate types that CreateDelegate must match; a decorated method whose signature
            // differs from these makes CreateDelegate throw during registration.
            var invoker = typeof(Func<DData, ETTask<DData>>);
            var command = typeof(Func<Role, DData, ETTask<DData>>);

            // Base attribute type, so the IsDefined check with inherit true below accepts methods
            // tagged with either subclass and skips all other methods cheaply.
            var methodType = typeof(MethodAttribute);

            // Only methods returned by this binding-flag set are considered; a decorated method
            // outside it is silently never registered.
            foreach (var method in GetType().GetMethods(Reflection.BindingPublicInvoker))
            {
                // 检查定义方法的特性
                if (!method.IsDefined(methodType, true)) continue;

                //  注册服务器调用
                var serverCommand = method.GetCustomAttribute<ServerCommandAttribute>();
                // A method can be a server command independently of the role check; both branches
                // run for the same method.
                if (serverCommand != null)
                {
                    // The delegate is bound to this instance, so the handler runs with this proxy
                    // as its target; a second RegisterHandlers call throws here on the first
                    // repeated MsgId.
                    m_Invokers.Add(serverCommand.MsgId, Delegate.CreateDelegate(invoker, this, method) as Func<DData, ETTask<DData>>);
                    // Label example: MsgId 12 on a method named Foo is stored as "12/Foo".
                    m_InvokerNames.Add(serverCommand.MsgId, $"{serverCommand.MsgId}/{method.Name}");
                }

                // 检查是否需要注册角色调用方法
                if (isRoleServer)
                {
                    // Read only on game servers; on other app types RoleCommand methods stay
                    // unbound even though they carry the attribute.
                    var roleCommand = method.GetCustomAttribute<RoleCommandAttribute>();
                    if (roleCommand != null)
                    {
                        // Bound with the same instance target as server commands; duplicate MsgIds
                        // throw just as in m_Invokers.
                        m_Commands.Add(roleCommand.MsgId, Delegate.CreateDelegate(command, this, method) as Func<Role, DData, ETTask<DData>>);
                        // Besides the local table, the command is also registered with the shared
                        // CommandComponent singleton under its category and the same "msgId/Name"
                        // label format.
                        RoleCommandSystem.Register(SingleComponent<CommandComponent>.Instance, roleCommand.Category, roleCommand.MsgId, $"{roleCommand.MsgId}/{method.Name}");
                    }
                }
            }
        }

        /// <summary>
        /// Hook called at the end of Initialize after handlers are bound; empty by default.
        /// </summary>
        protected virtual void OnInitialized() { }

        /// <summary>
        /// 异步加载服务
        /// </summary>
        /// <returns></returns>
        public virtual async ETTask LoadAsync() { }

        /// <summary>
        /// 异步上下线服务
        /// </summary>
        /// <returns></returns>
        public virtual async ETTask UnloadAsync() { }

        /// <summary>
        /// 异步重置服务
        /// </summary>
        /// <returns></returns>
        public virtual async ETTask ResetAsync() { }

        /// <summary>
        /// 重新加载（更新配置使用，不可落库）
        /// </summary>
        public virtual void Reload() { }

        /// <summary>
        /// 服务重置完成后的钩子（初始化完毕）
        /// </summary>
        public virtual void Start() { }

        /// <summary>
        /// 调用方法
        /// </summary>
        public async ETTask<DData> Invoke(ushort msgId, DData args)
        {
            // An unknown id returns a common error response instead of throwing, so callers always
            // receive a DData.
            if (!m_Invokers.TryGetValue(msgId, out var invoker)) return ResponseUtil.CommonError("Server_Command_Missing");

            // Logs the service id, the readable handler label and the raw args before dispatching.
            Tracer.Area.Trace("Service({0}) handle invoker({1}), with args: {2}", Id, GetInvokerName(msgId), args);
            // Exceptions from the handler are not caught here and propagate to the caller.
            return await invoker(args);
        }

        /// <summary>
        /// 调用角色方法
        /// </summary>
        public async ETTask<DData> Invoke(ushort msgId, Role role, DData args)
        {
            // Same missing-id behaviour as the server overload; unlike it, role dispatch writes no
            // trace line.
            if (!m_Commands.TryGetValue(msgId, out var command)) return ResponseUtil.CommonError("Server_Command_Missing");
            
            // The role is passed through unchanged; this method does no check on it.
            return await command(role, args);
        }

        /// <summary>
        /// Falls back to "msgId/unknow" so tracing never fails on an unregistered id, e.g. 99
        /// becomes "99/unknow".
        /// </summary>
        protected string GetInvokerName(ushort msgId) =>
            m_InvokerNames.TryGetValue(msgId, out var name) ? name : $"{msgId}/unknow";
        #endregion


        #region Send

        /// <summary>
        /// Request/response to the server hosting the given guid: resolves its app id, finds that
        /// server's config and forwards with its DistId.
        /// </summary>
        public async ETTask<DData> SendDist(string guid, ushort msgId, DData args)
        {
            // RadixHelper.AppId extracts the app id from the guid; a null config means no game
            // server is configured for it.
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(guid));
            // Returns an error response rather than throwing, so awaiting callers can inspect the
            // result.
            if (config == null) return ResponseUtil.CommonError("Server_Dist_Null");

            return await SendDist(config.DistId, msgId, args);
        }

        /// <summary>
        /// Same routing as the guid overload, with the app id taken from the numeric actor id.
        /// </summary>
        public async ETTask<DData> SendDist(long actorId, ushort msgId, DData args)
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId));
            if (config == null) return ResponseUtil.CommonError("Server_Dist_Null");

            return await SendDist(config.DistId, msgId, args);
        }

        /// <summary>
        /// Fire-and-forget counterpart of SendDist; an unknown server makes the call do nothing,
        /// with no log and no error returned.
        /// </summary>
        public void PostDist(string guid, ushort msgId, DData args)
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(guid));
            if (config == null) return;

            PostDist(config.DistId, msgId, args);
        }

        /// <summary>
        /// Actor-id variant of PostDist; same silent return when no config is found.
        /// </summary>
        public void PostDist(long actorId, ushort msgId, DData args)
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId));
            if (config == null) return;

            PostDist(config.DistId, msgId, args);
        }

        /// <summary>
        /// Transport primitive that subclasses implement; every actor-addressed request in this
        /// class ends up here or in PostDist(int).
        /// </summary>
        public abstract ETTask<DData> SendDist(int distId, ushort msgId, DData args);

        /// <summary>
        /// Broadcast request to several dist servers with results keyed by dist id; skip is passed
        /// to the implementation as given.
        /// </summary>
        public abstract ETTask<Dictionary<int, DData>> SendDists(ushort msgId, DData args, int skip = 0);

        /// <summary>
        /// Fire-and-forget primitive used by the message, notice, horn and log helpers.
        /// </summary>
        public abstract void PostDist(int distId, ushort msgId, DData args);

        /// <summary>
        /// Broadcast post used by LogRecordServer and HornServer.
        /// </summary>
        public abstract void PostDists(ushort msgId, DData args, int skip = 0);

        public abstract ETTask<DData> SendArea(ushort msgId, DData args);

        public abstract void PostArea(ushort msgId, DData args);
        #endregion


        #region Message

        /// <summary>
        /// Converts the guid with UID() and forwards to the actor-id overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SendMessage(string guid, ushort msgId, DData args) => SendMessage(guid.UID(), msgId, args);

        /// <summary>
        /// Wraps the target actor, the inner msgId and args into one payload and posts it under
        /// message id 7019 to the actor's dist server; no reply is awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SendMessage(long actorId, ushort msgId, DData args) => PostDist(actorId, 7019, MsgArgs.BuildMessageArgs(actorId, msgId, args));
        #endregion


        #region Notice

        /// <summary>
        /// Guid form of Notice; converts with UID() and forwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Notice(string guid, string content, params object[] msgArgs) => Notice(guid.UID(), content, msgArgs);

        /// <summary>
        /// Builds a notice payload from content and format args and posts it under id 7023 to the
        /// actor's dist server.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Notice(long actorId, string content, params object[] msgArgs) => PostDist(actorId, 7023, MsgArgs.BuildNoticeArgs(actorId, content, msgArgs));

        /// <summary>
        /// Guid form of the simple Confirm.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Confirm(string guid, string content, params object[] msgArgs) => Confirm(guid.UID(), content, msgArgs);

        /// <summary>
        /// Posts under id 7024 without an id or extra data.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Confirm(long actorId, string content, params object[] msgArgs) => PostDist(actorId, 7024, MsgArgs.BuildConfirmArgs(actorId, content, msgArgs));

        /// <summary>
        /// Guid form of the Confirm that carries an id and args.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Confirm(string guid, int id, DData args, string content, params object[] msgArgs) => Confirm(guid.UID(), id, args, content, msgArgs);

        /// <summary>
        /// Shares id 7024 with the simple Confirm; only the payload builder differs, adding id and
        /// args.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Confirm(long actorId, int id, DData args, string content, params object[] msgArgs) => PostDist(actorId, 7024, MsgArgs.BuildConfirmArgs(actorId, id, args, content, msgArgs));

        /// <summary>
        /// Guid form of Option.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Option(string guid, int id, DData args, string content, params object[] msgArgs) => Option(guid.UID(), id, args, content, msgArgs);

        /// <summary>
        /// Same shape as the data-carrying Confirm but posted under id 7025.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Option(long actorId, int id, DData args, string content, params object[] msgArgs) => PostDist(actorId, 7025, MsgArgs.BuildOptionArgs(actorId, id, args, content, msgArgs));

        #endregion


        #region Push

        /// <summary>
        /// Takes the app id from the guid and keeps the guid string for the payload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Push(string guid, string type, DData args) => PushRoleCore(guid.AppId(), guid, type, args);

        /// <summary>
        /// Derives both the app id and the string id from the actor id, so the payload always
        /// carries the string form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Push(long actorId, string type, DData args) => PushRoleCore(actorId.AppId(), actorId.UID(), type, args);

        /// <summary>
        /// Starts the relay as a coroutine, so Push returns at once and the caller never observes
        /// failures.
        /// </summary>
        private void PushRoleCore(int appId, string guid, string type, DData args)
            => SendAreaRelayAsync(TrackerMessage.PushRole, appId, 7016, MsgArgs.BuildPushArgs(guid, type, args)).Coroutine();

        /// <summary>
        /// Sends a request to the target app's dist server and records failures in the message
        /// tracker under the given tracker type.
        /// </summary>
        private async ETVoid SendAreaRelayAsync(TrackerMessage type, int appId, ushort msgId, DData args)
        {
            // The app id is used directly as the config key here, unlike SendDist which derives it
            // from a guid or actor id.
            var config = GameServerConfigCategory.Instance.Get(appId);
            // Missing server config is only logged; nothing is recorded in the tracker in this
            // case.
            if (config == null)
            {
                Log.EventRed($"[{type}] 目标服务器不存在({appId}/{args})");
                return;
            }

            // Keeps an exception inside the fire-and-forget coroutine from escaping unobserved; it
            // is logged instead.
            try
            {
                // Awaits the reply even though callers fire and forget, so the result can be
                // checked.
                var result = await SendDist(config.DistId, msgId, args);

                // Only a returned non-success result is recorded; thrown exceptions go to the
                // catch block and are just logged.
                if (!ErrType.IsSuccess(result))
                {
                    // Records the tracker type, target app and payload, passing true as the final
                    // argument.
                    MessageTrackerSystem.Record(SingleComponent<MessageTrackerComponent>.Instance, type, appId, args, true);
                }
            }
            catch (Exception e)
            {
                // Logs the tracker type, target app id, payload and full exception text.
                Log.EventRed($"[{type}] 消息发送异常({appId}/{args})\n{e}");
            }
        }
        #endregion


        #region LogRecord (Server)

        /// <summary>
        /// Guid form; converts with UID() and forwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LogRecord(string type, string guid, params object[] args) => LogRecord(type, guid.UID(), args);

        /// <summary>
        /// Per-actor log record posted under id 7022 to the actor's dist server.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LogRecord(string type, long actorId, params object[] args) => PostDist(actorId, 7022, MsgArgs.BuildLogRecordSendArgs(type, actorId, args));

        /// <summary>
        /// Server-wide form: the same id 7022 is broadcast with PostDists and a payload built
        /// without an actor id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LogRecordServer(string type, params object[] args) => PostDists(7022, MsgArgs.BuildLogRecordSendArgs(type, args));
        #endregion


        #region Horn

        /// <summary>
        /// Guid form of the per-actor horn.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Horn(HornType type, string guid, params object[] args) => Horn(type, guid.UID(), args);

        /// <summary>
        /// Posts under id 7020 to the dist server of the given actor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Horn(HornType type, long actorId, params object[] args) => PostDist(actorId, 7020, MsgArgs.BuildHornArgs(type, actorId, args));

        /// <summary>
        /// Server-wide horn broadcast with PostDists under id 7021, a different id from the
        /// per-actor form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void HornServer(HornType type, params object[] args) => PostDists(7021, MsgArgs.BuildHornArgs(type, args));
        
        #endregion


        // 功能接口编写

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<DData> GetRoleInfoAsync(string guid, int type) => await GetRoleInfoAsync(guid.UID(), type);
        
        /// <summary>
        /// Requests role info under id 7010 and returns the whole response DData, including error
        /// responses, unfiltered.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<DData> GetRoleInfoAsync(long actorId, int type) => await SendDist(actorId, 7010, MsgArgs.BuildRoleInfoArgs(actorId, type));

        /// <summary>
        /// 获取队伍信息
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="guid">角色id</param>
        /// <param name="teamType">队伍类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<DData> GetTeamAsync(string guid, TeamType teamType) => await GetTeamAsync(guid.UID(), teamType);

        /// <summary>
        /// 获取队伍信息
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="actorId">角色Id</param>
        /// <param name="teamType">队伍类型</param>
        /// <returns></returns>
        public async ETTask<DData> GetTeamAsync(long actorId, TeamType teamType) => (await SendDist(actorId, 7026, MsgArgs.BuildTeamArgs(actorId, teamType))).QueryData("data");

        /// <summary>
        /// 获取队伍战力
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="guid">角色id</param>
        /// <param name="teamType">队伍类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<long> GetTeamPowerAsync(string guid, TeamType teamType) => await GetTeamPowerAsync(guid.UID(), teamType);

        /// <summary>
        /// 获取队伍战力
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="actorId">角色Id</param>
        /// <param name="teamType">队伍类型</param>
        /// <returns></returns>
        public async ETTask<long> GetTeamPowerAsync(long actorId, TeamType teamType) => (await SendDist(actorId, 7027, MsgArgs.BuildTeamArgs(actorId, teamType))).QueryLong("power", 0);

        /// <summary>
        /// 获取指定属性
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="attrKey"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<int> GetIntAttrAsync(string guid, string attrKey) => await GetIntAttrAsync(guid.UID(), attrKey);

        /// <summary>
        /// 获取指定属性
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="actorId"></param>
        /// <param name="attrKey"></param>
        /// <returns></returns>
        public async ETTask<int> GetIntAttrAsync(long actorId, string attrKey)
        {
            // Unknown attribute keys return 0 without sending any request.
            var config = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
            // Requests the attribute by its config id under 7028 and reads "value", passing 0 as
            // the fallback.
            return config == null ? 0 : (await SendDist(actorId, 7028, MsgArgs.BuildAttrArgs(actorId, config.Id))).QueryInt("value", 0);
        }

        /// <summary>
        /// 获取属性值（int类型不*10000）
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="attrKey"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<Fix64> GetAttrAsync(string guid, string attrKey) => await GetAttrAsync(guid.UID(), attrKey);

        /// <summary>
        /// 获取属性值（int类型不*10000）
        /// 请求服务：PlayerExtService
        /// </summary>
        /// <param name="actorId"></param>
        /// <param name="attrKey"></param>
        /// <returns></returns>
        public async ETTask<Fix64> GetAttrAsync(long actorId, string attrKey)
        {
            // Same lookup as GetIntAttrAsync; an unknown key yields 0 with no request sent.
            var config = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
            // Returns 0 without sending any request when the key is unknown.
            if (config == null) return 0;

            // Uses the same request and "value" field as GetIntAttrAsync.
            var origin = (await SendDist(actorId, 7028, MsgArgs.BuildAttrArgs(actorId, config.Id))).QueryInt("value", 0);

            // IsValue attributes are returned raw; others are scaled down, e.g. 2500 becomes 0.25.
            // The cast precedes the division so it is done in Fix64; plain int division would give
            // 0.
            return config.IsValue ? origin : (Fix64)origin / 10000;
        }


        #region Rank

        /// <summary>
        /// Abstract rank primitives follow, all keyed by (type, subType, rankDate); the helpers
        /// below default subType to 0.
        /// </summary>
        public abstract ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0);

        public abstract ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0);

        public abstract ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0);

        public abstract ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0);

        public abstract ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0);

        public abstract ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0);

        public abstract ETTask<bool> DropAsync(int type, int subType, long rankDate = 0);

        public abstract ETTask<int> CountAsync(int type, int subType, long rankDate = 0);

        public abstract ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0);

        public abstract ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false);

        public abstract ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false);

        public abstract ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false);

        public abstract ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false);

        public abstract ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false);

        public abstract ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0);

        /// <summary>
        /// Awaits the insert with subType 0 and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> TryInsertAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            await TryInsertAsync(type, 0, guid, score, rankDate, joinTime);

        /// <summary>
        /// Fire-and-forget insert with subType 0; the bool result is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Fire-and-forget form keeping the explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Batch int-score insert with subType 0, awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> TryInsertAsync(int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0) =>
            await TryInsertAsync(type, 0, scores, rankDate, joinTime);

        /// <summary>
        /// Fire-and-forget batch int insert with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Fire-and-forget batch int insert with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Batch long-score insert with subType 0, awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> TryInsertAsync(int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0) =>
            await TryInsertAsync(type, 0, scores, rankDate, joinTime);

        /// <summary>
        /// Fire-and-forget batch long insert with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Fire-and-forget batch long insert with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0) =>
            TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Parallel-list insert with subType 0; the joinTimes and rankDate order differs from the
        /// dictionary overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> TryInsertAsync(int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0) =>
            await TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate);

        /// <summary>
        /// Fire-and-forget parallel-list insert with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0) =>
            TryInsertAsync(type, subType, guids, scores, joinTimes, rankDate).Coroutine();

        /// <summary>
        /// Fire-and-forget parallel-list insert with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0) =>
            TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate).Coroutine();

        /// <summary>
        /// Awaited increment with subType 0, returning whatever long the primitive yields.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<long> TryIncrementAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            await TryIncrementAsync(type, 0, guid, score, rankDate, joinTime);

        /// <summary>
        /// Fire-and-forget increment with subType 0; the returned value is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryIncrement(int type, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            TryIncrementAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Fire-and-forget increment with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryIncrement(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0) =>
            TryIncrementAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();

        /// <summary>
        /// Awaited delete of one guid with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> DeleteAsync(int type, string guid, long rankDate = 0) =>
            await DeleteAsync(type, 0, guid, rankDate);

        /// <summary>
        /// Fire-and-forget delete with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Delete(int type, string guid, long rankDate = 0) =>
            DeleteAsync(type, 0, guid, rankDate).Coroutine();

        /// <summary>
        /// Fire-and-forget delete with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Delete(int type, int subType, string guid, long rankDate = 0) =>
            DeleteAsync(type, subType, guid, rankDate).Coroutine();

        /// <summary>
        /// Awaited drop of the whole (type, 0, rankDate) ranking.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> DropAsync(int type, long rankDate = 0) =>
            await DropAsync(type, 0, rankDate);

        /// <summary>
        /// Fire-and-forget drop with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Drop(int type, long rankDate = 0) =>
            DropAsync(type, 0, rankDate).Coroutine();

        /// <summary>
        /// Fire-and-forget drop with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Drop(int type, int subType, long rankDate = 0) =>
            DropAsync(type, subType, rankDate).Coroutine();

        /// <summary>
        /// Count for subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<int> CountAsync(int type, long rankDate = 0) =>
            await CountAsync(type, 0, rankDate);

        /// <summary>
        /// Awaited truncate to capacity with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<int> TruncateAsync(int type, int capacity, long rankDate = 0) =>
            await TruncateAsync(type, 0, capacity, rankDate);

        /// <summary>
        /// Fire-and-forget truncate with an explicit subType; the returned int is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Truncate(int type, int subType, int capacity, long rankDate = 0) =>
            TruncateAsync(type, subType, capacity, rankDate).Coroutine();

        /// <summary>
        /// Fire-and-forget truncate with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Truncate(int type, int capacity, long rankDate = 0) =>
            TruncateAsync(type, 0, capacity, rankDate).Coroutine();


        // QueryAsync(guid) -> IRankEntry
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IRankEntry> QueryAsync(int type, string guid, long rankDate = 0, bool withMember = false) =>
            await QueryAsync(type, 0, guid, rankDate, withMember);


        // QueryIndexAsync(guid) -> rank
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<int> QueryIndexAsync(int type, string guid, long rankDate = 0) =>
            await QueryIndexAsync(type, 0, guid, rankDate);

        /// <summary>
        /// A null entry fails the pattern match and yields 0, so 0 means not found here.
        /// </summary>
        public async ETTask<int> QueryIndexAsync(int type, int subType, string guid, long rankDate = 0) =>
            (await QueryAsync(type, subType, guid, rankDate)) is IRankEntry rank ? rank.Rank : 0;


        // QueryAsync(rank) -> IRankEntry
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IRankEntry> QueryAsync(int type, int rank, long rankDate = 0, bool withMember = false) =>
            await QueryAsync(type, 0, rank, rankDate, withMember);


        // QueryRangeAsync(rank) -> IRankEntry Collection
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int from, int count, long rankDate = 0, bool withMember = false) =>
            await QueryRangeAsync(type, 0, from, count, rankDate, withMember);

        // QueryRangeAsync(rank, false) -> RankRecord[]

        public async ETTask<RankRecord[]> QueryRecordsAsync(int type, int from, int count, long rankDate = 0) =>
            (await QueryRangeAsync(type, 0, from, count, rankDate)) is RankRecord[] topRecords ? topRecords : null;

        /// <summary>
        /// Succeeds only when the primitive actually returns a RankRecord array; any other
        /// enumerable, or null, yields null.
        /// </summary>
        public async ETTask<RankRecord[]> QueryRecordsAsync(int type, int subType, int from, int count, long rankDate = 0) =>
            (await QueryRangeAsync(type, subType, from, count, rankDate)) is RankRecord[] topRecords ? topRecords : null;

        /// <summary>
        /// Passes from = 1, so "top" means starting at rank 1 in the primitive's numbering.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<RankRecord[]> QueryTopRecordsAsync(int type, int count, long rankDate = 0) =>
            await QueryRecordsAsync(type, 0, 1, count, rankDate);

        /// <summary>
        /// Same as above with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<RankRecord[]> QueryTopRecordsAsync(int type, int subType, int count, long rankDate = 0) =>
            await QueryRecordsAsync(type, subType, 1, count, rankDate);


        // QueryRangeAsync(rank, true) -> RankMember[]

        public async ETTask<RankMember[]> QueryMembersAsync(int type, int from, int count, long rankDate = 0) =>
            (await QueryRangeAsync(type, 0, from, count, rankDate, true)) is RankMember[] topMembers ? topMembers : null;

        /// <summary>
        /// Requests members with withMember true and returns them only if the result is a
        /// RankMember array, otherwise null.
        /// </summary>
        public async ETTask<RankMember[]> QueryMembersAsync(int type, int subType, int from, int count, long rankDate = 0) =>
            (await QueryRangeAsync(type, subType, from, count, rankDate, true)) is RankMember[] topMembers ? topMembers : null;

        /// <summary>
        /// Top members from rank 1 with subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<RankMember[]> QueryTopMembersAsync(int type, int count, long rankDate = 0) =>
            await QueryMembersAsync(type, 0, 1, count, rankDate);

        /// <summary>
        /// Top members from rank 1 with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<RankMember[]> QueryTopMembersAsync(int type, int subType, int count, long rankDate = 0) =>
            await QueryMembersAsync(type, subType, 1, count, rankDate);


        // QueryByScoreAsync
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, long from, long to, long rankDate = 0, bool withMember = false) =>
            await QueryByScoreAsync(type, 0, from, to, rankDate, withMember);


        // QueryAroundAsync
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, string guid, int above, int below, long rankDate = 0, bool withMember = false) =>
            await QueryAroundAsync(type, 0, guid, above, below, rankDate, withMember);


        // QueryRecordsAroundAsync
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryRecordsAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0) =>
            await QueryAroundAsync(type, subType, guid, above, below, rankDate);

        /// <summary>
        /// Leaves withMember false and returns the enumerable without casting it to records.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryRecordsAroundAsync(int type, string guid, int above, int below, long rankDate = 0) =>
            await QueryAroundAsync(type, 0, guid, above, below, rankDate);


        // QueryMembersAroundAsync
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryMembersAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0) =>
            await QueryAroundAsync(type, subType, guid, above, below, rankDate, true);

        /// <summary>
        /// Passes withMember true but, unlike QueryMembersAsync, does not cast to RankMember[].
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<IEnumerable<IRankEntry>> QueryMembersAroundAsync(int type, string guid, int above, int below, long rankDate = 0) =>
            await QueryAroundAsync(type, 0, guid, above, below, rankDate, true);


        /// <summary>
        /// Awaits the balance with subType 0 and passes the other arguments through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask BalanceRankAsync(int type, long rankDate, long time, int balanceType = 0) =>
            await BalanceRankAsync(type, 0, rankDate, time, balanceType);

        #endregion
    }
}
