/*
 * Forwards server achievement commands (query, claim one, claim all) to ServerAchieveSystem on the
 * single ServerAchieveComponent. Each passes player.Role and the raw arguments and returns the
 * component's task, so validation and rewards happen there.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_SERVER_ACHIEVE_QUERY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_SERVER_ACHIEVE_QUERY;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Not async: the task is returned as is.
            return ServerAchieveSystem.CMD_SERVER_ACHIEVE_QUERY(SingleComponent<ServerAchieveComponent>.Instance, player.Role, args);
        }
    }

    public class CMD_SERVER_ACHIEVE_BONUS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_SERVER_ACHIEVE_BONUS;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return ServerAchieveSystem.CMD_SERVER_ACHIEVE_BONUS(SingleComponent<ServerAchieveComponent>.Instance, player.Role, args);
        }
    }

    public class CMD_SERVER_ACHIEVE_BONUS_ALL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_SERVER_ACHIEVE_BONUS_ALL;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Claim-all has its own component entry point rather than looping over single claims
            // here.
            return ServerAchieveSystem.CMD_SERVER_ACHIEVE_BONUS_ALL(SingleComponent<ServerAchieveComponent>.Instance, player.Role, args);
        }
    }
}
