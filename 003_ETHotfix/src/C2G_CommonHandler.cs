/*
 * Handles a client's generic command on the game server. The request is refused while the server
 * state is not normal. Otherwise the proto payload is decoded, and the command is queued on the
 * player's dispatch so that RoleCommandSystem.ProcessCommand runs it. That method receives reply
 * and answers the client itself.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.GameServer)]
    public class C2G_CommonHandler : AMRpcHandler<C2G_Common, G2C_Common>
    {
        protected override async ETTask Run(Session session, C2G_Common request, G2C_Common response, Action reply)
        {
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                response.Data = ResponseUtil.Maintain;
                reply();
                return;
            }

            // The message id is narrowed to ushort before the command lookup. The looked-up name
            // is used only in logs and traces.
            var msgId = (ushort) request.MsgId;
            var msgName = RoleCommandSystem.GetName(SingleComponent<CommandComponent>.Instance, msgId);
            DData data = null;
            try
            {
                data = DData.FromProtoBytes(request.Data);
            }
            catch (Exception e)
            {
                Log.Error($"解析玩家({RadixHelper.UID(request.ActorId)})指令{msgName}/{msgId}异常，错误日志：{e}");
                // A payload that fails to decode is answered with Data_Error at once and never
                // reaches the player's dispatch.
                response.Data = ResponseUtil.CommonErrorBytes("Data_Error");
                reply();
                return;
            }

            Tracer.Command.Trace("Receive role command({0}) from {1}, with args: {2}", msgId, msgName,
                request.ActorId, data);
            // Reply is not called on this path. It is handed to ProcessCommand inside the callback
            // that Dispatch runs for this actor id.
            await SingleComponent<PlayerComponent>.Instance.Dispatch(request.ActorId, async () =>
            {
                await RoleCommandSystem.ProcessCommand(SingleComponent<CommandComponent>.Instance, session, msgId,
                    data, request, response, reply);
                Tracer.Command.Trace("Finish role command({0}) of {1}, with args: {2}", msgId, msgName,
                    request.ActorId, data);
            }, msgName, 10000);
        }
    }
}
