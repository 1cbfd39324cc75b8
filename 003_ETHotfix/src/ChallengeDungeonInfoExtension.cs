using ETModel;

namespace ETHotfix
{
    public static class ChallengeDungeonInfoExtension
    {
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
