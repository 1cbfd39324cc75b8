/*
 * Serves the dist-selection HTTP endpoints under /Dist/: login history with dist lists, roles
 * grouped by login server, the full dist list, quick login forwarded to a login server, and the
 * check that gates entering a dist. Each endpoint that reads request data answers Data_Error when
 * that data is missing. Each endpoint turns an exception from Redis or an inner call into
 * Server_Error after logging it. CheckLogin runs a Redis Lua script, then applies blacklist,
 * whitelist, maintenance and full-dist rules to the script's result code.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// HTTP分服器
    /// </summary>
    [HttpHandler(AppType.DistServer, "/Dist/")]
    public class HttpDistServer: AHttpHandler
    {
        /// <summary>
        /// Passed as KEYS to the check-login script, whose KEYS[1] is the hash it reads each dist
        /// record from, keyed by dist id.
        /// </summary>
        private static readonly string[] lua_LoginKeys = new []
        {
            App.LOGIN_DIST()
        };

        private DData Error(string msg)
        {
            return ResponseUtil.CommonError(msg);
        }
        
        private DData Error(string msg, int code)
        {
            return ResponseUtil.CommonError(msg, code);
        }
        
        #region Dist
        
        /// <summary>
        /// 历史登陆服
        /// </summary>
        [Get]
        [Post]
        public async ETTask<DData> LoadHistory(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData args = await GetRequestDataAsync(request);
            if (args == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var account = args.QueryString("account");
            if (string.IsNullOrEmpty(account))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData result = new DData(3);
            try
            {
                DData history = await Redis.GetHistory(account);
                result.Set("history", history);
                Sample(profiler, "GetHistory");
                // With a history, dist info is fetched only for the dist ids the account has
                // logged into; for example, history keys "3" and "7" fetch just those two dists.
                // Otherwise the whole dist list is returned.
                if (history != null && history.Count > 0)
                {
                    var dists = await Redis.GetDists(history.Keys.ToArray());
                    result.Set("dists", dists);
                }
                else
                {
                    DData dists = await Redis.GetDists();
                    result.Set("dists", dists);
                }
                Sample(profiler, "GetDists");
                // The white flag is added only when whitelisted dists are enabled, so a client may
                // receive no white key at all.
                if (App.EnableWhiteDist)
                {
                    result.Set("white", SingleComponent<WhiteListComponent>.Instance.IsWhiteUser(account));
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Error("Server_Error");
            }
            return result;
        }
        
        /// <summary>
        /// 历史角色显示
        /// </summary>
        [Get]
        [Post]
        public async ETTask<DData> LoadRoles(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData args = await GetRequestDataAsync(request);
            if (args == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var account = args.QueryString("account");
            if (string.IsNullOrEmpty(account))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData result = new DData();
            try
            {
                DData history = await Redis.GetHistory(account);
                Sample(profiler, "GetHistory");
                if (history != null && history.Count > 0)
                {
                    // History keys are dist ids held as strings, and int.Parse throws on a
                    // non-numeric key, which ends in Server_Error. Dists with no game server
                    // config are dropped. The rest are grouped by login server, so each login
                    // server is asked once for all of its dists.
                    var servers = history.Keys.Select((v) => { return int.Parse(v); })
                        .Where((x) => (GameServerConfigCategory.Instance.GetDist(x) != null))
                        .GroupBy((v) => GameServerConfigCategory.Instance.GetDist(v).LoginServer);
                    using (MultiTask task = MultiTask.Create())
                    {
                        foreach (var group in servers)
                        {
                            // All role requests run concurrently and share one result object; each
                            // reply is merged in as it arrives.
                            task.Add(SendRoleReq(group.Key, result, new DData("list", group, "account", account)));
                        }
                        await task.Run();
                    }
                    Sample(profiler, "LoadRoles");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Error("Server_Error");
            }
            return result;
        }
        
        /// <summary>
        /// 刷新分服
        /// </summary>
        [Get]
        [Post]
        public async ETTask<DData> RefreshDists(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                DData result = await Redis.GetDists();
                Sample(profiler, "RefreshDists");
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Error("Server_Error");
            }
        }
        
        /// <summary>
        /// 快捷登陆
        /// </summary>
        [Get]
        [Post]
        public async ETTask<DData> LoginUser(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData args = await GetRequestDataAsync(request);
            if (args == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            try
            {
                // The target login server is chosen by Select with RandomX.I. The request data is
                // forwarded unchanged as inner command 4015, and its reply is returned as is.
                var config = LoginServerConfigCategory.Instance.Select(RandomX.I);
                return await InnerCommand.Send(config.InnerIPPort, 4015, args);
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Error("Server_Error");
            }
        }
        
        #endregion

        #region 登陆

        /// <summary>
        /// Sends one login server the dist list and the account as inner command 4010, and copies
        /// the reply's fields into the shared result only on success. A failed reply is dropped
        /// without an error, so the caller still returns whatever the other servers supplied.
        /// </summary>
        internal static async ETTask SendRoleReq(AServerConfig config, DData result, DData data)
        {
            DData ret = await InnerCommand.Send(config.InnerIPPort, 4010, data);
            if (ErrType.IsSuccess(ret))
            {
                result.Copy(ret);
            }
        }
        
        [Get]
        [Post]
        public async ETTask<DData> CheckLogin(HttpListenerRequest request, CpuProfiler profiler)
        {
            // Blacklisted IPs are rejected before the request body is read.
            IPAddress ip = request.RemoteEndPoint.Address;
            if (SingleComponent<WhiteListComponent>.Instance.IsBlackIP(ip))
            {
                return Error("User_Ip_Blocked");
            }
            DData args = await GetRequestDataAsync(request);
            if (args == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var account = args.QueryString("account");
            if (string.IsNullOrEmpty(account))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var dist = args.QueryInt("dist");
            long ret = 0;
            try
            {
                string history = App.LOGIN_HISTORY(account);
                // Order matters: the script reads ARGV[1] as the account's login history hash,
                // ARGV[2] as the dist id, and ARGV[3] as the register limit used when the dist
                // record sets none.
                string[] argv = new string[]
                {
                    history,
                    dist.ToString(),
                    App.MaxRegisterText
                };
                ret = await Redis.DIST.EvalAsIntAsync("RedisLua_DistCheckLogin", lua_LoginKeys, argv);
                Sample(profiler, "CheckLogin");
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Error("Server_Error");
            }

            if (Tracer.Http.EnableCheckLogin)
            {
                Log.Info($"{account}/{ip} {"CheckLogin"} {dist} with result {ret}");
            }
            // Codes below CODE_SUCC are dist states that the script passes straight through. A
            // code of 101 (dist missing), or any other code above 100 except CODE_FULL, ends in
            // Server_Dist_Error.
            if (ret != RedisLua_DistCheckLogin.CODE_SUCC)
            {
                if (ret < RedisLua_DistCheckLogin.CODE_SUCC)
                {
                    bool allow = false;
                    // Only state 2 can be bypassed, by a whitelisted account or a whitelisted IP.
                    // Every other non-success state blocks with the maintenance tip, or with
                    // Server_Dist_Maintain when no tip is configured.
                    if (ret == 2)
                    {
                        if (SingleComponent<WhiteListComponent>.Instance.IsWhiteUser(account))
                        {
                            allow = true;
                        }
                        if (SingleComponent<WhiteListComponent>.Instance.IsWhiteIP(ip))
                        {
                            allow = true;
                        }
                    }
                    if (!allow)
                    {
                        if (!string.IsNullOrEmpty(App.MaintainTips))
                        {
                            return Error(App.MaintainTips);
                        }
                        else
                        {
                            return Error("Server_Dist_Maintain");
                        }
                    }
                }
                else if (ret == RedisLua_DistCheckLogin.CODE_FULL)
                {
                    // Whitelisted accounts may still enter a full dist. Others get
                    // Server_Dist_Full with the current dist list attached; a failure while
                    // fetching that list is only logged, and the error is still returned.
                    if (!SingleComponent<WhiteListComponent>.Instance.IsWhiteUser(account))
                    {
                        DData result = Error("Server_Dist_Full");
                        try
                        {
                            DData dists = await Redis.GetDists();
                            if (dists != null)
                            {
                                result.Set("dists", dists);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(e);
                        }
                        return result;
                    }
                }
                else
                {
                    // 未知错误
                    return Error("Server_Dist_Error");
                }
            }
            // This is reached on success or on a permitted bypass. The dist must still have a game
            // server config in order to answer with its login server's encrypted address and the
            // encrypted domain proxy.
            GameServerConfig server = GameServerConfigCategory.Instance.GetDist(dist);
            if (server == null)
            {
                return Error("Server_Dist_Error");
            }
            return new DData("address", server.LoginServer.EncryptAddress, "domain", SingleComponent<VersionComponent>.Instance.EncryptDomainProxy);
        }
        #endregion
        
        #region 辅助
        
        /// <summary>
        /// Each helper reads the singleton DistServerComponent, so it needs that component to have
        /// awoken and built its Reader and Writer executors.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private ETTask<CorWorker> TakeReader(string name)
        {
            return SingleComponent<DistServerComponent>.Instance.Reader.Wait(name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private ETTask<CorWorker> TakeWriter(string name)
        {
            return SingleComponent<DistServerComponent>.Instance.Writer.Wait(name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private string SnapshotReader()
        {
            return SingleComponent<DistServerComponent>.Instance.Reader.Snapshot();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private string SnapshotWriter()
        {
            return SingleComponent<DistServerComponent>.Instance.Writer.Snapshot();
        }
        
        #endregion
    }
}
