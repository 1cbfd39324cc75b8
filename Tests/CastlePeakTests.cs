using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The castle peak through the client path on a test server of its own: a role with the castle
	/// peak unlocked (98) is matched against the robots above its place in region 1 and loads one;
	/// a place beyond the region's ten is refused, and so is a match before the unlock.
	/// </summary>
	[Collection("Server")]
	public class CastlePeakTests
	{
		[Fact]
		public void ARoleIsMatchedWithTheRobotsAboveItsPlaceAndLoadsOne()
		{
			// On a server of its own, its clock moved to the next day's 10:00: the castle peak settles
			// its day from 21:00 to 21:10, when it matches no one.
			using TestServer own = new TestServer(2, 11);
			own.ShiftTo(DateMgr.Game.GetDayStartTime() + 86400 + 10 * 3600);
			using TestClient role = own.Login();
			Assert.Equal("", role.Refused(8000));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 98));

			CastlePeakRole[] roles = ((System.Collections.IEnumerable)role.Command(8000)["roles"]).Cast<CastlePeakRole>().ToArray();
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, roles.Select(r => r.Score).OrderBy(s => s));
			Assert.All(roles, r => Assert.True(r.IsRobot && r.Region == 1));

			Assert.Equal("Data_Error", role.Refused(8001, new DData("actorId", 10011L, "region", 1, "score", 11)));
			Assert.True(role.Command(8001, new DData("actorId", roles[0].ActorId, "region", 1, "score", roles[0].Score)).QueryLong("seed") != 0);
			role.AssertNoError();
		}
	}
}
