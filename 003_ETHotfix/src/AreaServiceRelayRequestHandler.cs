/*
 * Forwards an area-service request from the region server to game servers in the area and replies
 * with what they return. When DistId is zero, the request goes to every dist in the proxy's
 * config, with one dist left out if Skip is set. Each dist's answer, or an error entry, is
 * gathered into a dictionary keyed by dist id. Otherwise the request goes to the one named dist,
 * and its response is copied back. Failures become inner command codes instead of propagating, and
 * each path calls reply once.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跨服服务跨服转发请求
    /// </summary>
    [MessageHandler(AppType.RegionServer)]
    public class AreaServiceRelayRequestHandler : AMRpcHandler<AreaServiceRelayRequest, InnerResponse>
    {
        protected override async ETTask Run(Session session, AreaServiceRelayRequest request, InnerResponse response, Action reply)
        {
            // Unless the process runs as AllServer, any request that arrives before the app is
            // ready gets the maintenance code.
            if (!App.IsReady && App.AppType != AppType.AllServer)
            {
                response.Data = InnerCommand.Server_Maintain;
                reply();
                return;
            }
            // The proxy only supplies the service's config of dists here; the service is not run
            // locally.
            var proxy = SingleComponent<AreaPlayServiceComponent>.Instance.GetProxy(request.Service);
            if (proxy == null)
            {
                response.Data = InnerCommand.Server_Area_Service_Error;
                reply();
                return;
            }
            var config = proxy.Config;
            if (request.DistId == 0)
            {
                var data = new DData(1);
                int count = config.Count;
                // Here count is only the dictionary's capacity and the non-empty check. For
                // example, a config with 3 dists and a Skip gives capacity 2.
                if (request.Skip > 0)
                {
                    --count;
                }
                var result = new Dictionary<int, DData>(count);
                if (count > 0)
                {
                    if (request.Skip > 0)
                    {
                        var skip = request.Skip;
                        using (var task = MultiTask.Create())
                        {
                            foreach (var dConfig in config.DistConfigs)
                            {
                                if (dConfig.DistId != skip)
                                {
                                    task.Add(SendDistAsync(request, dConfig, result));
                                }
                            }
                            // Awaiting Run means every per-dist call has added its entry before
                            // result is stored below.
                            await task.Run();
                        }
                    }
                    else
                    {
                        using (var task = MultiTask.Create())
                        {
                            foreach (var dConfig in config.DistConfigs)
                            {
                                task.Add(SendDistAsync(request, dConfig, result));
                            }
                            await task.Run();
                        }
                    }
                }
                // Each value is either the dist's decoded reply or a CommonError entry made by
                // SendDistAsync.
                data.Set("result", result);
                response.Data = data.ToBytes();
                reply();
                return;
            }
            var dConfig2 = config.GetDist(request.DistId);
            if (dConfig2 == null)
            {
                response.Data = InnerCommand.Server_Join_Area_Error;
                reply();
                return;
            }
            try
            {
                // The dist config is cast to AServerConfig to reach its inner address, and a
                // GameServiceRequest is sent there, which GameServiceRequestHandler handles.
                var resp = await App.GetSession(((AServerConfig)dConfig2).InnerIPPort).Call(new GameServiceRequest
                {
                    Service = request.Service,
                    MsgId = request.MsgId,
                    Data = request.Data
                });
                response.Error = resp.Error;
                response.Message = resp.Message;
                response.Data = ((InnerResponse)resp).Data;
            }
            catch (RpcException e)
            {
                // An RpcException code above 100000 is reported as Server_Error, and lower codes
                // as Server_Connect_Fail.
                response.Data = e.Error > 100000 ? InnerCommand.Server_Error : InnerCommand.Server_Connect_Fail;
            }
            catch (Exception e)
            {
                response.Data = InnerCommand.Server_Error;
                Log.Error(e);
            }
            reply();
        }

        /// <summary>
        /// Calls one dist and always records exactly one entry under its DistId in result, whether
        /// it succeeds or fails, so the caller never sees an exception from it.
        /// </summary>
        private async ETTask SendDistAsync(AreaServiceRelayRequest request, GameServerConfig config, Dictionary<int, DData> result)
        {
            try
            {
                var resp = await App.GetSession(((AServerConfig)config).InnerIPPort).Call(new GameServiceRequest
                {
                    Service = request.Service,
                    MsgId = request.MsgId,
                    Data = request.Data
                });
                // When the response carries a nonzero Error, its payload and message are discarded
                // in favour of a generic Server_Error entry.
                if (resp.Error != 0)
                {
                    result.Add(config.DistId, ResponseUtil.CommonError("Server_Error"));
                    return;
                }
                result.Add(config.DistId, DData.FromBytes(((InnerResponse)resp).Data));
            }
            catch (RpcException e)
            {
                result.Add(config.DistId,
                    ResponseUtil.CommonError(e.Error > 100000 ? "Server_Error" : "Server_Connect_Fail"));
            }
            catch (Exception e)
            {
                Log.Error(e);
                result.Add(config.DistId, ResponseUtil.CommonError("Server_Error"));
            }
        }
    }
}
