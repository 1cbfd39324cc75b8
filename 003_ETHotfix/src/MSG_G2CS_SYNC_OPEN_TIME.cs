/*
 * Reads dist as an int and time as a long, then calls ZoneWorldSystem.SyncDistTime directly,
 * without awaiting it, and produces no reply data.
 */
using ETModel;
using System.Diagnostics;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_SYNC_OPEN_TIME : AInnerMessage
	{
		public override ushort MsgID => 9027;

		protected override async ETTask Process(DData args)
		{
			ZoneWorldSystem.SyncDistTime(SingleComponent<ZoneWorldComponent>.Instance, args.QueryInt("dist"), args.QueryLong("time"));
		}
	}
}
