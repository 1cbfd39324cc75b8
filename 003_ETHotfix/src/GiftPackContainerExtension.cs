/*
 * Extension methods that read and change gift packs held in a container keyed by pack type.
 * Validity, purchase, expiry, cooling and end time are all measured from a pack's StartTime
 * against DateMgr.Game.Now. Their durations come from the GiftPacksConfig found by the pack's
 * Type. The per-pack GiftPackConfig is reached through that config's category and the pack's
 * GiftId. Custom slots hold pool ids that GetCustomBonus and GetCustomPool resolve through
 * GiftPacksPoolConfigCategory.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class GiftPackContainerExtension
	{
		/// <summary>
		/// Counts packs that are not of type 11, are amount-limited and valid, and started less
		/// than a quarter of GameConstant.OneDaySec ago.
		/// </summary>
		public static int GetLimitAmount(this GiftPackContainer self)
		{
			int count = 0;
			foreach (GiftPack giftPack in self.Values)
			{
				if(giftPack.Type == 11)
					continue;
				var config = giftPack.GetPacksConfig();
				if (config.NoAmountLimit)
					continue;
				if (!giftPack.IsValid())
					continue;
				if(giftPack.StartTime + GameConstant.OneDaySec / 4 <= DateMgr.Game.Now)
					continue;
				count++;
			}
			return count;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static GiftPack Get(this GiftPackContainer self, int type) => 
			self.Query<GiftPack>(type);

		public static GiftPack Add(this GiftPackContainer self, int type, GiftPackConfig config, long startTime = 0)
		{
			// QueryOrNew is keyed by type, so adding a type that already exists reuses that pack
			// and refreshes it with the new start time and gift id. A startTime of 0 means now.
			GiftPack newPack = self.QueryOrNew<GiftPack>(type);
			DData data = new DData();
			data.Set("t", startTime == 0 ? DateMgr.Game.Now : startTime);
			data.Set("b", 0);
			data.Set("i", config.GiftId);
			newPack.Refresh(data);
			GiftPack.CustomBonus.Clear(newPack, 6);
			TA.LogGiftPack(self.Domain.Player,newPack);
			self.Domain.AddExtraMessage(83, type);
			return newPack;
		}

		public static bool IsValid(this GiftPack self)
		{
			var start = self.StartTime;
			// A purchase after the start makes the pack invalid at once. With no packs config the
			// end is null, and the lifted comparison with null is false, so such a pack is invalid
			// too.
			if (self.BuyTime > start)
				return false;
			long? end = start + self.GetPacksConfig()?.ExpireTime;
			return end > DateMgr.Game.Now;
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsPurchased(this GiftPack self) => 
			self.BuyTime > self.StartTime;
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsExpired(this GiftPack self)
		{
			long? end = self.StartTime + self.GetPacksConfig()?.ExpireTime;
			// When end equals now, the pack is neither valid nor expired. With no config, end is
			// null and this returns false.
			return end < DateMgr.Game.Now;
		}

		/// <summary>
		/// 冷却期：相同礼包间冷却时间内不会触发
		/// </summary>
		/// <returns></returns>
		public static bool IsInCooling(this GiftPack self)
		{
			var start = self.StartTime;
			// With no config the lifted comparison is false, so the pack never counts as cooling.
			long? end = start + self.GetPacksConfig()?.TriggerSpan;
			if (end > DateMgr.Game.Now)
				return true;
			return false;
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long GetEndTime(this GiftPack self) => 
			self.StartTime + (self.GetPacksConfig()?.ExpireTime ?? 0);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static GiftPacksConfig GetPacksConfig(this GiftPack self) => 
			GiftPacksConfigCategory.Instance.Get(self.Type);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static GiftPackConfigCategory GetCategory(this GiftPack self) =>
			GiftPacksConfigCategory.Instance.Get(self.Type)?.GetCategory();

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static GiftPackConfig GetConfig(this GiftPack self) => 
			self.GetCategory().GetConfig(self.GiftId);

		public static BonusInfo GetCustomBonus(this GiftPack self, int index)
		{
			int poolID = self.GetCustom(index);
			return GiftPacksPoolConfigCategory.Instance.Get(poolID)?.GetFirstBonus();
		}

		public static GiftPacksPoolConfig GetCustomPool(this GiftPack self, int index)
		{
			// Slots are numbered from 1, as CheckFillCustom reads them; an index of 0 or below
			// returns null.
			if (index <= 0) return null;
			return GiftPacksPoolConfigCategory.Instance.Get(self.GetCustom(index));
		}

		public static bool CheckFillCustom(this GiftPack self)
		{
			int limit = self.GetConfig().CustomNum;
			// With CustomNum 0 the loop does not run, and the pack counts as filled.
			for (int i = 1; i <= limit; i++)
			{
				if (self.GetCustom(i) <= 0)
					return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static int GetCustom(this GiftPack self, int index) => 
			GiftPack.CustomBonus.Get(self, index);

		public static void SetCustom(this GiftPack self, int index, int value) => 
			GiftPack.CustomBonus.Set(self, index, value);
	}
}
