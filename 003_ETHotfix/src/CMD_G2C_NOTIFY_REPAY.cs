/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_G2C_NOTIFY_REPAY on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 补单
	/// </summary>
	public class CMD_G2C_NOTIFY_REPAY : AInnerCommand
	{
		public override ushort MsgID => 5008;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_G2C_NOTIFY_REPAY(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
