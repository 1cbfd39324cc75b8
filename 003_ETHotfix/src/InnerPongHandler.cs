/*
 * Passes the echoed Value of an InnerPong to the session's PingInnerComponent.Pong. On a session
 * without that component, the pong is ignored.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class InnerPongHandler : AMHandler<InnerPong>
    {
        protected override async ETTask Run(Session session, InnerPong message)
        {
            var pingInnerComponent = session.GetComponent<PingInnerComponent>();
            if (pingInnerComponent == null)
            {
                return;
            }
            pingInnerComponent.Pong(message.Value);
            await ETTask.CompletedTask;
        }
    }
}
