/*
 * Forwards one inner request to each zone listed in the request and gathers the replies into one
 * response. Run starts a SendDistAsync per zone id, waits for all of them through MultiTask, and
 * then returns the map from zone id to reply data under "result". Failures are stored per zone, so
 * one bad zone does not fail the whole call.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[MessageHandler(AppType.CrossServer)]
	public class ZoneRelay2RequestHandler : AMRpcHandler<ZoneRelay2Request, ZoneRelayResponse>
	{
		protected override async ETTask Run(Session session, ZoneRelay2Request request, ZoneRelayResponse response, Action reply)
		{
			CrossServerConfig crossConfig = App.Config.CrossServer;
			// Request.Dists is JSON-binary serialized and must deserialize to a list of int zone
			// ids.
			var dists = Serializer.JsonBinary.Deserialize(request.Dists) as IList<int>;
			var data = new DData();
			var result = new Dictionary<int, DData>(dists.Count);
			using (MultiTask multiTask = MultiTask.Create())
			{
				foreach (var dist in dists)
				{
					multiTask.Add(this.SendDistAsync(request, crossConfig, dist, result));
				}
				await multiTask.Run();
			}
			data.Set("result", result);
			response.Data = data.ToBytes();
			reply();
		}

		private async ETTask SendDistAsync(ZoneRelay2Request request, CrossServerConfig config, int dist, Dictionary<int, DData> result)
		{
			var gameConfig = config.GetDist(dist);
			if (gameConfig == null)
			{
				// Each zone gets exactly one entry through Add, so a zone id should appear only
				// once in the list.
				result.Add(dist, ResponseUtil.CommonError("Server_Zone_Error"));
				return;
			}
			try
			{
				IResponse iResponse = await App.GetSession(gameConfig.InnerIPPort).Call(new InnerRequest
				{
					MsgId = request.MsgId,
					Data = request.Data
				}, false);
				if (iResponse.Error != 0)
				{
					result.Add(dist, ResponseUtil.CommonError("Server_Error"));
					return;
				}
				result.Add(dist, DData.FromBytes((iResponse as InnerResponse).Data));
			}
			catch (RpcException ex2)
			{
				// An RpcException error code above 100000 is reported as Server_Error, and
				// anything lower as Server_Connect_Fail.
				result.Add(dist, ResponseUtil.CommonError(ex2.Error > 100000 ? "Server_Error" : "Server_Connect_Fail"));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				result.Add(dist, ResponseUtil.CommonError("Server_Error"));
			}
		}
	}
}
