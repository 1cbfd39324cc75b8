/*
 * Passes args unchanged to GiftCodeComponentSystem.CMD_G2D_EXCHANGE_CHANNELCODE on the singleton
 * GiftCodeComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 兑换渠道码
	/// </summary>
	public class CMD_G2D_EXCHANGE_CHANNELCODE : AInnerCommand
	{
		public override ushort MsgID => 6004;

		public override async ETTask<DData> Handle(DData args)
		{
			return await GiftCodeComponentSystem.CMD_G2D_EXCHANGE_CHANNELCODE(SingleComponent<GiftCodeComponent>.Instance, args);
		}
	}
}
