/*
 * Builds and drives the region server's play-service proxies. Loading first collects the proxy
 * classes marked with PlayServiceProxyAttribute for the region server, keyed by service type. It
 * then creates one proxy for each area service configured for this app and keys it by the proxy's
 * Id. Init, Unload, Ready and the two ResetAsync overloads pass one call to all matching proxies,
 * running the asynchronous ones together through MultiTask and waiting for all of them. A separate
 * Services table keeps play-service objects by id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Connects the component's load event to the Load extension below.
    /// </summary>
    [ObjectSystem]
    public class AreaPlayServiceLoadSystem : LoadSystem<AreaPlayServiceComponent>
    {
        public override void Load(AreaPlayServiceComponent self)
        {
            self.Load();
        }
    }

    public static partial class PlayServiceSystem
    {
        //加载服务
        public static void Load(this AreaPlayServiceComponent self)
        {
            // The type table must be filled before the proxies are built, because LoadServiceProxy
            // looks up each class in it; Reload is then called on each new proxy.
            self.LoadProxyTypes();
            self.LoadServiceProxy();
            self.ReloadServiceProxy();
        }

        //加载代理器类型
        private static void LoadProxyTypes(this AreaPlayServiceComponent self)
        {
            // Cleared first so a repeated load starts from an empty table.
            self.ProxyTypes.Clear();
            foreach(Type type in Game.EventSystem.GetTypes(typeof(PlayServiceProxyAttribute)))
            {
                foreach(PlayServiceProxyAttribute attr in type.GetCustomAttributes<PlayServiceProxyAttribute>())
                {
                    if(attr == null) continue;
                    // Attributes for other app types are skipped, so game-server proxy classes
                    // never register here.
                    if(attr.AppType != AppType.RegionServer) continue;
                    self.ProxyTypes.Add(attr.Service, type);
                }
            }
        }

        //加载服务代理器
        private static void LoadServiceProxy(this AreaPlayServiceComponent self)
        {
            // The old proxies are dropped before the configured ones are recreated; a null service
            // list leaves the table empty.
            self.Proxys.Clear();
            IEnumerable<PlayServiceConfig> services = ServerConfigComponent.Instance.Services.GetAreaServices(App.AppId);
            if(services != null)
            {
                foreach(PlayServiceConfig config in services)
                {
                    Type type = self.GetProxyType(config.Service);
                    // A service with no matching proxy class is logged and skipped, and the other
                    // services still load.
                    if(type == null)
                    {
                        Log.Error($"Can't find area play service proxy of service type {config.Service}");
                        continue;
                    }
                    APlayServiceProxy proxy = Activator.CreateInstance(type) as APlayServiceProxy;
                    proxy.Initialize(config);
                    // The proxy is keyed by its Id, which is read only after Initialize has run
                    // with the config.
                    self.Proxys.Add(proxy.Id, proxy);
                }
            }
        }

        private static void ReloadServiceProxy(this AreaPlayServiceComponent self)
        {
            foreach(IPlayServiceProxy proxy in self.Proxys.Values)
            {
                proxy.Reload();
            }
        }

        //获取服务代理器类型
        public static Type GetProxyType(this AreaPlayServiceComponent self, int service)
        {
            return self.ProxyTypes.GetValue(service);
        }

        //获取服务代理器
        public static IPlayServiceProxy GetProxy(this AreaPlayServiceComponent self, int serviceId)
        {
            return self.Proxys.TryGetValue(serviceId, out IPlayServiceProxy proxy) ? proxy : null;
        }

        public static T GetProxy<T>(this AreaPlayServiceComponent self, int serviceId) where T : class, IPlayServiceProxy
        {
            // Unlike GetService<T>, a stored proxy of another type gives null here through the as
            // cast.
            return self.Proxys.TryGetValue(serviceId, out IPlayServiceProxy proxy) ? proxy as T : default;
        }

        //获取服务
        public static IPlayService GetService(this AreaPlayServiceComponent self, int serviceId)
        {
            return self.Services.TryGetValue(serviceId, out IPlayService service) ? service : null;
        }

        public static T GetService<T>(this AreaPlayServiceComponent self, int serviceId) where T : IPlayService
        {
            // The direct cast throws InvalidCastException when the stored service is not a T.
            return self.Services.TryGetValue(serviceId, out IPlayService service) ? (T)service : default;
        }

        /// <summary>
        /// Creates the service on its first request, sets its Id and stores it, so later calls for
        /// the same id return that same object.
        /// </summary>
        public static T GetOrNewService<T>(this AreaPlayServiceComponent self, int serviceId) where T : IPlayService, new()
        {
            if(!self.Services.TryGetValue(serviceId, out IPlayService service))
            {
                service = new T() { Id = serviceId };
                self.Services[serviceId] = service;
            }
            return (T)service;
        }

        //加载完毕后调用Init使得服务器可用
        public static async ETTask Init(this AreaPlayServiceComponent self)
        {
            // Rebuilds the tables as Load does, but calls LoadAsync instead of Reload and returns
            // only after every proxy has finished.
            self.LoadProxyTypes();
            self.LoadServiceProxy();
            // With no proxies, no MultiTask is created.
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
        public static async ETTask Unload(this AreaPlayServiceComponent self)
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

        //加载完毕后调用Ready启动服务
        public static void Ready(this AreaPlayServiceComponent self)
        {
            if(self.Proxys.Count > 0)
            {
                foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                {
                    // Start is called on each proxy in turn, and nothing is awaited.
                    proxy.Start();
                }
            }
        }

        //根据服务id异步重置服务状态
        public static async ETTask ResetAsync(this AreaPlayServiceComponent self, int[] services)
        {
            using(MultiTask task = MultiTask.Create())
            {
                foreach(IPlayServiceProxy proxy in self.Proxys.Values)
                {
                    // The array holds service types, which are matched against each proxy's
                    // Service; proxies of other types are left alone.
                    if(ListHelper.Contains(services, proxy.Service))
                    {
                        task.Add(proxy.ResetAsync());
                    }
                }
                await task.Run();
            }
        }

        //根据服务类型异步重置服务状态
        public static async ETTask ResetAsync(this AreaPlayServiceComponent self, int service)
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
    }
}
