using System;
using System.Threading.Tasks;
using ETHotfix;
using ETModel;
using MongoDB.Bson;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Against the MongoDB stand-in on 127.0.0.1:27017 (.ci/run starts it), through the DBComponent a
	/// mongo server adds and the hotfix's calls on it, as its DB request handlers make them; a
	/// database of this run.
	/// </summary>
	[Collection("Game")]
	public class MongoTests
	{
		private static readonly string Db = "test" + Guid.NewGuid().ToString("N");

		private static readonly DBComponent DB;

		static MongoTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			var config = new MongoServerConfig();
			config.Initialize(null, 0, new DData("Id", 1, "Name", "Mongo", "InnerIP", "127.0.0.1", "InnerPort", 0, "Connection", "mongodb://127.0.0.1:27017"), 0);
			App.Config = config;
			DB = Game.Scene.AddSingleton<DBComponent>();
		}

		[Fact]
		public async Task AnInsertedDocumentIsFoundByIdAndCountedByFilter()
		{
			await DB.InsertAsync(Db, new BsonDocument { { "_id", 1 }, { "n", 5 } }, "c");
			await DB.InsertAsync(Db, new BsonDocument { { "_id", 2 }, { "n", 7 } }, "c");

			BsonDocument found = await DB.FindAsync<BsonDocument>(Db, "{ _id: 2 }", collection: "c");
			Assert.Equal(7, found["n"].AsInt32);
			Assert.Null(await DB.FindAsync<BsonDocument>(Db, "{ _id: 3 }", collection: "c"));
			Assert.Equal(1, await DB.CountAsync<BsonDocument>(Db, "{ n: 5 }", "c"));
			Assert.Equal(2, await DB.CountAsync<BsonDocument>(Db, "{}", "c"));
		}

		[Fact]
		public async Task AnUpsertCreatesTheMissingDocumentAndALaterUpdateModifiesIt()
		{
			Assert.Equal(0, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 1 } }", false, "u"));
			Assert.Equal(0, await DB.CountAsync<BsonDocument>(Db, "{}", "u"));

			Assert.Equal(0, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 1 } }", true, "u"));
			Assert.Equal(1, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 2 } }", true, "u"));

			BsonDocument found = await DB.FindAsync<BsonDocument>(Db, "{ _id: 'u' }", collection: "u");
			Assert.Equal(2, found["n"].AsInt32);
			Assert.Equal(1, await DB.CountAsync<BsonDocument>(Db, "{}", "u"));
		}
	}
}
