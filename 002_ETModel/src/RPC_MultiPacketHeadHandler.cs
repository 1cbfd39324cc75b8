/*
 * Routes an incoming multi-packet head on any server type to the network's multi-packet handler,
 * if one is set, to begin reassembly.
 */
namespace ETModel
{
    [MessageHandler(AppType.AllServer)]
    public class RPC_MultiPacketHeadHandler : AMHandler<RPC_MultiPacketHead>
    {
        protected override async ETTask Run(Session session, RPC_MultiPacketHead message)
        {
            session.Network.MultiPacketHandler?.Receive(session, message.Length, message.Times, message.Data);
            await ETTask.CompletedTask;
        }
    }
}
