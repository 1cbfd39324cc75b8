/*
 * Handles inner command 7042 by replying with a DData that holds App.OpenTime under the key
 * "time".
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 中央服请求开启时间
    /// </summary>
    public class CMD_CS2G_DIST_OPEN_TIME : AInnerCommand
    {
        public override ushort MsgID => 7042;

        public override async ETTask<DData> Handle(DData args) 
        {
            return new DData("time", App.OpenTime);
        }

    }
}
