using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// This handler is registered only on the account server. The figure component singleton builds
    /// the reply.
    /// </summary>
    [MessageHandler(AppType.AccountServer)]
    public class CMD_AS2G_LOAD_FIGURES : AInnerCommand
    {
        public override ushort MsgID => 10003;


        public override ETTask<DData> Handle(DData args)
        {
            return FigureComponentSystem.CMD_AS2G_LOAD_FIGURES(SingleComponent<FigureComponent>.Instance, args);
        }
    }
}
