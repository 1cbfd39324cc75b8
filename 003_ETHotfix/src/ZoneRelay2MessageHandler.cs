/*
 * Sends one message to several dists. Dists is JsonBinary-encoded and read back as a sequence of
 * dist ids. Each id found in App.Config.CrossServer gets an InnerMessage, and ids absent from that
 * config are logged as a warning and skipped.
 */
using System;
using System.Collections.Generic;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    [MessageHandler(AppType.CrossServer)]
    public class ZoneRelay2MessageHandler: AMHandler<ZoneRelay2Message>
    {
        protected override async ETTask Run(Session session, ZoneRelay2Message message)
        {
            try
            {
                // If the decoded value is not an IEnumerable<int>, this cast yields null, and the
                // foreach throws into the catch below, so no dist receives the message. A throw
                // partway through the loop likewise stops the sends to the remaining dists.
                var dists = JsonBinary.Deserialize(message.Dists) as IEnumerable<int>;
                var config = App.Config.CrossServer;
                foreach (var dist in dists)
                {
                    var gameServerConfig = config.GetDist(dist);
                    if (gameServerConfig != null)
                    {
                        App.GetSession(((AServerConfig)gameServerConfig).InnerIPPort).Send(new InnerMessage
                        {
                            MsgId = message.MsgId,
                            Data = message.Data
                        });
                        continue;
                    }
                    Log.Warning($"{nameof(ZoneRelay2Message)} dist {dist} not join {App.AppId}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
