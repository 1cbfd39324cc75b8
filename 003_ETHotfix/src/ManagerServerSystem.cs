/*
 * Keeps the manager server's table of managed servers in step with configuration, Redis and live
 * pings, and answers queries about their state. Awake and Load fill the table from
 * App.Config.ManagerServer.Servers; Awake also starts a scanner whose Scan callback pings every
 * configured server in parallel and stores each reply's state, while Load rebinds that callback.
 * Most query methods first await UpdateDists, which refreshes partition entries from Redis, and
 * then read self.Servers; partition entries are the DistCfg ones. State also arrives pushed
 * through MSG_REPORT_STATE.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Hooks component creation to ManagerServerSystem.Awake.
    /// </summary>
    [ObjectSystem]
	public class ManagerServerAwakeSystem : AwakeSystem<ManagerServerComponent>
	{
		public override void Awake(ManagerServerComponent self)
		{
			ManagerServerSystem.Awake(self);
		}
	}

    /// <summary>
    /// Hooks assembly reload to ManagerServerSystem.Load.
    /// </summary>
    [ObjectSystem]
    public class ManagerServerLoadSystem : LoadSystem<ManagerServerComponent>
    {
        public override void Load(ManagerServerComponent self)
        {
            ManagerServerSystem.Load(self);
        }
    }

    public static partial class ManagerServerSystem
    {
        #region Base

        /// <summary>
        /// Primes partition data from Redis once before use.
        /// </summary>
        public static async ETTask Init(this ManagerServerComponent self)
        {
            await self.UpdateDists();
        }

        public static async ETTask Unload(this ManagerServerComponent self)
        {
            await ETTask.CompletedTask;
        }

        /// <summary>
        /// Callback given to the scanner; starts the ping round as a fire-and-forget coroutine so
        /// the scanner is not blocked.
        /// </summary>
        private static void Scan(this ManagerServerComponent self)
        {
            self.Ping().Coroutine();
        }

        /// <summary>
        /// Adds one ping per configured server to a MultiTask and awaits them together, so one slow
        /// server does not hold up the others being added.
        /// </summary>
        private static async ETVoid Ping(this ManagerServerComponent self)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (AServerConfig config in App.Config.ManagerServer.Servers.Values)
                {
                    task.Add(self.Ping(config));
                }

                await task.Run();
            }
        }

        /// <summary>
        /// A server with no table entry is still pinged, but its reply is discarded because every
        /// state write goes through a null-conditional call.
        /// </summary>
        private static async ETTask Ping(this ManagerServerComponent self, AServerConfig config)
        {
            Session session = App.GetSession(config.InnerIPPort);
            ServerCfg server = self.Get(config.AppIdStr);

            try
            {
                IResponse response = await session.Call(new M2A_Ping(), true);
                // A reply carrying an error code marks the server with state 4.
                if (response.Error != 0)
                {
                    server?.SetState(4);
                    return;
                }

                A2M_Ping ping = response as A2M_Ping;
                server?.SetState(ping.State);
                server = null;
            }
            catch (RpcException)
            {
            	// An RPC failure also marks state 4, looking the entry up again rather than using
            	// the local variable.
            	self.Get(config.AppIdStr)?.SetState(4);
			}
            catch (Exception e)
            {
                // Any other exception is only logged; the server keeps its previous state.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Adds an entry for each configured server not yet in the table and refreshes existing
        /// ones from config; entries no longer in config stay. Lookup uses config.AppIdStr while a
        /// new entry is stored under server.Index, so the two must agree for later loads to reach
        /// Refresh.
        /// </summary>
        private static void LoadServers(this ManagerServerComponent self)
        {
            foreach (AServerConfig config in App.Config.ManagerServer.Servers.Values)
            {
                if (!self.Servers.TryGetValue(config.AppIdStr, out ServerCfg server))
                {
                    server = ServerCfg.Create(config);
                    self.Servers.Add(server.Index, server);
                }
                else
                {
                    server.Refresh(config);
                }
            }
        }
        #endregion

        #region API

        /// <summary>
        /// 获取Manager下管理的部分服
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ServerCfg Get(this ManagerServerComponent self, string appId)
        {
            return self.Servers.GetValue(appId);
        }

        /// <summary>
        /// 分区服
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DistCfg GetDist(this ManagerServerComponent self, string appId)
        {
            // The as-cast gives null for entries that are not partitions.
            return self.Servers.GetValue(appId) as DistCfg;
        }

        /// <summary>
        /// Exports every managed server, partition or not, after a Redis refresh.
        /// </summary>
        public static async ETTask<List<DData>> GetServers(this ManagerServerComponent self)
        {
            await self.UpdateDists();

            List<DData> list = new List<DData>();
            foreach (var one in self.Servers.Values)
            {
                list.Add(one.Export());
            }

            return list;
        }

        public static async ETTask<List<DData>> GetDists(this ManagerServerComponent self)
        {
            await self.UpdateDists();

            List<DData> list = new List<DData>();
            foreach (var one in self.Servers.Values)
            {
                if (one.AppType == AppType.GameServer)
                    list.Add(one.Export());
            }

            return list;
        }

        /// <summary>
        /// Maps a partition number to its config, then to the table entry, and describes that
        /// entry's state; if either lookup fails it returns the fixed fallback text.
        /// </summary>
        private static string InnerGetDistState(this ManagerServerComponent self, int dist)
        {
            GameServerConfig serverConfig = App.Config.ManagerServer.GetDist(dist);
            if (serverConfig != null && self.Servers.TryGetValue(serverConfig.AppIdStr, out ServerCfg serverCfg))
            {
                return ServerState.GetDesc(serverCfg.State);
            }

            return "未配置";
        }

        /// <summary>
        /// 获取分区状态
        /// </summary>
        public static async ETTask<string> GetDistState(this ManagerServerComponent self, int dist)
        {
            await self.UpdateDists();
            return self.InnerGetDistState(dist);
        }

        /// <summary>
        /// 获取分区状态
        /// </summary>
        public static async ETTask<DData> GetDistState(this ManagerServerComponent self, int[] dists)
        {
            await self.UpdateDists();
            DData data = new DData();
            foreach (int server in dists)
            {
                data.Set(server.ToString(), self.InnerGetDistState(server));
            }

            return data;
        }

        /// <summary>
        /// 停服维护中的分区
        /// </summary>
        /// <returns></returns>
        public static async ETTask<DData> GetDisableDists(this ManagerServerComponent self)
        {
            await self.UpdateDists();
            DData data = new DData();

            foreach (var config in self.Servers.Values)
            {
                // Only partition entries with Disable set are listed, as DistId to Name.
                if (config is DistCfg dist && dist.Disable)
                {
                    data.Set(dist.DistId.ToString(), dist.Name);
                }
            }

            return data;
        }

        /// <summary>
        /// 指定服务器状态的分区
        /// </summary>
        public static async ETTask<DData> GetDistsOfState(this ManagerServerComponent self, int state)
        {
            await self.UpdateDists();
            DData data = new DData();

            foreach (var config in self.Servers.Values)
            {
                if (config is DistCfg dist && dist.State == state)
                {
                    data.Set(dist.DistId.ToString(), dist.Name);
                }
            }

            return data;
        }

        /// <summary>
        /// 指定非服务器状态的分区
        /// </summary>
        public static async ETTask<DData> GetDistsNonState(this ManagerServerComponent self, int state)
        {
            await self.UpdateDists();
            DData data = new DData();

            foreach (var config in self.Servers.Values)
            {
                if (config is DistCfg dist && dist.State != state)
                {
                    data.Set(dist.DistId.ToString(), ServerState.GetDesc(dist.State));
                }
            }

            return data;
        }

        /// <summary>
        /// 故障列表
        /// </summary>
        /// <returns></returns>
        public static async ETTask<DData> GetFailDists(this ManagerServerComponent self)
        {
            await self.UpdateDists();
            DData data = new DData();

            foreach (var config in self.Servers.Values)
            {
                // Lists partitions whose state is neither 1 nor 2, with the description of that
                // state.
                if (config is DistCfg dist && dist.State != 1 && dist.State != 2)
                {
                    data.Set(dist.DistId.ToString(), ServerState.GetDesc(dist.State));
                }
            }

            return data;
        }

        public static async ETTask<DData> GetFailServers(this ManagerServerComponent self)
        {
            await self.UpdateDists();
            DData data = new DData();

            foreach (var config in self.Servers.Values)
            {
                if (config.State != 1 && config.State != 2)
                {
                    // Key is the app type and AppId modulo 1000000: a GameServer with AppId
                    // 2000105 gives "GameServer:105".
                    data.Set($"{config.AppType}:{config.AppId % 1000000}", ServerState.GetDesc(config.State));
                }
            }

            return data;
        }

        /// <summary>
        /// Calls the selector on each partition entry after a refresh; the selector runs
        /// synchronously inside the loop.
        /// </summary>
        public static async ETTask ForEach(this ManagerServerComponent self, Action<DistCfg> selector)
        {
            await self.UpdateDists();

            foreach (var config in self.Servers.Values)
            {
                if (config is DistCfg dist)
                {
                    selector(dist);
                }
            }
        }

        /// <summary>
        /// Redis returns partitions keyed by partition number; entries whose number has no config,
        /// or whose config has no table entry, are skipped.
        /// </summary>
        public static async ETTask UpdateDists(this ManagerServerComponent self)
        {
            DData dists = await Redis.GetDists();
            if (dists != null)
            {
                ManagerServerConfig manage = App.Config.ManagerServer;

                foreach (var one in dists)
                {
                    // int.Parse throws on a non-numeric key, and the exception leaves UpdateDists
                    // and any query awaiting it.
                    GameServerConfig config = manage.GetDist(int.Parse(one.Key));
                    if (config != null)
                    {
                        self.Get(config.AppIdStr)?.Refresh(one.Value as DData);
                    }
                }
            }
        }

        /// <summary>
        /// Lets a server push its own state by config id; an unknown id or a missing entry is
        /// ignored and the call still answers success.
        /// </summary>
        public static async ETTask<DData> MSG_REPORT_STATE(this ManagerServerComponent self, DData args)
        {
            AServerConfig serverConfig = App.Config.ManagerServer.Get(args.QueryInt("id"));
            if (serverConfig != null)
            {
                self.Get(serverConfig.AppIdStr)?.SetState(args.QueryInt("state"));
            }

            return await ResponseUtil.SuccessTask();
        }

        #endregion

        /// <summary>
        /// Takes the servers of the manager's config and pings them every 5 seconds for their state.
        /// </summary>
        public static void Awake(this ManagerServerComponent self)
        {
            self.LoadServers();
            // The scanner is kept on the component so Load can swap its callback instead of
            // creating a second scanner.
            self.Scanner = Scanner.Delay(5000, 5, self.Scan, nameof(ManagerServerComponent));
        }

        /// <summary>
        /// After a reload the config's servers are taken again and the ping is this assembly's.
        /// </summary>
        public static void Load(this ManagerServerComponent self)
        {
            self.LoadServers();
            // Null-conditional, so a component whose Awake never set a scanner only reloads its
            // server table.
            self.Scanner?.Set(self.Scan);
        }
    }
}
