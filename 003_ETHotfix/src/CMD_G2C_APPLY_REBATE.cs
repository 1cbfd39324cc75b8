/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_G2C_APPLY_REBATE on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 申请返利
	/// </summary>
	public class CMD_G2C_APPLY_REBATE : AInnerCommand
	{
		public override ushort MsgID => 5005;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_G2C_APPLY_REBATE(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
