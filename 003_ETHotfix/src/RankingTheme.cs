/*
 * Theme ranking that takes its start date from the theme's own rank handler and admits only
 * positive scores. For themes flagged NoRankTime it sorts on the raw score instead of the base
 * composite value.
 */
using ETModel;

namespace ETHotfix
{
    public class RankingTheme : ARankHandler
    {
        public override int Type => RankTypes.Theme;

        protected override int Period => 98;

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return ThemeComponentSystem.GetRankHandler(SingleComponent<ThemeComponent>.Instance, subType).GetRankDate(time);
        }

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
        }

        protected override long BuildSortValue(int subType, long score, long joinTime)
        {
            if (ThemesConfigCategory.Instance.Get(subType).Theme.NoRankTime)
            {
                return score;
            }
            return base.BuildSortValue(subType, score, joinTime);
        }

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
        {
            var theme = ThemesConfigCategory.Instance.Get(subType);
            // Reverses BuildSortValue: for NoRankTime the sort value is the raw score; otherwise
            // the score sits above the low 30 bits, so (7 << 30) + 100 gives 7.
            var pack = theme.Theme.NoRankTime ? (long)sortValue : (((long)sortValue) >> 30);
            // Themes 41, 72 and 155 split the packed value with CarnivalCard.ParseScore into Score
            // and Payload; all others use it directly as the score.
            switch (theme.ThemeId)
            {
                case 41:
                case 72:
                    //精灵收集碎片，排名需特殊处理
                case 155:
                    //幸运饼干刮刮卡积分，排名需特殊处理
                    var kp = CarnivalCard.ParseScore(pack);
                    entry.Score = kp.Item1;
                    entry.Payload = kp.Item2;
                    break;
                default:
                    entry.Score = pack;
                    break;
            }
        }
    }
}
