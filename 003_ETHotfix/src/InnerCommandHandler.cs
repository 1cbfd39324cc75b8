/*
 * Runs inner command requests. After the readiness check, it looks up the AInnerCommand for the
 * message id in InnerCommandComponent, decodes the data, and sends back the serialized result of
 * Handle. An unknown id gets Server_Command_Missing, and any exception from decoding or handling
 * gets Server_Error. This handler answers the InnerRequest that RelayRequestHandler forwards.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 响应内部指令请求
    /// </summary>
    [MessageHandler(AppType.AllServer)]
    public class InnerCommandHandler : AMRpcHandler<InnerRequest, InnerResponse>
    {
        protected override async ETTask Run(Session session, InnerRequest request, InnerResponse response, Action reply)
        {
            if (!App.IsReady && App.AppType != AppType.AllServer)
            {
                response.Data = InnerCommand.Server_Maintain;
                reply();
                return;
            }
            var msgId = request.MsgId;
            AInnerCommand command;
            if (!SingleComponent<InnerCommandComponent>.Instance.TryGetValue(msgId, out command))
            {
                // The missing-command code goes back without any decoding, so the payload is never
                // parsed for an unknown id.
                response.Data = InnerCommand.Server_Command_Missing;
                reply();
                return;
            }
            try
            {
                var args = DData.FromBytes(request.Data);
                Tracer.Inner.Trace("Handle inner command({0}), with args: {1}", msgId, args);
                var result = await command.Handle((DData) args);
                response.Data = result.ToBytes();
            }
            catch (Exception e)
            {
                Log.Error(e);
                response.Data = InnerCommand.Server_Error;
            }
            reply();
        }
    }
}
