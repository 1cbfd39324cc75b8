/*
 * Forwards args unchanged to ChargeServerComponentSystem.CMD_P2C_NOTIFY_CHARGED on the singleton
 * ChargeServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 平台充值回调的请求
	/// </summary>
	public class CMD_P2C_NOTIFY_CHARGED : AInnerCommand
	{
		public override ushort MsgID => 5003;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ChargeServerComponentSystem.CMD_P2C_NOTIFY_CHARGED(SingleComponent<ChargeServerComponent>.Instance, args);
		}
	}
}
