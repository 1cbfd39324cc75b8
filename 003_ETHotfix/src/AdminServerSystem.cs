/*
 * Sends admin operations (reload, set state, shutdown) from the manager to other server processes
 * over the inner command channel, addressed by app id, app type, a server list or a dist id. Each
 * request carries a fresh version id, the operation code and optional arguments. Single-target
 * sends return null on success or an error description. Fan-out sends start one coroutine per
 * target, which share a result DData keyed by app id or dist id and an ETTask that completes once
 * the entry count reaches the target count; they return the DData's string form. A full shutdown
 * first sets every server's state, then stops server types one type at a time in a fixed order.
 */
using System.Net;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class AdminServerSystem
    {
        /// <summary>
        /// Builds the three-field payload. Version is a new generated id on every call, so a
        /// fan-out builds it once and every target receives the same version, while separate calls
        /// never share one. The caller's args, possibly null, is nested under "args".
        /// </summary>
        static DData BuildOperArgs(AdminOper oper, DData args)
        {
            var data = new DData(3);
            data.Set("version", IdGenerater.GenerateId());
            data.Set("oper", (int)oper);
            data.Set("args", args);
            return data;
        }

        /// <summary>
        /// Resolves the app id through the manager server config. An unknown id logs a warning and
        /// returns a readable error string instead of sending anything.
        /// </summary>
        static async ETTask<string> Send(this AdminServerComponent self, int appId, AdminOper oper, DData args = null)
        {
            AServerConfig config = App.Config.ManagerServer.Get(appId);
            if (config == null)
            {
                Log.Warning($"Can't find config of AppId({appId})");
                return $"无效的AppId({appId})";
            }
            return await Send(self, config, oper, args);
        }

        static async ETTask<string> Send(this AdminServerComponent self, AServerConfig config, AdminOper oper, DData args = null)
        {
            var data = BuildOperArgs(oper, args);
            return await SendOper(config.InnerIPPort, data);
        }

        /// <summary>
        /// Fans out to every configured server of the given type. A missing or empty list logs a
        /// warning and returns null without sending.
        /// </summary>
        static async ETTask<string> Send(this AdminServerComponent self, AppType appType, AdminOper oper, DData args = null)
        {
            var configs = App.Config.ManagerServer.GetServers(appType);
            if (configs == null || configs.Count == 0)
            {
                Log.Warning($"Can't find config of AppType({appType})");
                return null;
            }
            return await Send(self, configs, oper, args);
        }

        /// <summary>
        /// Sends to all listed servers concurrently and waits for every reply before returning the
        /// collected per-app results.
        /// </summary>
        static async ETTask<string> Send(this AdminServerComponent self, IList<AServerConfig> list, AdminOper oper, DData args = null)
        {
            var data = BuildOperArgs(oper, args);

            ETTask task = ETTask.Create(true);
            // Captured before the sends start, because each completing coroutine compares the
            // result's entry count against this target count.
            int count = list.Count;
            DData result = new DData(count);

            foreach (AServerConfig config in list)
            {
                // Coroutine() starts the send without awaiting it, so all targets are contacted in
                // parallel rather than one after another.
                SendOper(config, data, task, result, count).Coroutine();
            }
            // Resumes only after the coroutine whose reply brings the entry count up to count
            // calls SetResult.
            await task;

            return result.ToString();
        }

        static async ETTask<string> SendDist(this AdminServerComponent self, int distId, AdminOper oper, DData args = null)
        {
            var config = App.Config.ManagerServer.GetDist(distId);
            if (config == null)
            {
                Log.Warning($"Can't find config of dist({distId})");
                return $"无效的区组({distId})";
            }
            return await Send(self, config, oper, args);
        }

        /// <summary>
        /// Targets every dist and passes no result, so the overload below creates a fresh one.
        /// </summary>
        static ETTask<string> SendDists(this AdminServerComponent self, AdminOper oper, DData args = null)
        {
            var configs = App.Config.ManagerServer.GetAllDists();
            return SendDists(self, configs, oper, args, null);
        }

        /// <summary>
        /// A caller-supplied result that already holds at least count entries skips sending
        /// entirely. For example, with 3 dists and a result of 3 entries, its string form is
        /// returned at once.
        /// </summary>
        static async ETTask<string> SendDists(this AdminServerComponent self, IList<GameServerConfig> list, AdminOper oper, DData args = null, DData result = null)
        {
            int count = list.Count;
            if (result == null)
                result = new DData(count);
            if (result.Count < count)
            {
                var data = BuildOperArgs(oper, args);

                ETTask task = ETTask.Create(true);
                foreach (GameServerConfig config in list)
                {
                    SendOper(config, data, task, result, count).Coroutine();
                }
                await task;
            }
            return result.ToString();
        }

        /// <summary>
        /// Issues one Admin inner command. A success code maps to null and any other code maps to
        /// its error description, so a null entry in a fan-out result means that target succeeded.
        /// </summary>
        static async ETTask<string> SendOper(IPEndPoint iPEndPoint, DData args)
        {
            var result = await InnerCommand.Send(iPEndPoint, (ushort)InnerCmd.Admin, args);
            if (!ErrType.IsSuccess(result))
                return ErrType.GetErrorDesc(result);
            return null;
        }

        /// <summary>
        /// Stores this target's outcome under its app id string. With 3 targets, the third reply to
        /// arrive raises Count to 3 and releases the waiting task.
        /// </summary>
        static async ETVoid SendOper(AServerConfig config, DData args, ETTask task, DData result, int count)
        {
            result.Set(config.AppIdStr, await SendOper(config.InnerIPPort, args));
            if (result.Count >= count)
                task.SetResult();
        }

        /// <summary>
        /// Same as the per-app version, but keys the outcome by dist id string.
        /// </summary>
        static async ETVoid SendOper(GameServerConfig config, DData args, ETTask task, DData result, int count)
        {
            result.Set(config.DistIdStr, await SendOper(config.InnerIPPort, args));
            if (result.Count >= count)
                task.SetResult();
        }

        #region 管理命令
        /// <summary>
        /// 重新加载配置
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> Reload(this AdminServerComponent self, int appId)
        {
            // A non-positive app id means every server rather than one.
            if (appId <= 0)
                return Reload(self);
            else
                return Send(self, appId, AdminOper.Reload);
        }

        /// <summary>
        /// 重新加载配置
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> Reload(this AdminServerComponent self, AppType appType)
        {
            return Send(self, appType, AdminOper.Reload);
        }

        /// <summary>
        /// 重新加载配置
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<string> Reload(this AdminServerComponent self)
        {
            var list = App.Config.ManagerServer.GetAll(false);

            var result = await Send(self, list, AdminOper.Reload);
            
            // After the remote servers have reloaded, also reloads the local server state
            // component. The returned string is still only the fan-out result.
            await ServerStateComponentSystem.Reload(SingleComponent<ServerStateComponent>.Instance);

            return result;
        }

        /// <summary>
        /// 重新加载配置
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> ReloadDist(this AdminServerComponent self, int distId)
        {
            // A non-positive dist id means every dist.
            if (distId <= 0)
                return ReloadDist(self);
            else
                return SendDist(self, distId, AdminOper.Reload);
        }

        /// <summary>
        /// 重新加载配置
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> ReloadDist(this AdminServerComponent self)
        {
            return SendDists(self, AdminOper.Reload);
        }
        #endregion

        #region 设置服务器状态
        /// <summary>
        /// 设置服务器状态（全局）
        /// </summary>
        /// <param name="self"></param>
        /// <param name="state">状态(ServerState)</param>
        public static ETTask<string> SetState(this AdminServerComponent self, int appId, int state)
        {
            return Send(self, appId, AdminOper.SetState, new DData("state", state));
        }

        /// <summary>
        /// 设置服务器状态（全局）
        /// </summary>
        /// <param name="self"></param>
        /// <param name="state">ServerState.Normal = 0 正常
        ///                     ServerState.Opening = 1 预约新区
        ///                     ServerState.Maintain = 2 维护
        ///                     ServerState.StopService = 3 停服维修能
        /// </param>
        public static ETTask<string> SetState(this AdminServerComponent self, AppType appType, int state)
        {
            return Send(self, appType, AdminOper.SetState, new DData("state", state));
        }

        /// <summary>
        /// 设置区服状态
        /// </summary>
        /// <param name="self"></param>
        /// <param name="state">ServerState.Normal = 0 正常
        ///                     ServerState.Opening = 1 预约新区
        ///                     ServerState.Maintain = 2 维护
        ///                     ServerState.StopService = 3 停服维修能
        /// </param>
        public static ETTask<string> SetDistState(this AdminServerComponent self, int distId, int state)
        {
            // A non-positive dist id applies the state to every dist.
            if (distId <= 0)
                return SetDistState(self, state);
            else
                return SendDist(self, distId, AdminOper.SetState, new DData("state", state));
        }

        /// <summary>
        /// 设置服务器状态（全局）
        /// </summary>
        /// <param name="self"></param>
        /// <param name="state">ServerState.Normal = 0 正常
        ///                     ServerState.Opening = 1 预约新区
        ///                     ServerState.Maintain = 2 维护
        ///                     ServerState.StopService = 3 停服维修能
        /// </param>
        public static ETTask<string> SetDistState(this AdminServerComponent self, int state)
        {
            return SendDists(self, AdminOper.SetState, new DData("state", state));
        }
        #endregion

        #region 重启停机
        /// <summary>
        /// 关闭指定服务器
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> Shutdown(this AdminServerComponent self, int appId)
        {
            // A non-positive app id shuts down all servers in the staged order below.
            if (appId <= 0)
                return Shutdown(self);
            else
                return Send(self, appId, AdminOper.Shutdown);
        }

        /// <summary>
        /// 关闭指定类型服务器
        /// </summary>
        /// <param name="self"></param>
        /// <param name="appType"></param>
        public static ETTask<string> Shutdown(this AdminServerComponent self, AppType appType)
        {
            return Send(self, appType, AdminOper.Shutdown);
        }

        /// <summary>
        /// 关闭全部服务器
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<string> Shutdown(this AdminServerComponent self)
        {
            // When this process runs as AllServer, the full shutdown does nothing and returns
            // null.
            if (App.AppType == AppType.AllServer)
                return null;

            var list = App.Config.ManagerServer.GetAll(false);

            Log.Info("设置服务器状态。");
            // State 2 is Maintain per the SetState documentation. Its result is ignored and
            // shutdown proceeds regardless of failures.
            await Send(self, list, AdminOper.SetState, new DData("state", 2));
            Log.Info("开始关闭服务器。");

            // Each type is awaited before the next, so game servers stop first and Mongo servers
            // last. A type with no configured servers only logs a warning, and the sequence
            // continues.
            await Shutdown(self, AppType.GameServer);
            Log.Info("GameServer全部关闭。");
            await Shutdown(self, AppType.LoginServer);
            Log.Info("LoginServer全部关闭。");
            await Shutdown(self, AppType.CrossServer);
            Log.Info("CrossServer全部关闭");
            await Shutdown(self, AppType.RegionServer);
            Log.Info("RegionServer全部关闭");
            await Shutdown(self, AppType.BattleServer);
            Log.Info("BattleServer全部关闭");
            await Shutdown(self, AppType.ChargeServer);
            Log.Info("ChargeServer全部关闭。");
            await Shutdown(self, AppType.ProxyServer);
            Log.Info("ProxyServer全部关闭。");
            await Shutdown(self, AppType.AccountServer);
            Log.Info("AccountServer全部关闭。");
            await Shutdown(self, AppType.DistServer);
            Log.Info("DistServer全部关闭。");
            await Shutdown(self, AppType.CenterServer);
            Log.Info("CenterServer全部关闭。");
            await Shutdown(self, AppType.MongoServer);
            Log.Info("MongoServer全部关闭。");
            return null;
        }

        /// <summary>
        /// 关区服
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> ShutdownDist(this AdminServerComponent self, int distId)
        {
            if (distId <= 0)
                return ShutdownDist(self);
            else
                return SendDist(self, distId, AdminOper.Shutdown);
        }

        /// <summary>
        /// 关区服
        /// </summary>
        /// <param name="self"></param>
        public static ETTask<string> ShutdownDist(this AdminServerComponent self)
        {
            return SendDists(self, AdminOper.Shutdown);
        }
        #endregion
    }
}
