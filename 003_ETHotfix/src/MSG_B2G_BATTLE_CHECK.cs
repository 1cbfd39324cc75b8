using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// This command is registered on the game server under the 7xxx block.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class MSG_B2G_BATTLE_CHECK : AInnerCommand
    {
        public override ushort MsgID => 7009;

        /// <summary>
        /// The battle check is started without awaiting it, so the caller always gets success at
        /// once. Failures or results from ResponseBattle are never part of this reply.
        /// </summary>
        public override ETTask<DData> Handle(DData args)
        {
            BattleHelper.ResponseBattle(args).Coroutine();
            return ResponseUtil.SuccessTask();
        }
    }
}
