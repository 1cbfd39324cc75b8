/*
 * Runs a game-service request on the game server, which is the call that
 * AreaServiceRelayRequestHandler sends to each dist. After the readiness check, it looks up the
 * proxy in PlayServiceComponent, decodes the data, invokes the message id, and sends back the
 * serialized result. A missing proxy gives Server_Game_Service_Error, and any exception gives
 * Server_Error.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 游戏服务器服务请求
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class GameServiceRequestHandler : AMRpcHandler<GameServiceRequest, InnerResponse>
    {
        protected override async ETTask Run(Session session, GameServiceRequest request, InnerResponse response, Action reply)
        {
            if (!App.IsReady && App.AppType != AppType.AllServer)
            {
                response.Data = InnerCommand.Server_Maintain;
                reply();
                return;
            }
            var proxy = SingleComponent<PlayServiceComponent>.Instance.GetProxy(request.Service);
            if (proxy == null)
            {
                response.Data = InnerCommand.Server_Game_Service_Error;
                reply();
                return;
            }
            try
            {
                var msgId = request.MsgId;
                var args = DData.FromBytes(request.Data);
                var result = await proxy.Invoke(msgId, args);
                // These bytes become the InnerResponse.Data that the relaying region server
                // decodes for this dist.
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
