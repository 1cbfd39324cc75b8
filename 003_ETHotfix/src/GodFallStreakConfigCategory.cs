/*
 * Maps a streak length to the Win or Lose array of the row with the largest Id not above it, and
 * falls back to row 1 when no Id qualifies.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GodFallStreakConfigCategory : ACategory<GodFallStreakConfig>
	{
		public static GodFallStreakConfigCategory Instance;

        public int[] GetWinWeight(int streak)
        {
            int last = 0;
            // The early break relies on rows coming out in ascending Id order. With Ids 1, 3 and
            // 5, a streak of 4 stops at 5 and picks 3, while a streak of 0 leaves last at 0 and
            // picks row 1.
            foreach (var config in this.dict.Values)
            {
                if (streak < config.Id)
                    break;
                last = config.Id;
            }
            if (last == 0) return Get(1).Win;
            return Get(last).Win;
        }

        public int[] GetLoseWeight(int streak)
        {
            int last = 0;

            foreach(var config in this.dict.Values)
            {
                if (streak < config.Id)
                    break;
                last = config.Id;
            }
            if (last == 0) return Get(1).Lose;
            return Get(last).Lose;
        }

        public override System.Type ConfigType { get { return typeof(GodFallStreakConfig); } }
        public override string ConfigFile { get { return "GodFall/GodFallStreakConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
