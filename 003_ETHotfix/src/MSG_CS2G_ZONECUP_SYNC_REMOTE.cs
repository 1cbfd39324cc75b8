/*
 * Handles one-way message 9212 by passing its arguments to CupMatchSystem on the shared
 * CupMatchComponent; no reply data is produced.
 */
using ETModel;
namespace ETHotfix
{
    public class MSG_CS2G_ZONECUP_SYNC_REMOTE : AInnerMessage
    {
        public override ushort MsgID { get => 9212; }

        protected override ETTask Process(DData args)
        {
             return CupMatchSystem.MSG_CS2G_ZONECUP_SYNC_REMOTE(
                 SingleComponent<CupMatchComponent>.Instance, args);
        }
    }
}
