/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_G2C_NOTIFY_REFUND on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 商品返还
	/// </summary>
	public class CMD_G2C_NOTIFY_REFUND : AInnerCommand
	{
		public override ushort MsgID => 5007;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_G2C_NOTIFY_REFUND(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
