/*
 * Inner server command that answers a gameplay data request by passing the args to
 * GameplayComponent, which returns the requested domain's export or a Data_Failed error.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_S2S_GET_GAMEPLAY_DATA : AInnerCommand
    {
        public override ushort MsgID => IMSGID.CMD_S2S_GET_GAMEPLAY_DATA;
        /// <summary>
        /// 云服玩法数据
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override ETTask<DData> Handle(DData args)
        {
            return SingleComponent<GameplayComponent>.Instance.CMD_S2S_GET_GAMEPLAY_DATA(args);
        }
    }
}
