/*
 * Passes args unchanged to DataCenterServerSystem.CMD_G2D_SET_NAME on the singleton
 * DataCenterServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 设置名字
	/// </summary>
	public class CMD_G2D_SET_NAME : AInnerCommand
	{
		public override ushort MsgID => 6001;

		public override async ETTask<DData> Handle(DData args)
		{
			return await DataCenterServerSystem.CMD_G2D_SET_NAME(SingleComponent<DataCenterServerComponent>.Instance, args);
		}
	}
}
