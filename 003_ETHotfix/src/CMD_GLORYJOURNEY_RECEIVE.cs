/*
 * Handles message 8854 by passing the player's GloryJourneyInfo, the player and the args to the
 * RECEIVE extension method and returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_RECEIVE : RoleCommand
    {
        public override ushort GetMsgID() { return 8854; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_RECEIVE(player.GloryJourneyInfo, player, args);
        }
    }
}
