/*
 * Handles message 8855 by handing the player's GloryJourneyInfo, the player and the args to the
 * SNEAK extension method and returning its task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_GLORYJOURNEY_SNEAK : RoleCommand
    {
        public override ushort GetMsgID() { return 8855; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GloryJourneyInfoExtension.CMD_GLORYJOURNEY_SNEAK(player.GloryJourneyInfo, player, args);
        }
    }
}
