/*
 * Performs the RPC form of RelayMessageHandler. It forwards MsgId and Data as an InnerRequest to
 * the game server of DistId, where InnerCommandHandler runs it. It then copies that server's
 * Error, Message and Data into the RelayResponse. An unknown dist gets Server_Dist_Null before
 * anything is sent.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.CrossServer)]
    public class RelayRequestHandler: AMRpcHandler<RelayRequest,RelayResponse>
    {
        protected override async ETTask Run(Session session, RelayRequest request, RelayResponse response, Action reply)
        {
            var dConfig = GameServerConfigCategory.Instance.GetDist(request.DistId);
            if (dConfig == null)
            {
                response.Data = InnerCommand.Server_Dist_Null;
                reply();
                return;
            }

            try
            {
                var resp = await App.GetSession(((AServerConfig) dConfig).InnerIPPort).Call(new InnerRequest
                {
                    MsgId = request.MsgId,
                    Data = request.Data,
                });
                response.Error = resp.Error;
                response.Message = resp.Message;
                // Data is taken from the InnerResponse as is, so the caller receives the game
                // server's own codes, including Server_Command_Missing or Server_Maintain.
                response.Data = ((InnerResponse) resp).Data;
            }
            catch (RpcException e)
            {
                // The mapping matches the area relay: a code above 100000 gives Server_Error, and
                // a lower code gives Server_Connect_Fail.
                response.Data =
                    e.Error > 100000 ? InnerCommand.Server_Error : InnerCommand.Server_Connect_Fail;
            }
            catch (Exception e)
            {
                response.Data = InnerCommand.Server_Error;
                Log.Error(e);
            }
            reply();
        }
    }
}
