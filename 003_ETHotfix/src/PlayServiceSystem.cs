/*
 * Builds and drives the game server's play-service proxies, following the region-server version
 * with two additions. For each configured service type it reads the config for this dist. It
 * registers the proxy twice: by Id in Proxys, and by service type in Handlers, the table that
 * GetHandler, Invoke and the area rank handlers route through. Loading also restarts the
 * area-train timer, whose callback keeps the game world's area-train time and level in step with
 * the timer's current start time. Lifecycle calls reach the proxies through MultiTask as on the
 * region side.
 */
using System;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayServiceSystem
    {
        //加载服务
        public static void Load(this PlayServiceComponent self)
        {
            // Same order as the region load, with the area-train timer restarted before the
            // proxies reload.
            self.LoadProxyTypes();
            self.LoadServiceProxy();
            self.LoadServiceTimer();
            self.ReloadServiceProxy();
        }

        //加载代理器类型
        private static void LoadProxyTypes(this PlayServiceComponent self)
        {
            self.ProxyTypes.Clear();
            foreach(Type type in Game.EventSystem.GetTypes(typeof(PlayServiceProxyAttribute)))
            {
                foreach(PlayServiceProxyAttribute attr in type.GetCustomAttributes<PlayServiceProxyAttribute>())
                {
                    if(attr == null) continue;
                    // Only game-server proxy classes register here.
                    if(attr.AppType != AppType.GameServer) continue;
                    self.ProxyTypes.Add(attr.Service, type);
                }
            }
        }

        //加载服务代理器
        private static void LoadServiceProxy(this PlayServiceComponent self)
        {
            self.Proxys.Clear();
            // Both tables are cleared together, so a proxy never stays reachable by service type
            // after it has left the Id table.
            self.Handlers.Clear();
            PlayServiceCategory category = ServerConfigComponent.Instance.Services;
            foreach(int service in category.Services)
            {
                // A service type with no config for this dist is logged and skipped, so it gets no
                // proxy and Invoke answers it with the error response.
                PlayServiceConfig config = category.GetGameService(service, App.DistId);
                if(config == null)
                {
                    Log.Error($"Dist {App.Name}({App.DistId}) not config play service {service}, please check {nameof(PlayServiceConfig)}");
                    continue;
                }

                Type type = self.GetProxyType(config.Service);
                if(type == null)
                {
                    Log.Error($"Can't find game play service proxy of service type {config.Service}");
                    continue;
                }
                APlayServiceProxy proxy = Activator.CreateInstance(type) as APlayServiceProxy;
                proxy.Initialize(config);
                self.Proxys.Add(proxy.Id, proxy);
                // Handlers maps service type to proxy; GetHandler and Invoke read it.
                self.Handlers.Add(proxy.Service, proxy);
            }
        }

        //加载服务定时器
        private static void LoadServiceTimer(this PlayServiceComponent self)
        {
            // Any earlier timer is disposed first, so repeated loads and resets don't keep the old
            // one.
            self.AreaTrainTimer?.Dispose();
            self.AreaTrainTimer = AreaTrainConfig.StartServer(OnAreaTrainTimer);
            // The callback is run once right away, so the game state matches the current period
            // without waiting for the timer to fire.
            OnAreaTrainTimer(self.AreaTrainTimer);
        }

        private static void OnAreaTrainTimer(ChainTimer timer)
        {
            // Only a new start time changes state: the stored time moves to it and the level is
            // reset to CommonConfig.AreaTrainLevel. A call with the same start time, such as the
            // immediate call after a reload within one period, leaves the current level as it is.
            if(GameWorld.I.Game.AreaTrainTime != timer.StartTime)
            {
                GameWorld.I.Game.AreaTrainTime = timer.StartTime;
                GameWorld.I.Game.AreaTrainLevel = CommonConfig.AreaTrainLevel;
            }
        }

        private static void ReloadServiceProxy(this PlayServiceComponent self)
        {
            foreach(IPlayServiceProxy proxy in self.Proxys.Values)
            {
                proxy.Reload();
            }
        }

        //获取服务代理器类型
        public static Type GetProxyType(this PlayServiceComponent self, int service)
        {
            return self.ProxyTypes.GetValue(service);
        }

        //获取服务代理器
        public static IPlayServiceProxy GetProxy(this PlayServiceComponent self, int serviceId)
        {
            return self.Proxys.TryGetValue(serviceId, out IPlayServiceProxy proxy) ? proxy : null;
        }

        public static IPlayServiceProxy GetHandler(this PlayServiceComponent self, int service)
        {
            // Looks up by service type, not by Id, and gives null when no proxy serves that type.
            return self.Handlers.TryGetValue(service, out IPlayServiceProxy proxy) ? proxy : null;
        }

        //获取服务
        public static IPlayService GetService(this PlayServiceComponent self, int serviceId)
        {
            return self.Services.TryGetValue(serviceId, out IPlayService service) ? service : null;
        }

        public static T GetService<T>(this PlayServiceComponent self, int serviceId) where T : IPlayService
        {
            return self.Services.TryGetValue(serviceId, out IPlayService service) ? (T)service : default;
        }

        /// <summary>
        /// Same get-or-create rule as the region version: the first call for an id creates and
        /// stores the service, and a stored service of another type makes the cast throw.
        /// </summary>
        public static T GetOrNewService<T>(this PlayServiceComponent self, int serviceId) where T : IPlayService, new()
        {
            if(!self.Services.TryGetValue(serviceId, out IPlayService service))
            {
                service = new T() { Id = serviceId };
                self.Services[serviceId] = service;
            }
            return (T)service;
        }

        //加载完毕后调用Init使得服务器可用
        public static async ETTask Init(this PlayServiceComponent self)
        {
            // Repeats Load's table and timer setup, but awaits LoadAsync on every proxy instead of
            // calling Reload.
            self.LoadProxyTypes();
            self.LoadServiceProxy();
            self.LoadServiceTimer();
            if(self.Proxys.Count > 0)
            {
                using(MultiTask task = MultiTask.Create())
                {
                    foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                    {
                        task.Add(proxy.LoadAsync());
                    }
                    await task.Run();
                }
            }
        }

        //重载时调用Unload使得服务器不可用并保存数据
        public static async ETTask Unload(this PlayServiceComponent self)
        {
            if(self.Proxys.Count > 0)
            {
                using(MultiTask task = MultiTask.Create())
                {
                    foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                    {
                        task.Add(proxy.UnloadAsync());
                    }
                    await task.Run();
                }
            }
        }

        //根据服务id异步重置服务状态
        public static async ETTask ResetAsync(this PlayServiceComponent self, int[] services)
        {
            // This overload also restarts the area-train timer, which the single-type overload
            // does not do.
            self.LoadServiceTimer();
            using(MultiTask task = MultiTask.Create())
            {
                foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                {
                    if(ListHelper.Contains(services, proxy.Service))
                    {
                        task.Add(proxy.ResetAsync());
                    }
                }
                await task.Run();
            }
        }

        //根据服务类型异步重置服务状态
        public static async ETTask ResetAsync(this PlayServiceComponent self, int service)
        {
            using(MultiTask task = MultiTask.Create())
            {
                foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                {
                    if(proxy.Service == service)
                    {
                        task.Add(proxy.ResetAsync());
                    }
                }
                await task.Run();
            }
        }

        //根据服务类型调用服务处理器
        public static async ETTask<DData> Invoke(this PlayServiceComponent self, int service, ushort msgId, Role role, DData args)
        {
            var proxy = self.GetHandler(service);
            // A service type with no registered proxy gets the common error response instead of an
            // exception.
            if(proxy == null)
            {
                return ResponseUtil.CommonError("Server_Game_Service_Error");
            }

            return await proxy.Invoke(msgId, role, args);
        }
    }
}
