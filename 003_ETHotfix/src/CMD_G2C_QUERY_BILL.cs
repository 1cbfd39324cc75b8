/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_G2C_QUERY_BILL on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 查询订单
	/// </summary>
	public class CMD_G2C_QUERY_BILL : AInnerCommand
	{
		public override ushort MsgID => 5002;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_G2C_QUERY_BILL(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
