/*
 * Handles a single-insert RPC: the request's Document is rebuilt as a BsonDocument and inserted
 * into the requested collection, or "BsonDocument" when none is given, and then reply is called.
 */
using System;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [MessageHandler(AppType.IMongoServer)]
    public class DBInsertRequestHandler: AMRpcHandler<DBInsertRequest, DBInsertResponse>
    {
        protected override async ETTask Run(Session session, DBInsertRequest request, DBInsertResponse response, Action reply)
        {
            BsonDocument document = MongoValue<BsonDocument>.FromBson(request.Document);
            await Mongo.Client.InsertAsync(request.Database, document, request.Collection);
            reply();
        }
    }
}
