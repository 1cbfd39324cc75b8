/*
 * Resets a profile's per-login diamond counters and handles a one-time marker. Also records new
 * per-race and zone-wide hero power highs.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public static class ProfileExtension
	{
		public static void Balance(this SerProfileInfo self)
		{
		}
		public static void Login(this SerProfileInfo self)
		{
			self.GainDiamond = 0;
            self.UseDiamond = 0;
			// The marker is removed when it is read, so the creation time is reset to the current
			// game time only once.
			if (self.Contains("_cp"))
			{
				self.Remove("_cp");

				self.Domain.CreateTime = DateMgr.Game.Now;
				
            }
        }

        /// <summary>
        /// Only type-None hero units count, and power must strictly beat the race record. With a
        /// record of 500, a power of 500 changes nothing, while 600 updates the race record and
        /// hero, and the zone record too if 600 beats it.
        /// </summary>
        public static void TrySetMaxHeroPower(this Role self, UnitEns unit)
        {
            if (unit.Type != (int)UnitEnsType.None)
            {
                return;
            }
            int unitId = unit.UnitId;
            long act = unit.Power;
            //hero
            var config = UnitConfigCategory.Instance.Get(unitId);
            if (config == null || !config.IsHero)
            {
                return;
            }
            int race = (int)config.UnitRace;
            SerProfileInfo profile = self.SerProfile;
            long heroMaxPower = profile.GetRankHeroPower(race);
            if (act <= heroMaxPower)
            {
                return;
            }
            profile.SetRankHeroPower(race, act);
            self.Figure.SetRaceHero(race, unitId);
            self.SetHeroPowerRankDirty(race);
            //zone
            if (act > profile.RankZoneHeroPower)
            {
                profile.RankZoneHeroPower = act;
                self.Figure.ZoneHero = unitId;
                self.SetActionDirty(ActionDirty.Total);
            }
        }
	}
}
