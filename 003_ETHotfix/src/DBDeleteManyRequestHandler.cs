/*
 * Serves a delete-many RPC for IMongoServer: the request's JSON filter runs against BsonDocument
 * collections, and the deleted count, or -1, is placed in Result before reply.
 */
using System;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [MessageHandler(AppType.IMongoServer)]
    public class DBDeleteManyRequestHandler: AMRpcHandler<DBDeleteManyRequest, DBDeleteManyResponse>
    {
        protected override async ETTask Run(Session session, DBDeleteManyRequest request, DBDeleteManyResponse response, Action reply)
        {
            response.Result = await Mongo.Client.DeleteManyAsync<BsonDocument>(request.Database, request.FilterJson, request.Collection);
            reply();
        }
    }
}
