/*
 * Handles a bulk-insert RPC: the request's Documents are rebuilt as a BsonDocument list and
 * inserted through Mongo.Client into the named collection, or "BsonDocument" when none is given,
 * and then reply is called.
 */
using System;
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [MessageHandler(AppType.IMongoServer)]
    public class DBInsertManyRequestHandler: AMRpcHandler<DBInsertManyRequest, DBInsertManyResponse>
    {
        protected override async ETTask Run(Session session, DBInsertManyRequest request, DBInsertManyResponse response, Action reply)
        {
            List<BsonDocument> document = MongoList<BsonDocument>.FromBson(request.Documents);
            await Mongo.Client.InsertManyAsync(request.Database, document, request.Collection);
            reply();
        }
    }
}
