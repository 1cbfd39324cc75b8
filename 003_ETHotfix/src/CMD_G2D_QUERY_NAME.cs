/*
 * Passes args unchanged to DataCenterServerSystem.CMD_G2D_QUERY_NAME on the singleton
 * DataCenterServerComponent and returns the awaited reply as the response.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 查询名字
	/// </summary>
	public class CMD_G2D_QUERY_NAME : AInnerCommand
	{
		public override ushort MsgID => 6002;

		public override async ETTask<DData> Handle(DData args)
		{
			return await DataCenterServerSystem.CMD_G2D_QUERY_NAME(SingleComponent<DataCenterServerComponent>.Instance, args);
		}
	}
}
