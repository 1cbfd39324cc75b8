/*
 * Answers every request with ResponseUtil.Success without reading args.
 */
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    public class CMD_G2B_BATTLE_TEST : AInnerCommand
    {
		public override ushort MsgID => 8002;

		public override async ETTask<DData> Handle(DData args)
	    {
		    return ResponseUtil.Success; 
	    }
    }
}
