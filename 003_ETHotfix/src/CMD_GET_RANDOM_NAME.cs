/*
 * Answers message 1210 with a random name from NameComponentSystem on the single NameComponent;
 * the request arguments and player are not used.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_GET_RANDOM_NAME : RoleCommand
    {
        public override ushort GetMsgID() { return 1210; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return NameComponentSystem.CMD_GET_RANDOM_NAME(
                SingleComponent<NameComponent>.Instance);
        }
    }
}
