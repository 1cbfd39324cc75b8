/*
 * Handles inner command 1009 by handing the whole request to WordFilterSystem on the shared
 * WordFilterComponent and returning its reply unchanged.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_A2M_LOAD_WORD_FILTER : AInnerCommand
    {
        public override ushort MsgID { get => 1009; }

        public override ETTask<DData> Handle(DData args)
        {
             return WordFilterSystem.CMD_A2M_LOAD_WORD_FILTER(
                  SingleComponent<WordFilterComponent>.Instance, args);
        }
    }
}
