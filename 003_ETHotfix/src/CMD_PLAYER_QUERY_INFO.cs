/*
 * Message 1201 is answered entirely by PlayerComponentSystem on the single PlayerComponent, which
 * receives the role and the raw arguments.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_PLAYER_QUERY_INFO : RoleCommand
    {
        public override ushort GetMsgID() { return 1201; }
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return PlayerComponentSystem.CMD_PLAYER_QUERY_INFO(
                SingleComponent<PlayerComponent>.Instance
                , role, args
            );
        }
    }
}
