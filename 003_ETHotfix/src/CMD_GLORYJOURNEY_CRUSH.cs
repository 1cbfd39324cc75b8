/*
 * Handles message 8852 by passing the player's GloryJourneyInfo, the player and the args to the
 * CRUSH extension method, returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_CRUSH : RoleCommand
    {
        public override ushort GetMsgID() { return 8852; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_CRUSH(player.GloryJourneyInfo, player, args);
        }
    }
}
