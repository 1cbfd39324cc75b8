/*
 * Routes inner command 7018 to LegionSystem, passing the single LegionComponent instance and the
 * request args.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_LOAD_LEGION_FIGURES : AInnerCommand
    {
        public override ushort MsgID => 7018;

        public override ETTask<DData> Handle(DData args) => LegionSystem.CMD_CS2G_LOAD_LEGION_FIGURES(SingleComponent<LegionComponent>.Instance, args);
    }
}
