/*
 * Handles message 8857 by passing the player's GloryJourneyInfo, the player and the args to the
 * TASK extension method and returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_TASK : RoleCommand
    {
        public override ushort GetMsgID() { return 8857; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_TASK(player.GloryJourneyInfo, player, args);
        }
    }
}
