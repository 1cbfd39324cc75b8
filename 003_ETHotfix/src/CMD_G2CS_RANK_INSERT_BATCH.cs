/*
 * Defines two batch rank insert commands with different message ids. Each awaits its own
 * ZoneRankComponentSystem handler, INSERT_BATCH or INSERT_BATCH2, on the singleton
 * ZoneRankComponent, passes args untouched and returns the reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 批量添加 每个元素的内容都是插入菜单 插入的元素的值
	/// </summary>
	public class CMD_G2CS_RANK_INSERT_BATCH : AInnerCommand
	{
		public override ushort MsgID => 9018;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_INSERT_BATCH(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
	
	
	/// <summary>
	/// 批量添加 一个菜单的内容 添加一个势力的值
	/// </summary>
	public class CMD_G2CS_RANK_INSERT_BATCH2 : AInnerCommand
	{
		public override ushort MsgID => 9019;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_INSERT_BATCH2(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
