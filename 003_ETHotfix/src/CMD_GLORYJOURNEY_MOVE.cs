/*
 * Handles message 8850 by handing the player's GloryJourneyInfo, the player and the args to the
 * MOVE extension method and returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_MOVE : RoleCommand
    {
        public override ushort GetMsgID() { return 8850; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_MOVE(player.GloryJourneyInfo, player, args);
        }
    }
}
