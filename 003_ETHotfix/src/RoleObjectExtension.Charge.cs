/*
 * Counts consecutive days without any charge. After seven such days, the daily update sets the
 * gift popup flag and resets the gift score for players who never charged, then asks the gift pack
 * component to push packs.
 */
using ETModel;

namespace ETHotfix
{
	public static partial class RoleObjectExtension
	{
		public static void PreUpdateDaily(this ChargeData self, DailyData daily)
		{
			if (daily.Charge > 0 || daily.RealCharge > 0)
				self.NoChargeDays = 0;
			else
				self.NoChargeDays++;
		}

		public static void UpdateDaily(this ChargeData self)
		{
			if (self.NoChargeDays >= 7)
			{
				self.GiftPopup = 1;
				if (self.TotalCharged <= 0)
					self.GiftScore = GiftPacksLevelConfigCategory.Instance.GetResetScore();
			}

			GiftPackComponentSystem.TryPushDate(SingleComponent<GiftPackComponent>.Instance, self.Domain);
			GiftPackComponentSystem.TryPushDateLevel(SingleComponent<GiftPackComponent>.Instance, self.Domain);
		}
	}
}
