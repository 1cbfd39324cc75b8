/*
 * Relays inner traffic from the region server to game servers found through
 * GameServerConfigCategory. AreaRelayMessageHandler is one-way: it posts an InnerMessage to one
 * dist, to a JSON-encoded list of dists, or to every server in this region's group.
 * AreaRelayRequestHandler is request/response: it calls dists by RPC and returns their DData
 * replies. For DistId 0 it calls all listed dists at once and returns a map of dist id to reply.
 * Per-dist failures come back as error DData, not as exceptions.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[MessageHandler(AppType.RegionServer)]
	public class AreaRelayMessageHandler : AMHandler<AreaRelayMessage>
	{
		protected override async ETTask Run(Session session, AreaRelayMessage message)
		{
			if (!App.IsReady)
			{
				Log.Warning($"Region server({App.Name}/{App.AppId}) is not ready when handle relay message({message.MsgId})" +
					$" with args: {DData.FromBytes(message.Data)}");
				return;
			}

			// 响应给所有玩家
			InnerMessage msg = new InnerMessage()
			{
				MsgId = message.MsgId,
				Data = message.Data
			};

			// DistId 0 means broadcast. A non-empty Dists (JSON bytes of an int list) limits it to
			// those dists. If Dists is null or empty, the message goes to the whole group of
			// App.Config.RegionServer.Group.
			if (message.DistId == 0)
			{
				// 广播给指定游戏服
				if (message.Dists != null && message.Dists.Length > 0)
				{
					var dists = Serializer.JsonBinary.Deserialize(message.Dists) as System.Collections.Generic.IList<int>;
					foreach (int dist in dists)
					{
						// Dist ids with no config are skipped without a warning.
						GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
						if (config != null)
						{
							InnerCommand.Post(config.InnerIPPort, msg);
						}
					}
				}
				// 广播给整个Group
				else
				{
					var configs = GameServerConfigCategory.Instance.GetGroup(App.Config.RegionServer.Group);
					if (configs != null)
					{
						foreach (GameServerConfig config in configs)
						{
							InnerCommand.Post(config.InnerIPPort, msg);
						}
					}
				}
			}
			else
			{
				GameServerConfig config = GameServerConfigCategory.Instance.GetDist(message.DistId);
				if (config != null)
				{
					InnerCommand.Post(config.InnerIPPort, msg);
				}
			}
		}
	}

	[MessageHandler(AppType.RegionServer)]
	public class AreaRelayRequestHandler : AMRpcHandler<AreaRelayRequest, InnerResponse>
	{
		protected override async ETTask Run(Session session, AreaRelayRequest request, InnerResponse response, Action reply)
		{
			// When the server is not ready, the reply carries Server_Maintain as its data, with no
			// dist contacted. An AllServer process skips this check.
			if (!App.IsReady && App.AppType != AppType.AllServer)
			{
				response.Data = InnerCommand.Server_Maintain;
			}
			else if (request.DistId == 0)
			{
				// For DistId 0, this path reads Dists without a null check, so the caller must
				// supply the list.
				var dists = Serializer.JsonBinary.Deserialize(request.Dists) as System.Collections.Generic.IList<int>;
				var result = new System.Collections.Generic.Dictionary<int, DData>(dists.Count);
				// Every dist is called concurrently. task.Run is awaited before the result is
				// read, so the dictionary holds every reply. For example, dists [3, 5] reply as
				// {"result": {3: reply3, 5: reply5}}.
				using (MultiTask task = MultiTask.Create())
				{
					foreach (int dist in dists)
					{
						task.Add(SendDistAsync(request, dist, result));
					}
					await task.Run();
				}

				DData data = new DData(1);
				data.Set("result", result);
				response.Data = data.ToBytes();
			}
			else
			{
				DData data = await SendDistAsync(request, request.DistId);
				response.Data = data.ToBytes();
			}

			// Reply is invoked once, after whichever branch ran has filled response.Data.
			reply.Invoke();
		}

		/// <summary>
		/// Returns the dist's reply, or a CommonError DData. An unknown dist gives
		/// Server_Dist_Null, and a non-zero RPC error gives Server_Error. An RpcException with code
		/// up to 100000 gives Server_Connect_Fail and above gives Server_Error, so 100001 maps to
		/// Server_Error. Any other exception is logged and also becomes Server_Error.
		/// </summary>
		private async ETTask<DData> SendDistAsync(AreaRelayRequest request, int dist)
		{
			GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
			if (config == null)
			{
				return ResponseUtil.CommonError("Server_Dist_Null");
			}

			try
			{
				IResponse result = await App.GetSession(config.InnerIPPort).Call(new InnerRequest()
				{
					MsgId = request.MsgId,
					Data = request.Data
				});
				if (result.Error != 0)
				{
					return ResponseUtil.CommonError("Server_Error");
				}

				return DData.FromBytes(((InnerResponse)result).Data);
			}
			catch (RpcException e)
			{
				return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
			}
			catch (Exception e)
			{
				Log.Error(e);
				return ResponseUtil.CommonError("Server_Error");
			}
		}

		private async ETTask SendDistAsync(AreaRelayRequest request, int dist, System.Collections.Generic.Dictionary<int, DData> results)
		{
			var result = await SendDistAsync(request, dist);

			// Each dist id in the list must be distinct, since Dictionary.Add throws on a repeated
			// key.
			results.Add(dist, result);
		}
	}
}
