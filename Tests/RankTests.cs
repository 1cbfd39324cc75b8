using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The game server's rank boards against the redis-server on 127.0.0.1:6379 (database 9): the
	/// RankComponent made as the game server's start makes it, written and read through Api.Rank,
	/// on the power board (type 7) under a sub board of this run, dropped at the end. A member put
	/// in alone would pass the board's server achievements (RankAchievePowerConfig), which need the
	/// game server's players: every member is put in as a batch, which leaves them out.
	/// </summary>
	[Collection("MainLoop")]
	public class RankTests
	{
		[Fact]
		public async Task ThePowerBoardGivesItsMembersBackInRankOrderWithTheirScoresAndAnEarlierJoinWinsATie()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Game.EventSystem.Add("ETHotfix", typeof(RankComponentSystem).Assembly);
			Redis.Register("Common", new RedisConfig { Type = "Common", Host = "127.0.0.1", Port = 6379, DbNo = 9, PoolSize = 4 });
			AppType appType = App.AppType;
			App.AppType = AppType.GameServer;
			if (App.Options == null)
			{
				App.Prepare(new Options { TempRoot = System.IO.Path.GetFullPath("RankTestsTemp") });
			}
			ConfigComponentHelper.Load(new ConfigComponent());
			RankComponent rank = Game.Scene.AddSingleton<RankComponent>();
			int subType = RandomNumberGenerator.GetInt32(1000, int.MaxValue);
			int now = DateMgr.Game.Now;
			try
			{
				// "late" sorts above "early" by name; only its later join puts it below on the tie.
				Assert.True(await Api.Rank.TryInsertAsync(7, subType, new[] { "late", "early" }, new[] { 300, 300 }, new[] { now, now - 60 }));
				Assert.True(await Api.Rank.TryInsertAsync(7, subType, new[] { "low" }, new[] { 100 }, new[] { now }));

				RankRecord[] board = await Api.Rank.QueryRecordsAsync(7, subType, 1, 10);
				Assert.Equal(new[] { "early", "late", "low" }, board.Select(r => r.Guid));
				Assert.Equal(new long[] { 300, 300, 100 }, board.Select(r => r.Score));
				Assert.Equal(new[] { 1, 2, 3 }, board.Select(r => r.Rank));
			}
			finally
			{
				await rank.DropAsync(7, subType);
				App.AppType = appType;
			}
		}
	}
}
