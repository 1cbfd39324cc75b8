/*
 * Handles one-way message 13711 by passing its arguments to LegionCupMatchSystem on the shared
 * LegionCupMatchComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_CS2G_ZONELEGIONCUP_RESET : AInnerMessage
    {
        public override ushort MsgID { get => 13711; }

        protected override ETTask Process(DData args)
        {
             return LegionCupMatchSystem.MSG_CS2G_ZONELEGIONCUP_RESET(
                 SingleComponent<LegionCupMatchComponent>.Instance, args);
             
        }
    }
}
