/*
 * Handles message 8858 by forwarding the player's GloryJourneyInfo, the player and the args to the
 * INIT extension method unawaited.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_INIT : RoleCommand
    {
        public override ushort GetMsgID() { return 8858; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_INIT(player.GloryJourneyInfo, player, args);
        }
    }
}
