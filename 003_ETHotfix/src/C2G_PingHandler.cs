/*
 * Answers a client ping with the server's real time in milliseconds from DateMgr.Game, without
 * reading or changing other state.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.GameServer)]
    public class C2G_PingHandler : AMRpcHandler<C2G_Ping, G2C_Ping>
    {
        protected override async ETTask Run(Session session, C2G_Ping request, G2C_Ping response, Action reply)
        {
            response.Time = DateMgr.Game.GetRealMillisecond();
            reply();
            await ETTask.CompletedTask;
        }
    }
}
