/*
 * Checks an inner connection's credentials with session.Network.Auth, using id, time and checksum.
 * On success it removes the session's AuthComponent and sends InnerAuthed, so the peer's
 * InnerAuthedHandler removes its own. On failure it calls OnFail, but only if the component is
 * still attached.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class InnerAuthHandler: AMHandler<InnerAuth>
    {
        protected override async ETTask Run(Session session, InnerAuth message)
        {
            if (session.Network.Auth(message.Id, message.Time, message.Checksum))
            {
                session.RemoveComponent<AuthComponent>();
                session.Send(new InnerAuthed(), true);
            }
            else
            {
                var authComponent = session.GetComponent<AuthComponent>();
                if (authComponent == null)
                {
                    return;
                }
                authComponent.OnFail();
            }
            await ETTask.CompletedTask;
        }
    }
}
