/*
 * Serves a single-delete RPC: the JSON filter removes at most one BsonDocument, Result carries 0,
 * 1, or -1 when unacknowledged, and then reply sends the response.
 */
using System;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [MessageHandler(AppType.IMongoServer)]
    public class DBDeleteRequestHandler: AMRpcHandler<DBDeleteRequest, DBDeleteResponse>
    {
        protected override async ETTask Run(Session session, DBDeleteRequest request, DBDeleteResponse response, Action reply)
        {
            response.Result = await Mongo.Client.DeleteAsync<BsonDocument>(request.Database, request.FilterJson, request.Collection);
            reply();
        }
    }
}
