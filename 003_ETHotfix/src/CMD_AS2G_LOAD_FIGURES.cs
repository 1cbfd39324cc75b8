using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The region server asks a game server for its roles' figures; the game server's figure
    /// component singleton builds the reply.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_AS2G_LOAD_FIGURES : AInnerCommand
    {
        public override ushort MsgID => 10003;


        public override ETTask<DData> Handle(DData args)
        {
            return FigureComponentSystem.CMD_AS2G_LOAD_FIGURES(SingleComponent<FigureComponent>.Instance, args);
        }
    }
}
