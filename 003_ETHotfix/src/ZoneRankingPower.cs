/*
 * Power ranking, type 1001, unlocked by a role's MaxPower; members also carry the figure's "re"
 * int array as payloads.
 */
using ETModel;


namespace ETHotfix
{
    // 玩家战力排行榜
    class ZoneRankingPower : AZoneRankHandler
    {
        public override int Type { get; } = 1001;
        protected override int Period => 99;

        protected override long GetUnlockScore(Role role) => role.MaxPower;

        protected override void Resolve(RankMember member, DData figure)
        {
            base.Resolve(member, figure);
            member.Payloads = figure.QueryIntArray("re", false);
        }

    }
}
