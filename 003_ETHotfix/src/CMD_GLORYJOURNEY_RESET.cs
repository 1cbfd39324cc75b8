/*
 * Handles message 8853 by forwarding the player's GloryJourneyInfo, the player and the args to the
 * RESET extension method, returning its task directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_RESET : RoleCommand
    {
        public override ushort GetMsgID() { return 8853; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_RESET(player.GloryJourneyInfo, player, args);
        }
    }
}
