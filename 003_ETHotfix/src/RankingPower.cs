/*
 * Permanent power board ranked by the role's max power; members also carry the figure's "re" int
 * array.
 */
using ETModel;

namespace ETHotfix
{
	// 战力
	
	public class RankingPower : ARankHandler
	{
		public override int Type => 7;
		protected override int Period => 99;
		protected override long GetUnlockScore(Role role) => role.MaxPower;

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			member.Payloads = figure.QueryIntArray("re");
		}
	}
}
