/*
 * Handles changed role figures in two steps. First it marks the role for figure sync. Then it
 * copies any changed values that count as legion member figures onto the role's member record in
 * its zone legion.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class SyncDirty_RoleFigureFlush: AAsyncEvent<AsyncEvent.RoleFigureFulsh>
    {
        protected override async ETTask Run(AsyncEvent.RoleFigureFulsh arg)
        {
            if (arg.Dirty == null)
                return;

            Role role = arg.Data.Domain;
            var figureComponent = SingleComponent<FigureComponent>.Instance;
            // Marked before the legion lookups, so a role without a zone legion or membership is
            // still flagged for sync.
            figureComponent.SetSyncDirty(role.Guid);

            var legion = SingleComponent<LegionComponent>.Instance.GetZoneLegion(role.Legion.Guid);
            if (legion == null)
                return;
            
            var member = legion.GetMember(role.Guid);
            if (member == null)
                return;
            
            var types = FigureType.LegionMemberFigures;
            foreach (var data in arg.Dirty)
            {
                // Keys not in LegionMemberFigures are left off the member record.
                if (!types.Contains(data.Key))
                    continue;
                member.Set(data.Key, data.Value);
            }
            
            await ETTask.CompletedTask;
        }
    }
}
