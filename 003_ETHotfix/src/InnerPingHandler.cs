/*
 * Echoes each InnerPing back as an InnerPong with the same Value, which the peer's
 * InnerPongHandler passes to its PingInnerComponent.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class InnerPingHandler: AMHandler<InnerPing>
    {
        protected override async ETTask Run(Session session, InnerPing message)
        {
            session.Send(new InnerPong {Value = message.Value}, true);
            await ETTask.CompletedTask;
        }
    }
}
