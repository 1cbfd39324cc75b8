/*
 * Handles one-way message 9221 by passing its arguments to CupMatchSystem on the shared
 * CupMatchComponent; no reply is returned.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_CS2G_ZONECUP_RESET : AInnerMessage
    {
        public override ushort MsgID { get => 9221; }

        protected override ETTask Process(DData args)
        {
            return CupMatchSystem.MSG_CS2G_ZONECUP_RESET(
                 SingleComponent<CupMatchComponent>.Instance, args);
        }
    }
}
