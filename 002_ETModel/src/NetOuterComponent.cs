/*
 * Connects outer sessions and checks a handshake. The client side sends OuterAuth with a random
 * id, the current game time and a checksum; Auth(id, time, checksum) rebuilds that checksum from
 * the same inputs and compares. WaitAuth attaches an AuthComponent to a session.
 */
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
    public class NetOuterComponent : NetworkComponent
    {
        public NetworkProtocol Protocol = NetworkProtocol.TCP;
        
        public Session Connect(string address)
        {
            Session session = Create(address);
            Auth(session);
            return session;
        }
        
        public Session Connect(IPEndPoint ipEndPoint)
        {
            Session session = Create(ipEndPoint);
            Auth(session);
            return session;
        }

        public async ETTask<Session> ConnectAsync(string hostOrAddressPort)
        {
            if (Protocol == NetworkProtocol.WebSocket)
            {
                return this.Connect(hostOrAddressPort);
            }
            
            // Splits at the last colon, so "localhost:10002" gives host "localhost" and port
            // 10002; with no colon, Substring(0, -1) throws, and a non-numeric port makes
            // int.Parse throw.
            int index = hostOrAddressPort.LastIndexOf(':');
            string host = hostOrAddressPort.Substring(0, index);
            int port = int.Parse(hostOrAddressPort.Substring(index + 1));
            
            var addressers = await Dns.GetHostAddressesAsync(host);
            // Only the first resolved address is used, and an empty result throws.
            var session = Create(NetworkHelper.ToIPEndPoint(addressers[0], port));
            Auth(session);
            return session;
        }

        private void Auth(Session session)
        {
            if (session.IsDisposed) return;

            OuterAuth outerAuth = new OuterAuth();
            outerAuth.Id = RandomX.I.Next();
            outerAuth.Time = DateMgr.Game.Now;
            // Auth below calls RandomX.Get with the same id, so the checksums match only if both
            // ends draw the same first Next() value from it.
            using (var random = RandomX.Get(outerAuth.Id))
            {
                outerAuth.Checksum = Security.MakeChecksum(outerAuth.Id, outerAuth.Time, random.Next(), "CHECKSUM_SECRET");
            }

            session.Send(outerAuth);
        }

        public override bool Auth(int id, long time, string checksum)
        {
            using (var random = RandomX.Get(id))
            {
                var checksumServer = Security.MakeChecksum(id, time, random.Next(), "CHECKSUM_SECRET");
                return checksumServer == checksum;
            }
        }
        
        protected override void WaitAuth(Session session)
        {
            //为当前Session添加Auth验证组件。
            session.AddComponent<AuthComponent, int>(45);
        }
    }
}
