/*
 * Relays an RPC to one zone or to all zones and replies once. A DistId of 0 fans out in parallel,
 * excluding the Skip zone when Skip is above 0. The reply then holds a map from DistId to each
 * zone's data, or a CommonError entry for that zone, under "result". A non-zero DistId forwards to
 * that zone alone and copies its Error, Message and Data into the response.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[MessageHandler(AppType.CrossServer)]
	public class ZoneRelayRequestHandler : AMRpcHandler<ZoneRelayRequest, ZoneRelayResponse>
	{
		protected override async ETTask Run(Session session, ZoneRelayRequest request, ZoneRelayResponse response, Action reply)
		{
			CrossServerConfig crossConfig = App.Config.CrossServer;
			if (request.DistId == 0)
			{
				DData result = new DData();
				int dist = request.Skip;
				if (dist > 0)
				{
					// The capacity of Count − 1 only sizes the dictionary for the one excluded
					// zone.
					var results = new Dictionary<int, DData>(crossConfig.Count - 1);
					using (MultiTask multiTask = MultiTask.Create())
					{
						foreach (var item in crossConfig.Servers.Values)
						{
							if (item.DistId != dist)
							{
								multiTask.Add(this.SendDistAsync(request, item, results));
							}
						}
						await multiTask.Run();
					}
					result.Set("result", results);
				}
				else
				{
					var results = new Dictionary<int, DData>(crossConfig.Count);
					using (MultiTask multiTask = MultiTask.Create())
					{
						foreach (var item in crossConfig.Servers.Values)
						{
							multiTask.Add(this.SendDistAsync(request, item, results));
						}
						await multiTask.Run();
					}
					result.Set("result", results);
				}
				response.Data = result.ToBytes();
			}
			else
			{
				var gameConfig = crossConfig.GetDist(request.DistId);
				if (gameConfig == null)
				{
					// When the target zone is unknown or the call throws, an InnerCommand error
					// payload goes into Data.
					response.Data = InnerCommand.Server_Zone_Error;
				}
				else
				{
					try
					{
						IResponse iResponse = await App.GetSession(gameConfig.InnerIPPort).Call(new InnerRequest
						{
							MsgId = request.MsgId,
							Data = request.Data
						}, false);
						response.Error = iResponse.Error;
						response.Message = iResponse.Message;
						response.Data = (iResponse as InnerResponse).Data;
					}
					catch (RpcException ex2)
					{
						// Error codes above 100000 map to Server_Error, and lower codes map to
						// Server_Connect_Fail, the same rule the fan-out path uses.
						response.Data = ex2.Error > 100000 ? InnerCommand.Server_Error : InnerCommand.Server_Connect_Fail;
					}
					catch (Exception ex)
					{
						response.Data = InnerCommand.Server_Error;
						Log.Error(ex);
					}
				}
			}
			// Reply is sent on every path after the response has been filled in.
			reply();
		}

		private async ETTask SendDistAsync(ZoneRelayRequest request, GameServerConfig config, Dictionary<int, DData> result)
		{
			try
			{
				IResponse iResponse = await App.GetSession(config.InnerIPPort).Call(new InnerRequest
				{
					MsgId = request.MsgId,
					Data = request.Data
				}, false);
				if (iResponse.Error != 0)
				{
					result.Add(config.DistId, ResponseUtil.CommonError("Server_Error"));
					return;
				}
				result.Add(config.DistId, DData.FromBytes((iResponse as InnerResponse).Data));
			}
			catch (RpcException ex2)
			{
				result.Add(config.DistId, ResponseUtil.CommonError(ex2.Error > 100000 ? "Server_Error" : "Server_Connect_Fail"));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				result.Add(config.DistId, ResponseUtil.CommonError("Server_Error"));
			}
		}
	}
}
