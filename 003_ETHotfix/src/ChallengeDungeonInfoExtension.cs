using ETModel;

namespace ETHotfix
{
    public static class ChallengeDungeonInfoExtension
    {
        /// <summary>
        /// Levels of a chapter: level 1 of a chapter follows level 4 of the one before (the
        /// FateDungeon task progress in RoleExtension).
        /// </summary>
        public const int LevelCount = 4;

        /// <summary>
        /// Enemy waves of a single challenge (ChallengeSingleBattleField ends after the third).
        /// </summary>
        public const int WaveCount = 3;

        /// <summary>
        /// The team challenge's level in the Challenge chapter: the levels numbered in play order,
        /// chapter 1 level 1 first (chapter 2 level 1 is 5).
        /// </summary>
        public static int GetTotalMultiLevel(int chapter, int level)
        {
            return (chapter - 1) * LevelCount + level;
        }

        /// <summary>
        /// A wave's level in the ChallengeSingle chapter: each level's three waves in play order
        /// (chapter 1 level 2 wave 1 is 4).
        /// </summary>
        public static int GetTotalSingleLevel(int chapter, int level, int wave)
        {
            return (GetTotalMultiLevel(chapter, level) - 1) * WaveCount + wave;
        }

        /// <summary>
        /// The challenge count is a daily one.
        /// </summary>
        public static void UpdateDaily(this ChallengeDungeonInfo self)
        {
            self.ChallengeTimes = 0;
        }

        /// <summary>
        /// Forgets which rewards were taken, so a jump to another chapter and level starts clean.
        /// </summary>
        public static void ClearRewardRec(this ChallengeDungeonInfo self)
        {
            ChallengeDungeonInfo.RewardValue.Clear(self);
        }
    }
}
