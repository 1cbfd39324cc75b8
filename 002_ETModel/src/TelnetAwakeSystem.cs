/*
 * Hooks TelnetComponent's awake step, passing the IPEndPoint given at awake on to
 * TelnetComponent.Awake.
 */
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
    [ObjectSystem]
    public class TelnetAwakeSystem : AwakeSystem<TelnetComponent, IPEndPoint>
    {
        public override void Awake(TelnetComponent self, IPEndPoint iPEndPoint)
        {
            self.Awake(iPEndPoint);
        }
    }
}
