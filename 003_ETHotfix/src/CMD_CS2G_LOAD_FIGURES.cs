/*
 * Routes inner command 7013 to FigureComponentSystem, passing the single FigureComponent instance
 * and the request args.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_LOAD_FIGURES : AInnerCommand
    {
        public override ushort MsgID => 7013;

        public override ETTask<DData> Handle(DData args) => FigureComponentSystem.CMD_CS2G_LOAD_FIGURES(SingleComponent<FigureComponent>.Instance, args);
    }
}
