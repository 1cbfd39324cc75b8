/*
 * Checks an outer connection's credentials the same way InnerAuthHandler does. On success it only
 * removes the AuthComponent and sends no acknowledgement. On failure it calls OnFail if the
 * component is still attached.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class OuterAuthHandler: AMHandler<OuterAuth>
    {
        protected override async ETTask Run(Session session, OuterAuth message)
        {
            if (session.Network.Auth(message.Id, message.Time, message.Checksum))
            {
                session.RemoveComponent<AuthComponent>();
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
