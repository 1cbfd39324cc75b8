/*
 * Passes args unchanged to GiftCodeComponentSystem.CMD_G2D_EXCHANGE_CODE on the singleton
 * GiftCodeComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 兑换礼包码
	/// </summary>
	public class CMD_G2D_EXCHANGE_CODE : AInnerCommand
	{
		public override ushort MsgID => 6003;

		public override async ETTask<DData> Handle(DData args)
		{
			return await GiftCodeComponentSystem.CMD_G2D_EXCHANGE_CODE(SingleComponent<GiftCodeComponent>.Instance, args);
		}
	}
}
