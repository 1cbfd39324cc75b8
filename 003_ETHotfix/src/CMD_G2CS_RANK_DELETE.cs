/*
 * Passes rank delete requests straight to ZoneRankComponentSystem on the singleton
 * ZoneRankComponent and returns the reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_DELETE : AInnerCommand
	{
		public override ushort MsgID => 9005;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_DELETE(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
