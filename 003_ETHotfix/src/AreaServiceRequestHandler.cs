/*
 * Runs an area-service call locally on the region server. After the readiness check, it looks up
 * the proxy for the service name, decodes the request bytes into DData, invokes the message id,
 * and sends back the serialized result. An exception from decoding or invocation is logged and
 * answered with Server_Error.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.RegionServer)]
    public class AreaServiceRequestHandler : AMRpcHandler<AreaServiceRequest, InnerResponse>
    {
        protected override async ETTask Run(Session session, AreaServiceRequest request, InnerResponse response, Action reply)
        {
            if (!App.IsReady && App.AppType != AppType.AllServer)
            {
                response.Data = InnerCommand.Server_Maintain;
                reply();
                return;
            }

            var proxy = SingleComponent<AreaPlayServiceComponent>.Instance.GetProxy(request.Service);
            if (proxy == null)
            {
                // A missing proxy gets its own code, Server_Area_Service_Error, so callers can
                // tell it apart from a failure inside the call.
                response.Data = InnerCommand.Server_Area_Service_Error;
                reply();
                return;
            }
            try
            {
                var msgId = request.MsgId;
                var args = DData.FromBytes(request.Data);
                var result = await proxy.Invoke(msgId, args);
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
