/*
 * Permanent atlas board (Period 99) whose unlock score is the role's picture score.
 */
using ETModel;

namespace ETHotfix
{
	// 图鉴
	
	public class RankingAtlas : ARankHandler
	{
		public override int Type => 11;
		protected override int Period => 99;
		protected override long GetUnlockScore(Role role) => role.GetPictureScore();
	}
}
