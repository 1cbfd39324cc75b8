/*
 * Returns ResponseUtil.Success for message 6155 without reading its arguments or changing any
 * state.
 */
using ETModel;
using MongoDB.Bson;
using MongoDB.Driver;

namespace ETHotfix
{
	//绘卷奖励
	public class CMD_PICTRUEREWORD_GET: RoleCommand
	{
    public override ushort GetMsgID()
    {
      return 6155;
    }

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
	    
    {
	    return ResponseUtil.Success;
    }
							
	}
}
