/*
 * Answers an M2A_Ping RPC with the current state reported by ServerStateComponent.GetState, and
 * changes nothing.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class M2A_PingHandler: AMRpcHandler<M2A_Ping, A2M_Ping>
    {
        protected override async ETTask Run(Session session, M2A_Ping request, A2M_Ping response, Action reply)
        {
            response.State = SingleComponent<ServerStateComponent>.Instance.GetState();
            reply();
            await ETTask.CompletedTask;
        }
    }
}
