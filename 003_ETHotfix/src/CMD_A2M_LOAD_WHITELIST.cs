/*
 * Handles inner command 1008 by handing the whole request to WhiteListSystem on the shared
 * WhiteListComponent and returning its reply unchanged.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_A2M_LOAD_WHITELIST : AInnerCommand
    {
        public override ushort MsgID { get => 1008; }

        public override ETTask<DData> Handle(DData args)
        {
             return WhiteListSystem.CMD_A2M_LOAD_WHITELIST(
                 SingleComponent<WhiteListComponent>.Instance, args);
        }
    }
}
