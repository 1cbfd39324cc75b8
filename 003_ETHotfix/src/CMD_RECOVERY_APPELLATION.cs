/*
 * Message 1215 asks the role to recover appellations through TryRecoveryAppellation and reports
 * success without looking at any result.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_RECOVERY_APPELLATION : RoleCommand
    {
        public override ushort GetMsgID() { return 1215; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            player.Role.TryRecoveryAppellation();
            return ResponseUtil.Success;
        }
    }
}
