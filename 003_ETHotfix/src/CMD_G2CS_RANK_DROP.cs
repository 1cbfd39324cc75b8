/*
 * Passes rank drop requests straight to ZoneRankComponentSystem on the singleton ZoneRankComponent
 * and returns its reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_DROP : AInnerCommand
	{
		public override ushort MsgID => 9006;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_DROP(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
