/*
 * Ranking handler for type 2999, the board every theme writes to through AAreaThemeHandler; the
 * sub-type is the theme config ID and is kept unchanged.
 */
using ETModel;

namespace ETHotfix
{
    public class AreaRankingTheme : AAreaRankHandler
    {
        public override int Type => 2999;
        protected override int Service => 2;
        protected override int Period => 98;

        public override int BuildSubType(IPlayServiceProxy handler, int subType)
        {
            return subType;
        }

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            // Only positive scores pass the rule check.
            return score > 0;
        }

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }

        protected override long BuildSortValue(int subType, long score, long joinTime)
        {
            var config = ThemesConfigCategory.Instance.Get(subType);
            if (config.Theme.NoRankTime)
            {
                return score;
            }

            return base.BuildSortValue(subType, score, joinTime);
        }

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
        {
            var config = ThemesConfigCategory.Instance.Get(subType);
            // Must mirror BuildSortValue. With NoRankTime the sort value is the score itself;
            // otherwise the score sits above bit 30, so a sort value of 3×2^30+7 gives 3.
            var score = config.Theme.NoRankTime ? (long)sortValue : (long)sortValue >> 30;
            var thmemeId = config.ThemeId;
            switch (thmemeId)
            {
                default:
                    entry.Score = score;
                    break;
            }
        }
    }
}
