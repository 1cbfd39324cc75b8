/*
 * Opens WebSocket sessions to outer hosts and authenticates them with a checksum handshake.
 * Connect and ConnectAsync create a session and immediately send an OuterAuth message. The public
 * Auth checks such a message by rebuilding the checksum from a random value seeded with the id,
 * and WaitAuth gives incoming sessions 45 seconds to authenticate.
 */
namespace ETModel
{
    public class WebOuterComponent : NetworkComponent
    {
        public readonly NetworkProtocol Protocol = NetworkProtocol.WebSocket;
        
        public Session Connect(string hostOrAddressPort)
        {
            Session session = this.Create(hostOrAddressPort);
            this.Auth(session);
            return session;
        }

		public async ETTask<Session> ConnectAsync(string hostOrAddressPort)
		{
			Session session = this.Create("ws://" + hostOrAddressPort);
			this.Auth(session);
			await ETTask.CompletedTask;
			return session;
		}

        private void Auth(Session session)
        {
            if (session.IsDisposed)
            {
                return;
            }

            OuterAuth auth = new OuterAuth();
            auth.Id = RandomX.I.Next();
            auth.Time = DateMgr.Game.Now;
            using (RandomX random = RandomX.Get(auth.Id))
            {
                auth.Checksum = Security.MakeChecksum(auth.Id, auth.Time, random.Next(), "<outer-auth-salt>");
            }
            
            session.Send(auth);
        }
        
        public override bool Auth(int id, long time, string checksum)
        {
            // Seeding with the received id reproduces the sender's random value, so a checksum
            // matches only when id, time and string agree.
            using (RandomX random = RandomX.Get(id))
            {
                return Security.MakeChecksum(id, time, random.Next(), "<outer-auth-salt>") == checksum;
            }
        }

        protected override void WaitAuth(Session session)
        {
            session.AddComponent<AuthComponent, int>(45); // 设置45s内必须认证
        }
    }
}
