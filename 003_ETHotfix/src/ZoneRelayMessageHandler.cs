/*
 * Relays a one-way message to game servers in the cross-server group, either to one zone or to
 * every zone. Nothing is returned to the sender, and any exception is logged and swallowed.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[MessageHandler(AppType.CrossServer)]
	public class ZoneRelayMessageHandler : AMHandler<ZoneRelayMessage>
	{
		protected override async ETTask Run(Session session, ZoneRelayMessage message)
		{
			try
			{
				CrossServerConfig crossConfig = App.Config.CrossServer;
				// A DistId of 0 broadcasts the message. A positive Skip excludes the server whose
				// DistId equals it, and a Skip of 0 or less sends to all.
				if (message.DistId == 0)
				{
					InnerMessage im = new InnerMessage
					{
						MsgId = message.MsgId,
						Data = message.Data
					};
					int skip = message.Skip;
					if (skip > 0)
					{
						foreach (var item in crossConfig.Servers.Values)
						{
							if (item.DistId != skip)
							{
								App.GetSession(item.InnerIPPort).Send(im);
							}
						}
					}
					else
					{
						foreach (var item in crossConfig.Servers.Values)
						{
							App.GetSession(item.InnerIPPort).Send(im);
						}
					}
				}
				else
				{
					var gameConfig = crossConfig.GetDist(message.DistId);
					if (gameConfig != null)
					{
						App.GetSession(gameConfig.InnerIPPort).Send(new InnerMessage
						{
							MsgId = message.MsgId,
							Data = message.Data
						});
					}
					else
					{
						// An unknown target zone is only logged as a warning, and the message is
						// dropped.
						Log.Warning($"ZoneRelayMessage dist {message.DistId} not join {App.AppId}");
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}
	}
}
