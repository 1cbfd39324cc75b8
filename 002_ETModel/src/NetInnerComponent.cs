/*
 * Tracks inner-network sessions by remote endpoint so each address reuses one session, and runs a
 * checksum handshake with peers that are not local. Get creates and caches a session on a miss,
 * then sends an InnerAuth message. Remove clears the endpoint entry only when it still points at
 * the session being removed. WaitAuth and the public Auth handle the receiving side, and both
 * sides must compute the checksum from the same id, time, seeded random value and string.
 */
using System.Collections.Generic;
using System.Net;

namespace ETModel
{
    public class NetInnerComponent: NetworkComponent
    {
        public readonly Dictionary<IPEndPoint, Session> EP2Sessions = new Dictionary<IPEndPoint, Session>();

        public override void Remove(long id)
        {
            Session session = this.Get(id);
            if (session == null)
            {
                return;
            }

            // Another session may have taken this address since, so the map entry is dropped only
            // if its Id matches, and a newer session stays reachable.
            if (this.EP2Sessions.TryGetValue(session.RemoteAddress, out Session tSession))
            {
                if (tSession.Id == id)
                {
                    this.EP2Sessions.Remove(session.RemoteAddress);
                }
            }
            
            base.Remove(id);
        }

        public override Session Get(IPEndPoint ipEndPoint)
        {
            if (this.EP2Sessions.TryGetValue(ipEndPoint, out Session session)) return session;

            session = Create(ipEndPoint);

            // A session that reports an error is returned but not cached, so the next Get for that
            // endpoint tries again.
            if (session.Error == 0)
            {
                this.EP2Sessions[ipEndPoint] = session;
            }

            this.Auth(session);

            return session;
        }

        private void Auth(Session session)
        {
            if (session.IsDisposed)
            {
                return;
            }

            if (App.IsLocalAddress(session))
            {
                return;
            }

            InnerAuth auth = new InnerAuth();
            auth.Id = RandomX.I.Next();
            auth.Time = DateMgr.Game.Now;
            // The random stream is seeded with auth.Id, so the verifying Auth can regenerate the
            // same number from the id alone.
            using (RandomX random = RandomX.Get(auth.Id))
            {
                auth.Checksum = Security.MakeChecksum(auth.Id, auth.Time, random.Next(), "<inner-auth-salt>");
            }
            
            session.AddComponent<AuthComponent>();
            session.Send(auth);
        }

        protected override void WaitAuth(Session session)
        {
            if (App.IsLocalAddress(session))
            {
                return;
            }
            session.AddComponent<AuthComponent>();
        }


        public override bool Auth(int id, long time, string checksum)
        {
            using (RandomX random = RandomX.Get(id))
            {
                return Security.MakeChecksum(id, time, random.Next(), "<inner-auth-salt>") == checksum;
            }
        }
    }
}
