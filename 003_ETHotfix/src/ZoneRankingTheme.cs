/*
 * Theme ranking where subType is a theme config id, the zone server is chosen by the theme's rank
 * start time, and entry requires a positive score. The sort value is the raw score for themes
 * flagged NoRankTime, or else the base encoding, which ResolveScore undoes by shifting right 30
 * bits. Some themes then split the score into Score and Payload. The VoidClashMain ranking reuses
 * this, but forwards queries to the zone server during battle and pays from its own bonus table.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ZoneRankingTheme : AZoneRankHandler
    {
        public override int Type => 1999;
        protected override int Period => 98;

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }

        protected override CrossServerConfig GetZoneServer(int subType, long rankDate)
        {
            var handler = ThemeComponentSystem.GetRankHandler(SingleComponent<ThemeComponent>.Instance, subType);
            // The rank date is mapped to the theme's own rank start time, which picks the zone
            // server configuration.
            var time = handler.GetRankStartTime(rankDate);
            return App.GameServerConfig.GetZoneServer(time);
        }

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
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
            // Example: when the theme keeps time in the sort value, a stored value of 5 << 30 plus
            // lower bits gives 5.
            var realScore = config.Theme.NoRankTime ? (long)sortValue : (long)sortValue >> 30;
            switch (config.ThemeId)
            {
                // Themes 41, 72 and 155 pack two values into the score, which
                // CarnivalCard.ParseScore splits into Score and Payload.
                case 41:
                case 72:
                case 155:
                {
                    var p = CarnivalCard.ParseScore((long)realScore);
                    entry.Score = p.Item1;
                    entry.Payload = p.Item2;
                    break;
                }
                default:
                {
                    entry.Score = (long)realScore;
                    break;
                }
            }
        }
    }

    public class ZoneRankingVoidClashMain : ZoneRankingTheme
    {
        public override int Type => 1997;

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
        }

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
        {
            // The sort value is taken as the score directly, without the shift or the theme cases
            // above.
            entry.Score = (long)sortValue;
        }

        protected override ETTask<DData> QueryWithMeAsync(int subType, int from, int count, long rankDate, string me)
        {
            var handler =
                    ThemeComponentSystem.GetRankHandler(SingleComponent<ThemeComponent>.Instance, subType) as
                            Theme_VoidClashBattle;
            // While the handler reports a battle, the query goes as message 12021 to the zone
            // server for this rank date, carrying type, subtype, range, date and caller. Otherwise
            // the inherited query runs.
            if (handler.IsBattle)
            {
                var num = new DData(6);
                num.Set("type", Type);
                num.Set("stype", subType);
                num.Set("from", from);
                num.Set("count", count);
                num.Set("date", rankDate);
                num.Set("me", me);
                return Api.Zone.SendZone(GetZoneServer(subType, rankDate), 12021, num);
            }

            return base.QueryWithMeAsync(subType, from, count, rankDate, me);
        }

        protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate,
                int balanceType)
        {
            return App.ToLocalize("Mail_VoidClashMainContent", record.Rank);
        }

        public override ETTask TryBalanceAsync(int subType, long rankDate, long balanceTime, IEnumerable<RankRecord> list,
                int balanceType)
        {
            // Balancing is replaced by mailing from the VoidClash main bonus table.
            return DoVoidClashMainReward(subType, rankDate, balanceTime, list, balanceType);
        }

        public async ETTask DoVoidClashMainReward(int subType, long rankDate, long balanceTime,
                IEnumerable<RankRecord> list, int balanceType)
        {
            var rankConfig = RankConfigCategory.Instance.Get(Type);
            if (rankConfig != null)
            {
                var bonusConfig = VoidClashBattleMainRankConfigCategory.Instance;
                if (bonusConfig != null)
                {
                    foreach (var record in list)
                    {
                        // Bonuses are looked up per subType and rank. The first record without a
                        // bonus row stops the loop, so later records receive nothing.
                        var rankBonus = bonusConfig.GetRankBonus(subType, record.Rank);
                        if (rankBonus == null)
                        {
                            break;
                        }

                        SendRankBonus(rankConfig, rankBonus, record, rankDate, balanceTime, balanceType);
                    }
                }
            }

            await ETTask.CompletedTask;
        }
    }
}
