using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	public class RoleTests
	{
		[Fact]
		public void TacticsListHoldsTheStoredFlagsAtTheirTacticsSetIndex()
		{
			// A loaded profile whose stored tactic word ("0d" + word 0) has AutoBattle and BestEfficiency on.
			int bits = (1 << (int)TacticsSet.AutoBattle) | (1 << (int)TacticsSet.BestEfficiency);
			var profile = new PlayerProfile(null, new DData("profile", new DData("0d" + RadixHelper.UID(0), bits)));

			var list = profile.GetTacticsList();

			Assert.Equal(System.Enum.GetValues(typeof(TacticsSet)).Length, list.Count);
			for (int i = 0; i < list.Count; i++)
				Assert.Equal(i == (int)TacticsSet.AutoBattle || i == (int)TacticsSet.BestEfficiency, list[i]);
		}
	}
}
