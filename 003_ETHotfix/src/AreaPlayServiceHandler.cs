/*
 * Region-server handlers for play-service traffic, each keyed by service name.
 * AreaServiceMessageHandler decodes the payload into DData and runs it on the local service proxy.
 * AreaServiceRelayMessageHandler does not run anything locally: it rewraps the payload as a
 * GameServiceMessage and sends it to dists listed in that proxy's config. Both drop the message
 * with only a warning if the app is not ready or the service has no proxy, so the sender gets no
 * reply either way.
 */
using ETModel;

namespace ETHotfix
{
	[MessageHandler(AppType.RegionServer)]
	public class AreaServiceMessageHandler : AMHandler<AreaServiceMessage>
	{
		protected override async ETTask Run(Session session, AreaServiceMessage message)
		{
			// Messages that arrive before startup finishes are dropped, not queued; Data is
			// decoded here only so the warning can show the arguments.
			if (!App.IsReady)
			{
				Log.Warning($"Region server({App.Name}/{App.AppId}) is not ready when handle message({message.MsgId}) of" +
					$" service({message.Service}), with args: {DData.FromBytes(message.Data)}");
				return;
			}

			// The proxy comes from the single AreaPlayServiceComponent instance, so that component
			// must exist before any message is handled.
			IPlayServiceProxy proxy = PlayServiceSystem.GetProxy(SingleComponent<AreaPlayServiceComponent>.Instance, message.Service);
			if (proxy == null)
			{
				Log.Warning($"Area service can't find proxy({message.Service}) of message({message.MsgId})");
				return;
			}

			// Exceptions from decoding or from the proxy are logged and swallowed, so one bad
			// message does not affect later ones.
			try
			{
				ushort msgId = message.MsgId;
				DData args = DData.FromBytes(message.Data);
				await proxy.Invoke(msgId, args);
			}
			catch (System.Exception e)
			{
				Log.Error(e);
			}
		}
	}

	[MessageHandler(AppType.RegionServer)]
	public class AreaServiceRelayMessageHandler : AMHandler<AreaServiceRelayMessage>
	{
		protected override async ETTask Run(Session session, AreaServiceRelayMessage message)
		{
			if (!App.IsReady)
			{
				Log.Warning($"Region server({App.Name}/{App.AppId}) is not ready when handle relay message({message.MsgId}) of" +
					$" service({message.Service}), with args: {DData.FromBytes(message.Data)}");
				return;
			}

			IPlayServiceProxy proxy = PlayServiceSystem.GetProxy(SingleComponent<AreaPlayServiceComponent>.Instance, message.Service);
			if (proxy == null)
			{
				Log.Warning($"Area service can't find proxy({message.Service}) of relay message({message.MsgId})");
				return;
			}

			try
			{
				// The proxy's config supplies the set of dists that joined this service; relays go
				// only to those dists, not to every known game server.
				PlayServiceConfig sc = proxy.Config; 
				// 广播给所有Distr
				if (message.DistId == 0)
				{
					// One message object is built and reused for every target dist.
					GameServiceMessage pm = new GameServiceMessage()
					{
						Service = message.Service,
						MsgId = message.MsgId,
						Data = message.Data
					};

					// 跳过单个Dist
					if(message.Skip > 0)
					{
						// Skip excludes one dist from the broadcast. For example, with dists 1, 2
						// and 3 and Skip = 2, only 1 and 3 receive the message; Skip = 0 falls to
						// the plain loop.
						foreach (var config in sc.DistConfigs)
						{
							if(config.DistId != message.Skip)
								App.GetSession(config.InnerIPPort).Send(pm);
						}
					}
					else
					{
						foreach (var config in sc.DistConfigs)
						{
							App.GetSession(config.InnerIPPort).Send(pm);
						}
					}
				}
				// 发送至指定Dist
				else
				{
					// A DistId that is not in this service's config yields null, and the message
					// is dropped with a warning.
					GameServerConfig config = sc.GetDist(message.DistId);
					if (config != null)
					{
						GameServiceMessage msg = new GameServiceMessage()
						{
							Service = message.Service,
							MsgId = message.MsgId,
							Data = message.Data
						};

						// Send is not awaited and expects no response, so delivery failures do not
						// reach this handler.
						App.GetSession(config.InnerIPPort).Send(msg);
					}
					else
					{
						Log.Warning($"Area service({message.Service}) dist {message.DistId} not join region server({App.Name}/{App.AppId})");
					}
				}
			}
			catch (System.Exception e)
			{
				Log.Error(e);
			}
		}
	}
}
