using ETModel;

namespace ETHotfix
{
    public static class FishEnsExtension
    {
        /// <summary>
        /// Adds to the fish's total experience, one point per fish caught or sold; the total is
        /// never spent, as CMD_FISHING_FISH_UPGRADE only compares it with each level's threshold.
        /// </summary>
        public static void AddFishExp(this FishEns self, int exp)
        {
            self.FishExp += exp;
        }
    }
}
