/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_G2C_NOTIFY_CONSUME on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 商品消耗
	/// </summary>
	public class CMD_G2C_NOTIFY_CONSUME : AInnerCommand
	{
		public override ushort MsgID => 5006;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_G2C_NOTIFY_CONSUME(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
