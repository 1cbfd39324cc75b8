/*
 * Handles message 8856 by forwarding the player's GloryJourneyInfo, the player and the args to the
 * TIMES extension method, returning its task directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_TIMES : RoleCommand
    {
        public override ushort GetMsgID() { return 8856; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_TIMES(player.GloryJourneyInfo, player, args);
        }
    }
}
