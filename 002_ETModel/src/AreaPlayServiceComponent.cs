/*
 * Single component with three int-keyed tables holding proxy types, play service objects and proxy
 * instances for area play services.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class AreaPlayServiceComponent : SingleComponent<AreaPlayServiceComponent>
    {
        public Dictionary<int, Type> ProxyTypes = new Dictionary<int, Type>();
        public Dictionary<int, IPlayService> Services = new Dictionary<int, IPlayService>();
        public Dictionary<int, IPlayServiceProxy> Proxys = new Dictionary<int, IPlayServiceProxy>();

    }
}
