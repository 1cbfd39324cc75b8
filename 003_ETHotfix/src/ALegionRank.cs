/*
 * Ranks legions instead of roles: any positive score is accepted without the base role unlock
 * check, and members are filled with legion name, icon and level read through Api.Legion rather
 * than Api.Figure.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class ALegionRank : ARankHandler
    {
        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
        }

        protected override void Resolve(RankMember member, DData figure)
        {
            member.Name       = figure.QueryString("name");
            member.Icon       = figure.QueryInt   ("icon");
            member.LegionLevel = figure.QueryInt  ("level");
        }
        
        #region IRankHandler
        public override async ETTask ResolveAsync(RankMember member)
        {
            var data = Api.Legion.GetFigure(member.Guid);
            if (data != null) Resolve(member, data);
            await ETTask.CompletedTask;
        }

        public override async ETTask ResolveAsync(RankMember[] members)
        {
            // The whole batch is resolved synchronously by Api.Legion; the awaited completed task
            // only satisfies the async signature.
            Api.Legion.Resolve(members, Selector, Resolve);
            await ETTask.CompletedTask;
        }
        #endregion
    }
}
