/*
 * Handles message 8859 by forwarding the player's GloryJourneyInfo, the player and the args to the
 * QUICK extension method, returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_QUICK : RoleCommand
    {
        public override ushort GetMsgID() { return 8859; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_QUICK(player.GloryJourneyInfo, player, args);
        }
    }
}
