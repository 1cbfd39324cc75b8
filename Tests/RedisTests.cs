/*
 * Exercises the RedisProxyComponent helpers used for hashes, batch reads, scripts and sorted sets
 * against a live Redis database. The static constructor has to run before any test touches Test:
 * it puts the "Test" row in App.Redis and adds the RedisComponent, and only then can
 * Redis.GetConnection answer for that name. Every key starts with Run, so tests in one database
 * read neither each other's keys nor an earlier run's.
 */
using System;
using System.Threading.Tasks;
using ETModel;
using StackExchange.Redis;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Against the redis-server on 127.0.0.1:6379 (.ci/run starts it), through the connection the
	/// server's RedisComponent registers for a RedisConfig; database 9, under keys of this run.
	/// </summary>
	[Collection("MainLoop")]
	public class RedisTests
	{
		/// <summary>
		/// Thirty-two hex digits with no dashes, new each time the test process loads this class.
		/// </summary>
		private static readonly string Run = Guid.NewGuid().ToString("N");

		static RedisTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			App.Redis["Test"] = new RedisConfig { Type = "Test", Host = "127.0.0.1", Port = 6379, DbNo = 9, PoolSize = 4 };
			Game.Scene.AddSingleton<RedisComponent>();
		}

		private static RedisProxyComponent Test => Redis.GetConnection("Test");

		[Fact]
		public async Task ADDataSavedAsAHashLoadsBackAndAnUpdateDeletesItsNullFields()
		{
			string id = Run + ":profile";
			await Test.SaveDDataAsync(id, new DData("gold", 5L, "name", "a"));
			// A null value in an update deletes that field instead of storing it, so the hash ends
			// with gold 7 and no name field, and the single-field load gives null.
			await Test.UpdateDDataAsync(id, new DData("gold", 7L, "name", null));

			DData loaded = await Test.LoadDDataAsync(id);
			Assert.Equal(7L, loaded.QueryLong("gold"));
			Assert.False(loaded.ContainsKey("name"));
			Assert.Null(await Test.LoadDDataAsync(id, "name"));
		}

		[Fact]
		public async Task TheRoleSaveDeletesTheNullFieldsOfItsUpdate()
		{
			string id = Run + ":fri";
			await Test.SaveDDataAsync(id, new DData("a", new DData("time", 1), "b", new DData("time", 2)));
			// Here the values are nested DData: the null "a" removes the whole field while "b" is
			// rewritten to time 3.
			await Test.SafeUpdateDDataAsync(id, new DData("a", null, "b", new DData("time", 3)));

			DData loaded = await Test.LoadDDataAsync(id);
			Assert.False(loaded.ContainsKey("a"));
			Assert.Equal(3, loaded.QueryData("b").QueryInt("time"));
		}

		[Fact]
		public async Task TheBatchReadGivesOneDDataPerHashInOrderAndNullForAMissingOne()
		{
			await Test.SaveDDataAsync(Run + ":a", new DData("n", 1));
			await Test.SaveDDataAsync(Run + ":b", new DData("n", 2));

			DData[] datas = await Test.LoadDDatasAsync(new[] { Run + ":a", Run + ":none", Run + ":b" });
			Assert.Equal(1, datas[0].QueryInt("n"));
			Assert.Null(datas[1]);
			Assert.Equal(2, datas[2].QueryInt("n"));
		}

		[Fact]
		public async Task AScriptTheServerNoLongerHoldsIsLoadedAgainAndRun()
		{
			await Test.SaveDDataAsync(Run + ":c", new DData("n", 3));
			// This first batch read has the server hold the read script; flushing the script cache
			// next makes the following read load it again.
			await Test.LoadDDatasAsync(new[] { Run + ":c" });
			// ScriptFlush is an admin command, which StackExchange.Redis sends only on a
			// connection opened with allowAdmin.
			using (var admin = await ConnectionMultiplexer.ConnectAsync("127.0.0.1:6379,allowAdmin=true"))
			{
				await admin.GetServer("127.0.0.1", 6379).ScriptFlushAsync();
			}

			DData[] datas = await Test.LoadDDatasAsync(new[] { Run + ":c" });
			Assert.Equal(3, datas[0].QueryInt("n"));
		}

		[Fact]
		public async Task TruncatingABoardOfTwelveToTenKeepsTheTenHighest()
		{
			string key = Run + ":board";
			// Member mi gets score i, so the ten highest are m3 to m12; truncating drops m1 and
			// m2, and that count of 2 is returned.
			for (int i = 1; i <= 12; i++)
				await Test.AddItemToSortedSetAsync(key, "m" + i, i);

			Assert.Equal(2, await new Board().Truncate(key, 10));
			Assert.Equal(10, await Test.GetSortedSetCountAsync(key));
			Assert.False(await Test.ContainsSortedSetItemAsync(key, "m2"));
			Assert.True(await Test.ContainsSortedSetItemAsync(key, "m3"));
		}

		/// <summary>
		/// Exposes AIRankHandler's protected TruncateAsync and points its Redis at the test
		/// connection.
		/// </summary>
		private class Board : ETHotfix.AIRankHandler
		{
			public override int Type => 0;
			public override RedisProxyComponent Redis => Test;
			protected override int RankKind => RANK_KIND_DIST;
			protected override int Period => 99;
			public ETTask<int> Truncate(string key, int capacity) => TruncateAsync(key, capacity);
		}
	}
}
