/*
 * Forwards changes to a legion's basic figures to the zone-level legion data. Only keys listed in
 * LegionFigureType.BasicTypes are copied from the dirty set. A null dirty set or a missing legion
 * ends the handler at once.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class SyncDirty_LegionFigureFlush: AAsyncEvent<AsyncEvent.LegionFigureFulsh>
    {
        protected override async ETTask Run(AsyncEvent.LegionFigureFulsh arg)
        {
            Legion legion = arg.Data.Domain;
            if (arg.Dirty == null || legion == null)
                return;
            
            DData syncDirty = null;
            foreach (var figure in LegionFigureType.BasicTypes)
            {
                if (!arg.Dirty.ContainsKey(figure))
                    continue;

                // Created only on the first matching key, so a dirty set holding only non-basic
                // keys leaves it null and no sync call is made.
                syncDirty ??= new DData();
                syncDirty.Set(figure, arg.Dirty.Query(figure));
            }

            if (syncDirty != null)
                SingleComponent<LegionComponent>.Instance.SyncZoneFigure(legion.Guid, syncDirty);
            
            await ETTask.CompletedTask;
        }
    }
}
