/*
 * Exercises the DBComponent's insert, find, count and update against a local MongoDB. Each test
 * uses a database named uniquely for the run, so counts start from empty. The battle log test
 * points Mongo.Log at DirectLog, which sends its writes straight to the same DBComponent and
 * records them so the test can await them before querying. The static constructor sets App.Config
 * and adds the DBComponent that every call here uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ETHotfix;
using ETModel;
using MongoDB.Bson;
using MongoDB.Driver;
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
		/// <summary>
		/// Unique per run, so a rerun never finds documents left over from an earlier run.
		/// </summary>
		private static readonly string Db = "test" + Guid.NewGuid().ToString("N");

		private static readonly DBComponent DB;

		static MongoTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			var config = new MongoServerConfig();
			// The Connection field addresses the server; App.Config is assigned before the
			// DBComponent is added.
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
			// Only the documents with n=5 and n=7 exist, so the n: 5 filter matches 1 and the
			// empty filter matches 2.
			Assert.Equal(1, await DB.CountAsync<BsonDocument>(Db, "{ n: 5 }", "c"));
			Assert.Equal(2, await DB.CountAsync<BsonDocument>(Db, "{}", "c"));
		}

		[Fact]
		public async Task AnUpsertCreatesTheMissingDocumentAndALaterUpdateModifiesIt()
		{
			// Without upsert, a missing document is neither modified nor created, so the count
			// stays 0.
			Assert.Equal(0, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 1 } }", false, "u"));
			Assert.Equal(0, await DB.CountAsync<BsonDocument>(Db, "{}", "u"));

			// The upsert inserts the document and reports 0 modified; the same call again modifies
			// the existing document and reports 1.
			Assert.Equal(0, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 1 } }", true, "u"));
			Assert.Equal(1, await DB.UpdateAsync<BsonDocument>(Db, "{ _id: 'u' }", "{ $set: { n: 2 } }", true, "u"));

			BsonDocument found = await DB.FindAsync<BsonDocument>(Db, "{ _id: 'u' }", collection: "u");
			Assert.Equal(2, found["n"].AsInt32);
			Assert.Equal(1, await DB.CountAsync<BsonDocument>(Db, "{}", "u"));
		}

		[Fact]
		public async Task ABattleLogGroupKeepsItsCapacityInSortOrderAndLosesWhatIsDeletedOrCleared()
		{
			var log = new DirectLog();
			Mongo.Log = log;
			var ids = new Dictionary<long, string>();
			// Seven logs for group 1 in mixed order of power; each stores its power as its single
			// byte.
			foreach (long power in new long[] { 7, 3, 6, 1, 5, 2, 4 })
				ids[power] = ETModel.BattleLog.Save<BattleLog_TowerX>(1, new[] { (byte)power }, power);
			string other = ETModel.BattleLog.Save<BattleLog_TowerX>(2, new byte[] { 9 }, 9);
			// Save returns before its write lands, so Written awaits every pending write before
			// any read.
			await log.Written();

			BattleLog_TowerX group = await DB.FindAsync(Db, Builders<BattleLog_TowerX>.Filter.Eq(x => x.Id, 1));
			// The group keeps five entries sorted by value, so of powers 1 to 7 only 1 to 5
			// remain.
			Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, group.Datas.Select(x => x.Value));
			Assert.Equal(new byte[] { 3 }, await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(1, ids[3]));
			// Power 6 fell outside the capacity, and other belongs to group 2, so neither is found
			// in group 1.
			Assert.Null(await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(1, ids[6]));
			Assert.Null(await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(1, other));

			ETModel.BattleLog.Delete<BattleLog_TowerX>(1, ids[3]);
			await log.Written();
			Assert.Null(await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(1, ids[3]));
			// Deleting one entry leaves its neighbours in place.
			Assert.Equal(new byte[] { 4 }, await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(1, ids[4]));

			ETModel.BattleLog.Clear<BattleLog_TowerX>();
			await log.Written();
			// Clear removes group 2 as well as group 1.
			Assert.Null(await ETModel.BattleLog.QueryAsBinAsync<BattleLog_TowerX>(2, other));
		}

		/// <summary>
		/// The log database straight on this test's DBComponent, in place of the DB server's proxy;
		/// Written waits for the writes the store does not await.
		/// </summary>
		private class DirectLog : IMongoDBProxy
		{
			/// <summary>
			/// Tasks started by store writes, held until Written awaits them.
			/// </summary>
			private readonly List<ETTask> writes = new List<ETTask>();

			public async Task Written()
			{
				foreach (ETTask write in this.writes)
					await write;
				// Cleared so that the next Written waits only for writes made after this one.
				this.writes.Clear();
			}

			private ETTask<long> Write(ETTask<long> task)
			{
				this.writes.Add(task);
				return task;
			}

			public override ETTask<long> DeleteManyAsync<T>(FilterDefinition<T> filter) => Write(DB.DeleteManyAsync(Db, filter));
			public override ETTask<long> UpdateAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false) => Write(DB.UpdateAsync(Db, filter, update, isUpsert));
			/// <summary>
			/// Reads are awaited by their caller, so they are not recorded.
			/// </summary>
			public override ETTask<T> FindAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null) => DB.FindAsync(Db, new ExpressionFilterDefinition<T>(filter), sort);
			/// <summary>
			/// Every other call throws NotSupportedException, so an unexpected store call fails the
			/// test.
			/// </summary>
			public override ETTask InsertAsync<T>(T value) => throw new NotSupportedException();
			public override ETTask InsertManyAsync<T>(List<T> values) => throw new NotSupportedException();
			public override ETTask<long> DeleteAsync<T>(Expression<Func<T, bool>> filter) => throw new NotSupportedException();
			public override ETTask<long> DeleteAsync<T>(FilterDefinition<T> filter) => throw new NotSupportedException();
			public override ETTask<long> DeleteManyAsync<T>(Expression<Func<T, bool>> filter) => throw new NotSupportedException();
			public override ETTask<long> UpdateAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false) => throw new NotSupportedException();
			public override ETTask<long> UpdateManyAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false) => throw new NotSupportedException();
			public override ETTask<long> UpdateManyAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false) => throw new NotSupportedException();
			public override ETTask<long> ReplaceAsync<T>(Expression<Func<T, bool>> filter, T replace, bool isUpsert = true) => throw new NotSupportedException();
			public override ETTask<long> ReplaceAsync<T>(FilterDefinition<T> filter, T replace, bool isUpsert = true) => throw new NotSupportedException();
			public override ETTask<T> FindAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null) => throw new NotSupportedException();
			public override ETTask<List<T>> FindManyAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500, int skip = 0) => throw new NotSupportedException();
			public override ETTask<List<T>> FindManyAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500, int skip = 0) => throw new NotSupportedException();
			public override ETTask<long> CountAsync<T>(Expression<Func<T, bool>> filter) => throw new NotSupportedException();
			public override ETTask<long> CountAsync<T>(FilterDefinition<T> filter) => throw new NotSupportedException();
			public override ETTask<long> TotalAsync<T>() => throw new NotSupportedException();
		}
	}
}
