/*
 * Permanent collection board ranked by the role's collect value; members also carry the figure's
 * "af" int array as Payloads.
 */
using ETModel;

namespace ETHotfix
{
	// 收藏
	
	public class RankingCollect : ARankHandler
	{
		public override int Type => 10;
		protected override int Period => 99;
		protected override long GetUnlockScore(Role role) => role.Profile.CollectValue;

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			member.Payloads = figure.QueryIntArray("af");
		}
	}
}
