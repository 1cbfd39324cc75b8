/*
 * Handles message 8851 by forwarding the player's GloryJourneyInfo, the player and the args to the
 * START extension method, returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_START : RoleCommand
    {
        public override ushort GetMsgID() { return 8851; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_START(player.GloryJourneyInfo, player, args);
        }
    }
}
