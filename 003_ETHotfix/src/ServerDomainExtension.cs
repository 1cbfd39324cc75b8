/*
 * Reads and increments per-activity charge counts on GameChargeProfile, keyed by activity id.
 * PassFight is a single field, while each fund activity keeps one count per index no through its
 * static accessor.
 */
using ETModel;

namespace ETHotfix
{
	public static class ServerDomainExtension
	{
		/// <summary>
		/// no is used only by the fund cases; unknown activity ids read as 0.
		/// </summary>
		public static int GetActivityCharged(this GameChargeProfile self, int activityId, int no = 0)
		{
			switch (activityId)
			{
				case (int)ActivityClass.PassFight:
					return self.PassFight;

				case (int)ActivityClass.FundChapter:
					return GameChargeProfile.FundChapter.Get(self, no);

				case (int)ActivityClass.FundTower:
					return GameChargeProfile.FundTower.Get(self, no);

				case (int)ActivityClass.FundTitle:
					return GameChargeProfile.FundTitle.Get(self, no);

				case (int)ActivityClass.FundFishing:
					return GameChargeProfile.FundFishing.Get(self, no);

				default:
					return 0;
			}
		}
		/// <summary>
		/// Unknown activity ids are ignored, which matches the 0 that GetActivityCharged returns
		/// for them.
		/// </summary>
		public static void AddActivityCharged(this GameChargeProfile self, int activityId, int no, int times = 1)
		{
			switch (activityId)
			{
				case (int)ActivityClass.PassFight:
					self.PassFight += times;
					break;

				case (int)ActivityClass.FundChapter:
					GameChargeProfile.FundChapter.Add(self, no, times);
					break;

				case (int)ActivityClass.FundTower:
					GameChargeProfile.FundTower.Add(self, no, times);
					break;

				case (int)ActivityClass.FundTitle:
					GameChargeProfile.FundTitle.Add(self, no, times);
					break;

				case (int)ActivityClass.FundFishing:
					GameChargeProfile.FundFishing.Add(self, no, times);
					break;
			}
		}
	}
}
