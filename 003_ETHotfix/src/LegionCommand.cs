/*
 * Base for legion commands: in PostProcess, a successful result makes the player's role resync its
 * legion data; failures skip it.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class LegionCommand : RoleCommand
    {
        public override void PostProcess(Player player, DData result)
        {
            if (ErrType.IsSuccess(result))
            {
                player.Role.SyncLegion();
            }
        }
    }
}
