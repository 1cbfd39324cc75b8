/*
 * Singleton component that holds play-service state: four int-keyed tables of proxy types,
 * services, proxies and handlers, plus a chained timer. It has no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class PlayServiceComponent : SingleComponent<PlayServiceComponent>
    {
        public Dictionary<int, Type> ProxyTypes = new Dictionary<int, Type>();
        public Dictionary<int, IPlayService> Services = new Dictionary<int, IPlayService>();
        public Dictionary<int, IPlayServiceProxy> Proxys = new Dictionary<int, IPlayServiceProxy>();
        public Dictionary<int, IPlayServiceProxy> Handlers = new Dictionary<int, IPlayServiceProxy>();
        public ChainTimer AreaTrainTimer; //区段培养计时器
    }
}
