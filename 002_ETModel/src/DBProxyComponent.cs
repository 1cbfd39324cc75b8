/*
 * Plain state holder: an endpoint, a long cookie, and pending ETTasks keyed by long.
 */
using System.Collections.Generic;
using System.Net;

namespace ETModel
{
    public class DBProxyComponent : Component
    {
        public IPEndPoint Address;
        
        public long Cookie;
        
        public Dictionary<long, ETTask> Tasks = new Dictionary<long, ETTask>();
    }
}
