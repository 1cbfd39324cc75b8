/*
 * Server-side handlers for the requests DBProxyComponent sends. Each Run passes the request's
 * database, collection and JSON strings, together with the shared Mongo.Client, to a
 * DBComponentSystem method, fills the response, then calls reply. Working on BsonDocument instead
 * of a C# type lets one handler serve every collection, because the collection name comes from the
 * request.
 */
using System;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    /// <summary>
    /// Runs on the roles that host the DB (IMongoServer: Manager, Mongo and Charge); the filter,
    /// sort and projection arrive as JSON strings and the document goes back as BSON, so the
    /// collection name must match what the proxy sent.
    /// </summary>
    [MessageHandler(AppType.IMongoServer)]
	public class DBFindRequestHandler : AMRpcHandler<DBFindRequest, DBFindResponse>
	{
		protected override async ETTask Run(Session session, DBFindRequest request, DBFindResponse response, Action reply)
		{
			var document = await DBComponentSystem.FindAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, request.SortJson, request.ProjectJson, request.Collection);
			// The found document goes back as BSON through MongoValue, and the proxy's FindInner
			// decodes it into its own T.
			response.Document = MongoValue<BsonDocument>.ToBson(document);
			reply();
		}
	}
    
	[MessageHandler(AppType.IMongoServer)]
	public class DBFindManyRequestHandler : AMRpcHandler<DBFindManyRequest, DBFindManyResponse>
	{
		protected override async ETTask Run(Session session, DBFindManyRequest request, DBFindManyResponse response, Action reply)
		{
			// Limit and Skip arrive exactly as the proxy sent them; there they default to 500 and
			// 0.
			var documents = await DBComponentSystem.FindManyAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, request.SortJson, request.ProjectJson, request.Limit, request.Skip, request.Collection);
			response.Documents = MongoList<BsonDocument>.ToBson(documents);
			reply();
		}
	}
    
	[MessageHandler(AppType.IMongoServer)]
	public class DBCountRequestHandler : AMRpcHandler<DBCountRequest, DBCountResponse>
	{
		protected override async ETTask Run(Session session, DBCountRequest request, DBCountResponse response, Action reply)
		{
			// The count goes back as Result, which CountInner hands to the waiting caller.
			response.Result = await DBComponentSystem.CountAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, request.Collection);
			reply();
		}
	}
	
	[MessageHandler(AppType.IMongoServer)]
	public class DBTotalRequestHandler : AMRpcHandler<DBTotalRequest, DBTotalResponse>
	{
		protected override async ETTask Run(Session session, DBTotalRequest request, DBTotalResponse response, Action reply)
		{
			// A total request carries no filter, only the database and collection names.
			response.Result = await DBComponentSystem.TotalAsync<BsonDocument>(Mongo.Client, request.Database, request.Collection);
			reply();
		}
	}
	
    [MessageHandler(AppType.IMongoServer)]
    public class DBUpdateRequestHandler : AMRpcHandler<DBUpdateRequest, DBUpdateResponse>
    {
        protected override async ETTask Run(Session session, DBUpdateRequest request, DBUpdateResponse response, Action reply)
        {
            // IsUpsert is false unless the caller of UpdateAsync set it, since the proxy defaults
            // it to false.
            response.Result = await DBComponentSystem.UpdateAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, request.UpdateJson, request.IsUpsert, request.Collection);
            reply();
        }
    }
    
    [MessageHandler(AppType.IMongoServer)]
    public class DBUpdateManyRequestHandler : AMRpcHandler<DBUpdateManyRequest, DBUpdateManyResponse>
    {
        protected override async ETTask Run(Session session, DBUpdateManyRequest request, DBUpdateManyResponse response, Action reply)
        {
            // Same as the single update handler, but through UpdateManyAsync.
            response.Result = await DBComponentSystem.UpdateManyAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, request.UpdateJson, request.IsUpsert, request.Collection);
            reply();
        }
    }
    
    [MessageHandler(AppType.IMongoServer)]
    public class DBReplaceRequestHandler : AMRpcHandler<DBReplaceRequest, DBReplaceResponse>
    {
        protected override async ETTask Run(Session session, DBReplaceRequest request, DBReplaceResponse response, Action reply)
        {
			// The replacement arrives as BSON and must be turned back into a BsonDocument before
			// ReplaceAsync can use it.
			var document = MongoValue<BsonDocument>.FromBson(request.Document);
            response.Result = await DBComponentSystem.ReplaceAsync<BsonDocument>(Mongo.Client, request.Database, request.FilterJson, document, request.IsUpsert, request.Collection);
            reply();
        }
    }
    
}
